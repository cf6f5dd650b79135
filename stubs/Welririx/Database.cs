// Stand-in host's database set-up: creates the BILLING schema (billing.sql, then the module's
// *.sql from the views folder) when it is missing.
using System.IO;
using System.Linq;
using Npgsql;
using Welririx.Core;

namespace Welririx.Shell
{
    public static class Database
    {
        /// <summary>Creates the schema when it is missing; 'reset' drops it first.</summary>
        public static void EnsureSchema(bool reset = false)
        {
            using (NpgsqlConnection con = ServerApplication.CurrentUser.GetProvider())
            {
                con.Open();
                if (reset) new NpgsqlCommand("DROP SCHEMA IF EXISTS BILLING CASCADE", con).ExecuteNonQuery();
                if (new NpgsqlCommand("SELECT COUNT(*) FROM information_schema.schemata WHERE schema_name = 'billing'", con).ExecuteScalar().ToString() != "0") return;
                string dir = ServerApplication.ViewsPath;
                foreach (string file in new[] { Path.Combine(dir, "billing.sql") }.Concat(Directory.GetFiles(dir, "*.sql").Where(f => Path.GetFileName(f) != "billing.sql").OrderBy(f => f)))
                    new NpgsqlCommand(File.ReadAllText(file), con).ExecuteNonQuery();
            }
        }
    }
}
