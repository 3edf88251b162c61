using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public enum NewItemStatus {
    NotExist,
    New,
    Checked
}

/// <summary>
/// Progress on the pickup words; -1 means nothing completed or picked yet.
/// </summary>
public class PickupWordsData {
    public int currentWordIndex = 0;
    public int lastCompletedWordIndex = -1;
    public int lastPickedLetterIndex = -1;
}

/// <summary>
/// Offline-gems upgrade level and when the player last left (UTC; default when none is pending).
/// </summary>
public class GameUpgradesData {
    public int GemsPerHourLevel;
    public DateTime LastOfflineStamp;
}

public class PlayerCharacterData {
    public Dictionary<string, bool> UnlockDict = new Dictionary<string, bool>();
}

public class PlayerPlatformData {
    public Dictionary<string, bool> UnlockDict = new Dictionary<string, bool>();
}

/// <summary>
/// Keeps the player's progress in one JSON file in Application.persistentDataPath: read at Init
/// (no file means a new player), written by Save and by every setter.
/// </summary>
public class GameDataManager : VELTEREL_WB_Singleton<GameDataManager>, IInitCallBack {

    const string SaveFileName = "gamedata.json";

    /// <summary>
    /// Everything the save file holds.
    /// </summary>
    class GameData {
        public int PlayerLevel = 1;
        public PickupWordsData PickupWords = new PickupWordsData();
        public GameUpgradesData Upgrades = new GameUpgradesData();
        public string SelectedCharacter;
        public string SelectedPlatform;
        public PlayerCharacterData Characters = new PlayerCharacterData();
        public PlayerPlatformData Platforms = new PlayerPlatformData();
        public Dictionary<string, NewItemStatus> ItemStatus = new Dictionary<string, NewItemStatus>();
        public Dictionary<string, VELTEREL_DR_Objective> Objectives;
    }

    GameData data = new GameData();

    string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
    }

    public void Init(Action callBack)
    {
        if (File.Exists(SavePath))
        {
            data = JsonConvert.DeserializeObject<GameData>(File.ReadAllText(SavePath));
        }
        callBack();
        UISplashScreen.UnRegisterSingleton(gameObject);
    }

    public void Save()
    {
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(data, Formatting.Indented));
    }

    public int GetPlayerLevel()
    {
        return data.PlayerLevel;
    }

    public void SetPlayerLevel(int level)
    {
        data.PlayerLevel = level;
        Save();
    }

    public int GetHighscore()
    {
        return VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_HIGHSCORE");
    }

    public PickupWordsData GetPickupWordsData()
    {
        return data.PickupWords;
    }

    public void SetPickUpWordsData(PickupWordsData pickupWordsData)
    {
        data.PickupWords = pickupWordsData;
        Save();
    }

    public GameUpgradesData GetGameUpgradesData()
    {
        return data.Upgrades;
    }

    public void SetGameUpgradesData(GameUpgradesData upgradesData)
    {
        data.Upgrades = upgradesData;
        Save();
    }

    /// <summary>
    /// Before any choice, the first character of Characters.xml.
    /// </summary>
    public string GetCurrentSelectedCharacter()
    {
        if (data.SelectedCharacter == null)
        {
            return VELTEREL_WB_Singleton<CharacterDataManager>.Instance.GetAllCharacterIDS()[0];
        }
        return data.SelectedCharacter;
    }

    public void SetCurrentSelectedCharacter(string id)
    {
        data.SelectedCharacter = id;
        Save();
    }

    /// <summary>
    /// Before any choice, the first platform of Platforms.xml.
    /// </summary>
    public string GetCurrentSelectedPlatform()
    {
        if (data.SelectedPlatform == null)
        {
            return VELTEREL_WB_Singleton<CharacterDataManager>.Instance.GetAllPlatformIDS()[0];
        }
        return data.SelectedPlatform;
    }

    public void SetCurrentSelectedPlatform(string id)
    {
        data.SelectedPlatform = id;
        Save();
    }

    public PlayerCharacterData GetPlayerCharacterData()
    {
        return data.Characters;
    }

    public PlayerPlatformData GetPlayerPlatformData()
    {
        return data.Platforms;
    }

    public void SetCharacterBought(string id)
    {
        data.Characters.UnlockDict[id] = true;
        Save();
    }

    public void SetPlatformBought(string id)
    {
        data.Platforms.UnlockDict[id] = true;
        Save();
    }

    public NewItemStatus GetGameItemStatus(string id)
    {
        NewItemStatus status;
        if (data.ItemStatus.TryGetValue(id, out status))
        {
            return status;
        }
        return NewItemStatus.NotExist;
    }

    public void SetGameItemStatus(string id, NewItemStatus status)
    {
        data.ItemStatus[id] = status;
        Save();
    }

    /// <summary>
    /// Null until objectives were saved once.
    /// </summary>
    public Dictionary<string, VELTEREL_DR_Objective> GetGameObjectives()
    {
        return data.Objectives;
    }

    /// <summary>
    /// Keeps the dictionary itself, so every later Save writes its current progress, and saves now.
    /// </summary>
    public void SaveObjectives(Dictionary<string, VELTEREL_DR_Objective> objectives)
    {
        data.Objectives = objectives;
        Save();
    }
}
