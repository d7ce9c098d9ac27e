/*
 * Drives a whole game through its play rules by script and checks the saved data, screens and
 * bottle position that result. Each test opens a game with Start, sometimes passing a setup
 * callback that receives the world, and disposes it through using. Run takes commands such as
 * "click", "tap", "wait", "key" and "option" and returns a log, which tests search or count. Most
 * checks read shared GameWorld members such as Data, Bottle, State and Top, so every assertion
 * depends on the commands run before it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using RemoteConfig;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameWorld;
using Object = UnityEngine.Object;
using Phase = StateGameManager.State;
using RoomType = LevelsControl.RoomType;

/// <summary>
/// The rules, branches and error paths that play rests on.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// A malformed save is expected to record one exception and the literal null none. After
    /// Restart both must give a fresh save: no gems, one bottle entry per EPlayerType value, and
    /// only BottleDefault unlocked.
    /// </summary>
    [Theory]
    [InlineData("{ not json", 1)]
    [InlineData("null", 0)]
    public void UnreadableSaveIsReplacedByAFreshOne(string save, int exceptions)
    {
        using var game = Start(world => Save(save));
        Assert.Equal(exceptions, game.Exceptions.Count);
        game.Exceptions.Clear();
        game.Restart();
        Assert.Equal(0, Data.VipGems);
        Assert.Equal(Enum.GetValues<EPlayerType>().Length, Data.bottlesStates.Count);
        Assert.Equal(new[] { EPlayerType.BottleDefault }, Data.bottlesStates.Where(state => state.isUnlocked).Select(state => state.PlayerType));
    }

    [Fact]
    public void OldSaveTakesItsLevelFromRoomProgressAndGetsEntriesForNewBottles()
    {
        // The room counts 3 and 5 add up to level 8. The saved list holds one bottle entry, yet
        // every enum value must get an entry, with BottleDefault unlocked and Bottle2 still
        // locked.
        using var game = Start(world => Save("{\"roomsProgress\":{\"Bethroom\":3,\"Kitchen\":5},\"bottlesStates\":[{\"PlayerType\":5,\"isUnlocked\":true}]}"));
        Assert.Equal(8, Data.ProgressLvl);
        Assert.Equal(Enum.GetValues<EPlayerType>().Length, Data.bottlesStates.Count);
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.Bottle1));
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.BottleDefault));
        Assert.False(Data.IsPlayerUnlocked(EPlayerType.Bottle2));
    }

    /// <summary>
    /// Zero and negative amounts must leave the balance at 100 and never raise OnChangeGems.
    /// </summary>
    [Theory]
    [InlineData(0)]
    [InlineData(-5)]
    public void AddingZeroOrNegativeGemsChangesNothing(int amount)
    {
        using var game = Start(world => Data.VipGems = 100);
        var changes = 0;
        Data.OnChangeGems += gems => changes++;
        Data.AddCurrency(amount);
        Assert.Equal(100, Data.VipGems);
        Assert.Equal(0, changes);
    }

    [Fact]
    public void SpendingMoreGemsThanTheBalanceIsRefused()
    {
        using var game = Start(world => Data.VipGems = 100);
        // This is the boundary case: 101 on a balance of 100 is refused and leaves 100, while
        // exactly 100 is accepted and leaves 0.
        Assert.False(Data.MinusCurrency(101));
        Assert.Equal(100, Data.VipGems);
        Assert.True(Data.MinusCurrency(100));
        Assert.Equal(0, Data.VipGems);
    }

    [Fact]
    public void LockingAMissingDefaultBottleEntryAddsItUnlocked()
    {
        using var game = Start();
        Data.bottlesStates.RemoveAll(state => state.PlayerType == EPlayerType.BottleDefault);
        // Passing false for BottleDefault still has to leave its re-added entry unlocked, while
        // true unlocks Bottle7.
        Data.SetPlayerLockStatus(EPlayerType.BottleDefault, false);
        Data.SetPlayerLockStatus(EPlayerType.Bottle7, true);
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.BottleDefault));
        Assert.True(Data.IsPlayerUnlocked(EPlayerType.Bottle7));
    }

    [Theory]
    [InlineData(EPlayerType.BottlePremium2, EPlayerType.BottleDefault)]
    [InlineData(EPlayerType.Bottle3, EPlayerType.Bottle3)]
    public void VipOffLocksPremiumBottlesAndTakesOneAwayFromThePlayer(EPlayerType current, EPlayerType after)
    {
        using var game = Start();
        // The first SwitchVIP and the VipMode click come before the bottle and subscription are
        // set. Only the second SwitchVIP is checked: a premium bottle falls back to BottleDefault,
        // Bottle3 is kept, and no-ads stays on.
        game.Run("option SwitchVIP", "click VipMode");
        Data.CurrentPlayer = current;
        Data.IsSubscription = true;
        game.Run("option SwitchVIP");
        Assert.Equal(after, Data.CurrentPlayer);
        Assert.False(Data.IsVip || Data.VipEnabled || Data.IsPlayerUnlocked(EPlayerType.BottlePremium1));
        Assert.True(Data.IsNoAds);
    }

    /// <summary>
    /// Level 10 must build Kitchen rooms at room progress 0 as a Regular scene. Level 65 must build
    /// Bethroom rooms at progress 15 as a Random scene. The first and last built rooms are left out
    /// of the room-type check.
    /// </summary>
    [Theory]
    [InlineData(10, RoomType.Kitchen, 0, LevelsControl.SceneType.Regular)]
    [InlineData(65, RoomType.Bethroom, 15, LevelsControl.SceneType.Random)]
    public void RoomTypeChangesEveryTenLevelsAndOnlyRoomProgressZeroGetsThePreparedRoom(int level, RoomType room, int progress, LevelsControl.SceneType scene)
    {
        using var game = Start(world => Data.ProgressLvl = level);
        Assert.Equal(room, Data.LastRoomType);
        Assert.Equal(progress, SROptions.Current.GetRoomProgress);
        Assert.Equal(scene, LevelsControl.Instance.CurrentSceneType);
        Assert.All(LevelsControl.Instance.Rooms.Skip(1).SkipLast(1), built => Assert.Equal(room, built.roomType));
    }

    [Theory]
    [InlineData(11f, 1, false)]
    [InlineData(20f, 2, false)]
    [InlineData(1f, -1, false)]
    [InlineData(5f, -1, true)]
    public void ReviveRebuildsTheLevelWithTheBottleOnTheLastSavePointBehindIt(float x, int savePoint, bool firstSavePointPastTheSpawn)
    {
        using var game = Start();
        // The spawn x is read before Play so that it can serve as the zero point of the progress
        // ratio.
        var spawn = Bottle.x;
        if (firstSavePointPastTheSpawn)
        {
            // Dropping the first save point of the first prefab leaves no save point behind x = 5,
            // so that case expects the spawn point.
            var prefab = ((List<LevelDef>)MainScene.Get(LevelsControl.Instance, "roomsPrefabs"))[0];
            prefab.savePoints = prefab.savePoints.Skip(1).ToArray();
        }
        game.Run("click Play");
        PlayerBottleManager.Instance.transform.position = new Vector3(x, 3f, 0f);
        // The bottle is moved first, so that the reset rebuilds from that position; the short wait
        // lets the rebuild finish.
        StateGameManager.Instance.RoomReset();
        game.Run("wait 0.1");
        var rooms = LevelsControl.Instance.Rooms;
        // -1: no save point behind the bottle, so the room's spawn point.
        var expected = savePoint < 0 ? rooms[1].SpawnPointPos.x : rooms[1].savePoints[savePoint].position.x;
        Near(expected, LevelsControl.Instance.LastCheckpoint.x);
        Near(expected, Bottle.x);
        // Progress is the distance from spawn to the checkpoint over the distance from spawn to
        // the end point of the second-to-last room.
        Near((expected - spawn) / (rooms[^2].EndPointPos.x - spawn), GameController.Instance.ProgressChecker.CurrentProgressNormalized);
        Assert.Equal(Phase.GamePlay, State);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void TapsInTheAirKickTheBottleOnlyUpToItsFlips(int flips)
    {
        using var game = Start();
        // Four taps are always sent, but only as many jumps as flips may play. Split gives one
        // more piece than matches, so 2 jumps give 3 pieces.
        var log = game.Run("option Flips " + flips, "click Play", "tap", "wait 0.1", "tap", "wait 0.1", "tap", "wait 0.1", "tap");
        Assert.Equal(flips, log.Split("play Jump").Length - 1);
    }

    [Fact]
    public void BottleFallingOffTheEndOfTheLevelDies()
    {
        using var game = Start();
        game.Run("click Play");
        // A first kick of 25 along x has to carry the bottle past the end of the level. The death
        // must not be a "Heavy" one, and the bottle must end below y = -1.
        PlayerBottleManager.Instance.firstKickVector.x = 25;
        var log = game.Run("tap", "wait 3");
        Assert.Contains("Bottle died", log);
        Assert.DoesNotContain("Heavy", log);
        Assert.True(Bottle.y < -1f);
        Assert.Equal(Phase.GameFinish, State);
    }

    [Theory]
    [InlineData(150, 1f, EUIType.SecondChanceScreen)]
    [InlineData(149, 1f, EUIType.LevelFailScreen)]
    [InlineData(1000, 0f, EUIType.LevelFailScreen)]
    public void LosingOffersTheReviveOnlyWhenRolledAndAffordable(int gems, float chance, EUIType screen)
    {
        using var game = Start(world =>
        {
            Data.VipGems = gems;
            Data.SECOND_CHANCE_PROBABILITY = chance;
        });
        // The short first kick makes the throw fail within the 2-second wait. The 150 and 149
        // cases place the revive threshold at 150 gems; a chance of 0 never offers it, even with
        // 1000 gems.
        game.Run("click Play", "option FirstKickX 1", "tap", "wait 2");
        Assert.Equal(screen, Top);
    }

    [Fact]
    public void UnansweredReviveOfferTurnsIntoTheFailScreenWhoseTapRestartsTheLevel()
    {
        using var game = Start(world => Data.VipGems = 1000);
        // Waiting 5.5 seconds leaves the offer unanswered. The tap on the fail screen must restart
        // at level 0 without charging gems and place the bottle 0.4 above the last checkpoint.
        game.Run("click Play", "option FirstKickX 1", "tap", "wait 5.5");
        Assert.Equal(EUIType.LevelFailScreen, Top);
        game.Run("tap");
        Assert.Equal(Phase.MainMenu, State);
        Assert.Equal(EUIType.MainMenuScreen, Top);
        Assert.Equal(0, Data.ProgressLvl);
        Assert.Equal(1000, Data.VipGems);
        Assert.Equal(LevelsControl.Instance.LastCheckpoint + new Vector3(0f, 0.4f, 0f), Bottle);
    }

    [Theory]
    [InlineData(0f, false)]
    [InlineData(1f, true)]
    public void LevelDoneOffersTheFreeGiftByTheRewardedProbability(float probability, bool offered)
    {
        using var game = Start(world =>
        {
            Data.REWARDED_PROBABLILITY = probability;
            Data.ProgressLvl = 1;
        });
        game.Play();
        Assert.Equal(EUIType.LevelDoneScreen, Top);
        // FreeGift is looked up by name, so a null result means the gift was not offered.
        Assert.Equal(offered, Find<Button>("FreeGift") != null);
    }

    [Theory]
    [InlineData(249, false, false)]
    [InlineData(250, false, true)]
    [InlineData(999, true, false)]
    public void UnlockingCostsTheFirstPriceThenTheNextPrice(int gems, bool ownsOne, bool affordable)
    {
        // With no bottle owned, 250 gems are enough and 249 are not. Once Bottle1 is owned, 999 is
        // not enough, which fits the next price of 1000 asserted in the remote-config test.
        using var game = Start(world =>
        {
            Data.VipGems = gems;
            Data.SetPlayerLockStatus(EPlayerType.Bottle1, ownsOne);
        });
        game.Run("click Shop");
        Assert.Equal(affordable, Find<Button>("UnlockRandom").interactable);
    }

    [Fact]
    public void UnlockingWithNoLockedBottleLeftOnThePageChargesNothing()
    {
        using var game = Start(world => Data.VipGems = 1000);
        // UnlockBottles leaves no locked bottle on the page, so UnlockRandom must keep all 1000
        // gems.
        game.Run("click Shop", "option UnlockBottles", "click UnlockRandom");
        Assert.Equal(1000, Data.VipGems);
    }

    [Theory]
    [InlineData(4, 0f, true, false)]
    [InlineData(14, 0f, false, true)]
    [InlineData(5, 1f, true, false)]
    [InlineData(5, 0f, false, false)]
    public void CoinsShowOnFrenzyAndDoubleFunLevelsButNotOnLava(int level, float doubleFun, bool coins, bool lava)
    {
        // Levels 4 and 14 differ only by level, and level 5 only by the double-fun chance. Coin
        // reward is set to 0. When coins show, there must be one coin per CollectibleEnabler;
        // otherwise there are none.
        using var game = Start(world =>
        {
            Data.ProgressLvl = level;
            Data.DOUBLE_FUN_PROBABILITY = doubleFun;
            Data.COIN_REWARD_PERCENT = 0;
        });
        game.Run("wait 0.1");
        Assert.Equal(coins ? Object.FindObjectsOfType<CollectibleEnabler>().Length : 0, Object.FindObjectsOfType<CollectibleCoin>().Length);
        Assert.Equal(lava, Find<Transform>("LavaFloor") != null);
    }

    [Theory]
    [InlineData("missing.json")]
    [InlineData("broken.json")]
    public void RemoteConfigThatCannotBeFetchedKeepsTheSavedValues(string file)
    {
        using var game = Start(world =>
        {
            Data.FIRST_BOTTLE_PRICE = 300;
            File.WriteAllText(Path.Combine(world.Folder, "broken.json"), "{ not json");
            // One case points the path at a file that does not exist and the other at the
            // malformed file written here. The log text "UPDATE FAILDED" is matched exactly as
            // spelled. The saved price of 300 must survive the failed update.
            Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", Path.Combine(world.Folder, file));
        });
        Assert.Contains("UPDATE FAILDED", game.Run());
        Assert.False(RemoteConfigUpdater.Ready);
        Assert.Equal(300, Data.FIRST_BOTTLE_PRICE);
        Assert.Equal(1000, Data.NEXT_BOTTLE_PRICE);
    }

    [Fact]
    public void RefusingConsentWarnsFirstAndTheBackKeyStepsFromChoicesToDescription()
    {
        using var game = Start();
        // Escape on the manage page has to step back to the description page, not leave the
        // screen.
        game.Run("click ConsentBanner", "click HelloNext", "click HelloManage", "key Escape");
        var hello = (UiScreenHello)UIController.Instance.TopScreen;
        Assert.Equal(UiScreenHello.PageType.Description, hello.CurrentPage);
        // Confirming with analytics toggled on must first show the warning. Analytics is already
        // stored as allowed, while ads stay off and GDPRShown stays false until WarningOk is
        // clicked.
        game.Run("click HelloManage", "click AnalyticsToggle", "click HelloConfirm");
        Assert.Equal(UiScreenHello.PageType.Warning, hello.CurrentPage);
        Assert.True(Data.AnaliticsAllowed);
        Assert.False(Data.AdsAllowed || Data.GDPRShown);
        game.Run("click WarningOk");
        Assert.True(Data.GDPRShown);
        Assert.Equal(EUIType.MainMenuScreen, Top);
    }

    /// <summary>
    /// Each unit is 1024 times the one before it: 1536 / 1024 = 1.5 KB, 3670016 / 1048576 = 3.5 MB,
    /// and shifts of 30, 40, 50 and 60 bits give GB to EB. Values under 1024 stay in bytes, and the
    /// sign is kept.
    /// </summary>
    [Theory]
    [InlineData(1023L, "1023 B")]
    [InlineData(1536L, "1.5 KB")]
    [InlineData(-1536L, "-1.5 KB")]
    [InlineData(3670016L, "3.5 MB")]
    [InlineData(3L << 30, "3 GB")]
    [InlineData(5L << 40, "5 TB")]
    [InlineData(1L << 50, "1 PB")]
    [InlineData(2L << 60, "2 EB")]
    public void ByteCountsReadInTheirUnitWithTheirSign(long bytes, string text)
    {
        // The invariant culture makes the decimal separator a point, so the expected strings hold
        // on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Assert.Equal(text, SRFileUtil.GetBytesReadable(bytes));
    }

    [Fact]
    public void DeletingAMissingFolderFailsAfterItsRetry()
    {
        // A new Guid under the temp folder names a folder that does not exist, so DeleteDirectory
        // must end by throwing DirectoryNotFoundException.
        Assert.Throws<DirectoryNotFoundException>(() => SRFileUtil.DeleteDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())));
    }
}
