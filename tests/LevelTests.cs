/*
 * Drives a loaded level through text commands and checks the rules that follow: the parking bay's
 * colour and completion, the trailer coming loose, the wreck and finish paths, the cover that
 * slides in before a screen loads, and how the bots steer. Each test starts with LoadLevel, then
 * sets state either directly on the ProjectReferences statics or with Run commands such as
 * trigger, set, send and frames. It advances at least one frame before most checks, because the
 * scripts react on their next update. BayColor and Fx read back the bay's colour and a GameManager
 * fx source.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void J10_BayTurnsGreenAndCompletesWhenTheBodyIsInsideClearOfTheEdges()
    {
        LoadLevel();
        // Level_0 shows green but never completes
        ProjectReferences.currentLoadedLevel = "Level_0";
        // With no edge touched, entering the bay turns it green after one frame, but the level is
        // Level_0 at that point, so parkingComplete stays false.
        Run("trigger ParkingBay CarBody enter");
        Run("frames 1");
        Assert.Equal(Color.green, BayColor());
        Assert.False(ProjectReferences.parkingComplete);
        // Touching an edge turns the bay white even with the body inside. The level is switched to
        // Level_1 before the next frame so that completion can be seen once the edge clears.
        Run("trigger Edge_0 CarBody enter");
        ProjectReferences.currentLoadedLevel = "Level_1";
        Run("frames 1");
        Assert.Equal(Color.white, BayColor());
        Assert.False(ProjectReferences.parkingComplete);
        // Leaving the edge while still inside the bay is the step that completes Level_1: the bay
        // goes green and parkingComplete turns true together.
        Run("trigger Edge_0 CarBody exit");
        Run("frames 1");
        Assert.Equal(Color.green, BayColor());
        Assert.True(ProjectReferences.parkingComplete);
        // Leaving the bay returns it to white.
        Run("trigger ParkingBay CarBody exit");
        Run("frames 1");
        Assert.Equal(Color.white, BayColor());
    }

    [Theory]
    [InlineData("Level_1")]
    [InlineData("Level_0")]
    public void J11_TrailerBentPast90ComesLooseAndEndsTheRun(string level)
    {
        LoadLevel();
        // The reason is cleared so the Level_0 case can show that no failure reason is set for it.
        ProjectReferences.reason = null;
        Run("set GameManager GameManager levelToLoad " + level);
        // An angle of 95 is past the 90-degree limit in the test's name. One frame later the
        // joint's connectedBody is gone.
        Run("set Trailer HingeJoint angle 95");
        Run("frames 1");
        Assert.Null(Named("Trailer").GetComponent<HingeJoint>().connectedBody);
        // only Level_1 can be built here, so Level_0's restart loads it
        Run("set GameManager GameManager levelToLoad Level_1");
        Run("frames 40");
        // Level_1 waits a second before covering the game, Level_0 covers it at once
        Assert.Equal(level == "Level_0", GameObject.Find("BlackForGame(Clone)") != null);
        // After 300 more frames only the Level_1 case has shown MissionFailed with its reason,
        // while the Level_0 case has restarted into a new Level_1 instance instead.
        Run("frames 300");
        Assert.Equal(level == "Level_1" ? "You lost the trailer" : null, ProjectReferences.reason);
        Assert.Equal(level == "Level_1", GameObject.Find("MissionFailed(Clone)") != null);
        Assert.Equal(level == "Level_0", GameObject.Find("Level_1(Clone)") != null);
    }

    [Fact]
    public void J12_WreckedCarFailsTheMissionOnce()
    {
        LoadLevel();
        // Damage 0 wrecks the car: within 5 frames the reason is set and the Camioneta script is
        // disabled.
        Run("set Car_1 Camioneta damage 0");
        Run("frames 5");
        Assert.Equal("Car was too damaged", ProjectReferences.reason);
        Assert.False(Named("Car_1").GetComponent<Camioneta>().enabled);
        // Assert.Single checks that the cover was spawned exactly once, even though several frames
        // ran with the car still wrecked.
        Assert.Single(Engine.Objects, o => o.name == "BlackForGame(Clone)");
        Run("frames 150");
        Assert.NotNull(GameObject.Find("MissionFailed(Clone)"));
    }

    [Theory]
    [InlineData("MissionFailed", "MissionFailed(Clone)")]
    [InlineData("ShowLevelComplete", "LevelComplete(Clone)")]
    [InlineData("CanRemoveGame", "TitleScreen(Clone)")]
    [InlineData("CanRestartGame", "Level_1(Clone)")]
    public void J13_GameCoverSlidesInThenLoadsTheNamedScreen(string method, string screen)
    {
        LoadLevel();
        // The level is held so its removal can be checked later. Under Unity's bool conversion a
        // destroyed GameObject reads false.
        GameObject level = Named("Level_1(Clone)");
        Run("open Loading/BlackForGame");
        // Each row pairs a method on the cover's script with the screen it ends in. CanRestartGame
        // ends in a new Level_1 instance.
        Run("send BlackForGame(Clone) CustomConstructorBackForGame " + method);
        Run("frames 20");
        // still sliding: nothing loads yet
        Assert.Null(GameObject.Find("BlackForInterfaces(Clone)"));
        Assert.True(level);
        // After 220 frames in all, the named screen exists, the old level is gone and so is the
        // cover.
        Run("frames 200");
        Assert.NotNull(GameObject.Find(screen));
        Assert.False(level);
        Assert.Null(GameObject.Find("BlackForGame(Clone)"));
    }

    [Fact]
    public void J14_BotsDriveToWaypointsBrakeForVehiclesAndPoliceWaitsForStart()
    {
        LoadLevel();
        Bot bot = Named("Bot").GetComponent<Bot>();
        Bot police = Named("PoliceBot").GetComponent<Bot>();
        // in reverse toward Waypoint_0 (22,0,-40), 5.7 degrees to the side
        Assert.Equal(-50, bot.frontLeft.motorTorque);
        Assert.InRange(bot.frontLeft.steerAngle, -6f, -5.4f);
        // PoliceBot gives no torque until StartBot is sent.
        Assert.Equal(0, police.frontLeft.motorTorque);
        // the car's body behind the bot
        Run("set Car_1 Transform position 20,0,-25");
        Run("frames 1");
        // The bot is reversing, so a vehicle behind it is in its path: it brakes with 20 and cuts
        // its motor to 0.
        Assert.Equal(20, bot.frontLeft.brakeTorque);
        Assert.Equal(0, bot.frontLeft.motorTorque);
        Run("send PoliceBot StartBot");
        Run("frames 1");
        Assert.Equal(-50, police.frontLeft.motorTorque);
        // The siren is found by clip prefix among GameManager's sources. It must be playing and
        // looping.
        AudioSource siren = Fx("Politie01");
        Assert.True(siren.isPlaying && siren.loop);
        // leaving the game removes the bots, which stops the fx
        Run("send GameManager LoadInterface TitleScreen");
        Run("frames 150");
        Assert.False(bot);
        Assert.False(siren.isPlaying);
    }

    [Fact]
    public void J23_ParkedLevelPlaysTheVoiceOrbitsThenShowsLevelComplete()
    {
        LoadLevel();
        // Health 80 with the timer not started gives the full Complete voice, as in the Level_1
        // row of the finish-voice theory.
        Run("send \"Main Camera\" UpdateDamage 80");
        Run("trigger ParkingBay CarBody enter");
        Run("frames 3");
        // Three frames after parking, the level has a FinalAnimation, the voice is playing and the
        // camera manager is disabled while the animation moves the camera.
        Assert.NotNull(Named("Level_1(Clone)").GetComponent<FinalAnimation>());
        Assert.StartsWith("Character0_Complete", Fx("Character0_").clip.name);
        Assert.False(ProjectReferences.CameraManagerReference.enabled);
        Vector3 car = Named("Car_1").transform.position;
        // Offsets are taken from the car so that the check measures the orbit, not the world
        // position.
        Vector3 before = ProjectReferences.MainCameraRef.transform.position - car;
        // 2.5 s at 72 degrees a second: the other side of the car
        Run("frames 125");
        Vector3 after = ProjectReferences.MainCameraRef.transform.position - car;
        // Half a turn mirrors x and z and keeps the height, compared to 2 decimals.
        Assert.Equal(-before.x, after.x, 2);
        Assert.Equal(-before.z, after.z, 2);
        Assert.Equal(before.y, after.y, 2);
        Run("frames 250");
        Assert.NotNull(GameObject.Find("LevelComplete(Clone)"));
    }

    [Fact]
    public void J24_DemoAnimationHidesTheCargoThenShowsTheDialogue()
    {
        LoadLevel();
        // DestroyCargo acts with no frame advanced, and it hides Cargo rather than removing it.
        Run("send DemoAnimation DestroyCargo");
        Assert.False(Named("Cargo").activeSelf);
        // AnimationComplete removes the DemoAnimation object by the next frame, while the level
        // stays.
        Run("send DemoAnimation AnimationComplete");
        Run("frames 1");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "DemoAnimation");
        Assert.True(Named("Level_1(Clone)"));
        Assert.True(Named("DialogueHolder").activeSelf);
        string text = Named("Level_1(Clone)").GetComponent<SimpleParkingGame>().levelText;
        // LevelText holds the levelText wrapped with line breaks. Putting spaces back must give
        // the original text, which holds only if the wrap breaks at single spaces.
        Assert.Equal(text, Named("LevelText").GetComponent<TextMesh>().text.Replace("\n", " "));
        Assert.Equal("Boss_1", Named("DialoguePicture").renderer.material.mainTexture.name);
    }

    [Fact]
    public void AnEdgeTouchedByAnyColliderKeepsTheBayWhite()
    {
        LoadLevel();
        Run("trigger ParkingBay CarBody enter");
        // The trailer touching Edge_2, not the body, is enough to keep the bay white.
        Run("trigger Edge_2 Trailer enter");
        Run("frames 1");
        Assert.Equal(Color.white, BayColor());
        // the body crosses the same edge and leaves it: the trailer still touches it
        Run("trigger Edge_2 CarBody enter");
        Run("trigger Edge_2 CarBody exit");
        Run("frames 1");
        Assert.Equal(Color.white, BayColor());
        Assert.False(ProjectReferences.parkingComplete);
        // Only when the last collider leaves the edge does the bay turn green again.
        Run("trigger Edge_2 Trailer exit");
        Run("frames 1");
        Assert.Equal(Color.green, BayColor());
    }

    /// <summary>
    /// At 50 frames a second, 80 s is 4000 frames. Level_1 at 80 s with health 80 earns Complete.
    /// At 0 s with health 50, low health alone loses it. Level_24 at 80 s is over its 70 s target.
    /// </summary>
    [Theory]
    [InlineData("Level_1", 80, 80, "Character0_Complete")]
    [InlineData("Level_1", 0, 50, "Character0_LevelCompleteWithoutCoins")]
    [InlineData("Level_24", 80, 80, "Character0_LevelCompleteWithoutCoins")]
    public void FinishVoiceFollowsTheLevelsTargetTimeAndHealth(string level, int seconds, int health, string clip)
    {
        LoadLevel();
        // Level_1's target is 120 s, Level_24's 70 s
        ProjectReferences.currentLoadedLevel = level;
        Run("send \"Main Camera\" UpdateDamage " + health);
        Run("send GameManager StartTimer");
        Run("frames " + seconds * 50);
        Run("trigger ParkingBay CarBody enter");
        Run("frames 3");
        Assert.StartsWith(clip, Fx("Character0_").clip.name);
    }

    [Fact]
    public void BotReachesAWaypointWithin3UnitsAndLoopsToTheFirst()
    {
        LoadLevel();
        Bot bot = Named("Bot").GetComponent<Bot>();
        // steer 0: straight back to the target; +-30: turning to a target to the side
        Run("set Bot Transform position 22,1,-36.9");
        Run("frames 1");
        Assert.Equal(0, bot.frontLeft.steerAngle, 2);
        Run("set Bot Transform position 22,1,-37.1");
        Run("frames 1");
        Assert.Equal(30, bot.frontLeft.steerAngle, 2);
        // Far from the current target, the bot is still turning to one side at the full 30.
        Run("set Bot Transform position 10,1,-47.5");
        Run("frames 1");
        Assert.Equal(30, bot.frontLeft.steerAngle, 2);
        // past Waypoint_2: back to Waypoint_0
        Run("set Bot Transform position 0,1,-37.5");
        Run("frames 1");
        Assert.Equal(-30, bot.frontLeft.steerAngle, 2);
    }

    static Color BayColor()
    {
        // The bay's colour is read from the material of its Graphic child.
        return Named("Graphic").renderer.material.color;
    }

    // the fx source on GameManager whose clip name starts so
    static AudioSource Fx(string clip)
    {
        // Single throws if no source or more than one source matches, so the test fails when the
        // clip is missing or doubled.
        return Named("GameManager").GetComponents<AudioSource>().Single(s => s.clip != null && s.clip.name.StartsWith(clip));
    }
}
