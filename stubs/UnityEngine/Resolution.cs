// Stand-in for UnityEngine.Resolution (Unity engine).
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
