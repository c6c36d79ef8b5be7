// The host's scene (Unity's part): the objects, layers and components that the game's scripts find by
// name, and the prefabs they load, built in code since engine scenes can't be had here.
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Button puts every clickable collider on this layer; InputManager raycasts with mask 256,
    /// which is 1 &lt;&lt; 8, so touches hit only these objects.
    /// </summary>
    public const int Clickable = 8;

    /// <summary>Clears the engine stand-in, registers the prefabs and builds the start scene.</summary>
    public static void Build()
    {
        // Reset comes first so the objects built below are the whole scene, and the prefab
        // factories are in place before any script calls Resources.Load.
        Engine.Reset();
        RegisterPrefabs();

        // CameraManager starts disabled: AssetsLoader.BeginLoadingGame enables it once a car
        // exists, and BeginLoadinInterfaceProcess disables it again.
        GameObject camera = Obj("Main Camera", null, 0, 2, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraManager>().enabled = false;
        camera.AddComponent<ClickManager>();
        camera.AddComponent<UIManager>();
        // At local z 0.5, the blocker is nearer the camera than the HUD at 1.1 and the screens at
        // 1.2, so a ray from the camera reaches it first.
        Button("AllAssetsBlocker", camera, 0, 0, 5, 5).transform.localPosition = new Vector3(0, 0, 0.5f);
        Obj("SceneCover", camera, 0, 0, 1.3f).transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        // HUD: its panels are placed at the screen's top corners at depth 1.1 by EnableInterface.
        GameObject hud = Obj("HUD", camera, 0, 0, 0);
        // Button takes name, parent, x, y, width and height; positions are local to the parent,
        // here LeftSide at depth 1.1 in camera space.
        GameObject left = Obj("LeftSide", hud, -0.85f, 0.63f, 1.1f);
        Button("HUD_SteeringWheel", left, 0.4f, -0.9f, 0.4f, 0.4f);
        Obj("HUD_Avatar", left, 0.1f, -0.1f, 0).AddComponent<SpriteRenderer>();
        // Health text and bar sit outside the HUD: EnableDialogue finds them while the HUD is off.
        Obj("CarDamage", camera, -0.6f, 0.53f, 1.1f).AddComponent<TextMesh>();
        Obj("HUD_LifeBar", camera, -0.6f, 0.48f, 1.1f).AddComponent<MeshRenderer>();
        GameObject right = Obj("RightSide", hud, 0.85f, 0.63f, 1.1f);
        Button("HUD_Menu", right, -0.1f, -0.1f, 0.1f, 0.1f);
        Button("HUD_SetCamera", right, -0.25f, -0.1f, 0.1f, 0.1f);
        Button("HUD_SetBackCamera", right, -0.4f, -0.1f, 0.1f, 0.1f);
        Button("HUD_Brake", right, -0.45f, -1.05f, 0.15f, 0.15f);
        Button("AccelerationButton", right, -0.15f, -0.8f, 0.15f, 0.9f);
        // Pedala is moved 0.01 toward the camera so it lies in front of AccelerationButton;
        // InputManager counts a hit on either one as acceleration.
        Button("Pedala", right, -0.15f, -0.8f, 0.12f, 0.12f).transform.localPosition = new Vector3(-0.15f, -0.8f, -0.01f);
        // PedalaSus and PedalaJos sit 0.4 above and below Pedala's y of -0.8.
        Obj("PedalaSus", right, -0.15f, -0.4f, 0);
        Obj("PedalaJos", right, -0.15f, -1.2f, 0);
        // The three direction objects share one spot.
        Obj("FrontDirection", right, -0.35f, -0.5f, 0);
        Obj("BackDirection", right, -0.35f, -0.5f, 0);
        Obj("IdleDirection", right, -0.35f, -0.5f, 0);
        // The HUD buttons swap their pictures as the pointer hovers and presses them.
        foreach (string name in new[] { "HUD_Menu", "HUD_SetCamera", "HUD_SetBackCamera", "HUD_Brake" })
        {
            // The four are direct children of RightSide, which FindChild needs; the texture names,
            // such as HUD_Menu_Normal, are what show prints for them.
            ChangeButtonState states = right.transform.FindChild(name).gameObject.AddComponent<ChangeButtonState>();
            states.normalTexture = new Texture2D { name = name + "_Normal" };
            states.hoverTexture = new Texture2D { name = name + "_Hover" };
            states.clickTexture = new Texture2D { name = name + "_Click" };
        }

        // Level intro: EnableDialogue places its sides at the screen's bottom corners.
        GameObject dialogue = Obj("DialogueHolder", camera, 0, 0, 1.1f);
        Obj("DialoguePicture", dialogue, 0, 0.2f, 0).AddComponent<MeshRenderer>();
        GameObject leftDialogue = Obj("LeftSideDialogue", dialogue, 0, 0, 0);
        GameObject levelText = Obj("LevelText", leftDialogue, 0.3f, 0.5f, 0);
        // MeshTextBreaker measures a TextMesh through its renderer's bounds, so LevelText carries
        // a MeshRenderer beside its TextMesh.
        levelText.AddComponent<TextMesh>().characterSize = 0.05f;
        levelText.AddComponent<MeshRenderer>();
        GameObject rightDialogue = Obj("RightSideDialogue", dialogue, 0, 0, 0);
        Obj("RightTextMargin", rightDialogue, -0.3f, 0.5f, 0);
        Button("PlayButtonDialogue", rightDialogue, -0.2f, 0.15f, 0.2f, 0.1f);
        // The dialogue and the Instructions object start inactive.
        dialogue.SetActive(false);
        Obj("Instructions", camera, 0, 0, 1.1f).SetActive(false);

        GameObject levelTime = Obj("LevelTime", null, 0, 0, 0);
        levelTime.AddComponent<GUIText>();
        // AutoPositionTime writes "Time: N" into this GUIText each Update, reading TimerManager.
        levelTime.AddComponent<AutoPositionTime>();
        // GameManager.Awake finds LoadingText by this name and turns it off.
        Obj("LoadingText", null, 0, 0, 0).AddComponent<GUIText>().text = "Loading...";

        // The managers; GameManager comes last, as its Awake finds the others.
        GameObject managers = Obj("GameManager", null, 0, 0, 0);
        managers.AddComponent<AssetsLoader>();
        managers.AddComponent<BlockerManager>();
        managers.AddComponent<CustomTween>();
        managers.AddComponent<SoundManager>();
        managers.AddComponent<SaveManager>();
        managers.AddComponent<InputManager>();
        managers.AddComponent<TimerManager>();
        managers.AddComponent<FacebookTest>();
        GameManager gameManager = managers.AddComponent<GameManager>();
        // AssetsLoader.BeginLoadingGame loads "Levels/" and "Cars/" plus these names, which match
        // the registrations in RegisterPrefabs.
        gameManager.carToLoad = "Car_1";
        gameManager.levelToLoad = "Level_1";
        gameManager.isPc = true;
    }

    static void RegisterPrefabs()
    {
        // The keys are the paths scripts pass to Resources.Load; the BlackForGame cover carries
        // the BackForGame component, which LevelManager gets by that type.
        Resources.Register("Loading/BlackForInterfaces", () => Cover("BlackForInterfaces").AddComponent<BlackForInterfaces>().gameObject);
        Resources.Register("Loading/BlackForGame", () => Cover("BlackForGame").AddComponent<BackForGame>().gameObject);

        Resources.Register("Interfaces/TitleScreen", () => Root<TitleScreenManager>("TitleScreen"));
        Resources.Register("Interfaces/TitleScreenSettings", () => Root<TitleScreenSettings>("TitleScreenSettings"));
        Resources.Register("Interfaces/SetCameraPanel", () => Root<SetCameraManager>("SetCameraPanel"));
        Resources.Register("Interfaces/InGameMenu", () => Root<InGameMenuManager>("InGameMenu"));
        // MissionFailed and LevelComplete carry no script and no buttons.
        Resources.Register("Interfaces/MissionFailed", () => Obj("MissionFailed", null, 0, 0, 0));
        Resources.Register("Interfaces/LevelComplete", () => Obj("LevelComplete", null, 0, 0, 0));
        Resources.Register("Interfaces/Credits", () => Buttons(Root<CreditsManager>("Credits"), "Back"));
        Resources.Register("Interfaces/GameComplete", () => Buttons(Root<GameCompleteManager>("GameComplete"), "GameCompleteBG"));
        Resources.Register("Interfaces/ExitConfirmation", () => InFront(Buttons(Root<ExitConfirmation>("ExitConfirmation"), "Menu_Back", "Menu_Buy")));
        Resources.Register("Interfaces/Upgrades", () =>
        {
            // Buttons puts the three coin buttons at x 0.3, 0.1 and -0.1, with the coin text above
            // them at y 0.4.
            GameObject root = Buttons(Root<UpgradesManager>("Upgrades"), "Coins_1", "Coins_2", "Coins_3");
            Obj("Menu_Coins", root, 0, 0.4f, 0).AddComponent<TextMesh>();
            return root;
        });
        Resources.Register("Interfaces/UpgradeConfirmation", () =>
        {
            GameObject root = Buttons(Root<UpgradeConfirmation>("UpgradeConfirmation"), "Menu_Back", "Menu_Buy", "Menu_Shop");
            Obj("Menu_Info", root, 0, 0.3f, 0).AddComponent<TextMesh>();
            return InFront(root);
        });
        Resources.Register("Interfaces/FacebookNotAvailable", () =>
        {
            GameObject root = Buttons(Root<FacebookNotAvailable>("FacebookNotAvailable"), "Menu_Back");
            // A row below Menu_Back, so that Menu_Buy is not behind it.
            Buttons(Obj("FbAvailable", root, 0, -0.15f, 0), "Menu_Buy", "drag", "scratch");
            // Menu_Wait is nested under FbNotAvailable, one level below the root.
            Obj("Menu_Wait", Obj("FbNotAvailable", root, 0, 0, 0), 0, 0.3f, 0).AddComponent<TextMesh>();
            return InFront(root);
        });
        Resources.Register("Levels/Level_1", Level);
        Resources.Register("Cars/Car_1", Car);
    }

    /// <summary>
    /// The level root carries LevelManager, which adds FinalAnimation once parkingComplete turns
    /// true, and SimpleParkingGame, whose cargo sits 5 units beside the bay.
    /// </summary>
    static GameObject Level()
    {
        GameObject level = Obj("Level_1", null, 0, 0, 0);
        level.AddComponent<LevelManager>();
        SimpleParkingGame game = level.AddComponent<SimpleParkingGame>();
        game.levelText = "Back the trailer into the bay marked on the ground before the site closes";
        game.bossName = "Boss_1";
        game.cargo = Obj("Cargo", level, 5, 0, 30);

        // All four edge triggers sit at the bay's origin, and each has an OnTriggerEventsHandler.
        GameObject bay = Obj("ParkingBay", level, 0, 0, 30);
        bay.AddComponent<BoxCollider>();
        Obj("Graphic", bay, 0, 0, 0).AddComponent<MeshRenderer>();
        bay.AddComponent<CheckParking>();
        for (int i = 0; i < 4; i++)
        {
            Obj("Edge_" + i, bay, 0, 0, 0).AddComponent<OnTriggerEventsHandler>();
        }
        // The wall is on layer 9, not Clickable, so InputManager's mask of 256 never hits it.
        GameObject wall = Obj("Wall", level, 0, 0, -30);
        wall.AddComponent<BoxCollider>();
        wall.layer = 9;

        // Both bots get the same three waypoints.
        GameObject waypoints = Obj("Waypoints", level, 0, 0, 0);
        Obj("Waypoint_0", waypoints, 22, 0, -40);
        Obj("Waypoint_1", waypoints, 10, 0, -50);
        Obj("Waypoint_2", waypoints, 0, 0, -40);
        // The two bots start 40 apart at x 20 and x -20, both 20 units behind the origin.
        Bot("Bot", level, waypoints, 20, false);
        Bot("PoliceBot", level, waypoints, -20, true);

        GameObject demo = Obj("DemoAnimation", level, 0, 0, 0);
        // The demo's objToDestroy is the level root itself.
        demo.AddComponent<DemoAnimationComplete>().objToDestroy = level;
        return level;
    }

    static void Bot(string name, GameObject level, GameObject waypoints, float x, bool isPolice)
    {
        GameObject obj = Obj(name, level, x, 1, -20);
        Bot bot = obj.AddComponent<Bot>();
        bot.isPolice = isPolice;
        // Front wheels sit 1 to each side and 2 ahead; RayDestination lies 8 units behind the bot.
        bot.frontLeft = Obj("WheelFL", obj, -1, 0, 2).AddComponent<WheelCollider>();
        bot.frontRight = Obj("WheelFR", obj, 1, 0, 2).AddComponent<WheelCollider>();
        bot.maxPower = -50;
        bot.maxRPM = 100;
        bot.maxDrivingWheelRotation = 30;
        bot.waypoints = waypoints.transform;
        bot.turnHelper = Obj("TurnHelper", obj, 0, 0, 0).transform;
        bot.rayDestination1 = Obj("RayDestination", obj, 0, 0, -8).transform;
    }

    static GameObject Car()
    {
        GameObject car = Obj("Car_1", null, 0, 0, 0);
        // The car's Rigidbody is also the HingeJoint's connectedBody below, so it is added first.
        car.AddComponent<Rigidbody>();
        Obj("FrontCameraPoint", car, 0, 1, 4);
        Obj("RayCastOrigin", car, 0, 2, 0);
        GameObject body = Obj("CarBody", car, 0, 1, 0);
        // CarBody is 5 long and centred at z 0, so its rear is at -2.5, where the stop lights sit.
        body.transform.localScale = new Vector3(2, 2, 5);
        body.AddComponent<BoxCollider>();
        GameObject stopLights = Obj("StopLights", car, 0, 1, -2.5f);
        Obj("StopLight_L", stopLights, -0.8f, 0, 0).AddComponent<MeshRenderer>();
        Obj("StopLight_R", stopLights, 0.8f, 0, 0).AddComponent<MeshRenderer>();
        // The 12-long trailer centred at z -9 spans -15 to -3, which leaves 0.5 between it and the
        // body's rear at -2.5.
        GameObject trailer = Obj("Trailer", car, 0, 1, -9);
        trailer.transform.localScale = new Vector3(2, 2, 12);
        trailer.AddComponent<BoxCollider>();
        trailer.AddComponent<HingeJoint>().connectedBody = car.GetComponent<Rigidbody>();
        trailer.AddComponent<DetachTrailer>();

        Camioneta camioneta = car.AddComponent<Camioneta>();
        camioneta.frontLeft = Obj("WheelFL", car, -1, 0, 2).AddComponent<WheelCollider>();
        camioneta.frontRight = Obj("WheelFR", car, 1, 0, 2).AddComponent<WheelCollider>();
        // Only the numbers are set here; Camioneta itself reads them.
        camioneta.steerSpeedOnPC = 5;
        camioneta._maxPower = 100;
        camioneta._brakepower = 50;
        camioneta._maxWheelRotation = 30;
        camioneta._centerOfMassAdjustment = -0.5f;
        camioneta._distance = -10;
        camioneta._height = 4;
        camioneta._reverseDistance = 10;
        camioneta._reverseHeight = 3;
        camioneta._damping = 5;
        return car;
    }

    /// <summary>A cover starts to the side of the view and slides in front of it.</summary>
    static GameObject Cover(string name)
    {
        // BackForGame tweens this cover from x 7.8 to (2.6, 0, -4.2) in 0.5 s, a move of 5.2 along
        // x at the same depth.
        GameObject cover = Obj(name, null, 7.8f, 0, -4.2f);
        cover.AddComponent<MeshRenderer>();
        return cover;
    }

    /// <summary>A screen's root object with its script.</summary>
    static GameObject Root<T>(string name) where T : Component
    {
        GameObject root = Obj(name, null, 0, 0, 0);
        root.AddComponent<T>();
        return root;
    }

    /// <summary>
    /// A pop-up's parts sit 0.05 nearer the camera than the screen under it (the root faces back, so
    /// local +z is toward the camera), so that its buttons, not the screen's, take the clicks.
    /// </summary>
    static GameObject InFront(GameObject root)
    {
        // Only direct children move; a nested row such as FbAvailable moves as a whole and keeps
        // its own y of -0.15.
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Transform part = root.transform.GetChild(i);
            part.localPosition = new Vector3(part.localPosition.x, part.localPosition.y, 0.05f);
        }
        return root;
    }

    /// <summary>Adds a row of clickable buttons under parent.</summary>
    static GameObject Buttons(GameObject parent, params string[] names)
    {
        for (int i = 0; i < names.Length; i++)
        {
            // x = 0.3 - 0.2i gives 0.3, 0.1 and -0.1; at width 0.15, neighbours are 0.05 apart.
            Button(names[i], parent, 0.3f - 0.2f * i, -0.2f, 0.15f, 0.08f);
        }
        return parent;
    }

    static GameObject Button(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject button = Obj(name, parent, x, y, 0);
        // A depth of 0.01 keeps the box collider a flat panel.
        button.transform.localScale = new Vector3(width, height, 0.01f);
        button.AddComponent<BoxCollider>();
        button.AddComponent<MeshRenderer>();
        button.layer = Clickable;
        return button;
    }

    static GameObject Obj(string name, GameObject parent, float x, float y, float z)
    {
        GameObject obj = new GameObject(name);
        if (parent != null)
        {
            // Parenting comes before setting the position, so x, y and z are in the parent's
            // space, and the rotation is zeroed to follow the parent's.
            obj.transform.parent = parent.transform;
            obj.transform.localRotation = Quaternion.identity;
        }
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }
}
