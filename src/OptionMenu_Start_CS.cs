/// <summary>
/// Start-menu options panel. On ShowPanel it remembers whether it was opened from the Map or Cars
/// panel. Back returns there, or to the start menu otherwise, then clears the memory and plays the
/// cancel sound.
/// </summary>
public class OptionMenu_Start_CS : OptionsMenu_CS
{
    private PanelType _calledFrom;

    public override void ShowPanel(System.Action func = null)
    {
        if (_controller.LastPanel == PanelType.Map || _controller.LastPanel == PanelType.Cars)
        {
            _calledFrom = _controller.LastPanel;
        }
        base.ShowPanel(func);
    }

    public override void OnBackImplementation()
    {
        if (_calledFrom == PanelType.Map)
        {
            _controller.ShowPanel(PanelType.Map);
        }
        else if (_calledFrom == PanelType.Cars)
        {
            _controller.ShowPanel(PanelType.Cars);

        }
        else
        {
            _controller.ShowPanel(PanelType.StartMenu);
        }

        _calledFrom = PanelType.None;
        G.SFXManager.UI_Cancel();
    }
}
