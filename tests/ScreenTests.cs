using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void J1_StartLoadsTheTitleScreenBehindTheCover()
    {
        Host.Frames(3);
        Assert.NotNull(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.True(Named("AllAssetsBlocker").activeSelf);
        Host.Frames(150);
        GameObject title = Named("TitleScreen(Clone)");
        Assert.Same(ProjectReferences.MainCameraRef.transform, title.transform.parent);
        Assert.Equal(new Vector3(0, 0, 1.2f), title.transform.localPosition);
        Assert.Null(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.False(Named("AllAssetsBlocker").activeSelf);
        Assert.False(Named("LoadingText").activeSelf);
    }
}
