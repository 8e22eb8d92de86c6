/// <summary>
/// The kind of controller last used; the value indexes ControlsMenu_CS's maps.
/// </summary>
public enum ControllerVersion
{
    Xbox,
    Ps4,
    SwitchJoycon,
    SwitchFull,
    Keyboard
}
