// Stand-in for UnityEngine.Application (Unity engine): the player's paths, version and language; Quit ends the loop.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        // Settable here (not in Unity) so a run or a test can choose the device language.
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        // The build's platform, chosen by the start: the mobile build unless it runs as the PC one.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(Engine.DataPath);
                return Engine.DataPath;
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }
}
