/*
 * Defines a panel whose setup and back handling do nothing.
 */
using UnityEngine;

public class ControlsMapper_CS : UIPanel_CS
{
    #region Overrides

    public override void InitOnAwake()
    {
    }

    public override void OnBackImplementation()
    {
        
    }

    #endregion
}
