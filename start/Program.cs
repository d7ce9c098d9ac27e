/*
 * Drives the game from a text console, taking one command per line. Main runs the engine's on-load
 * hooks, builds the scene and runs one frame, then hands each line to Execute until input ends or
 * a quit is asked for. Execute picks a helper by the first word: Tap, Click, Option and swipe act
 * on the game and then advance frames through EngineHost, while Show only reads the UI and game
 * state. Show reads named members of screens and controllers through MainScene.Get. The Scaled
 * test is shared, so Click never reaches an object that Show leaves out as shrunk to nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using EnhancedUI.EnhancedScroller;
using NSGameData;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The console: builds the scene, then takes a player's commands, one a line, from standard input,
/// running 60 frames a second of game time as they ask.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed after any unknown command.
    /// </summary>
    private const string Help = "commands: wait S | tap | click NAME | key KEY | pause | resume | swipe N | option [NAME [VALUE]] | show | quit";

    public static int Main(string[] args)
    {
        EngineHost.RunInitializeOnLoadMethods();
        MainScene.Build(args.Contains("--self-game"));
        // One frame before the first command, so a first 'show' sees a scene that has already run
        // a frame.
        EngineHost.Frame();
        string line;
        // The loop stops at end of input, when Execute returns false, or when the engine has
        // requested a quit; the body is empty because Execute does all the work.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
        {
        }
        // Reached once, however the loop ended.
        EngineHost.Quit();
        return 0;
    }

    /// <summary>
    /// Runs one command line, printing its answer; false once the game should end.
    /// </summary>
    public static bool Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line becomes "#", which is handled like a comment line and prints nothing; the
        // command word is matched case-insensitively, but arguments keep their case.
        var command = words.Length > 0 ? words[0].ToLowerInvariant() : "#";
        var argument = words.Length > 1 ? words[1] : null;
        // Run returns null, so action commands print nothing, and "Click(x) + null" is just
        // Click's message. 'wait 0.5' parses with the invariant culture, so "0,5" is rejected.
        // 'key' needs a letter so that a bare number, which Enum.TryParse would accept, is
        // refused. 'quit' answers "" and so prints nothing.
        var answer = command.StartsWith("#") ? null
            : command == "quit" ? "" : command == "tap" ? Tap()
            : command == "wait" ? (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var time)
                ? Run(() => EngineHost.Wait(time)) : "wait how long? wait SECONDS")
            : command == "click" ? Click(argument) + Run(() => EngineHost.Frame())
            : command == "key" ? (argument != null && argument.Any(char.IsLetter) && Enum.TryParse(argument, true, out KeyCode key)
                ? Run(() => EngineHost.Frame(false, key)) : "no key named '" + argument + "' (KeyCode names, e.g. Escape)")
            : command == "pause" || command == "resume" ? Run(() => EngineHost.ApplicationPause(command == "pause"))
            : command == "swipe" ? (UnityEngine.Object.FindObjectOfType<EnhancedScroller>() is EnhancedScroller scroller
                ? int.TryParse(argument, out var page) ? Run(() => scroller.JumpToDataIndex(page)) + Run(() => EngineHost.Frame()) : "swipe to which page? swipe N"
                : "the shop is not open")
            : command == "option" ? Option(argument, words.Length > 2 ? words[2] : null)
            : command == "show" ? Show() : "unknown command '" + words[0] + "'; " + Help;
        if (!string.IsNullOrEmpty(answer))
        {
            Console.WriteLine(answer.TrimEnd());
        }
        // A command that made the engine request a quit also ends the loop.
        return command != "quit" && !EngineHost.QuitRequested;
    }

    /// <summary>
    /// A touch of the game area for one frame; a screen on top that takes clicks on its whole area
    /// (the level end screens) gets it as a click.
    /// </summary>
    public static string Tap()
    {
        var top = UIController.Instance != null ? UIController.Instance.TopScreen : null;
        // When the top screen is shown, every click handler on its own object gets a click before
        // the touch frame; otherwise the array is empty and only the touch happens.
        Array.ForEach(IsShown(top) ? top.GetComponents<IPointerClickHandler>() : new IPointerClickHandler[0], PointerClick);
        return Run(() => EngineHost.Frame(true));
    }

    private static void PointerClick(IPointerClickHandler handler)
    {
        // The event is bound to the current EventSystem; no pointer position is set.
        handler.OnPointerClick(new PointerEventData(EventSystem.current));
    }

    /// <summary>
    /// A UI click on the shown object of that name (the top screen's first): a Button's onClick, a
    /// Toggle's flip, or the pointer click handlers of it or its nearest parent that has some.
    /// </summary>
    public static string Click(string name)
    {
        var top = UIController.Instance != null ? UIController.Instance.TopScreen : null;
        // FindObjectsOfType returns only active objects; "(Clone)" matches instantiated prefabs.
        // The sort is stable, so objects under the top screen come first and the rest keep engine
        // order.
        var found = UnityEngine.Object.FindObjectsOfType<Transform>().Where(node => (node.name == name || node.name == name + "(Clone)") && Scaled(node))
            .OrderBy(node => top != null && node.IsChildOf(top.transform) ? 0 : 1).ToList();
        // The first match that reacts decides the answer: a Button wins over a Toggle, and a
        // Toggle wins over click handlers.
        foreach (var node in found)
        {
            var button = node.GetComponent<Button>();
            var toggle = node.GetComponent<Toggle>();
            if (button != null)
            {
                // A disabled button ends the search; later matches are not tried.
                return button.interactable ? Run(button.onClick.Invoke) : name + " is not interactable";
            }
            if (toggle != null)
            {
                // No frame runs here; Execute runs one right after Click returns.
                toggle.isOn = !toggle.isOn;
                return name + (toggle.isOn ? " is on" : " is off");
            }
            // Climbs toward the root until some object has click handlers; if none does, the next
            // match is tried.
            for (var target = node; target != null; target = target.parent)
            {
                var handlers = target.GetComponents<IPointerClickHandler>();
                if (handlers.Length > 0)
                {
                    return Run(() => Array.ForEach(handlers, PointerClick));
                }
            }
        }
        // Tells apart "nothing found" and "found, but nothing reacted".
        return found.Count == 0 ? "no active object named '" + name + "'" : name + " does not react to clicks";
    }

    /// <summary>
    /// Lets a void action sit inside Execute's expression chain; the null keeps the output empty.
    /// </summary>
    private static string Run(Action action)
    {
        action();
        return null;
    }

    /// <summary>
    /// The debug options panel: lists, reads, sets (parsing the property's type) or calls the
    /// public members of SROptions.Current.
    /// </summary>
    public static string Option(string name, string value)
    {
        // DeclaredOnly keeps members inherited from object out of the list.
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        var properties = typeof(SROptions).GetProperties(flags);
        // IsSpecialName drops property accessors; only methods without parameters can be called.
        var methods = typeof(SROptions).GetMethods(flags).Where(method => !method.IsSpecialName && method.GetParameters().Length == 0).ToList();
        if (name == null)
        {
            return string.Concat(properties.Select(property => Describe(property) + "\n")) + "calls: " + string.Join(", ", methods.Select(method => method.Name));
        }
        var chosen = properties.FirstOrDefault(property => property.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        var call = methods.FirstOrDefault(method => method.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        try
        {
            // Without a value, or on a read-only property, the property is only described; a value
            // given with a method name is ignored.
            if (chosen != null && value != null && chosen.CanWrite)
            {
                var type = chosen.PropertyType;
                // Enum names are matched case-insensitively. A bool is true only for "true", "on"
                // or "1", so "yes" sets false. Other types go through Convert.ChangeType, e.g.
                // "0.5" to float.
                var parsed = type.IsEnum ? Enum.Parse(type, value, true)
                    : type == typeof(bool) ? new[] { "true", "on", "1" }.Contains(value.ToLowerInvariant())
                    : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                var range = chosen.GetCustomAttribute<SROptions.NumberRangeAttribute>();
                // The bounds are inclusive: with Min 0 and Max 10, 10 is accepted and 11 is
                // refused.
                if (range != null && (Convert.ToDouble(parsed) < range.Min || Convert.ToDouble(parsed) > range.Max))
                {
                    return string.Format(CultureInfo.InvariantCulture, "option {0} refused: {1} is outside {2} to {3}", chosen.Name, value, range.Min, range.Max);
                }
                chosen.SetValue(SROptions.Current, parsed);
                // A frame so the new value takes effect before it is read back.
                EngineHost.Frame();
            }
            call?.Invoke(SROptions.Current, null);
            return chosen != null ? Describe(chosen) : call != null ? "called " + call.Name + Run(() => EngineHost.Frame()) : "unknown option '" + name + "'; 'option' lists them";
        }
        catch (Exception exception) when (exception is FormatException || exception is ArgumentException || exception is OverflowException || exception is TargetInvocationException)
        {
            return "option " + name + " failed: " + (exception.InnerException ?? exception).Message;
        }
    }

    private static string Describe(PropertyInfo property)
    {
        try
        {
            return property.Name + " = " + Convert.ToString(property.GetValue(SROptions.Current), CultureInfo.InvariantCulture) + (property.CanWrite ? "" : " (read-only)");
        }
        catch (TargetInvocationException exception)
        {
            // A throwing getter shows the exception type instead of breaking the whole listing.
            return property.Name + " = ? (" + exception.InnerException.GetType().Name + ")";
        }
    }

    /// <summary>
    /// What is on screen: each shown screen, top first, with its texts, buttons, toggles, fills and
    /// models; the consent banner and tutorial hint when shown; then the state of the game.
    /// </summary>
    public static string Show()
    {
        var output = new StringBuilder();
        var controller = UIController.Instance;
        // The screen stack is reversed so the top screen comes first. All screens under the three
        // roots, inactive ones included, are then appended; Distinct keeps the first occurrence,
        // so stack order wins, and IsShown drops hidden ones.
        var screens = controller == null ? new List<UIScreen>() : ((List<UIScreen>)MainScene.Get(controller, "screenStack")).AsEnumerable().Reverse()
            .Concat(new[] { "screensRoot", "hudRoot", "waitingRoot" }.SelectMany(root => ((GameObject)MainScene.Get(controller, root)).GetComponentsInChildren<UIScreen>(true))).ToList();
        foreach (var screen in screens.Distinct().Where(IsShown))
        {
            output.AppendLine("screen " + screen.ScreenType);
            Describe(((GameObject)MainScene.Get(screen, "rootView")).transform, output);
        }
        var banner = WarningHello.Instance != null ? (RectTransform)MainScene.Get(WarningHello.Instance, "thisRoot") : null;
        if (banner != null && banner.gameObject.activeInHierarchy)
        {
            output.AppendLine("consent banner (click ConsentBanner)");
            Describe(banner, output);
        }
        // Needs both a tutorial object in the scene and the static Active flag.
        if (UnityEngine.Object.FindObjectOfType<UITutorial>() != null && UITutorial.Active)
        {
            output.AppendLine("tutorial: Tap to flip the bottle! (the game waits for a tap)");
        }
        foreach (var colorizer in UnityEngine.Object.FindObjectsOfType<RoomColorizer>())
        {
            output.AppendLine(Room(colorizer));
        }
        var bottle = PlayerBottleManager.Instance != null ? PlayerBottleManager.Instance.transform.position : Vector3.zero;
        // ProgressLvl is printed one-based: 0 prints "level 1". The bottle position defaults to
        // (0.00, 0.00) when there is no manager.
        return output.AppendFormat(CultureInfo.InvariantCulture, "state {0}, level {1}, gems {2}, bottle at ({3:0.00}, {4:0.00})\n",
            StateGameManager.Instance != null ? StateGameManager.Instance.CurrentState.ToString() : "none",
            GameData.Instance.ProgressLvl + 1, GameData.Instance.VipGems, bottle.x, bottle.y).ToString();
    }

    /// <summary>
    /// A room of the level now built as its RoomColorizer left it: the wall's and the floor's colours (hidden where the
    /// renderer is off), and its lava floor when one was placed.
    /// </summary>
    private static string Room(RoomColorizer colorizer)
    {
        var lava = (GameObject)MainScene.Get(colorizer, "lavaFloorGameObject");
        // The wall colour is read from the "_MainColor" shader property and the floor from the
        // material colour. "lava floor" is added only when a child named after the lava object
        // plus "(Clone)" sits under the colorizer.
        return "room " + colorizer.transform.parent.name.Replace("(Clone)", "")
            + ": wall " + Paint((Renderer)MainScene.Get(colorizer, "wallRender"), material => material.GetColor("_MainColor"))
            + ", floor " + Paint((Renderer)MainScene.Get(colorizer, "floorRender"), material => material.color)
            + (lava != null && colorizer.transform.Cast<Transform>().Any(child => child.name == lava.name + "(Clone)") ? ", lava floor" : "");
    }

    private static string Paint(Renderer renderer, Func<Material, Color> color)
    {
        // sharedMaterial is read, so describing does not create a per-renderer material copy.
        return renderer.enabled ? color(renderer.sharedMaterial).ToString() : "hidden";
    }

    private static void Describe(Transform node, StringBuilder output)
    {
        foreach (Transform child in node)
        {
            // An inactive or zero-scaled child is skipped together with its whole subtree.
            if (!child.gameObject.activeSelf || !Scaled(child))
            {
                continue;
            }
            var button = child.GetComponent<Button>();
            var toggle = child.GetComponent<Toggle>();
            var text = child.GetComponent<Text>();
            var image = child.GetComponent<Image>();
            var item = child.GetComponent<VitrinePlayerItemView>();
            // Only the first fitting kind names a line, in this order: shop item, model, button,
            // toggle, non-empty text, filled image. A fill of 0.25 prints "25%".
            var line = item != null && item.PlayerData != null ? Bottle(item.PlayerData)
                : child.GetComponent<MeshRenderer>() != null ? "model " + child.name.Replace("(Clone)", "")
                : button != null ? "[" + child.name + "]" + (button.interactable ? "" : " (disabled)") + Sprite(image) + Marks(child)
                : toggle != null ? child.name + ": " + (toggle.isOn ? "on" : "off")
                : text != null && !string.IsNullOrEmpty(text.text) ? child.name + ": " + text.text
                : image != null && image.type == Image.Type.Filled ? child.name + ": " + image.fillAmount.ToString("0%", CultureInfo.InvariantCulture) : null;
            if (line != null)
            {
                output.AppendLine("  " + line);
            }
            // A shop item's children are not listed; everything else, buttons included, is walked
            // down.
            if (item == null)
            {
                Describe(child, output);
            }
        }
    }

    private static string Bottle(PlayerData data)
    {
        var owned = GameData.Instance.IsPlayerUnlocked(data.PlayerType);
        return "bottle " + data.PlayerType + (owned ? " (owned" + (GameData.Instance.CurrentPlayer == data.PlayerType ? ", current)" : ")") : " (locked)")
            + (data.isInstagram ? " instagram" : "");
    }

    private static string Sprite(Image image)
    {
        return image != null && image.sprite != null ? " " + image.sprite.name : "";
    }

    /// <summary>
    /// A button's shown marks: its plain child images (a star, a hint), with their sprites.
    /// </summary>
    private static string Marks(Transform button)
    {
        // Only active leaf children that are not buttons and carry a non-filled Image count. Every
        // space in the sprite part becomes "=": a child "Star" with sprite "gold" gives "
        // +Star=gold".
        return string.Concat(button.Cast<Transform>()
            .Where(child => child.gameObject.activeSelf && child.childCount == 0 && child.GetComponent<Button>() == null
                && child.GetComponent<Image>() != null && child.GetComponent<Image>().type != Image.Type.Filled)
            .Select(child => " +" + child.name + Sprite(child.GetComponent<Image>()).Replace(" ", "=")));
    }

    private static bool IsShown(UIScreen screen)
    {
        // Visibility comes from the screen's rootView, not from the screen's own object.
        return screen != null && ((GameObject)MainScene.Get(screen, "rootView")).activeInHierarchy;
    }

    /// <summary>
    /// False for an object scaled to nothing, or inside one (a button shrunk to zero is not there to click).
    /// </summary>
    private static bool Scaled(Transform node)
    {
        // Recurses up to the root, where a null parent yields true; a zero x or y scale anywhere
        // above hides the node. Z is not checked.
        return node == null || node.localScale.x != 0f && node.localScale.y != 0f && Scaled(node.parent);
    }
}
