/*
 * Keeps a local high-score list of score, level and name entries, saved as comma-separated lines
 * in a file under Application.persistentDataPath. Start reloads the file through RegisterScore
 * with fromFile set, so those rows only join the in-memory list. A new score passed to
 * RegisterScore rewrites the whole file and sends its score and level to PlayFab player
 * statistics. RequestLeaderboard sorts the shared list before slicing it, so the next save writes
 * it in that order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using FileMode = System.IO.FileMode;
using Path = System.IO.Path;
using File = System.IO.File;
using Directory = System.IO.Directory;

public class BirdLeaderboard : MonoBehaviour
{
    private static BirdLeaderboard _instance;

    /// <summary>
    /// Finds the scene component on first use, or again after the cached one is destroyed, and
    /// returns null if none is in the scene.
    /// </summary>
    public static BirdLeaderboard Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<BirdLeaderboard>();
            }

            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        LoadFromStorage();
    }

    public List<ScoreData> _currentLeaderboard = new List<ScoreData>();
    

    public void LoadFromStorage()
    {
        string path = Path.Combine(Application.persistentDataPath, SAVE_FILE_PATH);
        // Creates the saves folder before any file access so that File.Create can succeed;
        // CreateDirectory does nothing if the folder already exists.
        ValidateDirectory(path);
        
        //No leaderboard found
        if (!File.Exists(path))
        {
            Debug.Log("No leaderboard file found - aborting leaderboard import");
            return;
        }

        var fs = File.OpenRead(path);

        using (StreamReader reader = new StreamReader(fs))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                string[] data = line.Split(',');
                // Only rows that split into exactly three fields are imported, and a non-numeric
                // score or level makes int.Parse throw.
                if (data.Length == 3)
                    RegisterScore(int.Parse(data[0]), int.Parse(data[1]), data[2].Trim(), true);
            }
        }
        fs.Close();
    }

    private void SaveToStorage()
    {
        string path = Path.Combine(Application.persistentDataPath, SAVE_FILE_PATH);
        ValidateDirectory(path);
        
        // File.Create truncates an existing file, so each save writes the full list from scratch.
        var fs = File.Create(path);

        StreamWriter writetext = new StreamWriter(fs);
        foreach (var entry in _currentLeaderboard)
        {
            writetext.WriteLine($"{entry.MaxScore},{entry.MaxLevel},{entry.Username}");
        }
        writetext.Close();
    }

    private void ValidateDirectory(string path)
    {
        var directoryName = Path.GetDirectoryName(path);
        if (directoryName != null)
            Directory.CreateDirectory(directoryName);
    }

    public List<ScoreData> RequestLeaderboard(int slots)
    {
        List<ScoreData> returnList = new List<ScoreData>();
        // Replaces the shared list with a copy sorted by score, highest first.
        _currentLeaderboard = _currentLeaderboard.OrderByDescending(x => x.MaxScore).ToList();
        // Returns at most slots entries: with slots 5 and three stored scores it returns three,
        // and zero or negative slots give an empty list.
        for (int i = 0; i < slots && i < _currentLeaderboard.Count; i++)
        {
            returnList.Add(_currentLeaderboard[i]);
        }

        return returnList;
    }

    public void RegisterScore(int score, int level, string username, bool fromFile = false)
    {
        // The TextMeshPro monospace tag is stripped from the name before it is stored.
        ScoreData newScore = new ScoreData()
        {
            MaxLevel = level,
            MaxScore = score,
            Username = username.Replace("<mspace=1em>", "")
        };
        _currentLeaderboard.Add(newScore);

        // Rows imported from the file skip both the rewrite and the PlayFab upload, so loading
        // neither re-saves nor resends them.
        if (!fromFile)
        {
            SaveToStorage();
            UpdatePlayerStatisticsRequest request = new UpdatePlayerStatisticsRequest
            {
                Statistics = new List<StatisticUpdate>
                {
                    new StatisticUpdate { StatisticName = "LatestScore", Value = score },
                    new StatisticUpdate { StatisticName = "TotalLevelsPlayed", Value = level }
                }
            };
            PlayFabClientAPI.UpdatePlayerStatistics(request, result =>
            {
            }, error =>
            {
            });
        }
    }

    public void ClearAndSave()
    {
        _currentLeaderboard.Clear();
        SaveToStorage();
    }

    public class ScoreData
    {
        public int MaxScore;
        public int MaxLevel;
        public string Username;
    }
    private string SAVE_FILE_PATH = @"saves/leaderboard.birb";
}
