using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pool manager
/// <para> Description: Keeps pools of prefab instances by ID. Free objects wait inactive under one persistent pool root </para>
/// </summary>
public class ObjectPoolManager
{
    #region Constants

    private const string POOL_ROOT_NAME = "ObjectPool";

    #endregion

    #region Field Properties

    /// <summary>
    /// Per ID, an object handed out sits in the used list and a returned one in the free list,
    /// never in both.
    /// </summary>
    private Dictionary<int, ObjectPoolData> _objectPoolDataDict = new Dictionary<int, ObjectPoolData>();
    private Dictionary<int, List<GameObject>> _freeObjectsDict = new Dictionary<int, List<GameObject>>();
    private Dictionary<int, List<GameObject>> _usedObjectsDict = new Dictionary<int, List<GameObject>>();
    private GameObject _poolRoot;

    #endregion

    #region Methods

    /// <summary>
    /// Insert the pool data of an ID, replacing the one it had
    /// </summary>
    public void InsertObjectPoolData(int id_, ObjectPoolData objectPoolData_)
    {
        _objectPoolDataDict[id_] = objectPoolData_;
    }

    public void RemoveObjectPoolData(int id_)
    {
        _objectPoolDataDict.Remove(id_);
    }

    /// <summary>
    /// Create the pool's objects, inactive under the pool root, up to the data's quantity
    /// </summary>
    public void SetupObjectPoolDataByID(int id_)
    {
        ObjectPoolData objectPoolData = GetObjectPoolData(id_);
        if (objectPoolData == null)
        {
            return;
        }

        List<GameObject> freeObjects = GetObjectList(_freeObjectsDict, id_);
        List<GameObject> usedObjects = GetObjectList(_usedObjectsDict, id_);
        // Destroyed entries are dropped first. Otherwise they would count toward Quantity and
        // fewer objects would be created.
        DropDestroyedObjects(freeObjects);
        DropDestroyedObjects(usedObjects);

        // Used objects count too, so a second setup does not overshoot. Quantity 5 with 2 used and
        // 1 free creates 2.
        while (freeObjects.Count + usedObjects.Count < objectPoolData.Quantity)
        {
            freeObjects.Add(CreateObject(objectPoolData));
        }
    }

    /// <summary>
    /// Get a free object of the pool, activated. A new one when none is free and the pool is growable, else null
    /// </summary>
    public GameObject GetObjectByID(int id_)
    {
        List<GameObject> freeObjects = GetObjectList(_freeObjectsDict, id_);
        List<GameObject> usedObjects = GetObjectList(_usedObjectsDict, id_);
        DropDestroyedObjects(freeObjects);
        DropDestroyedObjects(usedObjects);

        GameObject pooledObject = null;
        if (freeObjects.Count > 0)
        {
            // Free objects are handed out from the front of the list.
            pooledObject = freeObjects[0];
            freeObjects.RemoveAt(0);
        }
        else
        {
            ObjectPoolData objectPoolData = GetObjectPoolData(id_);
            if (objectPoolData != null && objectPoolData.IsGrowable)
            {
                pooledObject = CreateObject(objectPoolData);
            }
        }

        // Null when nothing is free and the pool has no data, has no prefab, or may not grow.
        if (pooledObject == null)
        {
            return null;
        }

        usedObjects.Add(pooledObject);
        pooledObject.SetActive(true);
        return pooledObject;
    }

    /// <summary>
    /// Give an object back to its pool: inactive, under the pool root, free again.
    /// An object that the pool did not hand out is destroyed
    /// </summary>
    public void DestroyObjectByID(int id_, GameObject gameObject_)
    {
        if (gameObject_ == null)
        {
            return;
        }

        List<GameObject> freeObjects = GetObjectList(_freeObjectsDict, id_);
        List<GameObject> usedObjects = GetObjectList(_usedObjectsDict, id_);
        // Returning an object twice leaves a single entry in the free list.
        if (freeObjects.Contains(gameObject_))
        {
            return;
        }

        // An object not in use under this ID is destroyed, even one handed out under another ID.
        if (!usedObjects.Remove(gameObject_))
        {
            Object.Destroy(gameObject_);
            return;
        }

        gameObject_.SetActive(false);
        // false keeps the object's local position, rotation and scale instead of its world values.
        gameObject_.transform.SetParent(GetPoolRoot().transform, false);
        freeObjects.Add(gameObject_);
    }

    /// <summary>
    /// Destroy every object of the pool, free or in use. The pool data stays
    /// </summary>
    public void RemovePooledObjectsByID(int id_)
    {
        // Both lists are left empty, so a later setup refills the pool from its data.
        DestroyObjects(GetObjectList(_freeObjectsDict, id_));
        DestroyObjects(GetObjectList(_usedObjectsDict, id_));
    }

    #endregion

    #region Helper Methods

    private ObjectPoolData GetObjectPoolData(int id_)
    {
        ObjectPoolData objectPoolData;
        // Data whose prefab is missing or destroyed counts as absent.
        if (_objectPoolDataDict.TryGetValue(id_, out objectPoolData) && objectPoolData != null && objectPoolData.Prefab != null)
        {
            return objectPoolData;
        }

        return null;
    }

    private List<GameObject> GetObjectList(Dictionary<int, List<GameObject>> objectsDict_, int id_)
    {
        List<GameObject> objects;
        if (!objectsDict_.TryGetValue(id_, out objects))
        {
            // Every ID gets its lists on first access, so callers never see null.
            objects = new List<GameObject>();
            objectsDict_.Add(id_, objects);
        }

        return objects;
    }

    /// <summary>
    /// The root that keeps the free objects between scenes, created again when it was destroyed
    /// </summary>
    private GameObject GetPoolRoot()
    {
        if (_poolRoot == null)
        {
            _poolRoot = new GameObject(POOL_ROOT_NAME);
            // Free objects survive scene loads under this root. Objects in use may go with their
            // scene, which DropDestroyedObjects handles.
            Object.DontDestroyOnLoad(_poolRoot);
        }

        return _poolRoot;
    }

    private GameObject CreateObject(ObjectPoolData objectPoolData_)
    {
        GameObject pooledObject = Object.Instantiate(objectPoolData_.Prefab);
        // Deactivated before it is parented, so it is never active while in the pool.
        pooledObject.SetActive(false);
        pooledObject.transform.SetParent(GetPoolRoot().transform, false);
        return pooledObject;
    }

    /// <summary>
    /// Drop the objects destroyed with their scene, so they are never handed out
    /// </summary>
    private void DropDestroyedObjects(List<GameObject> objects_)
    {
        // Uses Unity's null check, which is also true for destroyed objects.
        objects_.RemoveAll(pooledObject => pooledObject == null);
    }

    private void DestroyObjects(List<GameObject> objects_)
    {
        foreach (GameObject pooledObject in objects_)
        {
            if (pooledObject != null)
            {
                Object.Destroy(pooledObject);
            }
        }

        objects_.Clear();
    }

    #endregion
}
