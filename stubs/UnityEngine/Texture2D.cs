// Stand-in for UnityEngine.Texture2D (Unity engine): a blank texture carrying its name.
namespace UnityEngine
{
    public class Texture2D : Object
    {
    }
}
