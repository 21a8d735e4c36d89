// Stand-in for UnityEngine.Material (Unity engine): a blank material carrying its name.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
