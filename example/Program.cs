// The host's part of the game's first scene, which a Unity scene file would hold: it builds the
// objects in code, runs frames on the engine stand-in and prints what a player would see.
using System;
using UnityEngine;

public static class Scene
{
    /// <summary>Builds the scene and returns its root objects.</summary>
    public static GameObject[] Build()
    {
        GameObject run = new GameObject("GameRunObj");
        Child(run, "camRoot");
        run.AddComponent<GameRunObj>();
        GameObject sdk = new GameObject("VelnetraSDK");
        sdk.AddComponent<VelnetraSDK>();
        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.transform.localPosition = new Vector3(0f, 0f, -10f);
        GameObject uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<UICamera>();
        GameObject bg = new GameObject("BG");
        bg.AddComponent<BGResize>();

        // The widget tree is built first and the Loading component added last, because its Awake
        // runs the moment it is added.
        GameObject loading = new GameObject("Loading");
        GameObject root = Child(loading, "root");
        GameObject slider = Child(root, "Slider");
        slider.AddComponent<UISlider>();
        Child(slider, "progress").AddComponent<UILabel>();
        Child(slider, "tips").AddComponent<UILabel>();
        Child(slider, "load").AddComponent<UILabel>();
        Child(root, "Texture").AddComponent<UITexture>();
        loading.AddComponent<Loading>();

        GameObject viewport = new GameObject("Viewport");
        UIViewport uiViewport = viewport.AddComponent<UIViewport>();
        // Main Camera, at orthographic size 5 and 1280x720, maps 720 / (2 × 5) = 72 pixels to a
        // unit, so these corners land on screen at (640 - 2 × 72, 360 + 3 × 72) = (496, 576) and
        // (784, 288).
        uiViewport.topLeft = Child(viewport, "TopLeft").transform;
        uiViewport.topLeft.localPosition = new Vector3(-2f, 3f, 0f);
        uiViewport.bottomRight = Child(viewport, "BottomRight").transform;
        uiViewport.bottomRight.localPosition = new Vector3(2f, -1f, 0f);
        // Main reads this array by index (4 is BG, 5 is Loading, 6 is Viewport), so the order must
        // stay.
        return new GameObject[] { run, sdk, mainCamera, uiCamera, bg, loading, viewport };
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // Setting parent adds the child to the parent's child list, which is the list FindChild
        // searches.
        child.transform.parent = parent.transform;
        return child;
    }
}

public static class Program
{
    public static void Main()
    {
        GameObject[] roots = Scene.Build();
        Transform slider = roots[5].transform.FindChild("root/Slider");
        // 120 ticks of 0.05 s run 6 s of game time, and every tenth tick prints, giving 12 reports
        // 0.5 s apart; the 4:3 switch lands at 3.5 s.
        for (int frame = 1; frame <= 120; frame++)
        {
            // A window is resized to 4:3 on the way.
            if (frame == 70) Screen.SetResolution(1024, 768, false);
            // On frame 70 the size changes before this Tick, so UICamera's Update in the same tick
            // sees it and raises onScreenResize.
            EngineLoop.Tick(0.05f);
            if (frame % 10 != 0) continue;
            Console.WriteLine("t={0:F1}s {1}x{2} bar {3:F2} {4} {5} tip \"{6}\"", Time.time, Screen.width, Screen.height,
                slider.GetComponent<UISlider>().value, slider.FindChild("progress").GetComponent<UILabel>().text,
                slider.FindChild("load").GetComponent<UILabel>().text, slider.FindChild("tips").GetComponent<UILabel>().text);
            Console.WriteLine("    background scale {0}, camRoot {1}, viewport {2}", roots[4].transform.localScale,
                GameRunObj.Self.Tranself.FindChild("camRoot").localPosition, roots[6].GetComponent<Camera>().rect);
        }
    }
}
