using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Frames
{
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.05f); i++) EngineLoop.Tick(0.05f);
    }

    /// <summary>Runs frames of 0.1 s until done, giving real time to the network in between.</summary>
    public static void Until(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 20, "timed out");
            EngineLoop.Tick(0.1f);
            Thread.Sleep(5);
        }
    }
}

/// <summary>A test that builds a scene; its root objects leave the scene after the test.</summary>
public abstract class SceneTest : IDisposable
{
    protected readonly List<GameObject> Roots = new List<GameObject>();

    protected GameObject Make(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        if (parent == null) Roots.Add(go);
        return go;
    }

    public virtual void Dispose()
    {
        foreach (GameObject root in Roots) UnityEngine.Object.Destroy(root);
    }
}
