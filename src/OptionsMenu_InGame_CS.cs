/// <summary>
/// In-game options panel whose back action returns to pause with the cancel sound.
/// </summary>
public class OptionsMenu_InGame_CS : OptionsMenu_CS
{
    public override void OnBackImplementation()
    {
        _controller.ShowPanel(PanelType.Pause);
        G.SFXManager.UI_Cancel();
    }
}
