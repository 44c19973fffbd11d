// Stand-in for the in-game debug settings panel: Install puts the one panel in place, which keeps
// its options.
using System;
using UnityEngine;

namespace Settings
{
    public class Installer
    {
        public static Installer Instance { get; private set; }

        public bool EnableGesture { get; set; }

        public KeyCode KeyboardShortcutForShow { get; set; }

        public static void Install()
        {
            if (Instance != null)
                return;
            Instance = new Installer();
            Console.WriteLine("Debug settings panel installed");
        }
    }
}
