using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Each test starts from an empty world; objects are built as a scene load builds them: inactive, fields set, then activated.
public abstract class Fixture
{
    protected Fixture() { Host.Reset(); }

    protected static T Make<T>(string name, Action<T> setup = null, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null)
            go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        if (setup != null)
            setup(c);
        go.SetActive(true);
        return c;
    }

    protected static void Frames(int count, float step = 0.02f)
    {
        for (int i = 0; i < count; i++)
            Host.Frame(step);
    }
}
