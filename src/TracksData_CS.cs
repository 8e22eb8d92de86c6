/*
 * Builds TRACKS placeholder TrackInfo entries numbered from 1. The indexer returns one by index
 * after writing that index into its ID.
 */
using System;
using UnityEngine;

/// <summary>
/// The tracks by ID; their scenes are named after BuildScene values.
/// </summary>
[Serializable]
public class TracksData_CS
{
    public const int TRACKS = 11;

    [SerializeField]
    private TrackInfo[] _tracks = new TrackInfo[TRACKS];

    public TracksData_CS()
    {
        for (int i = 0; i < _tracks.Length; i++)
        {
            _tracks[i] = new TrackInfo
            {
                name = "City " + (i + 1),
                boss = "Boss " + (i + 1),
                Description = "Track " + (i + 1) + " description.",
                sceneNameNormal = ((BuildScene)((int)BuildScene.Track0_Normal + 2 * i)).ToString(),
                sceneNameHard = ((BuildScene)((int)BuildScene.Track0_Hard + 2 * i)).ToString(),
                heroPresentationImageIndex = 0,
                presentationPhrase = "Boss " + (i + 1) + " is waiting!"
            };
        }
    }

    public int Length { get { return _tracks.Length; } }

    public TrackInfo this[int trackID]
    {
        get
        {
            TrackInfo info = _tracks[trackID];
            info.ID = trackID;
            return info;
        }
    }
}
