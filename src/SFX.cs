/*
 * Static helpers that play one-shot, non-positional sounds through MasterAudio by fixed group
 * names, so callers don't repeat the strings. None of them keeps state. The names must match
 * groups set up in MasterAudio, and some differ from the method name: Flamingo plays the same
 * group as Duck, Bike plays Bell, Shelf_2 plays Shelf_02, and Water, Valve, SandDrop and
 * PlasticDrop use lower-case names.
 */
using DarkTonic.MasterAudio;

public static class SFX
{
    internal static void Toaster()
    {
        MasterAudio.PlaySoundAndForget("Toaster");
    }

    internal static void LevelDone()
    {
        MasterAudio.PlaySoundAndForget("LevelDone");
    }

    internal static void LevelLose()
    {
        MasterAudio.PlaySoundAndForget("LevelLose");
    }

    internal static void LightOn()
    {
        MasterAudio.PlaySoundAndForget("LightOn");
    }

    internal static void Jump()
    {
        MasterAudio.PlaySoundAndForget("Jump");
    }

    /// <summary>
    /// OpenPropsDoors calls this on both opening and closing, and TableFalling calls it when the
    /// leg drops.
    /// </summary>
    internal static void Shelf_2()
    {
        MasterAudio.PlaySoundAndForget("Shelf_02");
    }

    internal static void Duck()
    {
        MasterAudio.PlaySoundAndForget("Duck");
    }

    internal static void Toilet()
    {
        MasterAudio.PlaySoundAndForget("Toilet");
    }

    /// <summary>
    /// SkateboardMover plays this for skate movers and stops the Skateboard group when its tween
    /// completes.
    /// </summary>
    internal static void Skate()
    {
        MasterAudio.PlaySoundAndForget("Skateboard");
    }

    internal static void Vacuum()
    {
        MasterAudio.PlaySoundAndForget("Vacuum");
    }

    internal static void Anvil()
    {
        MasterAudio.PlaySoundAndForget("Anvil");
    }

    internal static void Box()
    {
        MasterAudio.PlaySoundAndForget("Box");
    }

    internal static void Creack()
    {
        MasterAudio.PlaySoundAndForget("Creack");
    }

    /// <summary>
    /// SkateboardMover plays this for shelf movers and stops the Cupboard group when its tween
    /// completes.
    /// </summary>
    internal static void Cupboard()
    {
        MasterAudio.PlaySoundAndForget("Cupboard");
    }

    internal static void Tire()
    {
        MasterAudio.PlaySoundAndForget("Tire");
    }

    internal static void Flamingo()
    {
        MasterAudio.PlaySoundAndForget("Duck");
    }

    internal static void Ball()
    {
        MasterAudio.PlaySoundAndForget("Ball");
    }

    internal static void Bike()
    {
        MasterAudio.PlaySoundAndForget("Bell");
    }

    internal static void CollectCoin()
    {
        MasterAudio.PlaySoundAndForget("Coin");
    }

    internal static void Chopper()
    {
        MasterAudio.PlaySoundAndForget("Chopper");
    }

    internal static void SportBike()
    {
        MasterAudio.PlaySoundAndForget("SportBike");
    }

    internal static void Car()
    {
        MasterAudio.PlaySoundAndForget("Car");
    }

    internal static void Water()
    {
        MasterAudio.PlaySoundAndForget("water");
    }

    internal static void Valve()
    {
        MasterAudio.PlaySoundAndForget("valve");
    }

    internal static void SandDrop()
    {
        MasterAudio.PlaySoundAndForget("sandDrop");
    }

    internal static void PlasticDrop()
    {
        MasterAudio.PlaySoundAndForget("plasticDrop");
    }

    /// <summary>
    /// This group name carries an SFX_ prefix, unlike the others here.
    /// </summary>
    internal static void GlassBreak()
    {
        MasterAudio.PlaySoundAndForget("SFX_GlassBreak");
    }
}
