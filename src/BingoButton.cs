/*
 * Holds serialized references to two TextMeshPro counters and a GameObject, and defines no
 * behaviour of its own.
 */
using UnityEngine;
using TMPro;
using CalviNor;
using UnityEngine.UI;
using UnityEngine.Events;

public class BingoButton : MonoBehaviour
{
    [SerializeField]
    protected TextMeshProUGUI newLineCount;

    [SerializeField]
    protected GameObject alter;

    [SerializeField]
    protected TextMeshProUGUI collectedCount;
}
