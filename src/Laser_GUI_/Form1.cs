/*
 * Starts the app: applies visual styles, GDI+ text rendering off and system-aware DPI, then runs
 * Form1 as the main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace Laser_GUI_
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            Application.Run(new Form1());
        }
    }

    static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            // These settings must be applied before any window exists, so Initialize runs before
            // Form1 is built.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
        }
    }
}
