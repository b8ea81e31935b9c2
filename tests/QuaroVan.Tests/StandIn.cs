using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaroVan.Tests
{
    // Each test's own database, made from stubs/schema.sql, and frmMain as Program.Main opens it.
    static class StandIn
    {
        static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        /// <summary>
        /// One directory per process, so runs in separate processes do not share a database file.
        /// </summary>
        static readonly string Dir = Path.Combine(Path.GetTempPath(), "quarovan-tests-" + Process.GetCurrentProcess().Id);

        static string FindRoot(string dir)
        {
            return File.Exists(Path.Combine(dir, "stubs", "schema.sql")) ? dir : FindRoot(Path.GetDirectoryName(dir.TrimEnd('/')));
        }

        // A new database with the schema and these rows, behind the data source Sollatia_Votacoes.
        public static void Database(string rows)
        {
            Directory.CreateDirectory(Dir);
            string db = Path.Combine(Dir, "sollatia_votacoes.db");
            // Each call starts from a new file; File.Delete does not throw when it is absent.
            File.Delete(db);
            DataSource(db);

            // -bail stops at the first failing statement, so a bad row gives a nonzero exit code.
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "-bail " + db) { UseShellExecute = false, RedirectStandardInput = true });
            sqlite.StandardInput.Write(File.ReadAllText(Path.Combine(Root, "stubs", "schema.sql")) + rows);
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
            Assert.Equal(0, sqlite.ExitCode);
        }

        // Points the data source Sollatia_Votacoes at this SQLite file.
        public static void DataSource(string db)
        {
            string ini = Path.Combine(Dir, "odbc.ini");
            File.WriteAllText(ini, "[Sollatia_Votacoes]\nDriver=SQLite3\nDatabase=" + db + "\nLoadExt=" + Path.Combine(Root, "stubs", "jet.so") + "\n");
            // ODBCINI is process-wide, which is why the assembly turns off parallel tests.
            Environment.SetEnvironmentVariable("ODBCINI", ini);
        }

        // frmMain, shown as Application.Run shows it, which loads the condominiums.
        public static frmMain Open()
        {
            // Invariant culture so number formatting and parsing match asserted text such as
            // "150.00".
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var form = new frmMain();
            form.Show();
            // Processes pending messages so the form is fully shown before the test reads its
            // controls.
            Application.DoEvents();
            return form;
        }

        public static T Control<T>(this Form form, string name) where T : Control
        {
            // Single throws unless exactly one control in the tree has this name.
            return (T)form.Controls.Find(name, true).Single();
        }
    }
}
