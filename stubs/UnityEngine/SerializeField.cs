// Stand-in for UnityEngine.SerializeField (Unity engine): marks a private field as serialized (inspector-visible).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }
}
