/*
 * Loads character and platform definitions from two XML text assets into lookup tables, then
 * answers whether each item is unlocked and flags items the player newly qualifies for. Init must
 * run before any query: it fills the per-kind dictionaries and ID lists plus one combined
 * dictionary shared by both kinds, then invokes the callback. Unlock queries read the player's
 * unlock dictionaries from GameDataManager. The new-item checks compare the gem balance, words
 * collected or high score against each item's cost and store a status per ID through
 * GameDataManager. IDs must be unique across both XML files, because both loaders add to the same
 * combined dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;

public class InGameItem {

    public enum ItemType
    {
        Character,Platform
    }

    public enum CostType
    {
        Gems,Words,Score
    }

    public string _ID;
    public int _Cost;
    public ItemType _ItemType;
    /// <summary>
    /// Stays at its default, Gems, when an entry has no recognised cost child, and _Cost then stays
    /// 0.
    /// </summary>
    public CostType _CostType;

    public InGameItem(){
        
    }

    /// <summary>
    /// Sets no cost type, so _CostType keeps its default, Gems.
    /// </summary>
    public InGameItem(string id, int cost, ItemType type){
        _ID = id;
        _Cost = cost;
        _ItemType = type;
    }
}

public class CharacterDataManager : VELTEREL_WB_Singleton<CharacterDataManager>, IInitCallBack {

    public TextAsset CharactersXML;
    public TextAsset PlatformsXML;

    // Characters
    private Dictionary<string, InGameItem> charactersDataDict = new Dictionary<string, InGameItem>();
    /// <summary>
    /// Holds IDs in XML order and is handed out as-is by GetAllCharacterIDS, so a caller that
    /// changes the returned list changes this one.
    /// </summary>
    private List<string> characterIDS = new List<string>();
    /// <summary>
    /// Keeps load order; index 0 is the character that IsCharacterUnlocked treats as always
    /// unlocked.
    /// </summary>
    private List<InGameItem> characterList = new List<InGameItem>();

    // Platforms
    private Dictionary<string, InGameItem> platformsDataDict = new Dictionary<string, InGameItem>();
    private List<string> platformIDS = new List<string>();
    private List<InGameItem> platformsList = new List<InGameItem>();

    // All items
    private Dictionary<string, InGameItem> inGameItemsDict = new Dictionary<string, InGameItem>();


    public void Init(Action callBack)
    {
        // Both loads finish before the callback runs. Calling Init a second time would throw,
        // because Dictionary.Add rejects the IDs already stored.
        LoadCharactersData();
        LoadPlatformsData();
        callBack();

        UISplashScreen.UnRegisterSingleton(gameObject);

    }

    private void LoadCharactersData(){
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(CharactersXML.text);

        // Takes the second top-level node of the document, so the text needs a node such as an XML
        // declaration ahead of the root element whose children are the item entries.
        XmlNodeList charactersList = xmlDoc.ChildNodes[1].ChildNodes;

        for (int i = 0; i < charactersList.Count; i++)
        {
            InGameItem data = new InGameItem();
            // Every entry needs an id attribute, or reading Value throws a NullReferenceException.
            data._ID = charactersList[i].Attributes["id"].Value;
            data._ItemType = InGameItem.ItemType.Character;

            XmlNodeList dataList = charactersList[i].ChildNodes;

            // Unknown child elements are ignored, and int.Parse throws on non-numeric text. If an
            // entry has several cost children, the last one wins: Cost 100 followed by
            // ScoreRequired 5000 leaves Score with 5000.
            for (int j = 0; j < dataList.Count; j++)
            {
                switch (dataList[j].Name)
                {
                    case "Cost":
                        data._CostType = InGameItem.CostType.Gems;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    case "WordsRequired":
                        data._CostType = InGameItem.CostType.Words;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    case "ScoreRequired":
                        data._CostType = InGameItem.CostType.Score;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    default:
                        break;
                }
            }
            characterList.Add(data);
            // Add throws ArgumentException on a duplicate ID, whether it repeats within this file
            // or, in the combined dictionary, matches a platform ID.
            charactersDataDict.Add(data._ID, data);
            inGameItemsDict.Add(data._ID, data);
            characterIDS.Add(data._ID);
        }
    }

    private void LoadPlatformsData()
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.LoadXml(PlatformsXML.text);

        // Expects the same layout as the characters file: the second top-level node's children are
        // the entries.
        XmlNodeList charactersList = xmlDoc.ChildNodes[1].ChildNodes;

        for (int i = 0; i < charactersList.Count; i++)
        {
            InGameItem data = new InGameItem();
            data._ID = charactersList[i].Attributes["id"].Value;
            data._ItemType = InGameItem.ItemType.Platform;

            XmlNodeList dataList = charactersList[i].ChildNodes;

            for (int j = 0; j < dataList.Count; j++)
            {
                switch (dataList[j].Name)
                {
                    case "Cost":
                        data._CostType = InGameItem.CostType.Gems;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    case "WordsRequired":
                        data._CostType = InGameItem.CostType.Words;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    case "ScoreRequired":
                        data._CostType = InGameItem.CostType.Score;
                        data._Cost = int.Parse(dataList[j].InnerXml);
                        break;
                    default:
                        break;
                }
            }

            platformsList.Add(data);
            platformsDataDict.Add(data._ID, data);
            // Throws if a platform shares an ID with a character already loaded.
            inGameItemsDict.Add(data._ID, data);
            platformIDS.Add(data._ID);
        }
    }

    public InGameItem GetCharacterData(string cid){
        if (charactersDataDict.ContainsKey(cid))
        {
            return charactersDataDict[cid];
        }
        return null;
    }

    public List<InGameItem> GetAllCharactersData()
    {
        // Returns a fresh copy, but Dictionary.Values has no guaranteed order, so use
        // GetAllCharacterIDS when XML order matters.
        return new List<InGameItem>(charactersDataDict.Values);
    }

    public List<string> GetAllCharacterIDS()
    {
        // Returns the internal list itself, not a copy.
        return characterIDS;
    }

    public InGameItem GetPlatformData(string id)
    {
        if (platformsDataDict.ContainsKey(id))
        {
            return platformsDataDict[id];
        }
        return null;
    }

    public List<InGameItem> GetAllPlatformsData()
    {
        return new List<InGameItem>(platformsDataDict.Values);
    }

    public List<string> GetAllPlatformIDS()
    {
        return platformIDS;
    }

    public bool IsCharacterUnlocked(string cid){
        // The first loaded character always counts as unlocked; this indexing throws if the
        // characters XML had no entries.
        if ((cid.Equals(characterList[0]._ID)))
        {
            return true;
        }
        PlayerCharacterData playerCharData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerCharacterData();

        // IDs absent from the player's unlock dictionary are locked.
        if (playerCharData.UnlockDict.ContainsKey(cid))
        {
            return playerCharData.UnlockDict[cid];
        }

        return false;
    }

    public bool IsPlatformUnlocked(string cid)
    {
        // Same rule as for characters: the first loaded platform is always unlocked, and an empty
        // platform list makes this throw.
        if ((cid.Equals(platformsList[0]._ID)))
        {
            return true;
        }
        PlayerPlatformData playerPlatformData = VELTEREL_WB_Singleton<GameDataManager>.Instance.GetPlayerPlatformData();

        if (playerPlatformData.UnlockDict.ContainsKey(cid))
        {
            return playerPlatformData.UnlockDict[cid];
        }

        return false;
    }

    /// <summary>
    /// Unknown IDs return false; an ID is looked up as a character before a platform.
    /// </summary>
    public bool IsItemUnlocked(string id){
        bool isUnlocked = false;
        
        if (inGameItemsDict.ContainsKey(id))
        {
            if (charactersDataDict.ContainsKey(id))
            {
                isUnlocked = IsCharacterUnlocked(id);
            }
            else if (platformsDataDict.ContainsKey(id))
            {
                isUnlocked = IsPlatformUnlocked(id);
            }
        }

        return isUnlocked;
    }

    /// <summary>
    /// Used to set specific item unlocked
    /// </summary>
    /// <param name="id"></param>
    public void SetItemUnlocked(string id){
        // IDs not loaded from either XML are silently ignored.
        if (inGameItemsDict.ContainsKey(id))
        {
            if (charactersDataDict.ContainsKey(id))
            {
                VELTEREL_WB_Singleton<GameDataManager>.Instance.SetCharacterBought(id);
            }
            else if (platformsDataDict.ContainsKey(id))
            {
                VELTEREL_WB_Singleton<GameDataManager>.Instance.SetPlatformBought(id);
            }
        }
    }

    public List<string> GetAllItemIDS()
    {
        return new List<string>(inGameItemsDict.Keys);
    }


    public bool isNewItemAvailableToCheck(){
        bool result = false;
        // A fresh copy of the combined keys, covering characters and platforms.
        List<string> itemkeys = GetAllItemIDS();

        for (int i = 0; i < itemkeys.Count; i++)
        {
            if (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(itemkeys[i]) == NewItemStatus.New)
            {
                result = true;
            }

            // Stops at the first item whose status is New.
            if (result)
            {
                break;    
            }
        }

        return result;
    }

    /// <summary>
    /// Check for any new characters available to unlock based on the owned and score
    /// </summary>
    /// <returns>returns the new unlocked character if there is one. otherwise null</returns>
    public InGameItem CheckForNewItemStatus()
    {
        // When several items qualify in one call, all are marked New, but only the last one in key
        // order is returned.
        InGameItem resultCharacter = null;
        List<string> itemkeys = GetAllItemIDS();
        for (int i = 0; i < itemkeys.Count; i++)
        {
            InGameItem charData = inGameItemsDict[itemkeys[i]];
            // Free items are marked Checked and skipped, so they are never reported as new.
            if (charData._Cost == 0)
            {
                VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameItemStatus(charData._ID, NewItemStatus.Checked);
                continue;
            }

            switch (charData._CostType)
            {
                case InGameItem.CostType.Gems:
                    // Only items still at NotExist are promoted, so a later call does not report
                    // the same item again. Example: cost 500, gem balance 600, status NotExist
                    // gives New and this item is returned.
                    if (VELTEREL_WB_Singleton<GameManager>.Instance.GetGemsBalance() >= charData._Cost && VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(charData._ID) == NewItemStatus.NotExist)
                    {
                        resultCharacter = charData;
                        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameItemStatus(charData._ID, NewItemStatus.New);
                        // character becomes avaliable
                    }
                    break;
                case InGameItem.CostType.Words:
                    // Word-cost items qualify on the total of words collected, not on a spendable
                    // balance.
                    if (VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_WORDS_COLLECTED") >= charData._Cost && VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(charData._ID) == NewItemStatus.NotExist)
                    {
                        resultCharacter = charData;
                        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameItemStatus(charData._ID, NewItemStatus.New);
                        // character becomes avaliable
                    }
                    break;
                case InGameItem.CostType.Score:
                    // Score-cost items qualify when the best score reaches the cost; for example,
                    // cost 5000 and a high score of 5200 qualify.
                    if (VELTEREL_WB_Singleton<GameStatistics>.Instance.GetStatValue("STAT_HIGHSCORE") >= charData._Cost && VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(charData._ID) == NewItemStatus.NotExist)
                    {
                        resultCharacter = charData;
                        VELTEREL_WB_Singleton<GameDataManager>.Instance.SetGameItemStatus(charData._ID, NewItemStatus.New);
                        // character becomes avaliable
                    }
                    break;
            }
        }
        return resultCharacter;
    }

    /// <summary>
    /// Same check as isNewItemAvailableToCheck, limited to character IDs in XML order.
    /// </summary>
    public bool isNewCharacterAvailableToCheck(){
        bool result = false;
        List<string> itemkeys = GetAllCharacterIDS();

        for (int i = 0; i < itemkeys.Count; i++)
        {
            if (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(itemkeys[i]) == NewItemStatus.New)
            {
                result = true;
            }

            if (result)
            {
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Same check, limited to platform IDs.
    /// </summary>
    public bool isNewPlatformAvailableToCheck()
    {
        bool result = false;
        List<string> itemkeys = GetAllPlatformIDS();

        for (int i = 0; i < itemkeys.Count; i++)
        {
            if (VELTEREL_WB_Singleton<GameDataManager>.Instance.GetGameItemStatus(itemkeys[i]) == NewItemStatus.New)
            {
                result = true;
            }

            if (result)
            {
                break;
            }
        }

        return result;
    }


}
