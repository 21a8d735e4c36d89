// Stand-in for UnityEngine.Grid (Unity engine): holds the cell size (Unity's default 1 x 1).
namespace UnityEngine
{
    public class Grid : Behaviour
    {
        public Vector3 cellSize { get; set; } = new Vector3(1f, 1f, 0f);
    }
}
