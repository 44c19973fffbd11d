// Stand-in for the VoxelBusters native plugins: the native alert dialog and share sheet. Each prints
// what it shows, keeps it listed for the host, and answers at once.
using System;
using System.Collections.Generic;
using VoxelBusters.NativePlugins.UI;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult
    {
        Closed,
    }

    public class ShareSheet
    {
        public string Text { get; set; }
    }

    public static class NPBinding
    {
        public static readonly NativeUI UI = new NativeUI();
        public static readonly Sharing Sharing = new Sharing();
    }

    public class Sharing
    {
        public readonly List<string> SharedTexts = new List<string>();

        public void ShowView(ShareSheet shareSheet, Action<eShareResult> onCompletion)
        {
            Console.WriteLine("Share sheet: " + shareSheet.Text);
            SharedTexts.Add(shareSheet.Text);
            onCompletion(eShareResult.Closed);
        }
    }
}

namespace VoxelBusters.NativePlugins.UI
{
    public class NativeUI
    {
        public readonly List<string> Alerts = new List<string>();

        /// <summary>
        /// The user presses the one button.
        /// </summary>
        public void ShowAlertDialogWithSingleButton(string title, string message, string button, Action<string> onCompletion)
        {
            Console.WriteLine("Alert dialog: " + title + " " + message);
            Alerts.Add(title + " " + message);
            onCompletion(button);
        }

        public void SetPopoverPointAtLastTouchPosition()
        {
        }
    }
}
