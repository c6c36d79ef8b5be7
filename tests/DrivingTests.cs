/*
 * Drives the car and camera scripts end to end. Each test sends command strings through Run: key
 * presses and releases, touches on named HUD objects, clicks, messages, field sets and frame
 * steps. It then reads the results back from scene objects, mainly Car_1's front WheelColliders,
 * the UIManager's pedal and steering percentages, the stop-light textures and the Main Camera's
 * transform. Every test starts with LoadLevel, and those that touch the HUD go through
 * LoadLevelWithHud first. Most assertions follow a "frames" step, because the game turns input
 * into wheel, light and camera changes during a frame.
 */
using UnityEngine;
using Xunit;

public class DrivingTests : GameTest
{
    // At the HUD's depth a unit is about 472 pixels; the pedal travels 0.4 up or down from rest.
    static UIManager Ui => ProjectReferences.UIManagerReference;

    /// <summary>
    /// Returns the front wheel of Car_1 for side "L" or "R", found by a slash path from the car.
    /// </summary>
    static WheelCollider Wheel(string side)
    {
        return Named("Car_1/WheelF" + side).GetComponent<WheelCollider>();
    }

    /// <summary>
    /// Both front wheels must match, to three decimal places, for motor and brake torque alike.
    /// </summary>
    static void AssertWheels(float motor, float brake)
    {
        foreach (string side in new[] { "L", "R" })
        {
            Assert.Equal(motor, Wheel(side).motorTorque, 3);
            Assert.Equal(brake, Wheel(side).brakeTorque, 3);
        }
    }

    // The level with its intro played: HUD in, wheel centre cached.
    static void LoadLevelWithHud()
    {
        LoadLevel();
        Run("send DemoAnimation AnimationComplete");
        Run("click PlayButtonDialogue");
        Run("frames 30");
    }

    // A touch, then the frame in which UIManager reads what InputManager saw.
    static void Touch(string args)
    {
        Run("touch " + args);
        Run("frames 1");
    }

    [Fact]
    public void J4_ArrowKeysAndSpaceDriveTheWheels()
    {
        LoadLevel();
        // Pressed keys stay down until they are released, so both arrows are held through every
        // later frame.
        Run("press UpArrow");
        Run("press LeftArrow");
        Run("frames 1");
        AssertWheels(200, 0);                          // 2x power while straight
        Assert.Equal(-3, Wheel("R").steerAngle, 3);    // eases 5 * 0.02 of the way to -30
        Run("press Space");
        Run("frames 1");
        // Space adds 50 brake torque and leaves the 200 motor torque unchanged.
        AssertWheels(200, 50);
        Run("release Space");
        Run("frames 1");
        Assert.Equal(0, Wheel("L").brakeTorque);
    }

    [Fact]
    public void J5_TouchesOnPedalBrakeAndWheelDriveTheCar()
    {
        LoadLevelWithHud();
        // With isPc false, the wheel values below follow the pedal touches rather than the keys.
        Run("set GameManager GameManager isPc false");
        Touch("Pedala Began");
        // 94.5 / 472 is about 0.2 units, half of the 0.4 travel, so the pedal reads 50 and the
        // straight wheels get 2 × 50 = 100.
        Touch("Pedala Moved 0 94.5");                  // half way up
        Assert.Equal(50, Ui.accelerationPercent, 0);
        AssertWheels(2 * Ui.accelerationPercent, 0);
        Assert.True(Named("FrontDirection").activeSelf);
        // Moves add to the pedal's place: 0.2 − 170/472 ≈ −0.16, below rest.
        Touch("Pedala Moved 0 -170");                  // below rest: reverse
        Assert.Equal(70, Ui.accelerationPercent);
        // Reverse gives the same doubled torque, but negative: −2 × 70.
        AssertWheels(-140, 0);
        Assert.True(Named("BackDirection").activeSelf);
        Assert.False(Named("FrontDirection").activeSelf);
        Touch("Pedala Ended");
        Assert.Equal(0, Ui.accelerationPercent);
        Assert.True(Named("IdleDirection").activeSelf);

        Touch("HUD_Brake Began");
        // A touch on the brake button gives the same 50 brake torque as Space.
        Assert.Equal(50, Wheel("L").brakeTorque);
        Touch("HUD_Brake Ended");

        Touch("HUD_SteeringWheel Began 40 0");
        // The steering points are offsets from the wheel's centre: right of centre to above it is
        // 90 degrees anticlockwise, a quarter turn, which reads −25.
        Touch("HUD_SteeringWheel Moved 0 40");         // a quarter turn anticlockwise
        Assert.Equal(-25, Ui.steerWheelRotationPercent, 3);
        // A quarter of the 30-degree lock gives −7.5 on both wheels after a single frame.
        Assert.Equal(-7.5, Wheel("L").steerAngle, 3);
        Assert.Equal(-7.5, Wheel("R").steerAngle, 3);
    }

    [Fact]
    public void J6_StopLightsShowBrakingAndReversing()
    {
        LoadLevel();
        Run("press DownArrow");
        AssertLights("STOP_Back");
        Run("press Space");
        AssertLights("STOP_Brake");
        Run("release Space");
        AssertLights("STOP_Back");                     // brake let go while reversing
        Run("release DownArrow");
        Run("press UpArrow");
        AssertLights("STOP_Off");
    }

    // After a frame, both stop lights show that texture.
    static void AssertLights(string texture)
    {
        Run("frames 1");
        Assert.Equal(texture, Named("StopLight_L").renderer.material.mainTexture.name);
        Assert.Equal(texture, Named("StopLight_R").renderer.material.mainTexture.name);
    }

    [Fact]
    public void J7_CameraFollowsTheCarBackCameraAndWalls()
    {
        LoadLevelWithHud();
        // Height 4 and distance −10 are the Car_1 defaults that J9 reads from the save manager.
        Transform camera = Named("Main Camera").transform;
        Assert.Equal(4, camera.position.y, 2);         // height 4, distance -10
        Assert.Equal(-10, camera.position.z, 2);
        // Only the left wheel's rpm is set, and it is enough to pull the camera in: −10 + 300/100
        // = −7.
        Run("set Car_1/WheelFL WheelCollider rpm 300");
        Run("frames 100");
        Assert.Equal(-7, camera.position.z, 2);        // distance + rpm / 100
        Run("click HUD_SetBackCamera");
        Run("frames 100");
        Assert.Equal(3, camera.position.y, 2);         // reverse height 3, distance 10 + 3
        Assert.Equal(13, camera.position.z, 2);
        // A second click on HUD_SetBackCamera goes back to the front view.
        Run("click HUD_SetBackCamera");
        Run("frames 100");
        Assert.Equal(-7, camera.position.z, 2);
        Run("set Wall Transform position 0,3,-5");     // layer 9, between car and camera
        Run("frames 10");
        Assert.Equal(-4.5, camera.position.z, 2);      // held at the wall's near face
    }

    [Fact]
    public void J8_ViewEasesToAnObjectAndBackThenReleasesTheBrakes()
    {
        LoadLevel();
        Transform camera = Named("Main Camera").transform;
        // The camera's name has a space in it, so it is quoted as a single argument.
        Run("send \"Main Camera\" ChangeCameraTarget Cargo");
        Run("send Car_1 Parked");
        Run("press UpArrow");
        // 300 frames let the view ease over to Cargo; UpArrow stays held throughout.
        Run("frames 300");
        Assert.True(Off(camera, "Cargo") < 0.02f);
        AssertWheels(0, 100);                          // parked: held, keys ignored
        Run("send \"Main Camera\" ReturnToOriginalTarget");
        Run("frames 100");
        Assert.True(Off(camera, "FrontCameraPoint") < 0.001f);
        // The braking stops after ReturnToOriginalTarget, and the still-held UpArrow gives its 200
        // again.
        AssertWheels(200, 0);
    }

    // How far the camera's view is off the direction to that object.
    static float Off(Transform camera, string name)
    {
        // Both vectors have unit length, so this is the chord between them: 0 when they agree and
        // 2 when opposite. A value of 0.02 is about 1.15 degrees.
        return (camera.forward - (Named(name).transform.position - camera.position).normalized).magnitude;
    }

    [Fact]
    public void J9_CameraDefaultsAreSavedAndSavedValuesUsedNextTime()
    {
        LoadLevel();
        // The order, as the assertions below read it: height 4, distance −10, rotation 0, then
        // reverse height 3 and reverse distance 10; the sixth value is not checked.
        Assert.Equal(new float[] { 4, -10, 0, 3, 10, 0 }, ProjectReferences.SaveManagerRef.GetCarCamera("Car_1"));
        ProjectReferences.SaveManagerRef.SaveCarCamera("Car_1", 6, -12, 20, 1, 1, 0);
        // Loading the Game interface again makes the camera manager read the values just saved;
        // 150 frames let the camera settle.
        Run("send GameManager LoadInterface Game");
        Run("frames 150");
        CameraManager manager = ProjectReferences.CameraManagerReference;
        Assert.Equal(new Vector3(0, 20, 0), manager.rotation);
        Assert.Equal(10, manager.reverseDistance);     // reverse offsets always the car's own
        Assert.Equal(3, manager.reverseHeight);
        Vector3 camera = Named("Main Camera").transform.position;
        Assert.Equal(6, camera.y, 2);                  // (0, 6, -12) swung 20 degrees round the car
        // −12 × sin 20° ≈ −4.10 and −12 × cos 20° ≈ −11.28.
        Assert.Equal(-12 * Mathf.Sin(20 * Mathf.Deg2Rad), camera.x, 2);
        Assert.Equal(-12 * Mathf.Cos(20 * Mathf.Deg2Rad), camera.z, 2);
    }

    [Fact]
    public void J15_TouchAndMouseGiveClickHoverAndPressForOneFrame()
    {
        LoadLevelWithHud();
        ClickManager clicks = ProjectReferences.ClickManagerRef;
        Run("click Car_1");                            // the mouse off the buttons

        // No frame is stepped: hover and press are reported as soon as the touch begins, but no
        // click yet.
        Run("touch HUD_Brake Began");
        Assert.Equal("HUD_Brake", clicks.GetHoverObjectName());
        Assert.True(clicks.ButtonHovered());
        Assert.True(clicks.ButtonPressed());
        Assert.Null(clicks.GetClickedObjName());
        Assert.Equal("HUD_Brake_Click", Named("HUD_Brake").renderer.material.mainTexture.name);
        // The press lasts only for the Began step, and the texture falls back to hover.
        Run("touch HUD_Brake Stationary");
        Assert.False(clicks.ButtonPressed());
        Assert.Equal("HUD_Brake_Hover", Named("HUD_Brake").renderer.material.mainTexture.name);
        Run("touch HUD_Brake Ended");
        // The click is reported when the touch ends and is gone after the next frame, along with
        // the hover.
        Assert.Equal("HUD_Brake", clicks.GetClickedObjName());
        Assert.True(clicks.ButtonClicked());
        Run("frames 1");
        Assert.Null(clicks.GetClickedObjName());
        Assert.False(clicks.ButtonHovered());
        Assert.Equal("HUD_Brake_Normal", Named("HUD_Brake").renderer.material.mainTexture.name);

        Run("click HUD_Menu");
        // A mouse click reports the very same instance, and it too is cleared after one frame.
        Assert.Same(Named("HUD_Menu"), clicks.GetClickedGameObject());
        Run("frames 1");
        Assert.Null(clicks.GetClickedGameObject());
    }

    [Theory]
    [InlineData("UpArrow", "RightArrow", 300)]        // full lock: 3x power
    [InlineData("DownArrow", "LeftArrow", -150)]      // reverse at half power
    public void TorqueGrowsWithSteeringAndReverseHasHalfPower(string pedal, string steer, float torque)
    {
        LoadLevel();
        Run("press " + steer);
        // 300 frames give the steering time to reach full lock before the pedal. A straight car
        // gets 200 (2 × 100), full lock gets 3 × 100 = 300, and reverse at half power gets −150.
        Run("frames 300");
        Run("press " + pedal);
        Run("frames 1");
        AssertWheels(torque, 0);
    }

    [Theory]
    [InlineData("UpArrow", -11, 50)]       // forward torque, wheels spinning back
    [InlineData("UpArrow", -10, 0)]        // inside the 10 rpm margin
    [InlineData("DownArrow", 11, 50)]      // reverse torque, wheels spinning forward
    public void DrivingAgainstTheSpinBrakes(string key, float rpm, float brake)
    {
        LoadLevel();
        Run("press " + key);
        Run("frames 1");
        // The first frame sets the drive direction. Only WheelFL's rpm is set, yet both wheels
        // brake when it spins against the torque by more than 10. Exactly −10 still gives 0, so
        // the margin is strict.
        Run("set Car_1/WheelFL WheelCollider rpm " + rpm);
        Run("frames 1");
        Assert.Equal(brake, Wheel("L").brakeTorque);
        Assert.Equal(brake, Wheel("R").brakeTorque);
    }

    [Fact]
    public void PedalWithinTheDeadBandKeepsTheLastValues()
    {
        LoadLevelWithHud();
        Touch("Pedala Began");
        // 200/472 ≈ 0.42 is more than the 0.4 travel, so the pedal stops at the top with 100.
        Touch("Pedala Moved 0 200");           // to the top stop
        Assert.Equal(100, Ui.accelerationPercent, 3);
        // 0.4 − 170/472 ≈ 0.04 is inside the dead band, so both 100 and forward are kept.
        Touch("Pedala Moved 0 -170");          // 0.04 above rest
        Assert.Equal(100, Ui.accelerationPercent, 3);
        Assert.True(ProjectReferences.InputManagerReference.forwardDirection);
        // −90/472 ≈ −0.19 takes the pedal to 0.15 below rest, which gives reverse at 70. Then
        // +80/472 ≈ 0.17 brings it to 0.02 above rest, inside the band, so reverse and 70 stay.
        Touch("Pedala Moved 0 -90");           // 0.15 below rest
        Touch("Pedala Moved 0 80");            // 0.02 above rest
        Assert.Equal(70, Ui.accelerationPercent);
        Assert.False(ProjectReferences.InputManagerReference.forwardDirection);
    }

    [Theory]
    [InlineData(-1)]
    [InlineData(1)]
    public void WheelStopsAtOneTurnEitherWay(int turn)
    {
        LoadLevelWithHud();
        // Quarter steps round the wheel's centre, anticlockwise for -1.
        string[] points = { "40 0", "0 40", "-40 0", "0 -40" };
        Touch("HUD_SteeringWheel Began 40 0");
        for (int step = 1; step <= 6; step++)
        {
            // C# % keeps the sign, so for turn −1 and step 1 the index is (4 − (−1)) % 4 = 1, "0
            // 40". For turn 1 it is (4 − 1) % 4 = 3, "0 −40". Six quarter steps make a turn and a
            // half.
            Touch("HUD_SteeringWheel Moved " + points[(4 - turn * step % 4) % 4]);
        }
        // The reading stops at one full turn, ±100, however far the touch goes past it.
        Assert.Equal(100 * turn, Ui.steerWheelRotationPercent, 3);
        Touch("HUD_SteeringWheel Moved " + points[(4 - turn * 5 % 4) % 4]);
        // Going back a single quarter gives 75 at once, so the half turn pushed past the stop is
        // not kept.
        Assert.Equal(75 * turn, Ui.steerWheelRotationPercent, 3);
    }
}
