// Stand-in for UnityEngine.Light (Unity engine): holds its colour; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }
}
