using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
/**
* Designed for calling the unity api from another threads.
* Usage:
*      Dispatcher.Instance.Enqueue(() => Debug.Log("Example."));
* 
*/
public class Dispatcher : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every instance. Each access holds its lock.
    /// </summary>
    private static readonly Queue<Action> _executionQueue = new Queue<Action>();
 
    public void Update()
    {
        // Actions run while the lock is held, so Enqueue from other threads waits until the queue
        // drains. A main-thread Enqueue from inside an action re-enters the lock and runs in the
        // same frame.
        lock(_executionQueue)
        {
            while (_executionQueue.Count > 0)
            {
                _executionQueue.Dequeue().Invoke();
            }
        }
    }
 
    /// <summary>
    /// Locks the queue and adds the IEnumerator to the queue
    /// </summary>
    /// <param name="action">IEnumerator function that will be executed from the main thread.</param>
    public void Enqueue(IEnumerator action)
    {
        lock (_executionQueue)
        {
            // Each action becomes a coroutine started on the main thread. StartCoroutine runs it
            // up to its first yield at once.
            _executionQueue.Enqueue (() => {
                StartCoroutine (action);
            });
        }
    }
 
    /// <summary>
    /// Locks the queue and adds the Action to the queue
    /// </summary>
    /// <param name="action">function that will be executed from the main thread.</param>
    public void Enqueue(Action action)
    {
        Enqueue(ActionWrapper(action));
    }
    /// <summary>
    /// a runs synchronously when the coroutine starts. The yield only ends the coroutine a frame
    /// later.
    /// </summary>
    IEnumerator ActionWrapper(Action a)
    {
        a();
        yield return null;
    }
 
 
    private static Dispatcher _instance = null;
 
    public static bool Exists() {
        return _instance != null;
    }
 
    /// <summary>
    /// Throws instead of creating one, so the object must already exist in a scene and have run
    /// Awake.
    /// </summary>
    public static Dispatcher Instance {
        get {
            if (!Exists ()) {
                throw new Exception ("UnityMainThreadDispatcher could not find the UnityMainThreadDispatcher object. Please ensure you have added the MainThreadExecutor Prefab to your scene.");
            }
            return _instance;
        }
    }
 
 
    /// <summary>
    /// The first instance survives scene loads, and any later copy destroys its own object.
    /// </summary>
    void Awake() {
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        } else if (_instance != this) {
            Destroy(this.gameObject);
        }
    }
 
    void OnDestroy() {
    }
}
