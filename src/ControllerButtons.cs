using System;
using UnityEngine;

/// <summary>
/// The button sprites of one controller version.
/// </summary>
[Serializable]
public class ControllerButtons
{
    public ControllerVersion version;
    public Sprite confirm;
    public Sprite back;
    public Sprite top1;
    public Sprite top2;
    public Sprite analogLeft;
    public Sprite analogRight;
    public Sprite leftTrigger;
    public Sprite rightTrigger;
}
