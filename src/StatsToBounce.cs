using System;
using UnityEngine;

/// <summary>
/// A results line whose name and value bounce in turn.
/// </summary>
[Serializable]
public class StatsToBounce
{
    public Transform statName;
    public Transform statValue;
}
