// Replacement for the UI/app framework's ExpandMethod (stand-in): extension helpers on engine types.
using UnityEngine;

public static class ExpandMethod
{
    public static void SetScale(this Transform transform, Vector3 scale)
    {
        transform.localScale = scale;
    }
}
