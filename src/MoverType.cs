/// <summary>
/// What a SkateboardMover carries, which picks its ride sound.
/// </summary>
public enum MoverType
{
    Skate,
    Shelf,
    Bike
}
