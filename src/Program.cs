/*
 * Runs one BatchForm for the program's folder with default settings until it closes.
 */
using System;
using System.Windows.Forms;

namespace Water_Polygon_Finder
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new BatchForm(Application.StartupPath, "3.5", "0", "1", 3.5, 8, false));
        }
    }
}
