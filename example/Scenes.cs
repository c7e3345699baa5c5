/*
 * Hands the engine the game's four scenes as name and builder pairs. Engine.Start loads the first
 * entry, and Application.LoadLevel picks later ones by index or by name. Each builder runs inside
 * Engine.Load, after the objects not kept from the previous scene are destroyed. Make registers
 * every new object in the scene list, and Awake and OnEnable reach the scripts only after the
 * builder returns, so every field wired here is set before a script sees it. Objects passed to
 * Engine.Prefab leave that list, get no messages and serve only as templates for Instantiate.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Builds each scene's objects in code, as the engine's scene files would, named as the scripts
/// look them up or bind them. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The array index is the scene number. LoadLevel(int) uses it directly, and LoadLevel(string)
    /// searches Name. Application.loadedLevel and loadedLevelName report the entry last built, so
    /// moving an entry renumbers every scene after it.
    /// </summary>
    public static readonly (string Name, Action Build)[] BuildOrder =
    {
        ("Splash", Splash),
        ("Main", MainScene),
        ("Title", Title),
        ("Level", Level)
    };

    static void Splash()
    {
        Make("SplashScreen").AddComponent<BSplashScreen>();
    }

    static void MainScene()
    {
        Make("Loader").AddComponent<BMain>();

        GameObject objAudio = Make("Audio");
        BAudio objAudioScript = objAudio.AddComponent<BAudio>();

        // Every public AudioClip field of BAudio gets a blank clip named after the field, so a
        // clip field added to BAudio is filled with no change here; fields of other types are left
        // alone.
        foreach (FieldInfo objField in typeof(BAudio).GetFields().Where(objField => objField.FieldType == typeof(AudioClip)))
        {
            objField.SetValue(objAudioScript, new AudioClip(objField.Name));
        }

        // GetComponent<AudioSource>() returns this first, clipless source, so Host.Show reports on
        // it. The second source takes Run, which the loop above fills, so that line must come
        // after the loop.
        objAudio.AddComponent<AudioSource>();
        objAudio.AddComponent<AudioSource>().clip = objAudioScript.Run;

        Make("UnibillService").AddComponent<BUnibill>();
        Make("GooglePlayGameServices").AddComponent<BGooglePlayGameServices>();
        Make("EveryPlay").AddComponent<BEveryPlay>();
        Make("UnityAds").AddComponent<BUnityAds>();
    }

    static void Title()
    {
        BPlayer objPlayer = Player(100);
        objPlayer.LevelLight = LevelLight();
        Zone("Forest", 0, Obstacle("Tree"), Obstacle("Rock"));

        GameObject objMenu = Make("Menu");
        BTitleScene objTitle = objMenu.AddComponent<BTitleScene>();
        BShop objShop = objMenu.AddComponent<BShop>();
        BGameServicesButtons objServices = objMenu.AddComponent<BGameServicesButtons>();

        Moonbeams(null);

        // TitleScreen stays active, so its six buttons are what GameObject.Find and Host.Click
        // reach when the scene opens; each panel below starts hidden.
        Transform objPanel = Make("TitleScreen").transform;
        objTitle.TitleScreen = objPanel.gameObject;
        Press("Play", objPanel, objTitle.Play);
        Press("Store", objPanel, objTitle.Store);
        Press("Options", objPanel, objTitle.Options);
        Press("WatchReplays", objPanel, objTitle.WatchReplays);
        Press("Achievements", objPanel, objServices.ShowAchievementsUserInterface);
        Press("Leaderboard", objPanel, objServices.ShowLeaderboardUserInterface);

        // activeInHierarchy carries the panel's inactivity to every child, so "click
        // UpgradeMagnet" prints "no button UpgradeMagnet" until something activates
        // PowerUpInformation.
        objPanel = Hidden("PowerUpInformation");
        objTitle.PowerUpInformation = objPanel.gameObject;
        objShop.MagnetDuration = Label("MagnetDuration", objPanel, string.Empty);
        objShop.ShieldDuration = Label("ShieldDuration", objPanel, string.Empty);
        objShop.HourglassDuration = Label("HourglassDuration", objPanel, string.Empty);
        Press("UpgradeMagnet", objPanel, objShop.UpgradeMagnetDuration);
        Press("UpgradeShield", objPanel, objShop.UpgradeShieldDuration);
        Press("UpgradeHourglass", objPanel, objShop.UpgradeHourglassDuration);
        Press("RemoveAdsButton", objPanel, objShop.RemoveAds);
        Press("GetMoonbeams", objPanel, objTitle.BuyMoonbeamsButton);
        // Back exists here and in OptionsPanel. GameObject.Find returns the first active match in
        // creation order, so with both panels shown a click on Back reaches this one.
        Press("Back", objPanel, objTitle.Back);

        objPanel = Hidden("BuyMoonbeams");
        objTitle.BuyMoonbeams = objPanel.gameObject;
        // Press takes a parameterless Action, so the amounts 100 and 500 are fixed inside lambdas
        // that capture objShop.
        Press("Buy100", objPanel, () => objShop.BuyMoonbeams(100));
        Press("Buy500", objPanel, () => objShop.BuyMoonbeams(500));
        Press("BackToStore", objPanel, objTitle.Store);

        objPanel = Hidden("OptionsPanel");
        objTitle.OptionsButton = objPanel.gameObject;
        // Press returns the Button, which Toggle relabels and tints before it is stored in the
        // script's field.
        objTitle.MusicButton = Toggle(Press("Music", objPanel, objTitle.ToggleMusic));
        objTitle.SoundButton = Toggle(Press("Sound", objPanel, objTitle.ToggleSound));
        objTitle.TutorialButton = Toggle(Press("Tutorial", objPanel, objTitle.ToggleTutorial));
        Press("Back", objPanel, objTitle.Back);

        // Once out of the scene list, these get no Awake, Start, Update or physics.
        GameObject objMagnetParticles = Engine.Prefab(Make("MagnetParticles"));
        GameObject objShieldParticles = Engine.Prefab(Make("ShieldParticles"));
        // Instantiate copies components with MemberwiseClone, so every power-up clone still points
        // at the two shared particle templates, not at copies of them.
        objTitle.MagnetPowerUp = Engine.Prefab(PowerUp("MagnetPowerUp", objMagnetParticles, objShieldParticles));
        objTitle.ShieldPowerUp = Engine.Prefab(PowerUp("ShieldPowerUp", objMagnetParticles, objShieldParticles));
        objTitle.TimePowerUp = Engine.Prefab(PowerUp("TimePowerUp", objMagnetParticles, objShieldParticles));
    }

    static void Level()
    {
        // Make's default position is world origin, so the particles made next sit at a local
        // offset of (0, -1, 0) under a Player at (0, 1, 0) and keep it as the Player moves.
        BPlayer objPlayer = Player(450);
        GameObject objMagnetParticles = Make("MagnetParticles", objPlayer.transform);
        GameObject objShieldParticles = Make("ShieldParticles", objPlayer.transform);
        objMagnetParticles.SetActive(false);
        objShieldParticles.SetActive(false);

        objPlayer.DistanceText = Label("DistanceText", null, string.Empty);
        objPlayer.SpeedText = Label("SpeedText", null, string.Empty);
        objPlayer.LightText = Label("LightText", null, string.Empty);
        objPlayer.TimeText = Label("TimeText", null, string.Empty);
        objPlayer.LightsCollectedText = Label("LightsCollectedText", null, string.Empty);
        objPlayer.TimesJumpedText = Label("TimesJumpedText", null, string.Empty);
        objPlayer.MetersWithoutLightText = Label("MetersWithoutLightText", null, string.Empty);
        objPlayer.MagnetsCollectedText = Label("MagnetsCollectedText", null, string.Empty);
        objPlayer.ShieldsCollectedText = Label("ShieldsCollectedText", null, string.Empty);
        objPlayer.HourglassesCollectedText = Label("HourglassesCollectedText", null, string.Empty);
        objPlayer.MetersInTheDarkText = Label("MetersInTheDarkText", null, string.Empty);
        objPlayer.TimesPlayedText = Label("TimesPlayedText", null, string.Empty);

        objPlayer.LevelLight = LevelLight();
        objPlayer.LevelLight.gameObject.AddComponent<BLight>().LevelLight = objPlayer.LevelLight;

        // The ground box spans x -50 to 50, y -1 to 0 and z -10 to 3300. StepPhysics rests the
        // Player on its top at 0 + 1 = 1, the capsule's half height.
        GameObject objGround = Make("Ground", null, new Vector3(0, -0.5f, 1645));
        objGround.tag = "Terrain";
        objGround.AddComponent<BoxCollider>().size = new Vector3(100, 1, 3310);

        GameObject objTree = Obstacle("Tree");
        GameObject objRock = Obstacle("Rock");
        string[] arrZones = { "Forest", "Cave1", "Desert", "Cave2", "Volcano", "Cave3" };

        for (int intZone = 0; intZone < arrZones.Length; intZone++)
        {
            // The starts are 0, then intZone × 500 + 1: Cave1 501, Desert 1001, Cave2 1501,
            // Volcano 2001 and Cave3 2501.
            Zone(arrZones[intZone], intZone == 0 ? 0 : intZone * 500 + 1, objTree, objRock);
        }

        foreach (int intZ in new[] { 20, 40, 60 })
        {
            // Each light's box spans y 0.83 to 1.83, which lies within the Player's 0 to 2, so a
            // Player whose x is within 1 of 0 touches every light.
            Pickup("CollectibleLight", new Vector3(0, 1.33f, intZ), 0.5f).AddComponent<BCollectibleLight>();
        }

        foreach (int intZ in new[] { 150, 450 })
        {
            // The y gap of 1 to a Player at y 1 is within the 0.5 + 1 reach.
            Pickup("CrescentMoon", new Vector3(0, 0, intZ), 0.5f).AddComponent<BCollectibleMoonbeam>();
        }

        GameObject objTime = PowerUp("TimePowerUp", objMagnetParticles, objShieldParticles);
        GameObject objShield = PowerUp("ShieldPowerUp", objMagnetParticles, objShieldParticles);
        GameObject objMagnet = PowerUp("MagnetPowerUp", objMagnetParticles, objShieldParticles);
        objTime.transform.position = new Vector3(0, 2, 250);
        objShield.transform.position = new Vector3(0, 2, 350);
        objMagnet.transform.position = new Vector3(0, 2, 450);

        foreach (GameObject objPowerUp in new[] { objTime, objShield, objMagnet })
        {
            // A kinematic body keeps StepPhysics from moving the power-up with gravity, yet it
            // still counts as a body in contact tests.
            objPowerUp.AddComponent<Rigidbody>().isKinematic = true;
        }

        GameObject objMain = Make("Main");
        BContinue objContinue = objMain.AddComponent<BContinue>();
        BLevel objLevel = objMain.AddComponent<BLevel>();
        BCometRain objCometRain = objMain.AddComponent<BCometRain>();
        // While disabled, BCometRain gets Awake at load but no OnEnable, and it gets no Start or
        // Update until it is enabled.
        objCometRain.enabled = false;
        objMain.AddComponent<BAchievements>();
        BTutorial objTutorial = objMain.AddComponent<BTutorial>();

        // The BMoonbeams under this hidden canvas gets no Start or Update, and Host.Show does not
        // list the canvas's children until it is shown.
        Transform objCanvas = Hidden("ContinueCanvas", objMain.transform);
        objContinue.ContinueCanvas = objCanvas.gameObject;
        objContinue.ContinueSlider = Make("ContinueSlider", objCanvas).AddComponent<Slider>();
        objContinue.PayMoonbeamsButton = Press("PayMoonbeams", objCanvas, objContinue.PayMoonbeams);
        Moonbeams(objCanvas);

        objLevel.Sandstorm = Hidden("Sandstorm", objMain.transform).gameObject;
        objLevel.Embers = Hidden("Embers", objMain.transform).gameObject;
        objTutorial.Instructions = Enumerable.Range(1, 4).Select(intIndex => Hidden("Instruction" + intIndex, objMain.transform).gameObject).ToArray();

        foreach (GameObject objInstruction in objTutorial.Instructions)
        {
            // The label uses the name's last character: Instruction3 gives "(instruction 3)".
            objInstruction.AddComponent<Text>().text = "(instruction " + objInstruction.name.Last() + ")";
        }

        objTutorial.MagnetPowerUp = objMagnet;
        objTutorial.ShieldPowerUp = objShield;
        objTutorial.TimePowerUp = objTime;

        GameObject objComet = Pickup("Comet", Vector3.zero, 0.5f);
        // Clearing isTrigger makes the comet solid. A touch then sends OnCollisionEnter once, when
        // it begins, instead of trigger messages, and a body landing on its top is rested there.
        objComet.GetComponent<SphereCollider>().isTrigger = false;
        BComet objCometScript = objComet.AddComponent<BComet>();
        objCometScript.HitParticles = Engine.Prefab(Make("HitParticles"));
        objCometScript.CometRock = Engine.Prefab(Make("CometRock"));
        objCometScript.CometSmoke = Engine.Prefab(Make("CometSmoke"));
        objCometRain.Comet = Engine.Prefab(objComet);

        Make("DarkFog");
    }

    /// <summary>
    /// The parent is set before the position, so objPosition is in world space; the default of zero
    /// puts even a child at world origin.
    /// </summary>
    static GameObject Make(string strName, Transform objParent = null, Vector3 objPosition = default)
    {
        GameObject objObject = new GameObject(strName);
        objObject.transform.parent = objParent;
        objObject.transform.position = objPosition;
        return objObject;
    }

    /// <summary>
    /// An inactive object hides its whole subtree from GameObject.Find, FindObjectsOfType and the
    /// frame's Start and Update.
    /// </summary>
    static Transform Hidden(string strName, Transform objParent = null)
    {
        GameObject objObject = Make(strName, objParent);
        objObject.SetActive(false);
        return objObject.transform;
    }

    static Text Label(string strName, Transform objParent, string strText)
    {
        Text objText = Make(strName, objParent).AddComponent<Text>();
        objText.text = strText;
        return objText;
    }

    static void Moonbeams(Transform objParent)
    {
        Text objText = Label("Moonbeams", objParent, "0");
        objText.gameObject.AddComponent<BMoonbeams>().Moonbeams = objText;
    }

    /// <summary>
    /// A button whose click calls the method, as the scene's OnClick would, with a child Text as
    /// its label.
    /// </summary>
    static Button Press(string strName, Transform objParent, Action objOnClick)
    {
        // Assigning onClick replaces any earlier handler. The child label named "Text" holds
        // strName, which Host.Show prints in brackets.
        Button objButton = Make(strName, objParent).AddComponent<Button>();
        objButton.onClick = objOnClick;
        Label("Text", objButton.transform, strName);
        return objButton;
    }

    /// <summary>
    /// An option button starts on: "NAME On", in white.
    /// </summary>
    static Button Toggle(Button objButton)
    {
        objButton.GetComponentInChildren<Text>().text = objButton.name + " On";
        // As Color, these alphas become 32/255 ≈ 0.125, 0.25 and 0.5.
        objButton.colors = new ColorBlock
        {
            normalColor = new Color32(255, 255, 255, 32),
            highlightedColor = new Color32(255, 255, 255, 64),
            pressedColor = new Color32(255, 255, 255, 128)
        };
        return objButton;
    }

    static BPlayer Player(float sngSpeed)
    {
        GameObject objPlayer = Make("Player", null, new Vector3(0, 1, 0));
        BPlayer objScript = objPlayer.AddComponent<BPlayer>();
        objScript.Speed = sngSpeed;
        // StepPhysics scales velocity by 1 − 0.375 / 60 = 0.99375 each frame. The capsule's half
        // size is (0.5, 1, 0.5), so at y 1 its bottom meets the ground's top.
        objPlayer.AddComponent<Rigidbody>().drag = 0.375f;
        CapsuleCollider objCapsule = objPlayer.AddComponent<CapsuleCollider>();
        objCapsule.radius = 0.5f;
        objCapsule.height = 2;

        GameObject objCamera = Make("Main Camera", objPlayer.transform, objPlayer.transform.position);
        // The MainCamera tag is what lets Camera.main find this camera.
        objCamera.tag = "MainCamera";
        objCamera.AddComponent<Camera>();
        objCamera.AddComponent<MotionBlur>().enabled = false;
        objCamera.AddComponent<Grayscale>().enabled = false;
        return objScript;
    }

    static Light LevelLight()
    {
        Light objLight = Make("LevelLight").AddComponent<Light>();
        objLight.range = 100;
        return objLight;
    }

    /// <summary>
    /// A zone of two 50 m terrain pieces from its start, named after it, since BTerrain looks up
    /// both names.
    /// </summary>
    static void Zone(string strName, float sngStart, GameObject objTree, GameObject objRock)
    {
        Transform objZone = Make(strName).transform;

        for (int intPiece = 0; intPiece < 2; intPiece++)
        {
            // Both pieces share one name, such as DesertTerrain at z 1001 and 1051, with x at -40.
            BTerrain objTerrain = Make(strName + "Terrain", objZone, new Vector3(-40, 0, sngStart + intPiece * 50)).AddComponent<BTerrain>();
            objTerrain.Tree = objTree;
            objTerrain.Rock = objRock;
        }
    }

    static GameObject Obstacle(string strName)
    {
        // Prefab comes first, so the template never enters the scene; Instantiate copies its tag
        // and box onto each clone.
        GameObject objObstacle = Engine.Prefab(Make(strName));
        objObstacle.tag = "Obstacle";
        objObstacle.AddComponent<BoxCollider>().size = new Vector3(1, 4, 1);
        return objObstacle;
    }

    /// <summary>
    /// A trigger sphere on a kinematic body.
    /// </summary>
    static GameObject Pickup(string strName, Vector3 objPosition, float sngRadius)
    {
        GameObject objPickup = Make(strName, null, objPosition);
        SphereCollider objSphere = objPickup.AddComponent<SphereCollider>();
        objSphere.radius = sngRadius;
        objSphere.isTrigger = true;
        objPickup.AddComponent<Rigidbody>().isKinematic = true;
        return objPickup;
    }

    static GameObject PowerUp(string strName, GameObject objMagnetParticles, GameObject objShieldParticles)
    {
        GameObject objPowerUp = Make(strName);
        BPowerUp objScript = objPowerUp.AddComponent<BPowerUp>();
        objScript.MagnetParticles = objMagnetParticles;
        objScript.ShieldParticles = objShieldParticles;
        SphereCollider objSphere = objPowerUp.AddComponent<SphereCollider>();
        objSphere.radius = 1;
        objSphere.isTrigger = true;
        return objPowerUp;
    }
}
