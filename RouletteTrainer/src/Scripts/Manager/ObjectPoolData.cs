using UnityEngine;

/// <summary>
/// Object pool data
/// <para> Description: What a pool holds: the prefab, how many to create at setup and whether it may grow </para>
/// </summary>
public class ObjectPoolData
{
    public GameObject Prefab { get; private set; }
    /// <summary>
    /// Counted over free and used objects together when the pool is set up.
    /// </summary>
    public int Quantity { get; private set; }
    /// <summary>
    /// Lets GetObjectByID create objects beyond Quantity when none is free.
    /// </summary>
    public bool IsGrowable { get; private set; }

    public ObjectPoolData(GameObject prefab_, int quantity_, bool growable_)
    {
        Prefab = prefab_;
        Quantity = quantity_;
        IsGrowable = growable_;
    }
}
