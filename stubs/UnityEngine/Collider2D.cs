// Stand-in for UnityEngine.Collider2D (Unity engine): marks an object for Physics2D queries.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
    }
}
