// Stand-in for UnityEngine.Screen (Unity engine): a 1920 x 1080 display whose settings are held.
namespace UnityEngine
{
    public static class Screen
    {
        static Screen()
        {
            Engine.OnReset += () => SetResolution(1920, 1080, true);
        }

        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

        // Unity's SleepTimeout.SystemSetting is -2.
        public static int sleepTimeout { get; set; } = -2;

        // The display offers its one native resolution.
        public static Resolution[] resolutions
        {
            get { return new[] { new Resolution { width = 1920, height = 1080 } }; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
