// Stand-in for Unity's UnityEngine.Input and KeyCode: GetKeyDown is true during the frame after the host
// delivered the key with PlayerLoop.PressKey.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only five keys, unlike Unity's full list, so a name Unity accepts, such as "a", makes
    /// ParseKey throw.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32
    }

    /// <summary>
    /// Unity's GetKey and GetKeyUp are absent.
    /// </summary>
    public static class Input
    {
        private static readonly object Gate = new object();
        private static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return Down.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return Down.Contains(ParseKey(name));
        }

        internal static KeyCode ParseKey(string name)
        {
            if (Enum.TryParse(name?.Replace(" ", ""), true, out KeyCode key) && Enum.IsDefined(key))
            {
                return key;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        internal static void Press(KeyCode key)
        {
            lock (Gate)
            {
                Pending.Add(key);
            }
        }

        internal static void BeginFrame()
        {
            lock (Gate)
            {
                Down.Clear();
                Down.UnionWith(Pending);
                Pending.Clear();
            }
        }

        internal static void EndFrame()
        {
            Down.Clear();
        }

        internal static void Clear()
        {
            lock (Gate)
            {
                Pending.Clear();
                Down.Clear();
            }
        }
    }
}
