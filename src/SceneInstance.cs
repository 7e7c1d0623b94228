/*
 * Lazy per-type singleton: on first use, Instance searches the scene for a T and caches it, and it
 * returns null if none exists.
 */
using UnityEngine;

public abstract class SceneInstance<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }
}
