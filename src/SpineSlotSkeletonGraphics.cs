/*
 * An inspector attribute for choosing a Spine slot that stores an optional name prefix and the
 * field holding the skeleton.
 */
using UnityEngine;
using Spine.Unity;

public class SpineSlotSkeletonGraphics : SpineAttributeBase {
    public SpineSlotSkeletonGraphics(string startsWith = "", string dataField = "") {
        this.startsWith = startsWith;
        this.dataField = dataField;
    }
}
