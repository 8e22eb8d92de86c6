using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Stands in for the EventTrigger entries a scene sets on a control: select, deselect and cancel call the given methods.
/// </summary>
public class Trigger : MonoBehaviour, ISelectHandler, IDeselectHandler, ICancelHandler
{
    public Action select, deselect, cancel;

    public void OnSelect(BaseEventData e) { select?.Invoke(); }
    public void OnDeselect(BaseEventData e) { deselect?.Invoke(); }
    public void OnCancel(BaseEventData e) { cancel?.Invoke(); }
}

/// <summary>
/// The shapes the scene files repeat: UI objects, labels, controls with a label and cursor arrows, panels with a title.
/// </summary>
public static class Parts
{
    public static GameObject Node(string name, object parent, params Type[] components)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(components).ToArray());
        go.transform.SetParent((parent as GameObject)?.transform ?? (parent as Component)?.transform);
        return go;
    }

    public static T Add<T>(string name, object parent) where T : Component { return Node(name, parent, typeof(T)).GetComponent<T>(); }

    public static Text Label(object parent, string name = "Label") { return Add<Text>(name, parent); }

    public static RectTransform Rect(string name, object parent) { return (RectTransform)Node(name, parent).transform; }

    /// <summary>The bobbing arrows beside a control.</summary>
    public static Cursor_CS Cursor(object parent)
    {
        var cursor = Add<Cursor_CS>("Cursor", parent);
        return cursor.Set("_leftCursor", Add<Image>("Left", Rect("LeftHolder", cursor)).transform)
            .Set("_rightCursor", Add<Image>("Right", Rect("RightHolder", cursor)).transform);
    }

    /// <summary>A control with a label and cursor arrows, wired as the scene's button events and triggers are.</summary>
    public static T Control<T>(string name, object parent, Action click = null, Action select = null, Action deselect = null, Action cancel = null) where T : Selectable
    {
        var control = Add<T>(name, parent);
        Label(control).text = name;
        Cursor(control);
        if (click != null) (control as Button).onClick.AddListener(() => click());
        On(control, select, deselect, cancel);
        return control;
    }

    public static void On(Component c, Action select = null, Action deselect = null, Action cancel = null)
    {
        if (select != null || deselect != null || cancel != null)
        {
            Trigger t = c.gameObject.AddComponent<Trigger>();
            (t.select, t.deselect, t.cancel) = (select, deselect, cancel);
        }
    }

    /// <summary>Buttons one under the other; each calls the action of its index on click, select and deselect.</summary>
    public static Button[] Buttons(object parent, Action<int> click, Action<int> select, Action<int> deselect, Action cancel, params string[] names)
    {
        Button[] buttons = names.Select((n, i) => Control<Button>(n, parent, () => click(i), () => select?.Invoke(i), () => deselect?.Invoke(i), cancel)).ToArray();
        Chain(buttons);
        return buttons;
    }

    public static void Chain(params Selectable[] s)
    {
        for (int i = 1; i < s.Length; i++) (s[i - 1].selectOnDown, s[i].selectOnUp) = (s[i], s[i - 1]);
    }

    /// <summary>A controls panel's maps, one per controller version: child 1 shows layout A, child 2 layout B.</summary>
    public static GameObject[] ControllerMaps(object panel)
    {
        return Enum.GetNames(typeof(ControllerVersion)).Select(n =>
        {
            var map = Node(n, panel);
            foreach (string child in new[] { "Common", "LayoutA", "LayoutB" }) Node(child, map);
            return map;
        }).ToArray();
    }

    /// <summary>A garage's contents: four stat bars one under the other, the coins, the confirm legend, the car's preview,
    /// name and description.</summary>
    public static void Garage(CarsMenu_CS cars)
    {
        Stat_CS[] stats = new[] { "Engine", "Stability", "Wheels", "Traction" }.Select((name, i) =>
        {
            var stat = Node(name, cars, typeof(Button), typeof(Stat_CS)).GetComponent<Stat_CS>();
            var price = Node("Price", stat);
            return stat.Set("_id", i).Set("_statName", Label(stat, "Name")).Set("_fill", Add<Image>("Fill", stat))
                .Set("_upgradePriceText", Label(price, "Price")).Set("_coinImage", Add<Image>("Coin", price)).Set("_cursor", Cursor(stat));
        }).ToArray();
        Chain(stats.Select(s => s.GetComponent<Button>()).ToArray());

        var legend = Add<ButtonLegend_CS>("Confirm", cars);
        legend.Set("_text", Label(legend));
        cars.Set("_coinsImage", Add<Image>("Coin", cars)).Set("_coins", Label(Node("Coins", cars), "Coins")).Set("_confirmButton", legend)
            .Set("_upgradeButton", Add<CanvasGroup>("Upgrade", cars)).Set("_carPreview", Add<Image>("Car", cars))
            .Set("_carName", Add<TextMeshProUGUI>("Name", Node("NameBox", cars))).Set("_carDescriptions", Label(cars, "Description"))
            .Set("_stat1", stats[0]).Set("_stat2", stats[1]).Set("_stat3", stats[2]).Set("_stat4", stats[3]);
    }

    /// <summary>A panel of the given type with its title.</summary>
    public static T Panel<T>(object parent, PanelType type, params Type[] more) where T : Main_UI_Panel_CS
    {
        var panel = Node(type.ToString(), parent, more.Concat(new[] { typeof(T) }).ToArray()).GetComponent<T>();
        return panel.Set("_type", type).Set("_title", Rect("Title", panel));
    }
}
