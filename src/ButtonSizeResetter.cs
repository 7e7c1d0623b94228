/*
 * Sets the object's local scale back to (1, 1, 1) every time it is enabled.
 */
using UnityEngine;

public class ButtonSizeResetter : MonoBehaviour
{
    private void OnEnable()
    {
        transform.localScale = Vector3.one;
    }
}
