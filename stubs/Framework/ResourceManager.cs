// Replacement for the UI/app framework's ResourceManager (stand-in): loads assets by name.
using UnityEngine;

/// <summary>
/// Assets by name through UnityEngine.Resources (sprites, atlases, materials: blank assets
/// carrying their names).
/// </summary>
public static class ResourceManager
{
    public static T Load<T>(string name) where T : Object
    {
        return Resources.Load<T>(name);
    }
}
