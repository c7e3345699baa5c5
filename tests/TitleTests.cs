/*
 * Checks start-up and the title scene: the scene sequence and service start-up log lines, saved
 * options and durations overriding the defaults, the drifting backdrop, the menu panels, store
 * upgrades, ad removal and purchases, ad and recording cadence, and effect sounds. Each test
 * restarts through Play. Tests that need moonbeams wait 3.5 s, reaching Main, before Play.Reward,
 * then compare the ledger, the game variable and the Moonbeams HUD line.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Start-up, the title scene's menus, shop and services.
/// </summary>
public class TitleTests
{
    [Fact]
    public void StartLoadsSplashMainThenTitleWithServicesReady()
    {
        Play.Start();
        // Splash holds until about 3 s, Main follows, and Title is up by 4.1 s, the time
        // Play.ToTitle waits for.
        Engine.Wait(2.9f);
        Assert.Equal("Splash", Application.loadedLevelName);
        Engine.Wait(0.2f);
        Assert.Equal("Main", Application.loadedLevelName);
        Engine.Wait(1f);

        Assert.Equal("Title", Application.loadedLevelName);
        Assert.Contains("music: TitleScene", Host.Show());
        Assert.Contains("Unibill Initialized Successfully.", Play.Log);
        Assert.Contains("GameCenter/GameServices LogIn: True", Play.Log);
        Assert.Contains("TEST: UnityAds Initialize", Play.Log);
        Assert.Contains("===EVERYPLAY OnReadyForRecording: True===", Play.Log);
    }

    [Fact]
    public void SavedDurationsAndOptionsReplaceTheDefaultsAtStart()
    {
        // Only saved keys override: shield becomes 14 and sound off, while the other durations
        // stay 10 and the other options stay on.
        Play.Start(("ShieldDuration", 14), ("Sound", 0));
        CGameManager.CGameVariables objDefaults = Play.Game;

        Assert.Equal(10, objDefaults.MagnetPowerUpDuration);
        Assert.Equal(14, objDefaults.ShieldPowerUpDuration);
        Assert.Equal(10, objDefaults.TimePowerUpDuration);
        Assert.True(objDefaults.Music);
        Assert.False(objDefaults.Sound);
        Assert.True(objDefaults.Tutorial);
    }

    [Fact]
    public void TitleBackdropDriftsWithoutFallingAndRecyclesTheForest()
    {
        Play.ToTitle();
        float sngHeight = Play.Player.transform.position.y;
        BTerrain[] arrPieces = UnityEngine.Object.FindObjectsOfType<BTerrain>();
        // A tree placed 3 ahead must neither stop the drifting backdrop nor change the player's
        // height.
        Play.Place("Tree(Clone)", 0, 0, 3);
        Engine.Wait(20);

        Vector3 objPosition = Play.Player.transform.position;
        Assert.True(objPosition.z > 150);
        Assert.Equal(sngHeight, objPosition.y);
        Assert.InRange(Play.Player.GetComponent<BPlayer>().Speed, 100, 100.1f);
        Assert.InRange(Play.Player.GetComponent<Rigidbody>().velocity.z, 4, 5);
        // Terrain pieces recycle on a 50-metre grid, from 51 behind the player to 50 ahead.
        Assert.All(arrPieces, objPiece => Assert.InRange(objPiece.transform.position.z, objPosition.z - 51, objPosition.z + 50));
        Assert.All(arrPieces, objPiece => Assert.Equal(0, objPiece.transform.position.z % 50));
    }

    [Fact]
    public void MenuButtonsShowTheirPanelsAndTheStoreItsPreviews()
    {
        Play.ToTitle();
        Host.Click("Store");
        Engine.Wait(0.05f);

        Assert.False(Play.Shown("TitleScreen"));
        Assert.True(Play.Shown("PowerUpInformation"));
        Vector3 objRig = Play.Player.transform.position;
        string[] arrPreviews = { "MagnetPowerUp(Clone)", "ShieldPowerUp(Clone)", "TimePowerUp(Clone)" };
        // The store shows clones of the three power-ups, 2 apart across the player's x and 3
        // ahead.
        Assert.Equal(new[] { objRig.x - 2, objRig.x, objRig.x + 2 }, arrPreviews.Select(strName => GameObject.Find(strName).transform.position.x));
        Assert.All(arrPreviews, strName => Assert.Equal(objRig.z + 3, GameObject.Find(strName).transform.position.z, 0.01f));
        Assert.Contains("MagnetDuration: Magnet: 10", Host.Show());
        Assert.Contains("ShieldDuration: Shield: 10", Host.Show());
        Assert.Contains("HourglassDuration: Hourglass: 10", Host.Show());

        Host.Click("GetMoonbeams");
        Assert.True(Play.Shown("BuyMoonbeams"));
        Assert.False(Play.Shown("PowerUpInformation"));
        Host.Click("BackToStore");
        Assert.False(Play.Shown("BuyMoonbeams"));
        Host.Click("Back");
        Engine.Wait(0.05f);
        Assert.True(Play.Shown("TitleScreen"));
        Assert.False(Play.Shown("MagnetPowerUp(Clone)"));
        Host.Click("Options");
        Assert.True(Play.Shown("OptionsPanel"));
        Host.Click("Back");
        Assert.False(Play.Shown("OptionsPanel"));
        Assert.True(Play.Shown("TitleScreen"));
    }

    [Fact]
    public void OptionsFlipSaveAndSilence()
    {
        Play.ToTitle();
        Host.Click("Options");
        Host.Click("Music");
        Host.Click("Sound");
        Host.Click("Tutorial");

        // Each toggle shows Off, turns the Music button's red to 0, and saves 0 for its key, so
        // the three saved values sum to 0.
        Assert.Equal(new[] { "[Music Off]", "[Sound Off]", "[Tutorial Off]" }, Host.Show().Where(strLine => strLine.Contains(" Off")));
        Assert.Equal(0, GameObject.Find("Music").GetComponent<Button>().colors.normalColor.r);
        Assert.Equal(0, PlayerPrefs.GetInt("Music") + PlayerPrefs.GetInt("Sound") + PlayerPrefs.GetInt("Tutorial"));
        Assert.Contains("music: none", Host.Show());

        // A new visit to the title shows the saved state; no scene starts the music, no effect sounds.
        int intLogLength = Play.Log.Length;
        Host.Click("Back");
        Host.Click("Play");
        Engine.Wait(1);
        Assert.Contains("music: none", Host.Show());
        Engine.Back();
        Engine.Wait(0.1f);
        Host.Click("Options");
        Assert.Contains("[Music Off]", Host.Show());
        Assert.Contains("[Tutorial Off]", Host.Show());
        // With sound off, no sound line is logged since the visit began.
        Assert.DoesNotContain("sound ", Play.Log.Substring(intLogLength));

        Host.Click("Music");
        Assert.Contains("[Music On]", Host.Show());
        Assert.Equal(1, GameObject.Find("Music").GetComponent<Button>().colors.normalColor.r);
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.Contains("music: TitleScene", Host.Show());
    }

    [Fact]
    public void UpgradesCostTenAddTwoSecondsAndLastToTheNextStart()
    {
        Play.Start();
        // At 3.5 s the billing service exists in Main, so the reward lands. The extra second
        // reaches Title.
        Engine.Wait(3.5f);
        Play.Reward(20);
        Engine.Wait(1);
        Host.Click("Store");

        // Each upgrade costs 10 and adds 2 seconds to the default 10, so 20 moonbeams buy two
        // upgrades of 12 seconds each.
        Host.Click("UpgradeMagnet");
        Host.Click("UpgradeHourglass");
        Assert.Equal(0, GameObject.Find("UnibillService").GetComponent<BUnibill>().GetMoonbeamBalance());
        Assert.Equal(12, PlayerPrefs.GetInt("MagnetDuration"));
        Assert.Equal(12, PlayerPrefs.GetInt("HourglassDuration"));

        int intLogLength = Play.Log.Length;
        // With a balance of 0, the third upgrade plays Cancel, opens BuyMoonbeams and saves no
        // key.
        Host.Click("UpgradeShield");
        Assert.Contains("sound Cancel", Play.Log.Substring(intLogLength));
        Assert.True(Play.Shown("BuyMoonbeams"));
        Assert.False(PlayerPrefs.HasKey("ShieldDuration"));

        // NextStart reruns start-up without Engine.Reset, so the saved 12s load while the unsaved
        // shield stays 10.
        Play.NextStart();
        Assert.Equal(12, Play.Game.MagnetPowerUpDuration);
        Assert.Equal(12, Play.Game.TimePowerUpDuration);
        Assert.Equal(10, Play.Game.ShieldPowerUpDuration);
    }

    [Fact]
    public void RemovingAdsCostsAHundredAndTheButtonStaysGone()
    {
        Play.Start();
        Engine.Wait(3.5f);
        Play.Reward(99);
        Engine.Wait(1);
        Host.Click("Store");
        // 99 is one short of the price of 100, so nothing is bought or spent.
        Host.Click("RemoveAdsButton");
        Assert.True(Play.Shown("RemoveAdsButton"));
        Assert.Equal(99, Play.Game.Moonbeams);

        Play.Reward(1);
        Replay();
        Host.Click("RemoveAdsButton");
        Assert.False(Play.Shown("RemoveAdsButton"));
        Assert.Equal(0, Play.Game.Moonbeams);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));

        Replay();
        Assert.False(Play.Shown("RemoveAdsButton"));
    }

    /// <summary>
    /// From the store to a run, back to the title, and to the store again.
    /// </summary>
    static void Replay()
    {
        // The short waits let each scene load before the next input.
        Host.Click("Back");
        Host.Click("Play");
        Engine.Wait(0.1f);
        Engine.Back();
        Engine.Wait(0.1f);
        Host.Click("Store");
    }

    [Fact]
    public void BuyingMoonbeamsReachesTheBillingWhichAnswersUnpaid()
    {
        Play.ToTitle();
        Host.Click("Store");
        Host.Click("GetMoonbeams");
        Host.Click("Buy100");
        Host.Click("Buy500");

        // The 100 pack is only asked for and the 500 pack fails as unpaid, so neither credits
        // moonbeams.
        Assert.Contains("purchase of lr2_100_moonbeams asked for", Play.Log);
        Assert.Contains("Purchase Failed: lr2_500_moonbeams unpaid", Play.Log);
        Assert.Equal(0, Play.Game.Moonbeams);
        Engine.Wait(0.1f);
        Assert.Contains("Moonbeams: 0", Host.Show());
    }

    [Fact]
    public void BalanceShowsTheLedgerAndFollowsPurchasesAndUpgrades()
    {
        Play.Start();
        Engine.Wait(3.5f);
        Play.Reward(12);
        Engine.Wait(1);
        Assert.Contains("Moonbeams: 12", Host.Show());

        Host.Click("Store");
        // An upgrade takes 10, so 12 becomes 2.
        Host.Click("UpgradeShield");
        Engine.Wait(0.05f);
        Assert.Contains("Moonbeams: 2", Host.Show());

        Play.Reward(5);
        // After the purchase completes, the display follows the ledger: 2 + 5 = 7, with no 100
        // added.
        Unibill.Unibiller.CompletePurchase("lr2_100_moonbeams");
        Engine.Wait(0.05f);
        Assert.Contains("Moonbeams: 7", Host.Show());
    }

    [Fact]
    public void EveryFourthPlayShowsAnAdUnlessAdsAreRemoved()
    {
        foreach (bool blnRemoved in new[] { false, true })
        {
            // Each pass restarts either with RemoveAds saved or with nothing saved.
            Play.ToTitle(blnRemoved ? new[] { ("RemoveAds", 1) } : new (string, int)[0]);

            for (int intPlay = 1; intPlay <= 4; intPlay++)
            {
                Assert.DoesNotContain("ad shown", Play.Log);
                Host.Click("Play");
                Engine.Wait(0.1f);
                Engine.Back();
                Engine.Wait(0.1f);
            }

            Assert.Equal(4, Play.Game.TimesPlayed);
            // After four plays, the default-zone ad appears only when RemoveAds is not saved.
            Assert.Equal(!blnRemoved, Play.Log.Contains("ad shown in zone default"));
        }
    }

    [Fact]
    public void RunsAreRecordedPausedForAdsAndOfferedForSharing()
    {
        Play.ToTitle();

        for (int intPlay = 1; intPlay <= 4; intPlay++)
        {
            Host.Click("Play");
            Engine.Wait(0.1f);
            Assert.True(Everyplay.IsRecording());
            // Every play starts recording. On the fourth play the ad pauses it, and it resumes
            // within 3 s.
            Assert.Equal(intPlay == 4, Everyplay.IsPaused());

            if (intPlay < 4)
            {
                Engine.Back();
                Engine.Wait(0.1f);
            }
        }

        Engine.Wait(3);
        Assert.False(Everyplay.IsPaused());
        // Setting Score directly gives a known value for the share prompt that appears when Back
        // ends the recording.
        Play.Game.Score = 42;
        Engine.Back();
        Engine.Wait(0.1f);
        Assert.False(Everyplay.IsRecording());
        Assert.Contains("share the replay? score 42", Play.Log);

        Host.Click("WatchReplays");
        Assert.EndsWith("replays shown" + Environment.NewLine, Play.Log);
    }

    [Fact]
    public void SoundEffectsPlayOnceWithSoundOnAndLeaveTheMusic()
    {
        Play.ToTitle();
        BAudio objAudio = GameObject.Find("Audio").GetComponent<BAudio>();
        objAudio.PlaySFX(EAudio.Collision);
        // One effect call gives exactly one log line.
        Assert.Single(Play.Log.Split(Environment.NewLine), "sound Collision");

        // An effect while the music is off leaves the music's clip for when it is back on.
        Host.Click("Options");
        Host.Click("Music");
        objAudio.PlaySFX(EAudio.Collectible);
        Assert.Contains("sound Collectible", Play.Log);
        Host.Click("Music");
        Assert.Contains("music: TitleScene", Host.Show());

        // Turning sound off stops later effects from being logged.
        Host.Click("Sound");
        objAudio.PlaySFX(EAudio.Play);
        Assert.DoesNotContain("sound Play", Play.Log);
    }
}
