using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine: no objects, assets or scenes, time 0, random seed 0.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        EngineHost.Reset();
    }

    /// <summary>
    /// A scene object with the given components; Awake and OnEnable run as each one is added.
    /// </summary>
    protected static T Spawn<T>(params System.Type[] before) where T : Component
    {
        var go = new GameObject(typeof(T).Name, before);
        return go.AddComponent<T>();
    }

    /// <summary>An inactive object with the given components and T, so fields can be set before Awake.</summary>
    protected static T Off<T>(params System.Type[] with) where T : Component
    {
        var go = new GameObject(typeof(T).Name, with);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Sets fields given as name, value pairs; returns the target.</summary>
    protected static T Set<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        return target;
    }
}
