using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Routes the named values of incoming script messages to the part of the client that takes each name, one line a
/// route; a name that no part takes is logged with its value.
/// </summary>
public static class MessageRouter
{
    private static readonly Dictionary<string, Action<DynamicValue>> Routes = new Dictionary<string, Action<DynamicValue>>
    {
        // The store's address: the store panel opens its page.
        ["OpenStore"] = value => GameObjectSingleton<ApplicationController>.Instance.GameUI.InGameStorePanel.OpenStore((string)value.Value),
        // An admin edit of a world object, "OBJECTID SCRIPT": the transform editor takes the object; its confirm or cancel
        // goes to that script.
        ["BeginTransform"] = value => BeginTransform(((string)value.Value).Split(' ')),
        // The action bar's slots, one a line: the player's hotbar actions.
        ["Hotbar"] = value => GameObjectSingleton<ApplicationController>.Instance.Player.SetHotbarActions((string)value.Value),
        // One of the player's skills: its value, cap and experience.
        ["Skill"] = value => GameObjectSingleton<ApplicationController>.Instance.Player.SetSkill((string)value.Value),
        // A cast: the bar with its caption fills over the seconds given, the action lock held as long; a cancel hides it.
        ["Progress"] = value => ShowCast((string)value.Value),
        ["CancelProgress"] = value => CastBar.CancelProgress(),
        // The window positions are forgotten: each window opens where the server places it.
        ["ResetWindowPositions"] = value => FloatingPanelManager.Instance.ClearCachedPanelPositions(),
        // The map's markers, one a line: the minimap shows them, and each open map window its dynamic markers.
        ["MapMarkers"] = value => ShowMarkers((string)value.Value),
        // A key binding, "PROFILEID|KEY", and a custom action's caption, "PROFILEID|CAPTION": the settings show them.
        ["KeyMapping"] = value => KeyBinding((string)value.Value, InputController.Instance.SetKeyMappingFromServer),
        ["KeyBindName"] = value => KeyBinding((string)value.Value, InputController.Instance.SetKeyBindNameFromServer),
        // The karma state the server keeps: the minimap's karma button takes it as it starts, or shows it at once.
        ["KarmaState"] = value => KarmaState((string)value.Value),
    };

    private static void KarmaState(string state)
    {
        KarmaToggleButton.InitialValue = state;
        if (KarmaToggleButton.Instance != null)
        {
            KarmaToggleButton.Instance.SetKarmaState(state);
        }
    }

    private static void KeyBinding(string binding, Action<string, string> set)
    {
        string[] part = binding.Split('|');
        set(part[0], part[1]);
    }

    private static void BeginTransform(string[] edit)
    {
        DynamicObject target = ClientObjectManager.Instance.GetDynamicObjectById(ulong.Parse(edit[0]));
        ClientObjectTransformEditor.Instance.BeginTransform(target, 0, edit[1], false);
    }

    private static ProgressBarPanel CastBar => GameObjectSingleton<ApplicationController>.Instance.GameUI.HUDParent.GetComponentInChildren<ProgressBarPanel>(true);

    // "caption|seconds": the action lock holds while the cast lasts.
    private static void ShowCast(string bar)
    {
        string[] part = bar.Split('|');
        float seconds = float.Parse(part[1], System.Globalization.CultureInfo.InvariantCulture);
        CastBar.ShowProgress(part[0], seconds);
        InputController.Instance.StartCasting(seconds);
    }

    // "label|sprite|x|z|tooltip" a line, at server x and z.
    private static void ShowMarkers(string lines)
    {
        MenuOption[] markers = lines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split('|')).Select(field => new MenuOption
        {
            Label = field[0],
            Tooltip = field[1],
            Offset = new Vector2(float.Parse(field[2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(field[3], System.Globalization.CultureInfo.InvariantCulture)),
            Command = field[4]
        }).ToArray();
        GameObjectSingleton<ApplicationController>.Instance.GameUI.MapBundles = markers;
        Minimap.Instance.UpdateMarkers(markers);
        DynamicWindowMapElement.Instances.ForEach(map => map.UpdateDynamicMarkers(markers));
    }

    public static void HandleMessage(string name, DynamicValue value)
    {
        if (name != null && Routes.TryGetValue(name, out Action<DynamicValue> route))
        {
            Debug.Log("[MessageRouter] " + name + ": " + (value != null ? value.Value : null));
            route(value);
            return;
        }
        Debug.Log("[MessageRouter] Unhandled script message " + name + ": " + (value != null ? value.Value : null));
    }
}
