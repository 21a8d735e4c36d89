// Stand-in for UnityEngine.Vector3Int (Unity engine): an integer 3D vector (grid cells).
namespace UnityEngine
{
    public struct Vector3Int
    {
        public int x;
        public int y;
        public int z;

        public Vector3Int(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3Int zero
        {
            get { return new Vector3Int(0, 0, 0); }
        }
    }
}
