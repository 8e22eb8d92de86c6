using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's key/value save store: bools, ints and floats kept in memory, loaded from and saved to one
/// plain file under Application.persistentDataPath. A key never set reads false, 0 or 0f. The store can be
/// used before Load: its first use reads the save file, so the scripts that read it in Awake (the volumes)
/// get the saved values.
/// </summary>
public static class DataInterface_CS
{
    private const string FILE_NAME = "savedata.txt";

    private static readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
    private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
    private static readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

    public static bool IsReady { get; private set; }

    private static bool _fileRead;

    private static string FilePath { get { return Path.Combine(Application.persistentDataPath, FILE_NAME); } }

    /// <summary>
    /// Starts from an empty store; IsReady stays false until Load.
    /// </summary>
    public static void Initialize()
    {
        IsReady = false;
        _fileRead = false;
        _bools.Clear();
        _ints.Clear();
        _floats.Clear();
    }

    /// <summary>
    /// Reads the save file, when there is one, over the values in memory. Each line is
    /// "type key value", the type being b, i or f.
    /// </summary>
    public static void Load()
    {
        _fileRead = false;
        ReadFile();
        IsReady = true;
    }

    private static void ReadFile()
    {
        if (_fileRead) return;
        _fileRead = true;
        if (File.Exists(FilePath))
        {
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');

                switch (parts[0])
                {
                    case "b": _bools[parts[1]] = parts[2] == "1"; break;
                    case "i": _ints[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "f": _floats[parts[1]] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
                }
            }
        }
    }

    public static void Save()
    {
        ReadFile();
        var lines = new List<string>();
        foreach (var pair in _bools) lines.Add("b\t" + pair.Key + "\t" + (pair.Value ? "1" : "0"));
        foreach (var pair in _ints) lines.Add("i\t" + pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
        foreach (var pair in _floats) lines.Add("f\t" + pair.Key + "\t" + pair.Value.ToString("R", CultureInfo.InvariantCulture));

        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllLines(FilePath, lines);
    }

    public static bool Haskey(string key)
    {
        ReadFile();
        return _bools.ContainsKey(key) || _ints.ContainsKey(key) || _floats.ContainsKey(key);
    }

    public static bool GetBool(string key)
    {
        ReadFile();
        bool value;
        return _bools.TryGetValue(key, out value) && value;
    }

    public static void SetBool(string key, bool value)
    {
        ReadFile();
        _bools[key] = value;
    }

    public static int GetInt(string key)
    {
        ReadFile();
        int value;
        return _ints.TryGetValue(key, out value) ? value : 0;
    }

    public static void SetInt(string key, int value)
    {
        ReadFile();
        _ints[key] = value;
    }

    public static float GetFloat(string key)
    {
        ReadFile();
        float value;
        return _floats.TryGetValue(key, out value) ? value : 0f;
    }

    public static void SetFloat(string key, float value)
    {
        ReadFile();
        _floats[key] = value;
    }
}
