/*
 * Runs the station window as the entry point until it closes.
 */
using System;
using System.Windows.Forms;

namespace MelviRex
{
    internal static class Program
    {
        /// <summary>
        /// Windows Forms controls and dialogs need a single-threaded apartment.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.Run(new FormRcs());
        }
    }
}
