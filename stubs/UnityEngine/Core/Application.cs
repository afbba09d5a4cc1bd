// Stand-in for the engine's Application, Screen and SystemInfo: plain values, Quit handed to the
// host, and a screenshot written as a blank image.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return !Engine.EditMode; }
        }

        /// <summary>The project's Assets folder; here the folder the program runs in.</summary>
        public static string dataPath
        {
            get { return Path.Combine(Environment.CurrentDirectory, "Assets").Replace('\\', '/'); }
        }

        public static void Quit()
        {
            Engine.Quit();
        }

        /// <summary>No renderer here: the file is a blank 1x1 PNG.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/x8AAwMCAO+ip1sAAAAASUVORK5CYII="));
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SystemInfo
    {
        /// <summary>The host may name each process's device (its setting), so that two players on one machine differ.</summary>
        public static string deviceModel { get; set; } = "Stand-in Device";

        public static string graphicsDeviceName
        {
            get { return "Stand-in Graphics"; }
        }
    }
}
