/*
 * Invokes the serialized OnClick event when the mouse is pressed on this object's collider.
 */
using UnityEngine;
using CalviNor;
using UnityEngine.Events;
public class ColliderButton : MonoBehaviour {
    [SerializeField]
    protected UnityEvent OnClick;

    void OnMouseDown()
    {
        if(OnClick != null)
        {
            OnClick.Invoke();
        }
    }
}
