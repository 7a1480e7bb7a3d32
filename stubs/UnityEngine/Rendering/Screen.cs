// Stand-in for UnityEngine.Screen and UnityEngine.Resolution (Unity display): a 1920 x 1080 full-screen display with a
// fixed list of resolutions; SetResolution changes the size and mode.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;

        public static Resolution[] resolutions => new[] { new Resolution(1280, 720), new Resolution(1600, 900), new Resolution(1920, 1080), new Resolution(2560, 1440) };
        public static Resolution currentResolution => new Resolution(width, height);

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }

        internal Resolution(int width, int height) { this.width = width; this.height = height; }

        public override string ToString() => width + " x " + height + " @ 60Hz";
    }
}
