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

    /// <summary>Runs frames in real time until done, as a phone would.</summary>
    public static void Until(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        double last = 0;
        while (!done())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out");
            Thread.Sleep(20);
            double now = watch.Elapsed.TotalSeconds;
            EngineLoop.Tick((float)(now - last));
            last = now;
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
