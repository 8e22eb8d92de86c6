/*
 * Panel whose continue action hides it through the parent start controller and then calls the
 * start menu's press-to-start handler with true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class XboxNoUserPanel : UIPanel_CS
{
    StartUI_Controller_CS _startUIController;
    public override void InitOnAwake()
    {
       _startUIController = GetComponentInParent<StartUI_Controller_CS>(); 
    }

    public override void OnBackImplementation()
    {
        
    }

    void Update()
    {
        
    }

    public void OnContinue()
    {
        _startUIController.HideNoUserPanel();
        ((StartMenu_CS)_startUIController.GetComponent<PanelsController_CS>().GetPanel(PanelType.StartMenu)).OnPressToStartClicked(true);
    }
}
