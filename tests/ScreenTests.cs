/*
 * Checks the menu side of the game from a fresh start: how screens are swapped behind the loading
 * cover, the level intro and HUD, the panels and pop-ups, the upgrade and share rules, the tweens
 * and the sound manager. Tests drive the game with Run commands and Host.Frames, then look up the
 * results by object name, in PlayerPrefs and through the ProjectReferences statics. Most tests
 * wait 150 frames after a LoadInterface before checking the new screen, and 30 frames after
 * opening or closing a pop-up or panel. Escape and Playing are the file's helpers for a one-frame
 * key press and for finding a playing fx clip.
 */
using System;
using System.IO;
using System.Linq;
using Facebook;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void J1_StartLoadsTheTitleScreenBehindTheCover()
    {
        // After 3 frames the cover is already up and the input blocker is on, before the title
        // screen exists.
        Host.Frames(3);
        Assert.NotNull(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.True(Named("AllAssetsBlocker").activeSelf);
        Host.Frames(150);
        GameObject title = Named("TitleScreen(Clone)");
        // Screens are parented to the main camera and placed 1.2 units in front of it.
        Assert.Same(ProjectReferences.MainCameraRef.transform, title.transform.parent);
        Assert.Equal(new Vector3(0, 0, 1.2f), title.transform.localPosition);
        Assert.Null(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.False(Named("AllAssetsBlocker").activeSelf);
        Assert.False(Named("LoadingText").activeSelf);
    }

    [Fact]
    public void J2_LoadInterfaceReplacesTheScreenBehindTheCover()
    {
        StartGame();
        GameObject title = Named("TitleScreen(Clone)");
        Run("send GameManager LoadInterface Upgrades");
        Run("frames 150");
        // title == null uses Unity's overloaded equality, which is true once the old screen is
        // destroyed. Assert.Null would not see this, because the C# reference still exists.
        Assert.True(title == null);
        GameObject upgrades = Named("Upgrades(Clone)");
        Assert.Same(upgrades, ProjectReferences.currentLoadedInterface);
        Assert.Same(ProjectReferences.MainCameraRef.transform, upgrades.transform.parent);
        Assert.Equal(new Vector3(0, 0, 1.2f), upgrades.transform.localPosition);
        // Screens sit turned 180 degrees about y relative to the camera.
        Assert.Equal(180, upgrades.transform.localEulerAngles.y, 3);
        Assert.Null(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.False(Named("AllAssetsBlocker").activeSelf);
    }

    [Fact]
    public void J3_LoadingTheGameBringsInTheLevelAndTheCar()
    {
        LoadLevel();
        Assert.Null(GameObject.Find("TitleScreen(Clone)"));
        Assert.NotNull(GameObject.Find("Level_1(Clone)"));
        Assert.Equal("Level_1", ProjectReferences.currentLoadedLevel);
        // the car keeps carToLoad's name, no "(Clone)"
        Assert.Same(Named("Car_1"), ProjectReferences.currentLoadedCar);
        // Once the level is loaded, the camera manager is running.
        Assert.True(ProjectReferences.CameraManagerReference.enabled);
        Assert.Null(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.False(Named("AllAssetsBlocker").activeSelf);
    }

    [Fact]
    public void J16_LevelIntroShowsTheWrappedTextThenPlayStartsTheRun()
    {
        LoadLevel();
        // AnimationComplete is sent without advancing a frame. The dialogue shows at once, and the
        // HUD stays hidden until play starts.
        Run("send DemoAnimation AnimationComplete");
        Assert.True(Named("DialogueHolder").activeSelf);
        Assert.False(Named("HUD").activeSelf);
        Assert.Equal("Boss_1", Named("DialoguePicture").renderer.material.mainTexture.name);
        // 0.05 a character, the margin about 1.09 away: up to 21 characters a line
        Assert.Equal("Back the trailer into\nthe bay marked on the\nground before the\nsite closes",
            Named("LevelText").GetComponent<TextMesh>().text);
        Assert.Equal("Health: 100", Named("CarDamage").GetComponent<TextMesh>().text);
        // The two calls swap the Instructions panel and the dialogue both ways within the same
        // frame.
        Run("send \"Main Camera\" EnableInstrutions");
        Assert.True(Named("Instructions").activeSelf);
        Assert.False(Named("DialogueHolder").activeSelf);
        Run("send \"Main Camera\" DisableInstrutions");
        Assert.False(Named("Instructions").activeSelf);
        Assert.True(Named("DialogueHolder").activeSelf);

        // After 30 frames, 0.6 s at 50 a second, the HUD is on and the dialogue has slid to y -1.
        // The timer has passed 0.5 s, the engine start clip plays on GameManager, and the engine
        // loop plays on its own source.
        Run("click PlayButtonDialogue");
        Run("frames 30");
        Assert.True(Named("HUD").activeSelf);
        Assert.Equal(-1, Named("DialogueHolder").transform.localPosition.y, 3);
        Assert.True(ProjectReferences.TimerManagerRef.GetFloatTime() > 0.5f);
        Assert.True(Playing("Truck_EngineStart02"));
        AudioSource engine = ProjectReferences.SoundManagerRef.engineAudioSource;
        Assert.Equal("Truck_EngineSound03", engine.clip.name);
        Assert.True(engine.isPlaying && engine.loop);
        // Health 40 shows as text, and the life bar is scaled to 40/100 = 0.4.
        Run("send \"Main Camera\" UpdateDamage 40");
        Assert.Equal("Health: 40", Named("CarDamage").GetComponent<TextMesh>().text);
        Assert.Equal(0.4f, Named("HUD_LifeBar").transform.localScale.x, 3);
    }

    [Fact]
    public void J17_HudPanelsOpenOnceAndTheirCloseBringsTheHudBack()
    {
        LoadLevel();
        Run("send DemoAnimation AnimationComplete");
        Run("click PlayButtonDialogue");
        Run("frames 30");
        Vector3 inPlace = Named("RightSide").transform.localPosition;
        // Clicking twice must still open only one panel. While it is open, the right side sits 3
        // units to the left.
        Run("click HUD_SetCamera");
        Run("click HUD_SetCamera");
        Run("frames 30");
        Assert.Single(Engine.Objects, o => o.name == "SetCameraPanel(Clone)");
        Assert.Equal(inPlace.x - 3, Named("RightSide").transform.localPosition.x, 3);
        // what its closing tween ends in
        Run("send GameManager DestroySetCameraInterface");
        Run("frames 30");
        Assert.Null(GameObject.Find("SetCameraPanel(Clone)"));
        Assert.True(Named("RightSide").transform.localPosition == inPlace);
        Assert.False(ProjectReferences.UIManagerReference.setCameraPanelIsActive);

        Escape();
        Run("click HUD_Menu");
        Run("frames 30");
        // The menu also opens once and moves the right side by the same 3 units.
        Assert.Single(Engine.Objects, o => o.name == "InGameMenu(Clone)");
        Assert.Equal(inPlace.x - 3, Named("RightSide").transform.localPosition.x, 3);
        Run("send GameManager DestroyInGameMenu");
        Run("frames 30");
        Assert.Null(GameObject.Find("InGameMenu(Clone)"));
        Assert.True(Named("RightSide").transform.localPosition == inPlace);
        Assert.False(ProjectReferences.UIManagerReference.menuPanelIsActive);
    }

    [Fact]
    public void J18_EscapeOnTheTitleAsksBeforeQuitting()
    {
        StartGame();
        TitleScreenManager title = Named("TitleScreen(Clone)").GetComponent<TitleScreenManager>();
        // Escape on the title disables TitleScreenManager while the confirmation is open.
        // Menu_Back closes it and re-enables the title without asking to quit.
        Escape();
        Assert.False(title.enabled);
        Run("frames 30");
        Run("click Menu_Back");
        Run("frames 30");
        Assert.Null(GameObject.Find("ExitConfirmation(Clone)"));
        Assert.True(title.enabled);
        Assert.False(Application.quitRequested);

        // A second Escape while the confirmation is open closes it, just as Back does.
        Escape();
        Run("frames 30");
        Escape();
        Run("frames 30");
        Assert.Null(GameObject.Find("ExitConfirmation(Clone)"));
        Assert.True(title.enabled);

        // Menu_Buy quits, and the example ends there: the show after it is not run.
        TextReader stdin = Console.In;
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        // Host.Main reads its commands from stdin, so this script is fed through Console.SetIn. It
        // waits for the title, holds Escape for one frame, waits for the confirmation and clicks
        // Menu_Buy.
        Console.SetIn(new StringReader("frames 150\npress Escape\nframes 1\nrelease Escape\nframes 30\nclick Menu_Buy\nshow TitleScreen(Clone)\n"));
        Console.SetOut(output);
        try
        {
            Host.Main();
        }
        finally
        {
            Console.SetIn(stdin);
            Console.SetOut(stdout);
        }
        Assert.True(Application.quitRequested);
        // Main's last output line is QUIT once the quit has been requested.
        Assert.EndsWith("QUIT" + Environment.NewLine, output.ToString());
    }

    [Fact]
    public void J19_ShareGivesACoinAndTheStoreButtonsOpenTheirPages()
    {
        StartGame();
        // With no saved ShareTime the pop-up shows its share side, so FbNotAvailable is hidden.
        Run("open Interfaces/FacebookNotAvailable");
        Run("frames 30");
        Assert.False(Named("FbNotAvailable").activeSelf);
        // Sharing logs in, adds one coin to profile 0 and saves the share time, which leaves 24
        // hours to wait.
        Run("click Menu_Buy");
        Run("frames 3");
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
        Assert.Equal("24", ProjectReferences.SaveManagerRef.GetTimeDifference());
        // drag and scratch each open a store page, and the two pages differ.
        Run("click drag");
        string dragPage = Application.openedURL;
        Assert.StartsWith("market://details?id=", dragPage);
        Run("click scratch");
        Assert.StartsWith("market://details?id=", Application.openedURL);
        Assert.NotEqual(dragPage, Application.openedURL);
    }

    [Fact]
    public void J20_UpgradeIsBoughtThroughTheConfirmation()
    {
        // Prices follow CurrentCulture with the invariant '¤' symbol. At 10,000 a coin, 3 coins
        // read ¤30.000 under this culture.
        UsePeriodForThousands();
        PlayerPrefs.SetInt("Coins0", 3);
        PlayerPrefs.SetInt("Upgrade1_0", 1);
        StartGame();
        Run("send GameManager LoadInterface Upgrades");
        Run("frames 150");
        Assert.Equal("¤30.000", Named("Menu_Coins").GetComponent<TextMesh>().text);
        // Coins_2 is upgrade 2 at 2 coins, shown as ¤20.000. Back closes the confirmation without
        // buying.
        Run("click Coins_2");
        Run("frames 30");
        Assert.Equal("Buy car upgrade \nfor ¤20.000?", Named("Menu_Info").GetComponent<TextMesh>().text);
        Run("click Menu_Back");
        Run("frames 30");
        Assert.Null(GameObject.Find("UpgradeConfirmation(Clone)"));

        Run("click Coins_2");
        Run("frames 30");
        // Buying takes 2 of the 3 coins, sets Upgrade2_0 and removes the button, leaving ¤10.000.
        Run("click Menu_Buy");
        Run("frames 30");
        Assert.Null(GameObject.Find("UpgradeConfirmation(Clone)"));
        Assert.Null(GameObject.Find("Coins_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("Coins0"));
        Assert.Equal(1, PlayerPrefs.GetInt("Upgrade2_0"));
        Assert.Equal("¤10.000", Named("Menu_Coins").GetComponent<TextMesh>().text);

        // too few coins for the next: Shop opens the share pop-up instead
        Run("click Coins_3");
        Run("frames 30");
        Run("click Menu_Shop");
        Assert.Null(GameObject.Find("UpgradeConfirmation(Clone)"));
        Assert.NotNull(GameObject.Find("FacebookNotAvailable(Clone)"));
    }

    [Theory]
    [InlineData("click Back")]
    [InlineData("press Escape")]
    public void J21_CreditsGoBackToTheOptions(string back)
    {
        StartGame();
        Run("send GameManager LoadInterface Credits");
        Run("frames 150");
        // Both a Back click and an Escape press leave Credits for the settings screen.
        Run(back);
        Run("frames 150");
        Assert.Null(GameObject.Find("Credits(Clone)"));
        Assert.Same(Named("TitleScreenSettings(Clone)"), ProjectReferences.currentLoadedInterface);
    }

    [Fact]
    public void J22_GameCompleteCongratulatesThenAClickGoesToTheTitle()
    {
        // Profile 1 selects the Character1 voice clips.
        ProjectReferences.currentProfile = 1;
        StartGame();
        Run("send GameManager LoadInterface GameComplete");
        Run("frames 150");
        Assert.True(Playing("Character1_Congratulations"));
        Run("click GameCompleteBG");
        Run("frames 150");
        Assert.Null(GameObject.Find("GameComplete(Clone)"));
        Assert.Same(Named("TitleScreen(Clone)"), ProjectReferences.currentLoadedInterface);
    }

    [Fact]
    public void J25_TweensEaseAndCallBackAndSoundsPlayOnlyWhileOn()
    {
        StartGame();
        Run("open Interfaces/FacebookNotAvailable");
        Run("frames 30");
        // ScaleTo runs from scale 1 to (2,3,4) linearly over 0.5 s. After 10 frames (0.2 s), x is
        // 1 + 0.4 × (2 - 1) = 1.4. After 26 frames the time is past 0.5 s and the scale lands
        // exactly on the target.
        GameObject box = new GameObject("Box");
        Assert.True(ProjectReferences.CustomTweenRef.CustomTweenType("ScaleTo", box, 2, 3, 4, 0.5f, "linear", false,
            "DestroyFacebookNotAvailable", 0, ""));
        Run("frames 10");
        Assert.Equal(1.4f, box.transform.localScale.x, 2);
        Run("frames 16");
        Assert.True(box.transform.localScale == new Vector3(2, 3, 4));
        // the callback went to GameManager, which closed the pop-up
        Assert.Null(GameObject.Find("FacebookNotAvailable(Clone)"));
        // a path of one point moves straight to it
        ProjectReferences.CustomTweenRef.CustomMoveTo(new Vector3[] { new Vector3(1, 2, 3) }, box, 0.1f);
        // Six frames are 0.12 s, which is past the 0.1 s move.
        Run("frames 6");
        Assert.True(box.transform.position == new Vector3(1, 2, 3));

        SoundManager sound = ProjectReferences.SoundManagerRef;
        // Fx left from earlier is stopped first, so Playing only sees this clip.
        sound.stopFxSounds();
        sound.AddFxSound("ButtonBack", 0.5f, true);
        Assert.True(Playing("ButtonBack"));
        sound.stopFxSounds();
        // Stopped fx sources are removed within one frame.
        Run("frames 1");
        // only the engine's source is left
        Assert.Single(Named("GameManager").GetComponents<AudioSource>());
        // With soundOn false, AddFxSound adds no source and the engine source does not start.
        SoundManager.soundOn = false;
        sound.AddFxSound("ButtonBack", 1, false);
        sound.AddEngineSound("Truck_EngineSound03", true);
        Assert.Single(Named("GameManager").GetComponents<AudioSource>());
        Assert.False(sound.engineAudioSource.isPlaying);
    }

    // Upgrade N needs N-1 bought (its button gone), then N coins.
    [Theory]
    [InlineData(5, false, "You need \nupgrade 1 first", false, false)]
    [InlineData(2, true, "Buy car upgrade \nfor ¤20,000?", true, false)]
    [InlineData(1, true, "You need ¤20,000.\n\nYou can buy more\n from shop\n or replay a level", false, true)]
    [InlineData(1, true, "You need ¤20.000.\n\nYou can buy more\n from shop\n or replay a level", false, true, true)]
    public void UpgradeNeedsThePreviousOneThenEnoughCoins(int coins, bool firstBought, string info, bool buy, bool shop,
        bool periodForThousands = false)
    {
        if (periodForThousands)
        {
            UsePeriodForThousands();
        }
        // Five coins without upgrade 1 get the prerequisite message. Two coins with it can buy.
        // One coin is told that ¤20,000 is needed and is offered the shop, shown with either
        // thousands separator.
        PlayerPrefs.SetInt("Coins0", coins);
        if (firstBought)
        {
            PlayerPrefs.SetInt("Upgrade1_0", 1);
        }
        StartGame();
        Run("send GameManager LoadInterface Upgrades");
        Run("frames 150");
        Run("click Coins_2");
        // Menu_Info and the Buy and Shop buttons are read with no frame advanced after the click.
        Assert.Equal(info, Named("Menu_Info").GetComponent<TextMesh>().text);
        Assert.Equal(buy, GameObject.Find("Menu_Buy") != null);
        Assert.Equal(shop, GameObject.Find("Menu_Shop") != null);
    }

    // Sharing waits 24 h from the saved share time; the pop-up shows the whole hours left.
    [Theory]
    [InlineData(null, "")]
    [InlineData(25.0, "")]
    [InlineData(5.5, "You have to wait 19 hours to share again")]
    public void ShareWaitsADayFromTheLastShare(double? hoursAgo, string wait)
    {
        if (hoursAgo != null)
        {
            // ShareTime is stored as UTC ticks, and no key means sharing is open. Shared 25 h ago,
            // the wait is over. Shared 5.5 h ago, 18.5 h are left, shown as 19.
            PlayerPrefs.SetString("ShareTime", DateTime.UtcNow.AddHours(-hoursAgo.Value).Ticks.ToString());
        }
        StartGame();
        Run("open Interfaces/FacebookNotAvailable");
        Run("frames 1");
        Assert.Equal(wait == "", Named("FbAvailable").activeSelf);
        Assert.Equal(wait != "", Named("FbNotAvailable").activeSelf);
        Assert.Equal(wait, Named("Menu_Wait").GetComponent<TextMesh>().text);
    }

    [Fact]
    public void UnknownTweenTypeStillMovesButReturnsFalse()
    {
        // This test runs without StartGame. The unknown type makes the call return false, yet the
        // box still reaches (1,2,3) within 11 frames, 0.22 s for a 0.2 s tween.
        GameObject box = new GameObject("Box");
        Assert.False(ProjectReferences.CustomTweenRef.CustomTweenType("Wobble", box, 1, 2, 3, 0.2f, "linear", false,
            "OnCompleteTween", 0, ""));
        Run("frames 11");
        Assert.True(box.transform.position == new Vector3(1, 2, 3));
    }

    // Holds Escape for one frame.
    static void Escape()
    {
        Run("press Escape");
        Run("frames 1");
        Run("release Escape");
    }

    static bool Playing(string clip)
    {
        // The clip name must match exactly, and the source must be playing.
        return Named("GameManager").GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
    }
}
