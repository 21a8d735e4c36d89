// Stand-in for UnityEngine.RuntimePlatform (Unity engine): the platforms the game is built for.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        Android = 11
    }
}
