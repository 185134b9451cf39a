/*
 * Starts the Windows Forms application by enabling visual styles and the default text rendering,
 * then running Form1 as the main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
    static class Program
    {
        /// <summary>
        /// Главная точка входа для приложения.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
