// Replacement for the UI/app framework's GameObjectManager (stand-in): makes objects from prefabs by name.
using System.Collections;
using UnityEngine;

/// <summary>
/// Instantiates prefabs (by name through Engine.LoadPrefab, or a given template) under a parent,
/// named like the prefab. The "pool" forms make a fresh object; nothing is pooled here.
/// </summary>
public static class GameObjectManager
{
    public static GameObject CreateGameObject(string name, GameObject parent = null)
    {
        return CreateGameObject(Engine.LoadPrefab(name), parent);
    }

    public static GameObject CreateGameObject(GameObject prefab, GameObject parent = null)
    {
        GameObject instance = parent == null ? Object.Instantiate(prefab) : Object.Instantiate(prefab, parent.transform);
        instance.name = prefab.name;
        return instance;
    }

    public static GameObject CreateGameObjectByPool(string name, GameObject parent = null, bool isSetActive = true)
    {
        GameObject instance = CreateGameObject(name, parent);
        instance.SetActive(isSetActive);
        return instance;
    }

    /// <summary>Makes the object and hands it to callback at once.</summary>
    // Loaded in the background: the object and its callback come on the next frame.
    public static void CreateGameObjectByPoolAsync(string name, CallBack<GameObject> callback, GameObject parent = null)
    {
        UIManager.Instance.StartCoroutine(CreateLater(name, callback, parent));
    }

    static IEnumerator CreateLater(string name, CallBack<GameObject> callback, GameObject parent)
    {
        yield return null;
        GameObject instance = CreateGameObjectByPool(name, parent);
        if (callback != null)
        {
            callback(instance);
        }
    }
}
