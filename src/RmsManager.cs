/*
 * Keeps the player's progress in one UserGameData object. Awake reads it from the userGameData
 * file, or builds a new one with the field defaults when there is no such file. SaveData writes
 * the whole object back with BinaryFormatter. The static pair saves and reads any serializable
 * object as a single file under the persistent data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Saves and loads the player's progress, and any other serializable data, as files under
/// Application.persistentDataPath.
/// </summary>
public class RmsManager : MonoBehaviour
{
    [Serializable]
    public class UserGameData
    {
        public int tournamentsCompleted;
        public int userPlayableScore;
        /// <summary>
        /// These starting values reach only a new save, because a loaded file replaces the whole
        /// object.
        /// </summary>
        public int opponentsUnlocked = 4;
        public int userBattingPlace = 10;
        public bool isGameLaunched;
        public int legendRuns;
        public int legendFours;
        public int legendSixes;
        public int legendWins;
        public List<string> achievementsUnlocked = new List<string>();
    }

    const string userGameDataFile = "userGameData";

    public UserGameData userGameData;

    void Awake()
    {
        loadUserGameData();
    }

    public void SaveData()
    {
        SaveData(userGameDataFile, userGameData);
    }

    public void loadUserGameData()
    {
        userGameData = (UserGameData)loadUserGameData(userGameDataFile);
        // Null comes only from a missing file, so a first launch plays on the defaults until
        // SaveData first writes them.
        if (userGameData == null)
        {
            userGameData = new UserGameData();
        }
    }

    public static void SaveData(string fileName, object data)
    {
        // File.Create truncates an existing file, so each save fully replaces the previous one.
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, fileName)))
        {
            new BinaryFormatter().Serialize(file, data);
        }
    }

    /// <summary>
    /// Returns null when there is no such file.
    /// </summary>
    public static object loadUserGameData(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        if (!File.Exists(path))
        {
            return null;
        }
        using (FileStream file = File.OpenRead(path))
        {
            return new BinaryFormatter().Deserialize(file);
        }
    }
}
