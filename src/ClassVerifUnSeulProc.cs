using System;
using System.Diagnostics;
using System.IO;

namespace CGSoft.VerifUnSeulProc
{
    public static class ClassVerifUnSeulProc
    {
        /// <summary>
        /// True when no other process of this program runs: none of the same process name, nor,
        /// under Mono (where another program's process is "mono" and this one takes its exe's
        /// name), a mono process whose command line runs an exe of this name.
        /// </summary>
        public static bool VerifUnSeulProc()
        {
            Process courant = Process.GetCurrentProcess();
            foreach (Process p in Process.GetProcesses())
            {
                if (p.Id != courant.Id && (p.ProcessName == courant.ProcessName ||
                    p.ProcessName.StartsWith("mono") && Array.Exists(Arguments(p.Id), a => Path.GetFileName(a) == courant.ProcessName + ".exe")))
                {
                    return false;
                }
            }
            return true;
        }

        private static string[] Arguments(int id)
        {
            string fichier = "/proc/" + id + "/cmdline";
            return File.Exists(fichier) ? File.ReadAllText(fichier).Split('\0') : new string[0];
        }
    }
}
