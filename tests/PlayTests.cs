/*
 * Each test starts a fresh game through GameWorld, in a new temporary data folder, and drives it
 * with console commands such as click, tap, wait, key, swipe and option. It then checks the
 * printed log, the top UI screen, the state machine and the saved GameData. The setup callback
 * runs after the game's static state is reset and before the scene is built, so values set there
 * are in place from the first frame. Restart keeps the folder, so a test that calls it checks only
 * what the first run persisted. Random is seeded with 1234 on every start, which keeps room lists
 * and random purchases repeatable. Disposing the game fails the test if any exception was logged.
 */
using System;
using System.Linq;
using DarkTonic.MasterAudio;
using RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameWorld;
using Object = UnityEngine.Object;
using Phase = StateGameManager.State;

/// <summary>
/// The game played through the assembled scene, each test driving it like the console.
/// </summary>
public class PlayTests
{
    private static LevelsControl Levels => LevelsControl.Instance;

    /// <summary>
    /// Find returns null when no Text is named this or this plus "(Clone)", so a missing label
    /// throws a NullReferenceException here instead of failing an assert.
    /// </summary>
    private static string Label(string name) => Find<Text>(name).text;

    [Fact]
    public void StartShowsTheMenuWithGemsAndTheLevelWithTheBottleOnItsCheckpoint()
    {
        // GameData.Instance was cleared just before setup, so this writes to the data the new game
        // reads while building its menu.
        using var game = Start(world => Data.VipGems = 70);
        Assert.Equal(Phase.MainMenu, State);
        Assert.Equal(EUIType.MainMenuScreen, Top);
        Assert.Equal("70", Label("Gems"));
        Assert.Equal(3, Levels.Rooms.Count);
        // The bottle is expected to rest 0.4 above the checkpoint; other tests use the same 0.4
        // offset above MainScene.SurfaceTop.
        Assert.Equal(Levels.LastCheckpoint + new Vector3(0f, 0.4f, 0f), Bottle);
    }

    [Fact]
    public void RemoteConfigFileIsAppliedAndSaved()
    {
        // The file path goes into REMOTE_CONFIG_FILE during setup. Restart clears that variable,
        // so the second start has no config file at all.
        using var game = Start(world => world.UseRemoteConfig("{\"FIRST_BOTTLE_PRICE\": 300, \"ABTestGroup\": \"b\"}"));
        Assert.True(RemoteConfigUpdater.Ready);
        game.Restart();
        // Ready is reset on every Restart and stays false without a file, so the values checked
        // below must come from what the first run saved.
        Assert.False(RemoteConfigUpdater.Ready);
        Assert.Equal("b", Data.ABTestGroup);
        // The next price stays 1000 while the shop shows 300, so FIRST_BOTTLE_PRICE is expected to
        // change only the first unlock.
        Assert.Equal(1000, Data.NEXT_BOTTLE_PRICE);
        game.Run("option Add1000Gems", "click Shop");
        Assert.Equal("300", Label("UnlockPrice"));
    }

    [Fact]
    public void ProgressGemsBottlesAndSettingsSurviveARestart()
    {
        using var game = Start();
        // Each test that clicks inside the settings panel first lets half a second of game time
        // pass after "click Settings".
        game.Run("option Add1000Gems", "option CurrentLevel 3", "click Settings", "wait 0.5", "click Sound", "click Shop", "click UnlockRandom");
        // Single throws unless exactly one bottle besides the default is unlocked, which singles
        // out the one just bought.
        var bought = Data.bottlesStates.Single(state => state.isUnlocked && state.PlayerType != EPlayerType.BottleDefault).PlayerType;
        game.Restart();
        Assert.Equal(3, Data.ProgressLvl);
        // 1000 gems added minus the 250 the random unlock costs gives 750, the same figure the
        // shop test checks.
        Assert.Equal("750", Label("Gems"));
        Assert.True(Data.IsPlayerUnlocked(bought));
        Assert.False(Data.SoundEnabled);
        Assert.True(MasterAudio.MixerMuted);
    }

    [Fact]
    public void TapsFlipTheBottleFromSurfaceToSurfaceAndFillTheHud()
    {
        using var game = Start();
        var start = Bottle.x;
        // Run returns only what was printed since the previous Run, so this checks just this
        // click, tap and wait.
        Assert.Contains("play Jump", game.Run("click Play", "tap", "wait 0.45"));
        // At 0.45 s after the tap the bottle is expected to be mid-flip, turned 90 to 180 degrees
        // from upright.
        Assert.InRange(Quaternion.Angle(Quaternion.identity, PlayerBottleManager.Instance.transform.rotation), 90f, 180f);
        game.Run("wait 0.8", "tap", "wait 1.2", "tap", "wait 1.2", "tap", "wait 1.2");
        // This makes four taps in all, each expected to carry the bottle one Hop along x. Near
        // allows 0.06 either way.
        Near(start + 4 * MainScene.Hop, Bottle.x);
        Near(MainScene.SurfaceTop + 0.4f, Bottle.y);
        Assert.InRange(Quaternion.Angle(Quaternion.identity, PlayerBottleManager.Instance.transform.rotation), 0f, 1f);
        Assert.Equal(new[] { "1", "2" }, new[] { Label("LevelFrom"), Label("LevelTo") });
        // The fill is the distance travelled over the distance from the start to room 1's end
        // point. For example, with a Hop of 1 and an end point 8 units past the start, it would be
        // 4 / 8 = 0.5.
        Near(4 * MainScene.Hop / (Levels.Rooms[1].EndPointPos.x - start), Find<Image>("ProgressFill").fillAmount);
    }

    [Fact]
    public void BottleHittingTheGroundShattersAndLosesTheLevel()
    {
        using var game = Start();
        // Layer 9 shares a bit with Ground's 8 and is not Ground.
        Find<Transform>("Sink").gameObject.layer = Find<Transform>("Toilet").gameObject.layer = 9;
        // With both surfaces on layer 9, the first two taps must still not kill the bottle. They
        // leave it two Hops past room 1's spawn point.
        Assert.DoesNotContain("Bottle died", game.Run("click Play", "tap", "wait 1.2", "tap", "wait 1.2"));
        Near(Levels.Rooms[1].SpawnPointPos.x + 2 * MainScene.Hop, Bottle.x);
        // After FirstKickX is set to 1, the next tap is expected to end the level as a loss, with
        // a shattered bottle and the glass sound.
        var log = game.Run("option FirstKickX 1", "tap", "wait 1.5");
        Assert.Equal(Phase.GameFinish, State);
        Assert.False(GameController.Instance.IsWon);
        Assert.NotNull(Find<ShatteredBottleController>("ShatteredBottle"));
        Assert.Contains("Bottle died", log);
        Assert.Contains("play SFX_GlassBreak", log);
    }

    [Fact]
    public void ContinueFor150GemsRevivesTheBottleOnTheSavePointBehindIt()
    {
        using var game = Start();
        // Three normal flips come before the failing one. The gems are topped up first so that the
        // second-chance offer can be paid for.
        game.Run("option Add1000Gems", "click Play", "tap", "wait 1.2", "tap", "wait 1.2", "tap", "wait 1.2", "option FirstKickX 1", "tap", "wait 2");
        Assert.Equal(EUIType.SecondChanceScreen, Top);
        var gems = Data.VipGems;
        game.Run("click Continue");
        // Continuing is expected to cost exactly 150 gems and to return to play with no screen on
        // top.
        Assert.Equal(gems - 150, Data.VipGems);
        Assert.Equal(Phase.GamePlay, State);
        Assert.Null(Top);
        // The revive point is index 1 of room 1's savePoints, the save point the bottle passed,
        // not where it fell.
        Near(Levels.Rooms[1].savePoints[1].position.x, Bottle.x);
        Near(MainScene.SurfaceTop + 0.4f, Bottle.y);
    }

    [Fact]
    public void WinningPaysTheRewardOffersTheFreeGiftAndMovesToTheNextRoom()
    {
        using var game = Start(world =>
        {
            // Both values are set before the scene is built, so the level-done screen that follows
            // is made with them.
            Data.REWARDED_PROBABLILITY = 1f;
            Data.COIN_REWARD_ENABLED = false;
        });
        // Play stops tapping once the state leaves GamePlay or after 12 taps, whichever comes
        // first. The extra second lets the level-done screen open.
        game.Play();
        game.Run("wait 1");
        Assert.True(GameController.Instance.IsWon);
        Assert.Equal(EUIType.LevelDoneScreen, Top);
        Assert.Equal(50, Data.VipGems);
        Assert.Equal("LEVEL COMPLETED", Label("Header"));
        Assert.Equal("+50", Label("GemsEarned"));
        game.Run("click FreeGift");
        // Exactly one non-default bottle is expected to be unlocked by the gift, and an object
        // named after it must exist in the scene.
        var gift = Data.bottlesStates.Single(state => state.isUnlocked && state.PlayerType != EPlayerType.BottleDefault).PlayerType;
        Assert.NotNull(Find<Transform>(gift.ToString()));
        // The tap after the gift is expected to advance ProgressLvl to 1, select the gift bottle
        // and return to the menu.
        game.Run("tap");
        Assert.Equal(1, Data.ProgressLvl);
        Assert.Equal(gift, Data.CurrentPlayer);
        Assert.Equal(Phase.MainMenu, State);
        Assert.Equal(EUIType.MainMenuScreen, Top);
    }

    [Fact]
    public void LevelsChainPreparedOrComposedRoomsToTheFinishRoomWithCheckpoints()
    {
        using var game = Start();
        Assert.Equal(LevelsControl.SceneType.Regular, Levels.CurrentSceneType);
        // Level 0 uses the fixed room sequence, and its first room is kept inactive.
        Assert.Equal(new[] { "EmptyRoom", "Bethroom", "VariativeFinishRoom" }, Levels.Rooms.Select(room => room.name.Replace("(Clone)", "")));
        Assert.False(Levels.Rooms[0].gameObject.activeSelf);
        game.Run("option CurrentLevel 1");
        Assert.Equal(LevelsControl.SceneType.Random, Levels.CurrentSceneType);
        // At level 1 the scene type turns Random. Because the seed is fixed at start, the composed
        // middle part is expected to be two BethroomPartB rooms.
        Assert.Equal(new[] { "EmptyRoom", "BethroomPartB", "BethroomPartB", "VariativeFinishRoom" }, Levels.Rooms.Select(room => room.name.Replace("(Clone)", "")));
        // Starting at 1 skips the first room. Each room must begin exactly where the previous one
        // ends, and each middle room holds one SaveDot, inactive ones included, while the last
        // room holds none.
        for (var i = 1; i < Levels.Rooms.Count; i++)
        {
            Assert.Equal(Levels.Rooms[i - 1].EndPointPos, Levels.Rooms[i].startPoint.position);
            Assert.Equal(i < Levels.Rooms.Count - 1 ? 1 : 0, Levels.Rooms[i].GetComponentsInChildren<SaveDot>(true).Length);
        }
        // [^1] is the last room. Only active Finisher components are counted here, because
        // includeInactive is not passed, unlike in the SaveDot count.
        Assert.Equal(3, Levels.Rooms[^1].GetComponentsInChildren<Finisher>().Length);
        Assert.Equal(Levels.Rooms[1].SpawnPointPos, Levels.LastCheckpoint);
    }

    [Fact]
    public void CoinFrenzyShowsEveryCoinAndACollectedCoinPaysItsReward()
    {
        // A zero DOUBLE_FUN_PROBABILITY is set before the start, and level 4 is then expected to
        // announce Coin Frenzy.
        using var game = Start(world => Data.DOUBLE_FUN_PROBABILITY = 0f);
        Assert.Contains("Coin Frenzy!", game.Run("option CurrentLevel 4"));
        var coins = Object.FindObjectsOfType<CollectibleEnabler>().Length;
        // Every enabler is expected to have shown its coin, so the two counts match.
        Assert.Equal(coins, Object.FindObjectsOfType<CollectibleCoin>().Length);
        Assert.Contains("play Coin", game.Run("click Play", "tap", "wait 1.2"));
        // One collected coin is worth 10 gems, which show in the HUD and in the level's coin
        // count, and one coin fewer remains.
        Assert.Equal(10, Data.VipGems);
        Assert.Equal(10, Data.coinsOnThisLvl);
        Assert.Equal("10", Label("HudGems"));
        Assert.Equal(coins - 1, Object.FindObjectsOfType<CollectibleCoin>().Length);
    }

    [Fact]
    public void ShopSellsPagesOfBottlesSelectsThemGivesGemsAndTheInstagramBottle()
    {
        using var game = Start();
        // "swipe 2" moves to the shop page whose random unlock is expected to give a bottle in the
        // range Bottle18 to Bottle25.
        game.Run("option Add1000Gems", "click Shop", "swipe 2", "click UnlockRandom");
        Assert.Equal(EUIType.ShopScreen, Top);
        var bought = Data.bottlesStates.Single(state => state.isUnlocked && state.PlayerType != EPlayerType.BottleDefault).PlayerType;
        Assert.InRange(bought, EPlayerType.Bottle18, EPlayerType.Bottle25);
        Assert.Equal(750, Data.VipGems);
        // After the first 250-gem unlock, the shown price rises to 1000.
        Assert.Equal("1000", Label("UnlockPrice"));
        ClickBottle(bought);
        // One short wait lets the player swap its model before the renderer is checked.
        game.Run("wait 0.1");
        Assert.Equal(bought, Data.CurrentPlayer);
        // Exactly one MeshRenderer must sit under the player, a clone named after the chosen
        // bottle type.
        Assert.Equal(bought + "(Clone)", PlayerBottleManager.Instance.GetComponentsInChildren<MeshRenderer>().Single().name);
        game.Run("click Gift");
        // The Gift button is expected to add SHOP_COINS_AD_VALUE gems to the 750 left.
        Assert.Equal(750 + RemoteConfigUpdater.SHOP_COINS_AD_VALUE, Data.VipGems);
        ClickBottle(EPlayerType.BottleInstagram);
        // Clicking the Instagram bottle only prints the URL. The bottle is expected to unlock
        // after the game pauses and resumes, not at the click.
        Assert.Contains("Open URL: " + GamePresets.INSTAGRAM_URL, game.Run("pause"));
        Assert.False(Data.IsPlayerUnlocked(EPlayerType.BottleInstagram));
        game.Run("resume");
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.BottleInstagram));
        Assert.Equal(EUIType.ShopScreen, Top);
        game.Run("swipe 3");
        // Page 3 holds the three premium bottles in this order and has no random-unlock button.
        Assert.Equal(new[] { EPlayerType.BottlePremium1, EPlayerType.BottlePremium2, EPlayerType.BottlePremium3 }, Object.FindObjectsOfType<VitrinePlayerItemView>().Select(item => item.PlayerData.PlayerType));
        Assert.Null(Find<Button>("UnlockRandom"));
        ClickBottle(EPlayerType.BottlePremium1);
        Assert.Equal(EUIType.VipReminderScreen, Top);
    }

    private static void ClickBottle(EPlayerType type)
    {
        // This calls the item's click handler directly with a null event. Single throws if the
        // type is not shown exactly once among the found items.
        Object.FindObjectsOfType<VitrinePlayerItemView>().Single(item => item.PlayerData.PlayerType == type).OnPointerClick(null);
    }

    [Fact]
    public void VipScreenOpensItsLinksAndVipUnlocksPremiumBottlesAndVipMode()
    {
        using var game = Start();
        Assert.Contains("Open URL: " + GamePresets.SUBSCRIPTION_TERMS_URL, game.Run("click Vip", "click VipTerms"));
        Assert.Equal(EUIType.VipReminderScreen, Top);
        // The SwitchVIP option turns VIP on before VipMode is clicked, which is expected to unlock
        // the premium bottles.
        game.Run("click VipClose", "option SwitchVIP", "click VipMode");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        Assert.True(Data.IsVip);
        Assert.True(Data.VipEnabled);
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.BottlePremium3));
    }

    [Fact]
    public void MapShowsRoomProgressAndItsButtonRebuildsTheRoom()
    {
        using var game = Start();
        game.Run("option CurrentLevel 13", "click Map");
        Assert.Equal(EUIType.MapScreen, Top);
        Assert.False(Data.MapNotification);
        // At level 13 the first map bottle is expected to be 0.3 filled and the second empty; the
        // 3 is the decimal precision of the compare.
        Assert.Equal(0.3f, Find<Image>("Bottle1Fill").fillAmount, 3);
        Assert.Equal(0f, Find<Image>("Bottle2Fill").fillAmount, 3);
        var room = Levels.Rooms[1];
        game.Run("click MapKitchen");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        // Comparing with == uses UnityEngine.Object's overloaded equality, which reports a
        // destroyed object as null, so this checks that the button replaced the old room.
        Assert.True(room == null);
    }

    [Fact]
    public void SettingsPanelSwitchesSoundAndKeepsVibrationOff()
    {
        // Vibration starts on, and clicking Sound is expected to turn it off along with the sound.
        using var game = Start(world => Data.VibroEnabled = true);
        game.Run("click Settings", "wait 0.5", "click Sound");
        Assert.False(Data.VibroEnabled);
        Assert.False(Data.SoundEnabled);
        Assert.True(MasterAudio.MixerMuted);
        Assert.Equal("SoundOff", Find<Image>("Sound").sprite.name);
        Assert.Null(Find<Button>("Vibro"));
        // A second Settings click is expected to close the panel, so no SettingsPanel remains.
        game.Run("click Settings", "wait 0.5");
        Assert.Null(Find<SettingsBack>("SettingsPanel"));
    }

    [Fact]
    public void RateUsComesAfterItsLevelsNeedsAStarAndFiveStarsOpenTheStore()
    {
        using var game = Start();
        // Starting one level before the first rate-us level means the won level reaches it. For
        // example, with RATEUS_FIRSTOCCURRENCE 5 the game starts at 4.
        game.Run("option CurrentLevel " + (RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE - 1));
        game.Play();
        game.Run("tap");
        Assert.Equal(EUIType.RateUsScreen, Top);
        Assert.True(Data.RateShowed);
        // OK stays disabled until a star is chosen.
        Assert.False(Find<Button>("RateOk").interactable);
        Assert.Contains("Open URL: http://play.google.com/store/apps/details", game.Run("click Star5", "click RateOk"));
        Assert.True(Data.Rated);
        Assert.Equal(EUIType.MainMenuScreen, Top);
        // Once rated, the next occurrence level no longer shows the screen, but the Settings entry
        // still opens it.
        game.Run("option CurrentLevel " + (RemoteConfigUpdater.RATEUS_FIRSTOCCURRENCE + RemoteConfigUpdater.RATEUS_INTERVAL - 1));
        game.Play();
        game.Run("tap");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        game.Run("click Settings", "wait 0.5", "click RateUs");
        Assert.Equal(EUIType.RateUsScreen, Top);
    }

    [Fact]
    public void ExitDialogFreezesAndMutesUntilClosedAndQuitEndsTheGame()
    {
        using var game = Start();
        game.Run("click Settings", "wait 0.5", "click Exit");
        Assert.Equal(EUIType.ExitScreen, Top);
        // The exit dialog is expected to freeze game time and mute the mixer, and cancelling
        // restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(MasterAudio.MixerMuted);
        game.Run("click ExitCancel");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(MasterAudio.MixerMuted);
        game.Run("key Escape");
        // Execute is expected to return false for Quit and set EngineHost.QuitRequested.
        Assert.False(Program.Execute("click Quit"));
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void BackKeyStepsBackAndAsksToQuitFromTheMenuOrDuringPlay()
    {
        using var game = Start();
        // Escape from the Shop goes back to the menu, and Escape in the menu opens the exit
        // dialog.
        game.Run("click Shop", "key Escape");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        game.Run("key Escape");
        Assert.Equal(EUIType.ExitScreen, Top);
        // The first Escape closes the dialog. During play Escape opens it again, and closing it
        // leaves play running with no screen.
        game.Run("key Escape", "click Play", "key Escape");
        Assert.Equal(EUIType.ExitScreen, Top);
        game.Run("key Escape");
        Assert.Null(Top);
        Assert.Equal(Phase.GamePlay, State);
    }

    [Fact]
    public void ResumingDuringPlayShowsThePauseScreen()
    {
        using var game = Start();
        // Pause and resume in the menu change nothing. During play they bring up the Pause screen
        // with time frozen, and a tap is then ignored, so no Jump sound plays.
        game.Run("pause", "resume");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        game.Run("click Play", "pause", "resume");
        Assert.Equal(EUIType.PauseScreen, Top);
        Assert.Equal(0f, Time.timeScale);
        Assert.DoesNotContain("play Jump", game.Run("tap"));
        game.Run("click Resume");
        Assert.Null(Top);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ConsentBannerOpensTheConsentScreenWhoseChoicesAreSaved()
    {
        using var game = Start();
        game.Run("click ConsentBanner");
        // Clicking the banner is expected to remove it and open the consent screen on its Welcome
        // page.
        Assert.Null(Find<Transform>("ConsentBanner"));
        Assert.Equal(EUIType.GdprScreen, Top);
        Assert.Equal(UiScreenHello.PageType.Welcome, ((UiScreenHello)UIController.Instance.TopScreen).CurrentPage);
        game.Run("click HelloNext", "click HelloManage", "click AnalyticsToggle", "click AdsToggle", "click HelloConfirm");
        Assert.Equal(EUIType.MainMenuScreen, Top);
        Assert.True(Data.GDPRShown);
        Assert.True(Data.AnaliticsAllowed && Data.AdsAllowed);
        // GDPRShown is saved, so after a restart the banner is not built again.
        game.Restart();
        Assert.Null(Find<Transform>("ConsentBanner"));
    }

    [Fact]
    public void TutorialFreezesTheGameOnTheSinkUntilATap()
    {
        using var game = Start();
        game.Run("click Play", "tap", "wait 1.2");
        var x = Bottle.x;
        Assert.True(UITutorial.Active);
        Assert.Equal(0f, Time.timeScale);
        // While the tutorial holds timeScale at 0, Escape, pause, resume and a second of waiting
        // open no screen and leave x exactly unchanged.
        game.Run("key Escape", "pause", "resume", "wait 1");
        Assert.Null(Top);
        Assert.Equal(x, Bottle.x);
        game.Run("tap", "wait 1.2");
        Assert.False(UITutorial.Active);
        Assert.Equal(1f, Time.timeScale);
        // The freeing tap also makes the flip, which is expected to move the bottle one Hop.
        Near(x + MainScene.Hop, Bottle.x);
    }

    /// <summary>
    /// Each row starts ten levels apart and names two log lines, a sound played or a message, that
    /// are expected while the level is played to a win.
    /// </summary>
    [Theory]
    [InlineData(0, "play LightOn", "play Duck")]
    [InlineData(10, "play Microwave", "play Toaster")]
    [InlineData(20, "play deflate", "play Bell")]
    [InlineData(30, "play Skateboard", "play Trampoline")]
    [InlineData(40, "play sandDrop", "Fan catched")]
    [InlineData(50, "play washing", "play Radio")]
    public void EachRoomsPropsReactToTheBottleOnItsWayToTheFinish(int level, string first, string second)
    {
        using var game = Start(world => Data.ProgressLvl = level);
        var log = game.Play();
        Assert.True(GameController.Instance.IsWon);
        Assert.Contains(first, log);
        Assert.Contains(second, log);
    }

    [Fact]
    public void ToastsCollideOnceFallingAndBathWaterRisesAgainAfterASwitchOff()
    {
        using var game = Start(world => Data.ProgressLvl = 10);
        var toast = Find<Rigidbody>("Toast1");
        PlayerBottleManager.Instance.transform.position = Find<Toaster>("Toaster").transform.position;
        // Putting the bottle on the toaster is expected to launch Toast1 upward on the
        // ignore-collision layer. After a second in flight the toast is back on Default.
        Assert.Contains("play Toaster", game.Run("wait 0.1"));
        Assert.True(toast.velocity.y > 0f);
        Assert.Equal(MainScene.IgnoreCollisionLayer, toast.gameObject.layer);
        game.Run("wait 1");
        Assert.Equal(LayerMask.NameToLayer("Default"), toast.gameObject.layer);

        game.Run("option CurrentLevel 0");
        var bathtub = Find<BathroomWater>("Bathtub");
        var water = bathtub.GetComponentsInChildren<Transform>(true).First(child => child.name == "BathWater").gameObject;
        PlayerBottleManager.Instance.transform.position = bathtub.transform.position + Vector3.up * 2f;
        // This polls up to 120 frames of 0.016 s (about 1.9 s) and stops as soon as the water
        // shows.
        for (var frame = 0; frame < 120 && !water.activeSelf; frame++)
        {
            game.Run("wait 0.016");
        }
        Assert.True(water.activeSelf);
        // Turning the bathtub off and on is expected to hide the water again, and the bottle's
        // return must raise it with its sound within a second.
        bathtub.gameObject.SetActive(false);
        bathtub.gameObject.SetActive(true);
        Assert.False(water.activeSelf);
        PlayerBottleManager.Instance.transform.position = bathtub.transform.position + Vector3.up * 2f;
        Assert.Contains("play water", game.Run("wait 1"));
    }

    [Fact]
    public void RoomColoursFollowTheLevelAndTheAroundAndChromaSwitches()
    {
        using var game = Start();
        game.Run("wait 0.1");
        // MainScene.Get reads the colorizer's floorRender member by name.
        var floor = (Renderer)MainScene.Get(Object.FindObjectOfType<RoomColorizer>(), "floorRender");
        Assert.Equal(Color.white, floor.material.color);
        game.Run("option AroundColor on");
        Assert.Equal(Color.green, floor.material.color);
        game.Run("option AroundColor off");
        Assert.Equal(Color.white, floor.material.color);
        game.Run("option ChromaKey on", "option GoToNextLevel");
        // GoToNextLevel rebuilds the room, so the colorizer is looked up again before ChromaKey's
        // gray floor and hidden wall are checked.
        var colorizer = Object.FindObjectOfType<RoomColorizer>();
        Assert.Equal(Color.gray, ((Renderer)MainScene.Get(colorizer, "floorRender")).material.color);
        Assert.False(((Renderer)MainScene.Get(colorizer, "wallRender")).enabled);
    }

    [Fact]
    public void DebugOptionsChangeGemsLevelsBottlesAndLogging()
    {
        using var game = Start();
        // Level 7 followed by GoToPrevLevel gives 6.
        game.Run("option Add1000Gems", "option CurrentLevel 7", "option GoToPrevLevel", "option Flips 3", "option UnlockBottles");
        Assert.Equal(1000, Data.VipGems);
        // An out-of-range level is refused with this message and leaves ProgressLvl at 6.
        Assert.Contains("option CurrentLevel refused: -15 is outside 0 to 500", game.Run("option CurrentLevel -15"));
        Assert.Equal(6, Data.ProgressLvl);
        Assert.Equal(3, PlayerBottleManager.Instance.flips);
        game.Run("click Play", "tap", "wait 1.2");
        Assert.Equal(Phase.GamePlay, State);
        Assert.All(Data.bottlesStates, state => Assert.True(state.isUnlocked));
        Assert.Contains("ABTestName unity", game.Run("option ShowABGroup"));
        // Turning LogEnabled off is expected to suppress the option's printout.
        Assert.DoesNotContain("ABTestName", game.Run("option LogEnabled off", "option ShowABGroup"));
        game.Run("option ShowGdprScreen");
        Assert.Equal(EUIType.GdprScreen, Top);
    }

    [Fact]
    public void SelfGamePlaysTheLevelWithoutTaps()
    {
        // The true flag reaches MainScene.Build, and ten seconds with no taps must still win the
        // level.
        using var game = Start(world => Data.ProgressLvl = 10, true);
        game.Run("click Play", "wait 10");
        Assert.True(GameController.Instance.IsWon);
        Assert.Equal(EUIType.LevelDoneScreen, Top);
    }

    [Fact]
    public void LanguageSettingTranslatesAndSwapsFontsAndHelpersFillTextsLinksAndBanner()
    {
        // Restart clears GAME_LANGUAGE before setup runs, so setting it here applies only to this
        // start.
        using var game = Start(world => Environment.SetEnvironmentVariable("GAME_LANGUAGE", "ru"));
        Assert.Equal("LocalizedFont", Find<Text>("Title").font.name);
        game.Run("click Shop");
        Assert.Equal("БУТЫЛКИ", Label("ListTitleText"));
        game.Run("click ShopClose", "click ConsentBanner");
        // The welcome text is expected to stay in English, with the product name filled in.
        Assert.Equal("Welcome to " + Application.productName + "! We care about your privacy.", Label("WelcomeText"));
        Assert.Contains("Open URL: " + GamePresets.PRIVACY_POLICY_URL, game.Run("click HelloNext", "click PolicyLink"));
        // For example, at 160 dpi the banner height is (int)50 + 1 = 51, and at 320 dpi it is 100
        // + 1 = 101.
        Assert.Equal((int)(50 * Screen.dpi / 160f) + 1f, Find<RectTransform>("AdBanner").sizeDelta.y);
    }

    [Fact]
    public void UtilitiesDeleteFoldersFindStoreItemsAndCopyPrefabs()
    {
        // This runs before any game starts, on its own temporary folder with a nested file, so
        // that the directory delete has contents to remove.
        var folder = System.IO.Directory.CreateTempSubdirectory("game-tests").FullName;
        System.IO.Directory.CreateDirectory(System.IO.Path.Combine(folder, "inner"));
        System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "inner", "file.txt"), "x");
        SRFileUtil.DeleteDirectory(folder);
        Assert.False(System.IO.Directory.Exists(folder));
        using var game = Start();
        game.Run("click Vip");
        // The store settings are read from the open VIP screen's iapSettings member.
        var store = (IAPSettings)MainScene.Get(UIController.Instance.TopScreen, "iapSettings");
        Assert.Equal(EBuyItemType.VipSubscription, store.GetBuyItemData(store.buyItems[1].androidId).buyItemType);
        Assert.Equal(store.buyItems[0], store.GetBuyItemData(EBuyItemType.NoAds));
        Assert.True(store.IsSubscriptionBuyItem("vip"));
        Assert.False(store.IsSubscriptionBuyItem("no_ads"));
        Assert.Null(store.GetBuyItemData("missing"));
        // The copy is expected at the given position and to keep the original's text.
        var copy = SRInstantiate.Instantiate(Find<Text>("VipSubText"), new Vector3(1f, 2f, 3f), Quaternion.identity);
        Assert.Equal(new Vector3(1f, 2f, 3f), copy.transform.position);
        Assert.Equal(Label("VipSubText"), copy.text);
    }
}
