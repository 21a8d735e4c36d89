// Stand-in for UnityEngine.SystemInfo (Unity engine): describes the machine as a plain PC.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "PC"; }
        }
    }
}
