/*
 * Base for the billing shell tests: xUnit builds a new instance for each test, so each test resets
 * the schema and gets a desktop whose printed output goes into one writer. Run returns only what
 * its lines printed, and Sql reads single values back from the database. Parallel test runs are
 * disabled for the assembly, so tests using the one schema never overlap.
 */
using System.IO;
using Npgsql;
using Welririx.Core;
using Welririx.Shell;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welririx.Billing.Tests
{
    /// <summary>
    /// Drives the applets as the shell does, on a fresh BILLING schema.
    /// </summary>
    public abstract class ShellTest
    {
        protected readonly Desktop Desktop = new Desktop();
        readonly StringWriter m_output = new StringWriter();

        protected ShellTest()
        {
            Database.EnsureSchema(true);
            Desktop.Out = m_output;
        }

        /// <summary>Runs shell lines; returns what they printed.</summary>
        protected string Run(params string[] lines)
        {
            // Output accumulates in one writer, so this length marks where the text from these
            // lines begins.
            int start = m_output.ToString().Length;
            foreach (string line in lines) Desktop.Execute(line);
            return m_output.ToString().Substring(start);
        }

        protected static object Sql(string sql, params object[] values)
        {
            using (NpgsqlConnection con = ServerApplication.CurrentUser.GetProvider())
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con))
            {
                con.Open();
                // Values bind by position as @p0, @p1 and so on; ExecuteScalar returns the first
                // column of the first row.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteScalar();
            }
        }
    }
}
