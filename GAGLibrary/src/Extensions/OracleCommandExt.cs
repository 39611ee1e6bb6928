/*
 * Runs an Oracle command through a data adapter and returns all its result rows in a new
 * DataTable, disposing the adapter afterwards.
 */
using Devart.Data.Oracle;
using System.Data;

namespace GALMEZA.GAG.GAGLibrary.Extensions
{
    public static class OracleCommandExt
    {
        public static DataTable FillDataTable(this OracleCommand command)
        {
            using (OracleDataAdapter dataAdapter = new OracleDataAdapter(command))
            {
                DataTable result = new DataTable();
                dataAdapter.Fill(result);

                return result;
            }
        }
    }
}
