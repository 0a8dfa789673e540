/*
 * These tests drive UI scripts in 0.05 s frames with Frames.Run and then read back widget, camera
 * and transform state. Tests that change the screen size restore it to 1280×720 at the end, so
 * later tests see the default size.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : SceneTest
{
    /// <summary>
    /// Looks up a child by path under the slider and returns that child's UILabel text.
    /// </summary>
    static string Label(Transform slider, string name)
    {
        return slider.FindChild(name).GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheLoadingScreenRunsItsBarDotsAndTipsThenHides()
    {
        Roots.AddRange(Scene.Build());
        // The loading screen is picked by its position in Scene.Build's result, so changing that
        // order breaks this lookup.
        GameObject screen = Roots[5];
        Transform slider = screen.transform.FindChild("root/Slider");
        UISlider bar = slider.GetComponent<UISlider>();
        Frames.Run(2.85f);
        Assert.Equal(0.456f, bar.value, 0.001f);
        // A bar value of 0.456 shows as "46%", which means 45.6 is rounded, not truncated.
        Assert.Equal("46%", Label(slider, "progress"));
        Assert.Equal("eq_image_denglu3", screen.transform.FindChild("root/Texture").GetComponent<UITexture>().mainTexture.name);
        // The tip shown must be one of loadingTips' values.
        Assert.Contains(Label(slider, "tips"), Global_Variable.loadingTips.dict.Values);
        string dots = Label(slider, "load");
        Frames.Run(0.5f);
        // The load label gains one dot per 0.5 s and wraps from three dots back to one.
        Assert.Equal(dots.EndsWith("...") ? "游戏加载中." : dots + ".", Label(slider, "load"));

        Frames.Run(2.5f);
        // After 5.35 s in total, the bar holds exactly 0.8 and does not go past it before Hide.
        Assert.Equal(0.8f, bar.value);
        screen.GetComponent<Loading>().Hide();
        Frames.Run(0.25f);
        // Hide makes the bar run on, to 0.9 after 0.25 s. After another 0.3 s the screen is
        // inactive, the bar is back to 0 and the progress label is empty.
        Assert.Equal(0.9f, bar.value, 0.001f);
        Frames.Run(0.3f);
        Assert.False(screen.activeSelf);
        Assert.Equal(0f, bar.value);
        Assert.Equal("", Label(slider, "progress"));

        screen.GetComponent<Loading>().ShowLoading();
        Assert.True(screen.activeSelf);
        Frames.Run(0.5f);
        // A fresh start reaches 0.08 after 0.5 s.
        Assert.Equal(0.08f, bar.value, 0.001f);

        // A hide while the bar still runs stops it, and the next start runs it again.
        screen.GetComponent<Loading>().Hide();
        Frames.Run(1f);
        Assert.False(screen.activeSelf);
        Assert.Equal(0f, bar.value);
        screen.GetComponent<Loading>().ShowLoading();
        Frames.Run(0.5f);
        Assert.Equal(0.08f, bar.value, 0.001f);
    }

    [Fact]
    public void TheBackgroundAndCameraFollowTheScreensShape()
    {
        Screen.SetResolution(1280, 720, false);
        GameObject run = Make("GameRunObj");
        Transform camRoot = Make("camRoot", run.transform).transform;
        run.AddComponent<GameRunObj>();
        Make("UICamera").AddComponent<UICamera>();
        Transform bg = Make("BG").AddComponent<BGResize>().transform;
        Frames.Run(0.05f);
        // At 1280×720 the background is 35.6 by 20, a ratio of about 1.78. At 1024×768 it is 30.7
        // by 23, about 1.33. The camera root moves back as the screen gets squarer.
        Assert.Equal("(0.0, 8.8, -13.2) (35.6, 0.0, 20.0)", camRoot.localPosition + " " + bg.localScale);

        Screen.SetResolution(1024, 768, false);
        Frames.Run(0.05f);
        Assert.Equal("(0.0, 11.0, -15.7) (30.7, 0.0, 23.0)", camRoot.localPosition + " " + bg.localScale);

        // The phone's reported size takes the place of the screen's.
        PacketInfo.widthPixels = "1920";
        PacketInfo.heightPixels = "1080";
        // The 1920×1080 phone size has the same 16:9 shape as 1280×720 and gives the same result,
        // although the screen itself is 1000×1000.
        Screen.SetResolution(1000, 1000, false);
        Frames.Run(0.05f);
        Assert.Equal("(0.0, 8.8, -13.2) (35.6, 0.0, 20.0)", camRoot.localPosition + " " + bg.localScale);
        // "0" restores the default so later tests read the real screen size.
        PacketInfo.widthPixels = PacketInfo.heightPixels = "0";
        Screen.SetResolution(1280, 720, false);
    }

    [Fact]
    public void TheViewportFollowsItsCornersAsTheMainCameraSeesThem()
    {
        Screen.SetResolution(1000, 800, false);
        Make("Main Camera").AddComponent<Camera>().transform.localPosition = new Vector3(0f, 0f, -10f);
        UIViewport viewport = Make("Viewport").AddComponent<UIViewport>();
        viewport.topLeft = Make("TopLeft").transform;
        viewport.topLeft.localPosition = new Vector3(-2f, 3f, 0f);
        viewport.bottomRight = Make("BottomRight").transform;
        viewport.bottomRight.localPosition = new Vector3(2f, -1f, 0f);
        Camera camera = viewport.GetComponent<Camera>();
        Frames.Run(0.05f);
        // With corners at (-2, 3) and (2, -1), seen from z -10 on a 1000×800 screen, the viewport
        // camera gets a rect of 0.32 by 0.40 and an orthographicSize of 0.4.
        Assert.Equal("(x:0.34, y:0.40, width:0.32, height:0.40)", camera.rect.ToString());
        Assert.Equal(0.4f, camera.orthographicSize, 0.0001f);

        viewport.topLeft = null;
        viewport.bottomRight.localPosition = new Vector3(4f, -4f, 0f);
        Frames.Run(0.05f);
        // Once a corner is null, moving the other corner leaves the rect unchanged.
        Assert.Equal("(x:0.34, y:0.40, width:0.32, height:0.40)", camera.rect.ToString());
        Screen.SetResolution(1280, 720, false);
    }

    [Fact]
    public void AnEffectComesUnderItsParentTiedToItsPanel()
    {
        Transform parent = Make("Panel").transform;
        UIPanel panel = parent.gameObject.AddComponent<UIPanel>();
        // The effect is instantiated under the parent as "fx_win(Clone)" at the given local
        // position. Its RenderQueueManage points at the panel, DestroyThis removes it, and an
        // unknown enum value such as 99 returns null.
        ParticlePro effect = ParticleManager.GetParticleInfo(ParticleName.fx_win, panel, parent, new Vector3(1f, 2f, 3f));
        Assert.Same(effect.Partrans, parent.FindChild("fx_win(Clone)"));
        Assert.Equal("(1.0, 2.0, 3.0)", effect.Partrans.localPosition.ToString());
        Assert.Same(panel, effect.ParObj.GetComponent<RenderQueueManage>().panel);
        effect.DestroyThis();
        Assert.Null(parent.FindChild("fx_win(Clone)"));
        Assert.Null(ParticleManager.GetParticleInfo((ParticleName)99, panel, parent, new Vector3(0f, 0f, 0f)));
    }
}
