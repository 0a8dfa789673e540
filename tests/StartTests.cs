/*
 * After Scene.Build, code 3 reaches the phone between 1.5 s and 2.5 s of frames, and not before.
 */
using com.galsania.u3dpackage.utils;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void TheStartedGameTellsThePhoneThatLoadingFinished()
    {
        U3dUtils.Received.Clear();
        Roots.AddRange(Scene.Build());
        Frames.Run(1.5f);
        Assert.DoesNotContain(U3dUtils.Received, r => r.Key == 3);
        Frames.Run(1f);
        Assert.Contains(U3dUtils.Received, r => r.Key == 3);
    }
}
