/*
 * Drives runs in the level scene end to end. Each test restarts the game through Play, usually
 * reaching the level with ToLevel, and advances simulated time with Engine.Wait. It moves pickups,
 * obstacles or the player itself onto chosen spots with Play.Place or MovePlayerTo, then checks
 * the game variables, the scene objects, the HUD lines from Host.Show and the console log that
 * Play captures. Saved keys such as ("Tutorial", 0) are written before start-up, so those runs
 * begin without the tutorial.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// A run in the level: movement, pickups, crashes, the finish, zones and the tutorial.
/// </summary>
public class RunTests
{
    /// <summary>
    /// Found again on each access, so it follows whichever player the current restart created.
    /// </summary>
    static Rigidbody Body
    {
        get { return Play.Player.GetComponent<Rigidbody>(); }
    }

    /// <summary>
    /// The tests read this light's range as the light meter: full near 100 and empty at 0, matching
    /// the LightText percentage.
    /// </summary>
    static Light LevelLight
    {
        get { return GameObject.Find("LevelLight").GetComponent<Light>(); }
    }

    /// <summary>
    /// Puts the player at x = 5, the lane ToLevel steers into to pass the obstacles, then waits one
    /// short step so triggers and zone checks see the new depth.
    /// </summary>
    static void MovePlayerTo(float sngZ)
    {
        Play.Player.transform.position = new Vector3(5, 1, sngZ);
        Engine.Wait(0.05f);
    }

    /// <summary>
    /// Two seconds of steering each way is expected to reach the lane edges at x = -5 and x = 5,
    /// while forward speed grows by at least 1 and stays under 20.
    /// </summary>
    [Fact]
    public void RunSpeedsUpSteersJumpsAndShowsTheHud()
    {
        Play.ToLevel();
        Assert.Contains("music: LevelScene", Host.Show());
        Engine.Steer(-1);
        Engine.Wait(2);
        Assert.Equal(-5, Play.Player.transform.position.x);
        float sngSpeed = Body.velocity.z;
        Engine.Steer(1);
        Engine.Wait(2);
        Assert.Equal(5, Play.Player.transform.position.x);
        Assert.InRange(Body.velocity.z, sngSpeed + 1, 20);

        // The HUD is built from the live state: distance is the truncated z, and speed is z
        // velocity in metres per second times 2.2369363 for miles per hour, rounded, so 10 m/s
        // shows 22 mph. TimeText counts run time only: 0.05 + 2 + 2 seconds shows 4.
        Assert.Contains("DistanceText: " + (int)Play.Player.transform.position.z + " meters", Host.Show());
        Assert.Contains("SpeedText: " + System.Math.Round(Body.velocity.z * 2.2369363f) + " mph", Host.Show());
        Assert.Contains("LightText: 100%", Host.Show());
        Assert.Contains("TimeText: 4 sec", Host.Show());
        Assert.Contains("TimesPlayedText: 1 times played", Host.Show());
        // The second AudioSource on Audio is the running loop, which is expected to stop while the
        // player is airborne.
        AudioSource objRunning = GameObject.Find("Audio").GetComponents<AudioSource>()[1];
        Assert.True(objRunning.isPlaying);

        // The second tap comes while the player is still in the air, and TimesJumped stays 1, so
        // it does not start another jump.
        Engine.Tap();
        Engine.Wait(0.1f);
        Engine.Tap();
        Engine.Wait(0.1f);
        Assert.True(Play.Player.transform.position.y > 1.5f);
        Assert.False(objRunning.isPlaying);
        Assert.Contains("TimesJumpedText: 1 times jumped", Host.Show());
        Assert.Contains("sound Jump", Play.Log);

        // After 1.5 s the player is back at y = 1, where a new tap counts as the second jump.
        Engine.Wait(1.5f);
        Assert.Equal(1, Play.Player.transform.position.y);
        Engine.Tap();
        Engine.Wait(0.1f);
        Assert.Equal(2, Play.Game.TimesJumped);
    }

    [Fact]
    public void LightDrainsToZeroCountsDarkMetresAndRefillsFromLights()
    {
        Play.ToLevel(("Tutorial", 0));
        BCollectibleLight[] arrLights = Object.FindObjectsOfType<BCollectibleLight>();
        // The three lights are expected at z 100, 120 and 140, each with no collider tagged
        // Obstacle within 4 units.
        Assert.Equal(new float[] { 100, 120, 140 }, arrLights.Select(objLight => objLight.transform.position.z).OrderBy(sngZ => sngZ));
        Assert.All(arrLights, objLight => Assert.DoesNotContain(Physics.OverlapSphere(objLight.transform.position, 4), objCollider => objCollider.tag == "Obstacle"));

        // After 3 s of draining, the range is between 90 and 99.9. Forcing it to 0.1 lets one more
        // second empty it to exactly 0 while more than 10 dark metres are counted.
        Engine.Wait(3);
        Assert.InRange(LevelLight.range, 90, 99.9f);
        LevelLight.range = 0.1f;
        Engine.Wait(1);
        Assert.Equal(0, LevelLight.range);
        Assert.Contains("LightText: 0%", Host.Show());
        Assert.True(Play.Game.DistanceTraveledWithoutLight > 10);

        // A light collected at zero range gives 19 to 20 of range and resets the dark distance to
        // 0.
        Play.Place("CollectibleLight", 0, 0.33f, 1);
        Engine.Wait(0.05f);
        Assert.Equal(1, Play.Game.LightsCollected);
        Assert.InRange(LevelLight.range, 19, 20);
        Assert.Equal(0, Play.Game.DistanceTraveledWithoutLight);
        Engine.Wait(0.2f);

        // Starting from 95, a pickup stops at the full range, so the test allows 99 to 100.
        LevelLight.range = 95;
        GameObject objLight = Play.Place("CollectibleLight", 0, 0.33f, 1);
        Engine.Wait(0.05f);
        Assert.InRange(LevelLight.range, 99, 100);

        // A light on an obstacle moves on, forward.
        float sngZ = objLight.transform.position.z;
        GameObject objTree = GameObject.Find("Tree(Clone)");
        objTree.transform.position = objLight.transform.position;
        Engine.Wait(0.05f);
        Assert.True(objLight.transform.position.z > sngZ);
    }

    [Fact]
    public void CrescentMoonsCreditTheLedgerAndRecycle()
    {
        Play.ToLevel();
        Engine.Wait(1);
        GameObject objMoon = Play.Place("CrescentMoon", 0, 1, 1);
        Engine.Wait(0.05f);

        // One moon credits one moonbeam in both the billing ledger and the game variable.
        Assert.Equal(1, GameObject.Find("UnibillService").GetComponent<BUnibill>().GetMoonbeamBalance());
        Assert.Equal(1, Play.Game.Moonbeams);
        Engine.Wait(0.5f);
        // Half a second later the moon is expected to be recycled 500 to 600 metres ahead of the
        // player.
        Assert.InRange(objMoon.transform.position.z - Play.Player.transform.position.z, 500, 600);
    }

    [Fact]
    public void HourglassHalvesSpeedForItsDurationBlinksAndRespawnsAhead()
    {
        // HourglassDuration 4 shortens the effect from the default 10 seconds, so the blinking end
        // is reached quickly.
        Play.ToLevel(("Tutorial", 0), ("HourglassDuration", 4));
        Engine.Wait(2);
        float sngSpeed = Body.velocity.z;
        GameObject objHourglass = Play.Place("TimePowerUp", 0, 1, 1.5f);
        float sngZ = objHourglass.transform.position.z;
        Engine.Wait(0.05f);

        Assert.True(Play.Game.HasTimePowerUp);
        // Speed halves within 0.5: for example, 12 m/s becomes 5.5 to 6.5.
        Assert.InRange(Body.velocity.z, sngSpeed / 2 - 0.5f, sngSpeed / 2 + 0.5f);
        Assert.Contains("HourglassesCollectedText: 1 hourglasses", Host.Show());
        Grayscale objGrayscale = Camera.main.GetComponent<Grayscale>();
        Assert.True(objGrayscale.enabled);
        Engine.Wait(1.9f);
        // The collected hourglass respawns 200 to 800 metres beyond where it was placed.
        Assert.InRange(objHourglass.transform.position.z, sngZ + 200, sngZ + 800);

        // Counted from placement, grayscale is off at about 2.05 s, back on at 2.3 s, and off for
        // good by 4.3 s, when the power-up has also ended.
        Engine.Wait(0.1f);
        Assert.False(objGrayscale.enabled);
        Engine.Wait(0.25f);
        Assert.True(objGrayscale.enabled);
        Engine.Wait(2);
        Assert.False(Play.Game.HasTimePowerUp);
        Assert.False(objGrayscale.enabled);
    }

    [Fact]
    public void ShieldAbsorbsAHitMagnetPullsLightsAndACrashCancelsAll()
    {
        Play.ToLevel(("Tutorial", 0));
        Engine.Wait(2);
        Play.Place("ShieldPowerUp", 0, 1, 1.5f);
        Engine.Wait(0.5f);
        Assert.True(Play.Game.HasShieldPowerUp);
        Assert.True(Play.Shown("ShieldParticles"));

        // With the shield up, a tree hit uses up the shield instead of crashing: no continue
        // screen appears and speed stays above zero.
        Play.Place("Tree(Clone)", 0, 0, 1.5f);
        Engine.Wait(0.5f);
        Assert.False(Play.Game.HasShieldPowerUp);
        Assert.False(Play.Shown("ContinueCanvas"));
        Assert.True(Play.Player.GetComponent<BPlayer>().Speed > 0);

        // Magnet and hourglass are taken together so the crash that follows can be checked to
        // cancel both.
        Play.Place("MagnetPowerUp", 0, 1, 1.5f);
        Play.Place("TimePowerUp", 0, 1, 1.5f);
        Engine.Wait(0.05f);
        Assert.True(Play.Shown("MagnetParticles"));
        // A light 4 units left and 10 ahead is expected to be pulled past x = 1 and to height 1.25
        // within 0.1 s.
        GameObject objLight = Play.Place("CollectibleLight", -4, 0.33f, 10);
        Engine.Wait(0.1f);
        Assert.True(objLight.transform.position.x > 1);
        Assert.Equal(1.25f, objLight.transform.position.y);

        Play.Place("Tree(Clone)", 0, 0, 1.5f);
        Engine.Wait(0.1f);
        Assert.False(Play.Game.HasMagnetPowerUp || Play.Game.HasTimePowerUp);
        Assert.False(Play.Shown("MagnetParticles"));
        Assert.False(Camera.main.GetComponent<Grayscale>().enabled);

        // After a paid continue, no timer of the cancelled pickups blinks its particles back.
        Engine.Wait(0.1f);
        // Ten moonbeams are enough to pay for the continue.
        Play.Reward(10);
        Host.Click("PayMoonbeams");

        // Forty quarter-second steps cover 10 seconds, the default duration for these pickups, so
        // any leftover timer would have fired by the end.
        for (int intStep = 0; intStep < 40; intStep++)
        {
            Engine.Wait(0.25f);
            Assert.False(Play.Shown("MagnetParticles") || Play.Shown("ShieldParticles"));
        }

        // One magnet plus one shield minus one hourglass gives 1 + 1 - 1 = 1.
        Assert.Equal(1, Play.Game.TimesCollectedMagnetPowerUp + Play.Game.TimesCollectedShieldPowerUp - Play.Game.TimesCollectedHourglassPowerUp);
    }

    [Fact]
    public void CrashShowsTheContinueScreenWherePayingResumes()
    {
        // Each pass restarts with music on or off, to check that a paid continue brings the music
        // back only when it was on.
        foreach (int intMusic in new[] { 1, 0 })
        {
            Play.ToLevel(("Tutorial", 0), ("Music", intMusic));
            Engine.Wait(2);
            Play.Place("Tree(Clone)", 0, 0, 1.5f);
            Engine.Wait(0.05f);

            Assert.True(Play.Player.GetComponent<BPlayer>().Speed < 1);
            Assert.True(Camera.main.GetComponent<MotionBlur>().enabled && Camera.main.GetComponent<MotionBlur>().extraBlur);
            Assert.Contains("sound Collision", Play.Log);
            Assert.Contains("music: none", Host.Show());
            Engine.Wait(0.1f);
            Assert.True(Play.Shown("ContinueCanvas"));

            // With an empty balance, paying leaves the continue screen up.
            Host.Click("PayMoonbeams");
            Assert.True(Play.Shown("ContinueCanvas"));

            // With 10 moonbeams, the continue spends all of them, moves the player 5 metres back,
            // and grants invincibility that has ended 2 s later.
            Play.Reward(10);
            float sngZ = Play.Player.transform.position.z;
            Host.Click("PayMoonbeams");
            Assert.False(Play.Shown("ContinueCanvas"));
            Assert.Equal(sngZ - 5, Play.Player.transform.position.z);
            Assert.Equal(0, GameObject.Find("UnibillService").GetComponent<BUnibill>().GetMoonbeamBalance());
            Assert.True(Play.Game.Invincibility);
            Assert.False(Camera.main.GetComponent<MotionBlur>().enabled);
            Assert.Contains(intMusic == 1 ? "music: LevelScene" : "music: none", Host.Show());
            Engine.Wait(2);
            Assert.False(Play.Game.Invincibility);
        }

        // After the last pass, an unanswered crash keeps Level for 5 s and reaches Title within
        // 0.2 s more.
        Play.Place("Tree(Clone)", 0, 0, 1.5f);
        Engine.Wait(5);
        Assert.Equal("Level", Application.loadedLevelName);
        Engine.Wait(0.2f);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void FinishScoresMetresPlusLightsReportsItAndEndsTheTutorial()
    {
        Play.ToLevel();
        Engine.Wait(1);
        // One light is collected so that the score is the metres plus one.
        Play.Place("CollectibleLight", 0, 0.33f, 1);
        Engine.Wait(0.05f);
        MovePlayerTo(2999);
        Assert.True(Play.Shown("DarkFog"));
        MovePlayerTo(3099.5f);
        Engine.Wait(0.1f);

        Assert.True(Body.isKinematic);
        Assert.False(Play.Shown("DarkFog"));
        // Body.isKinematic is asserted just above, so z stays fixed. For example, z 3100.4 gives a
        // score of 3100 + 1 = 3101.
        int intScore = (int)Play.Player.transform.position.z + 1;
        Engine.Wait(1.8f);
        Assert.Equal("Level", Application.loadedLevelName);
        Engine.Wait(0.2f);

        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Equal(intScore, Play.Game.Score);
        Assert.Contains("share the replay? score " + intScore, Play.Log);
        // Finishing saves Tutorial as 0, so later starts skip it.
        Assert.True(PlayerPrefs.HasKey("Tutorial") && PlayerPrefs.GetInt("Tutorial") == 0);
        Host.Click("Leaderboard");
        Assert.Contains("leaderboard LEADERBOARD_ID: " + intScore, Play.Log);
    }

    [Fact]
    public void ZonesRecycleInsideTheirRangesWithSandstormAndComets()
    {
        Play.ToLevel(("Tutorial", 0));
        MovePlayerTo(1100);
        Assert.True(Play.Shown("Sandstorm"));
        Assert.False(Play.Shown("Embers"));

        MovePlayerTo(2100);
        Assert.False(Play.Shown("Sandstorm"));
        Assert.True(Play.Shown("Embers"));
        Engine.Wait(2);
        Assert.True(Play.Shown("Comet(Clone)"));
        Assert.True(Play.Shown("HitParticles(Clone)") && Play.Shown("CometSmoke(Clone)") && Play.Shown("CometRock(Clone)"));

        MovePlayerTo(3050);
        Engine.Wait(0.2f);
        Assert.False(Play.Shown("Embers"));
        string[] arrZones = { "Forest", "Cave1", "Desert", "Cave2", "Volcano", "Cave3" };

        foreach (BTerrain objPiece in Object.FindObjectsOfType<BTerrain>())
        {
            int intZone = System.Array.IndexOf(arrZones, objPiece.transform.parent.name);
            // Each terrain piece hangs under a zone parent. Its z minus the zone start (0 for the
            // first zone, otherwise 500 times the index plus 1) must be 500 or 550. For example, a
            // Desert piece (index 2) at 1551 gives 1551 - 1001 = 550.
            Assert.Contains(objPiece.transform.position.z - (intZone == 0 ? 0 : intZone * 500 + 1), new float[] { 500, 550 });
        }
    }

    [Fact]
    public void TutorialShowsFourInstructionsWithThePowerUpsHeldByTheLast()
    {
        Play.ToLevel();

        // Each instruction shows alone for 6 s. Only the fourth holds the power-ups: shield 3
        // ahead, magnet 2 left, hourglass 2 right.
        for (int intInstruction = 1; intInstruction <= 4; intInstruction++)
        {
            Assert.Equal(new[] { "Instruction" + intInstruction }, Enumerable.Range(1, 4).Select(intIndex => "Instruction" + intIndex).Where(Play.Shown));
            Vector3 objRig = Play.Player.transform.position;
            Assert.Equal(intInstruction == 4, GameObject.Find("ShieldPowerUp").transform.position.z == objRig.z + 3);

            if (intInstruction == 4)
            {
                Assert.Equal(new[] { objRig.x - 2, objRig.x, objRig.x + 2 }, new[] { "MagnetPowerUp", "ShieldPowerUp", "TimePowerUp" }.Select(strName => GameObject.Find(strName).transform.position.x));
            }

            Engine.Wait(6);
        }

        Assert.DoesNotContain(Enumerable.Range(1, 4), intIndex => Play.Shown("Instruction" + intIndex));

        Play.ToLevel(("Tutorial", 0));
        Assert.False(Play.Shown("Instruction1"));
        // With the tutorial off, the run starts 90 to 91 metres in.
        Assert.InRange(Play.Player.transform.position.z, 90, 91);
    }

    [Fact]
    public void BackKeyReturnsToTheTitle()
    {
        Play.ToLevel();
        Engine.Back();
        Engine.Wait(0.05f);
        Assert.Equal("Title", Application.loadedLevelName);
    }

    [Fact]
    public void AchievementsAreReportedAndShownWithTheLeaderboard()
    {
        Play.ToLevel(("Tutorial", 0));
        Engine.Wait(1);

        // Ten magnet pickups, half a second apart, are expected to earn MAGNET.
        for (int intMagnet = 0; intMagnet < 10; intMagnet++)
        {
            Play.Place("MagnetPowerUp", 0, 1, 1.5f);
            Engine.Wait(0.5f);
        }

        // One long step from short of 600 to past it, then on its own to each mark, right of the
        // obstacles, ending on the Title.
        Play.Player.transform.position = new Vector3(5, 1, 601.5f);
        // 130 simulated seconds carry the run past each distance mark, through the finish and back
        // to the Title.
        Engine.Wait(130);
        Host.Click("Achievements");
        Host.Click("Leaderboard");

        // The log must list the IDs in exactly this order, each prefixed with ACHIEVEMENT_ID_.
        string[] arrAchievements = { "MAGNET", "DISTANCE_600", "ACCIDENTAL_FLYER", "DISTANCE_1600", "KEEP_RUNNING", "DISTANCE_2600", "LIGHTLESS_EXPLORATION", "DISTANCE_3100" };
        Assert.Contains("achievements: " + string.Join(", ", arrAchievements.Select(strName => "ACHIEVEMENT_ID_" + strName)), Play.Log);
        Assert.True(Play.Game.Score >= 3100);
        Assert.Contains("leaderboard LEADERBOARD_ID: " + Play.Game.Score, Play.Log);
    }
}
