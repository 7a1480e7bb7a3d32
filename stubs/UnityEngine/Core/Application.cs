// Stand-in for UnityEngine.Application and UnityEngine.Cursor (Unity engine): data folder, quitting, URL opening; nothing is shown.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("TALENTED_DATA_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Talented");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.QuitRequested = true;
        /// <summary>
        /// Prints the URL instead of opening it in the system browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }
}
