// Stand-in for UnityEngine.HideInInspector (Unity engine): marks a field the inspector does not show.
using System;

namespace UnityEngine
{
    public sealed class HideInInspector : Attribute
    {
    }
}
