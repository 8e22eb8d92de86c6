/*
 * Serialized table of controller button sprites, looked up by controller version once Init has
 * copied the array into the dictionary.
 */
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class RewiredResources
{
    [SerializeField]
    ControllerButtons[] _controllersButtons;

    Dictionary<ControllerVersion, ControllerButtons> _buttons = new Dictionary<ControllerVersion, ControllerButtons>();

    #region Properties

    /// <summary>
    /// Each property looks up the version of the last used controller. The dictionary indexer
    /// throws KeyNotFoundException if Init has not run or if no entry has that version.
    /// </summary>
    public Sprite Confirm { get { return _buttons[G.RewiredManager.LastControllerVersion].confirm; } }
    public Sprite Back { get { return _buttons[G.RewiredManager.LastControllerVersion].back; } }

    public Sprite Top1 { get { return _buttons[G.RewiredManager.LastControllerVersion].top1; } }
    public Sprite Top2 { get { return _buttons[G.RewiredManager.LastControllerVersion].top2; } }

    public Sprite AnalogLeft { get { return _buttons[G.RewiredManager.LastControllerVersion].analogLeft; } }
    public Sprite AnalogRight { get { return _buttons[G.RewiredManager.LastControllerVersion].analogRight; } }

    public Sprite LeftTrigger { get { return _buttons[G.RewiredManager.LastControllerVersion].leftTrigger; } }
    public Sprite RightTrigger { get { return _buttons[G.RewiredManager.LastControllerVersion].rightTrigger; } }

    #endregion

    #region Methods

    public void Init()
    {
        foreach (var c in _controllersButtons)
        {
            // When two array entries share a version, the first one in the array wins and later
            // ones are skipped.
            if (!_buttons.ContainsKey(c.version)) _buttons.Add(c.version, c);
        }
    }

    #endregion
}
