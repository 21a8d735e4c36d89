// Stand-in for UnityEngine.AI.NavMeshObstacle (Unity engine): holds its size; nothing is carved.
namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        public Vector3 size { get; set; } = Vector3.one;
    }
}
