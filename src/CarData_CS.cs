/*
 * Holds one placeholder CarInfo per track, sized by TracksData_CS.TRACKS and numbered from 1, so
 * index 0 is "Car 1". The indexer returns the entry for an index after writing that index into its
 * ID.
 */
using System;
using UnityEngine;

/// <summary>
/// The cars by ID, one per track.
/// </summary>
[Serializable]
public class CarData_CS
{
    [SerializeField]
    private CarInfo[] _cars = new CarInfo[TracksData_CS.TRACKS];

    public CarData_CS()
    {
        for (int i = 0; i < _cars.Length; i++)
        {
            _cars[i] = new CarInfo { carName = "Car " + (i + 1), description = "Car " + (i + 1) + " description." };
        }
    }

    public CarInfo this[int carID]
    {
        get
        {
            CarInfo info = _cars[carID];
            info.ID = carID;
            return info;
        }
    }
}
