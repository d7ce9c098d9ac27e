public enum EPlayerGroupType
{
    Unknown,
    ForCurrency,
    Premium
}
