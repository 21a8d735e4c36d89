// Stand-in for UnityEngine.AI.NavMeshPath (Unity engine): the corners of an agent's straight-line path.
namespace UnityEngine.AI
{
    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];

        public void ClearCorners()
        {
            corners = new Vector3[0];
        }
    }
}
