// Stand-in for Unity's UnityEngine.Application, NetworkReachability, Screen, SystemInfo and Resources.
// The host sets internetReachability; OpenURL prints the address; Quit asks the host to end (PlayerLoop.Quitting).
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static volatile LogCallback Callback;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        // The last address given to OpenURL (for the host and the tests).
        public static string LastOpenedUrl { get; private set; }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static void OpenURL(string url)
        {
            LastOpenedUrl = url;
            Console.Out.WriteLine("OpenURL " + url);
        }

        public static void Quit()
        {
            PlayerLoop.RequestQuit();
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            Callback = handler;
        }

        internal static void ResetState()
        {
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            LastOpenedUrl = null;
            Callback = null;
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; } = -2;
    }

    public static class SystemInfo
    {
        // Stable for one machine and user: a hash of the machine and user names, as hex.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = System.Security.Cryptography.SHA1.HashData(
                    System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }
    }

    public static class Resources
    {
        // There is no art here: every asset is missing.
        public static Object Load(string path)
        {
            return null;
        }
    }
}
