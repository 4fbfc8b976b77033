using System.Diagnostics;

namespace CGSoft.VerifUnSeulProc
{
    public static class ClassVerifUnSeulProc
    {
        /// <summary>True when no other process of this program's name is running.</summary>
        public static bool VerifUnSeulProc()
        {
            Process courant = Process.GetCurrentProcess();
            foreach (Process p in Process.GetProcessesByName(courant.ProcessName))
            {
                if (p.Id != courant.Id)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
