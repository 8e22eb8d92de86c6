using System;
using UnityEngine;

/// <summary>
/// The start menu backdrop of one track.
/// </summary>
[Serializable]
public class ParallaxConfig
{
    public GameObject prefab;
    public float verticaOffset;
    public float cameraSize;
}
