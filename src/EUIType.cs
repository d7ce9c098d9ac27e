/// <summary>
/// Screens that UIController creates from the prefabs in UISettings.
/// </summary>
public enum EUIType
{
    WaitingScreen,
    GamePlayHUD,
    MainMenuScreen,
    LevelDoneScreen,
    LevelFailScreen,
    SecondChanceScreen,
    ShopScreen,
    VipReminderScreen,
    RateUsScreen,
    MapScreen,
    PauseScreen,
    ExitScreen,
    GdprScreen
}
