/*
 * Keeps in-memory tables of bet definitions and prefab resource paths, and turns a prefab key into
 * object-pool settings by loading that prefab from Resources. Initialize fills both tables and
 * must run before any lookup. Until then both dictionaries are null, so
 * GetObjectPoolDataByPrefabKey returns null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BetData
{
    public BetType betType;
    public string name;
    public float payoutRate;
    public int numberOfNumbers;

    /// <summary>
    /// The parameterless constructor gives a Straight entry with payout 1 over one number. The
    /// table below passes its own values through the other constructor instead.
    /// </summary>
    public BetData() 
    {  
        betType = BetType.Straight;
        name = "Straight";
        payoutRate = 1;
        numberOfNumbers = 1;
    }

    public BetData(BetType betType_, string name_, float payoutRate_, int numberOfNumbers_) 
    {  
        betType = betType_;
        name = name_;
        payoutRate = payoutRate_;
        numberOfNumbers = numberOfNumbers_;
    }
}

public class DataManager
{
    public Dictionary<BetType, BetData> BetDataDict { get; private set; }
    public Dictionary<PrefabKey, string> PrefabDataDict { get; private set; }

    public void Initialize()
    {
        MockBetData();
        MockPrefabData();
    }

    /// <summary>
    /// Returns null in three cases: the prefab table is not built yet, the key has no path, or
    /// Resources.Load finds no GameObject at that path. Otherwise it returns a new ObjectPoolData
    /// with the requested quantity (default 1) and growable flag (default true). For example, CHIP
    /// resolves to "Prefabs/Chip" under a Resources folder.
    /// </summary>
    public ObjectPoolData GetObjectPoolDataByPrefabKey(PrefabKey prefabKey_, int quantity_ = 1, bool growable_ = true)
    {
        if (PrefabDataDict == null || !PrefabDataDict.ContainsKey(prefabKey_))
        {
            return null;
        }
        // The prefab is loaded again on every call; nothing here caches it.
        GameObject prefab = Resources.Load<GameObject>(PrefabDataDict[prefabKey_]);
        if (prefab == null)
        {
            return null;
        }
        return new ObjectPoolData(prefab, quantity_, growable_);
    }

    /// <summary>
    /// Rebuilds the table from scratch. Dictionary.Add throws on a repeated key, so each BetType
    /// may appear only once. Each entry pairs a payout with how many numbers the bet covers, e.g.
    /// Split pays 17 over 2 numbers and Column pays 2 over 12.
    /// </summary>
    private void MockBetData()
    {
        BetDataDict = new Dictionary<BetType, BetData>();

        BetData betData = new BetData(BetType.Straight, "Straight", 35, 1);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Split, "Split", 17, 2);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Basket, "Basket", 11, 3);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Street, "Street", 11, 3);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Corner, "Corner", 8, 4);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.TopLine, "Top Line", 6, 4);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Line, "Line", 5, 6);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Column, "Column", 2, 12);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Dozen, "Dozen", 2, 12);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Odd, "Odd", 1, 18);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Even, "Even", 1, 18);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Red, "Red", 1, 18);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Black, "Black", 1, 18);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.Low, "Low", 1, 18);
        BetDataDict.Add(betData.betType, betData);

        betData = new BetData(BetType.High, "High", 1, 18);
        BetDataDict.Add(betData.betType, betData);
    }

    /// <summary>
    /// Maps each of the four keys to a path relative to a Resources folder; keys not listed here
    /// make the pool lookup return null.
    /// </summary>
    private void MockPrefabData()
    {
        PrefabDataDict = new Dictionary<PrefabKey, string>();
        PrefabDataDict.Add(PrefabKey.CHIP, "Prefabs/Chip");
        PrefabDataDict.Add(PrefabKey.ROULETTE_CUTOFF, "Prefabs/RouletteCutoff");
        PrefabDataDict.Add(PrefabKey.ANALYSIS_ITEM, "Prefabs/AnalysisItem");
        PrefabDataDict.Add(PrefabKey.LANGUAGE_ITEM, "Prefabs/LanguageItem");
    }
}
