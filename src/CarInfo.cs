using System;

/// <summary>
/// One car: its name and description, and the stat levels bought in the garage, saved by car ID.
/// </summary>
[Serializable]
public struct CarInfo
{
    public string carName;
    public string description;

    public int ID { get; internal set; }

    public int Engine { get { return DataManager_CS.EngineLevels[ID]; } }
    public int Stability { get { return DataManager_CS.StabilityLevels[ID]; } }
    public int Wheels { get { return DataManager_CS.WheelsLevels[ID]; } }
    public int Traction { get { return DataManager_CS.TractionLevels[ID]; } }
}
