/// <summary>
/// Every UI panel a PanelsController_CS can show; serialized in Main_UI_Panel_CS and PanelsController_CS.
/// </summary>
public enum PanelType
{
    None,
    StartMenu,
    Map,
    Cars,
    Options,
    Controls,
    Controls_Start,
    Credits,
    Pause,
    HUD,
    Finish,
    GameCompleted
}
