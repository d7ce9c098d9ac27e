/*
 * Options container for SRDebugger: its public properties and methods, grouped by Category and
 * described by the nested attributes, act as debug controls. Most properties read and write live
 * fields on game singletons such as PlayerBottleManager.Instance, GameData.Instance, BonusLevels
 * and RoomColorizer. Because nothing is copied, the panel shows current values and a change
 * applies at once, but those objects must exist when it is used. The utility methods change saved
 * game data and then call Save so the change lasts. OnPropertyChanged raises PropertyChanged for
 * listeners.
 */
using System;
using System.ComponentModel;
using static Hub;
using NSGameData;
using RemoteConfig;
using UnityEngine;

/// <summary>
/// A custom options container
/// </summary>
public class SROptions
{
    // This field will provide a default instance for use
    // You can create your own instance of SROptions if you need different options for different purposes
    private static readonly SROptions _current = new SROptions();
    /// <summary>
    /// Always returns the one instance made when the type is initialised, so every caller shares
    /// the same options.
    /// </summary>
    public static SROptions Current
    {
        get { return _current; }
    }

    /// <summary>
    /// An optional min/max range for a property. Supported types: int, float.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : System.Attribute
    {
        /// <summary>
        /// The bounds are doubles so one attribute covers both int and float properties.
        /// </summary>
        public readonly double Max;
        public readonly double Min;

        /// <param name="min">Minium allowed value</param>
        /// <param name="max">Maxium allowed value</param>
        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>
    /// Specifies an increment for a property. Supported types: int, float.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : System.Attribute
    {
        /// <summary>
        /// Kept as a double for the same reason, so it works for both int and float properties.
        /// </summary>
        public readonly double Increment;

        /// <param name="increment">Increment value to use</param>
        public IncrementAttribute(double increment)
        {
            Increment = increment;
        }
    }

    /// <summary>
    /// Sort attribute to change the order of categories or properties in the options tab
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : System.Attribute
    {
        /// <summary>
        /// Priority decides the order of categories or properties in the options tab.
        /// </summary>
        public readonly int SortPriority;

        public SortAttribute(int priority)
        {
            SortPriority = priority;
        }
    }

    /// <summary>
    /// DisplayName attribute to change the name of properties/methods when displayed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : System.Attribute
    {
        public readonly string Name;

        public DisplayNameAttribute(string name)
        {
            Name = name;
        }
    }

    #region First Punch

    [NumberRange(0.5, 1.5)]
    [Category("First Jump Settings")]
    [DisplayName("First Punch Multiplier")]
    public float FirstKickPower
    {
        // Read and written straight through on the bottle manager, so a change affects the next
        // jump.
        get => PlayerBottleManager.Instance.firstKickPower;
        set => PlayerBottleManager.Instance.firstKickPower = value;
    }
    
    [NumberRange(1, 5)]
    [Category("First Jump Settings")]
    [DisplayName("First Punch X Value")]
    public float FirstKickX
    {
        // Only x is assigned, so the vector's y value stays as it was.
        get => PlayerBottleManager.Instance.firstKickVector.x;
        set => PlayerBottleManager.Instance.firstKickVector.x = value;
    }
    
    [NumberRange(5, 15)]
    [Category("First Jump Settings")]
    [DisplayName("First Punch Y Value")]
    public float FirstKickY
    {
        get => PlayerBottleManager.Instance.firstKickVector.y;
        set => PlayerBottleManager.Instance.firstKickVector.y = value;
    }
    #endregion
    
    #region Second Punch

    [NumberRange(0.5, 1.5)]
    [Category("Second Jump Settings")]
    [DisplayName("Second Punch Multiplier")]
    public float SecondKickPower
    {
        // Same pass-through as the first punch, but for the second jump's settings.
        get => PlayerBottleManager.Instance.secondKickPower;
        set => PlayerBottleManager.Instance.secondKickPower = value;
    }

    [NumberRange(1, 5)]
    [Category("Second Jump Settings")]
    [DisplayName("Second Punch X Value")]
    public float SecondKickX
    {
        get => PlayerBottleManager.Instance.secondKickVector.x;
        set => PlayerBottleManager.Instance.secondKickVector.x = value;
    }

    [NumberRange(5, 15)]
    [Category("Second Jump Settings")]
    [DisplayName("Second Punch Y Value")]
    public float SecondKickY
    {
        get => PlayerBottleManager.Instance.secondKickVector.y;
        set => PlayerBottleManager.Instance.secondKickVector.y = value;
    }
    #endregion

    #region General
    
    [NumberRange(1, 5)]
    [Category("General Jump Settings")]
    [DisplayName("Flips Count")]
    public int Flips
    {
        // An int, so the panel steps it in whole numbers within 1 to 5.
        get => PlayerBottleManager.Instance.flips;
        set => PlayerBottleManager.Instance.flips = value;
    }
    
    [NumberRange(1.000, 2.500)]
    [Category("General Jump Settings")]
    [DisplayName("Overshoot Time")]
    public float OvershootTime
    {
        // The shown label differs from the underlying field; the range is 1 to 2.5.
        get => PlayerBottleManager.Instance.overshootTimeKoeff;
        set => PlayerBottleManager.Instance.overshootTimeKoeff = value;
    }
    
    [NumberRange(10, 35)]
    [Category("General Jump Settings")]
    [DisplayName("Bottle Gravity")]
    public float Gravity
    {
        get => PlayerBottleManager.Instance.gravity ;
        set => PlayerBottleManager.Instance.gravity = value;
    }
    
    #endregion
    
    [Category("Utilities")]
    public void ShowGdprScreen() => UIController.ShowWindow(EUIType.GdprScreen);

    [Category("Utilities")]
    public void UnlockBottles() {
        // Sets isUnlocked on every bottle state, then saves so the unlock outlives a restart.
        NSGameData.GameData.Instance.bottlesStates.ForEach(x => { x.isUnlocked = true; });
        NSGameData.GameData.Instance.Save();
    }

    [Category("Utilities")]
    public void LockBottles() {
        NSGameData.GameData.Instance.bottlesStates.ForEach(x => { x.isUnlocked = false; });
        NSGameData.GameData.Instance.Save();
    }

    [Category("Utilities")]
    public void Add1000Gems() {
        // Saves right after adding, so the gems persist even if the game closes.
        NSGameData.GameData.Instance.AddCurrency(1000);
        NSGameData.GameData.Instance.Save();
    }
    [Category("Utilities")]
    public void Add250Gems() {
        NSGameData.GameData.Instance.AddCurrency(250);
        NSGameData.GameData.Instance.Save();
    }

    [Category("Utilities")]
    public void GoToNextLevel()
    {
        // Lava placement is reset before the room index changes and the room restarts.
        BonusLevels.LavaPlaced = false;
        StateGameManager.Instance.IncreaseRoom();
        StateGameManager.Instance.StartRoom();
    }

    [Category("Utilities")]
    public void GoToPrevLevel()
    {
        BonusLevels.LavaPlaced = false;
        StateGameManager.Instance.DecreaseRoom();
        StateGameManager.Instance.StartRoom();
    }
    
    [Category("Utilities")]
    public void SwitchVIP() {
        // Switches VIP status to the opposite of its current value.
        if (NSGameData.GameData.Instance.IsVip)
            NSGameData.GameData.Instance.VipOff();
        else
            NSGameData.GameData.Instance.VipOn();
    }

    [Category("Utilities")]
    public void RatedAllToFalse() {
        // Both flags are cleared, with a save after each one.
        NSGameData.GameData.Instance.Rated = false;
        NSGameData.GameData.Instance.Save();
        NSGameData.GameData.Instance.RateShowed = false;
        NSGameData.GameData.Instance.Save();
    }
    
    [Category("AB Group")]
    public void ShowABGroup() {
        RemoteConfigUpdater.DisplayOnDebugger();
    }
    
    [Category("AB Group")]
    public void UpdateConfig() {
        RemoteConfigUpdater.Init();
    }

    [Category("Utilities")]
    public int GetRoomProgress =>  NSGameData.GameData.Instance.GetRoomProgress(LevelsControl.RoomType.Undefined);

    [Category("Utilities")]
    public LevelsControl.RoomType CurrentRoomType => NSGameData.GameData.Instance.LastRoomType;
         
    #region DebugSettings

    [Category("Utilities")]
    [NumberRange(0, 500)]
    public int CurrentLevel {
        // The range only limits panel input; setting the value saves progress and restarts the
        // room so the chosen level loads.
        get => NSGameData.GameData.Instance.ProgressLvl;
        set {
            BonusLevels.LavaPlaced = false;
            NSGameData.GameData.Instance.ProgressLvl = value;
            NSGameData.GameData.Instance.Save();
            StateGameManager.Instance.StartRoom();
        }
    }

    [Category("Debug")]
    public bool LogEnabled
    {
        // Turns Unity's default logger on or off for the whole game.
        get => Debug.unityLogger.logEnabled;
        set => Debug.unityLogger.logEnabled = value;
    }

    [Category("Debug")]
    public bool Lava {
        // Reads and writes the lava override flag on BonusLevels.
        get => BonusLevels.overrideLava;
        set => BonusLevels.overrideLava = value;
    }

    [Category("Debug")]
    public bool ChromaKey {
        // The three chroma switches below set flags on RoomColorizer.
        get => RoomColorizer.ChromaKey;
        set => RoomColorizer.ChromaKey = value;
    }

    [Category("Debug")]
    public bool ChromaFloor {
        get => RoomColorizer.ChromaFloor;
        set => RoomColorizer.ChromaFloor = value;
    }

    [Category("Debug")]
    public bool ChromaWall {
        get => RoomColorizer.ChromaWall;
        set => RoomColorizer.ChromaWall = value;
    }

    #endregion
    #region Marketing

    [Category("Marketing Build")]
    public bool AroundColor {
        get => RoomColorizer.AroundColor;
        set {
            RoomColorizer.AroundColor = value;
            // Fired after the flag is set so that listeners read the new value.
            SwitchColorAround.Fire();
        }
    }

    #endregion
    public event SROptionsPropertyChanged PropertyChanged;
    
    public void OnPropertyChanged(string propertyName)
    {
        // Invoked only when there are subscribers, passing this instance and the property's name.
        if (PropertyChanged != null)
            PropertyChanged(this, propertyName);
    }
}
