/// <summary>
/// Every bottle the player can own. Default is the standard bottle shown before any choice; the
/// shop sells BottleDefault, Bottle1 to Bottle25 and BottleInstagram in three pages of 9.
/// </summary>
public enum EPlayerType
{
    Default,
    BottleDefault,
    BottlePremium1,
    BottlePremium2,
    BottlePremium3,
    Bottle1,
    Bottle2,
    Bottle3,
    Bottle4,
    Bottle5,
    Bottle6,
    Bottle7,
    Bottle8,
    Bottle9,
    Bottle10,
    Bottle11,
    Bottle12,
    Bottle13,
    Bottle14,
    Bottle15,
    Bottle16,
    Bottle17,
    Bottle18,
    Bottle19,
    Bottle20,
    Bottle21,
    Bottle22,
    Bottle23,
    Bottle24,
    Bottle25,
    BottleInstagram
}
