using System;
using UnityEngine;

/// <summary>
/// One track: design data set in the inspector, and progress read from and written to the save store
/// under the track's ID, so a copy of the struct still saves what is set on it.
/// </summary>
[Serializable]
public struct TrackInfo
{
    public string name;
    public string boss;
    public string Description;
    public Sprite coinSprite;
    public string sceneNameNormal;
    public string sceneNameHard;
    public int heroPresentationImageIndex;
    public Sprite presentationImage;
    public string presentationPhrase;

    public int ID { get; internal set; }

    public bool Completed
    {
        get { return DataInterface_CS.GetBool(Key("completed")); }
        set { DataInterface_CS.SetBool(Key("completed"), value); }
    }

    public float BestTime
    {
        get { return DataInterface_CS.GetFloat(Key("best_time")); }
        set { DataInterface_CS.SetFloat(Key("best_time"), value); }
    }

    public int BestDistance
    {
        get { return DataInterface_CS.GetInt(Key("best_distance")); }
        set { DataInterface_CS.SetInt(Key("best_distance"), value); }
    }

    public int LastDifficultyMode
    {
        get { return DataInterface_CS.GetInt(Key("difficulty")); }
        set { DataInterface_CS.SetInt(Key("difficulty"), value); }
    }

    private string Key(string value)
    {
        return "track_" + ID + "_" + value;
    }
}
