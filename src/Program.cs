/*
 * Runs the message loop with FormTransfert as the main window.
 */
using System;
using System.Windows.Forms;

namespace transferts_vetements
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormTransfert());
        }
    }
}
