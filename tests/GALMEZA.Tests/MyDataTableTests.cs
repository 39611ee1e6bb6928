/*
 * Exercises the MyDataTable helpers on a small two-row table that Table() builds fresh for each
 * check. The first test covers CSV export: the default call, then an explicit separator, encoding
 * and culture, then quoting. The second covers reordering columns, swapping names with captions,
 * removing rows and building the structure table. The first CSV expectation is built from
 * Environment.NewLine and the current culture's decimal separator, so it holds on any machine. The
 * temporary file is deleted in finally even when an assertion fails.
 */
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class MyDataTableTests
    {
        /// <summary>
        /// Each column gets a caption that differs from its name, so the swaps below can tell names
        /// and captions apart; the fractional weights show which decimal separator the export uses.
        /// </summary>
        static DataTable Table()
        {
            DataTable table = new DataTable("Tab");
            table.Columns.Add("Name", typeof(string)).Caption = "Jméno";
            table.Columns.Add("Weight", typeof(double)).Caption = "Váha";
            table.Columns.Add("Count", typeof(int)).Caption = "Počet";
            table.Rows.Add("a", 1.5, 3);
            table.Rows.Add("b", 2.25, 4);
            return table;
        }

        [Fact]
        public void SavesCsvWithCultureNumbers()
        {
            string file = Path.GetTempFileName();
            try
            {
                MyDataTable.SaveAsCSV(Table(), file);
                // With only table and path given, the expected output has a header of column
                // names, ';' separators, UTF-16 text (read back with Encoding.Unicode) and
                // current-culture numbers, e.g. 1.5 becomes 1,5 under a comma-decimal culture.
                Assert.Equal("Name;Weight;Count\r\na;1.5;3\r\nb;2.25;4\r\n".Replace("\r\n", System.Environment.NewLine)
                    .Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), File.ReadAllText(file, Encoding.Unicode));

                // The false argument is expected to drop the header line, leaving only the two
                // tab-separated data lines with cs-CZ decimal commas.
                MyDataTable.SaveAsCSV(Table(), file, false, "\t", Encoding.UTF8, new CultureInfo("cs-CZ"));
                Assert.Equal(new[] { "a\t1,5\t3", "b\t2,25\t4" }, File.ReadAllLines(file, Encoding.UTF8));

                DataTable table = Table();
                // A value holding the separator and quotes must be wrapped in quotes with each
                // inner quote doubled.
                table.Rows[0]["Name"] = "x;\"y\"";
                MyDataTable.SaveAsCSV(table, file, false, ";", Encoding.UTF8, new CultureInfo("cs-CZ"));
                Assert.Equal("\"x;\"\"y\"\"\";1,5;3", File.ReadAllLines(file, Encoding.UTF8)[0]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ReordersRenamesAndRemoves()
        {
            DataTable table = Table();
            // An unknown name such as Missing is skipped, and the unlisted Weight keeps its place
            // after the listed columns.
            MyDataTable.ColumnReorder(table.Columns, new[] { "Count", "Missing", "Name" });
            Assert.Equal("Count,Name,Weight", string.Join(",", ColumnNames(table)));

            // Swapping makes each caption the column name and the old name the caption;
            // SetColumnNameAsColumnCaption then restores the names from those captions.
            MyDataTable.SwapColumnNameAsColumnCaption(table);
            Assert.Equal("Počet,Jméno,Váha", string.Join(",", ColumnNames(table)));
            Assert.Equal("Count", table.Columns[0].Caption);
            MyDataTable.SetColumnNameAsColumnCaption(table);
            Assert.Equal("Count,Name,Weight", string.Join(",", ColumnNames(table)));

            DataRow foreign = Table().Rows[0];
            // The row taken from a second table does not belong to table, so only one removal is
            // counted and "b" moves to index 0.
            Assert.Equal(1, MyDataTable.RemoveRows(table, new List<DataRow> { table.Rows[0], foreign }));
            Assert.Equal("b", table.Rows[0]["Name"]);

            // The structure table holds one row per column; row 2 describes Weight, the third
            // column after the reorder, so its DataType is double.
            DataTable structure = MyDataTable.GetTableStructure(table);
            Assert.Equal("StructureOfTab", structure.TableName);
            Assert.Equal(typeof(double), structure.Rows[2]["DataType"]);
        }

        static IEnumerable<string> ColumnNames(DataTable table)
        {
            foreach (DataColumn column in table.Columns) yield return column.ColumnName;
        }
    }
}
