/*
 * Starts the application on a single-threaded apartment thread, turns on visual styles and runs
 * the Read1Pressure form until it closes.
 */
using System;
using System.Windows.Forms;

namespace Read1Pressure
{
    static class Program
    {
        /// The main entry point for the application.
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Read1Pressure());
        }
    }
}
