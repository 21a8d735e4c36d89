// Stand-in for UnityEngine.SystemLanguage (Unity engine): the languages the game tells apart, with Unity's values.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
    }
}
