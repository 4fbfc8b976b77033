// LAUNCHER OF THE SQL SERVER STAND-IN (stubs/): its Lanceur.exe.config registers the provider
// invariant "sql" to the SQLite stand-in (stubs/SqlServeurSqlite), then it runs the real program,
// transferts_vetements.exe, in this same application domain, so the program reads that setting.
using System;
using System.IO;

namespace Lanceur
{
    static class Lanceur
    {
        [STAThread]
        static int Main(string[] args)
        {
            return AppDomain.CurrentDomain.ExecuteAssembly(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "transferts_vetements.exe"), args);
        }
    }
}
