/*
 * Tests the grid extension methods on C1FlexGrid, mostly against the one layout NewsGrid builds:
 * four data rows under one header row, with columns id, a hidden author, group and a dd.MM.yyyy
 * time, and each row's UserData set to ten times its id. Each test builds its own grid, calls the
 * extensions, and checks positions, copied text, tables, stored column state or styles against
 * values traced from that layout. KeyGrid lets the zoom test send key strokes. The assembly
 * attribute makes xUnit run the test classes one after another instead of in parallel.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C2Extenders.Tests
{
    public class C1FlxGridExtenderTests
    {
        /// <summary>
        /// Exposes the protected OnKeyDown so a test can press keys on a grid without showing it or
        /// giving it focus.
        /// </summary>
        private class KeyGrid : C1FlexGrid
        {
            public void Press(Keys keys) => OnKeyDown(new KeyEventArgs(keys));
        }

        // A grid set up as frmNewsList sets its own: no fixed column, a hidden column among the others.
        private static C1FlexGrid NewsGrid()
        {
            // Built as a KeyGrid but returned as C1FlexGrid, so the zoom test can cast it back.
            var grid = new KeyGrid();
            grid.ColumnInfo = "0,0,0,0,0,85,Columns:";
            grid.SetForGALMEZA();
            grid.AddColumn("id", "Číslo", 40, TextAlignEnum.RightCenter, ImageAlignEnum.CenterCenter, typeof(int));
            // Author is hidden, so the text copy, search and navigation skip it, but the DataTable
            // copy still lists it.
            grid.AddColumn("author", "Autor").Visible = false;
            grid.AddColumn("group", "Skupina");
            grid.AddColumn("time", "Aktualizováno").Format = "dd.MM.yyyy";
            // The rows land at indices 1 to 4 below the header row, with UserData 10, 20, 30 and
            // 40.
            foreach (var (id, author, group, time) in new[] {
                (1, "eva", "Provoz", new DateTime(2024, 1, 2)), (2, "jan", "Vývoj", new DateTime(2024, 2, 3)),
                (3, "jan", "Provoz", new DateTime(2024, 3, 4)), (4, "eva", "Správa", new DateTime(2024, 4, 5)) })
            {
                Row row = grid.Rows.Add();
                row["id"] = id;
                row["author"] = author;
                row["group"] = group;
                row["time"] = time;
                row.UserData = id * 10;
            }
            return grid;
        }

        [Fact]
        public void NavigatesSafelyByIndexNameAndUserData()
        {
            var grid = NewsGrid();
            grid.SetRowColSafe(99, "author");
            Assert.Equal((4, 2), (grid.Row, grid.Col));   // last row; the hidden column passes to the next
            // The object overload finds the row by UserData: 30 belongs to id 3, which is row 3.
            grid.SetRowSafe((object)30);
            Assert.Equal(3, grid.Row);
            Assert.Equal(30, grid.GetCurrentUserDataSafe());
            Assert.Equal(30, grid.GetRowByUserData(30).UserData);
            // No row has UserData 99, so the first data row, row 1, becomes current instead.
            grid.SetRowSafe((object)99);
            Assert.Equal(1, grid.Row);
            grid.SetColSafe(3);
            // SetRowColStart goes to the first data row and the first column, whatever column was
            // current.
            grid.SetRowColStart();
            Assert.Equal((1, 0), (grid.Row, grid.Col));
            // Cutting the rows down to the fixed ones leaves no current data row, so both lookups
            // give null rather than throwing.
            grid.Rows.Count = grid.Rows.Fixed;
            Assert.Null(grid.GetCurrentUserDataSafe());
            Assert.Null(grid.GetCurrentRow());
        }

        [Fact]
        public void CopiesTheDisplayedDataAsText()
        {
            var grid = NewsGrid();
            // Rows 2 and 3 form a range selection. The copy holds the visible columns only, joined
            // by semicolons, with dates in the column's format and rows split by CR LF, with none
            // after the last.
            grid.Select(2, 0, 3, 0, true);
            Assert.Equal("2;Vývoj;03.02.2024\r\n3;Provoz;04.03.2024", grid.CopyDataDisplay());
            // With true the header captions come first, so the four data rows make five lines in
            // all.
            string[] all = grid.CopyAllDataDisplay(true).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Assert.Equal(new[] { "Číslo;Skupina;Aktualizováno", "1;Provoz;02.01.2024" }, all.Take(2));
            Assert.Equal(5, all.Length);

            // In ListBox mode the rows flagged Selected are copied, here 1 and 4, rather than a
            // contiguous range.
            grid.SelectionMode = SelectionModeEnum.ListBox;
            grid.Rows[1].Selected = true;
            grid.Rows[4].Selected = true;
            Assert.Equal("1;Provoz;02.01.2024\r\n4;Správa;05.04.2024", grid.CopyDataDisplay());
        }

        [Fact]
        public void CopiesTheDataAsADataTable()
        {
            var grid = NewsGrid();
            // Unlike the text copy, the table has a column for the hidden author too, named by
            // caption rather than by column name.
            DataTable all = grid.CopyAllDataDisplayToDataTable();
            Assert.Equal(new[] { "Číslo", "Autor", "Skupina", "Aktualizováno" }, all.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { "Provoz", "Vývoj", "Provoz", "Správa" }, all.Rows.Cast<DataRow>().Select(r => r["Skupina"]));

            // a ListBox grid gives only its selected rows, without the header row
            grid.SelectionMode = SelectionModeEnum.ListBox;
            grid.Rows[2].Selected = true;
            grid.Rows[4].Selected = true;
            DataTable selected = grid.CopyDataDisplayToDataTable();
            // The ids come back as strings, so the table holds the displayed text, not the int
            // values.
            Assert.Equal(new[] { "2", "4" }, selected.Rows.Cast<DataRow>().Select(r => r["Číslo"]));
        }

        [Fact]
        public void StoresAndRestoresColumnState()
        {
            var grid = new C1FlexGrid();   // one fixed column without a name, as ComponentOne's grid starts
            grid.AddColumn("id", "Číslo", 40);
            grid.AddColumn("group", "Skupina", 200);
            grid.AddColumn("time", "Čas", 100);
            // Each column is saved as name=width in column order; the unnamed fixed column gives
            // an empty name and width -1.
            string state = grid.StoreColumnState();
            Assert.Equal("=-1;id=40;group=200;time=100", state);

            // Both order and width are changed, and restoring the saved string brings back both,
            // so storing again yields the same string.
            grid.Cols["time"].Move(1);
            grid.Cols["group"].Width = 50;
            grid.RestoreColumnState(state);
            Assert.Equal(state, grid.StoreColumnState());

            // After this move the order is time, id, group. Width mode sets only the listed widths
            // and leaves the order and time's width alone.
            grid.Cols["time"].Move(1);
            grid.RestoreColumnState("group=120;id=7", C1FlxGridExtender.RestoreColumnStateModeEnum.Width);
            Assert.Equal("=-1;time=100;id=7;group=120", grid.StoreColumnWidth());

            // A name with no column is skipped, and time, which is not listed, keeps its place.
            grid.RestoreColumnOrder("group;chybi;id");
            Assert.Equal(";time;group;id", grid.StoreColumnOrder());   // the saved columns take the places they hold among themselves
            grid.RestoreColumnWidth("time=33");
            Assert.Equal(33, grid.Cols["time"].Width);
        }

        [Fact]
        public void SearchesTheVisibleCells()
        {
            var grid = NewsGrid();
            // Matching ignores case, so "provoz" finds "Provoz". With true the first hit is row 1,
            // column 2; with false the search goes on past the current cell to row 3.
            Assert.True(grid.SearchEngine("provoz", true));
            Assert.Equal((1, 2), (grid.Row, grid.Col));
            Assert.True(grid.SearchEngine("provoz", false));
            Assert.Equal((3, 2), (grid.Row, grid.Col));
            // within one column; exact compares the whole text
            Assert.True(grid.SearchEngine("2", true, grid.Cols["id"], true));
            Assert.Equal((2, 0), (grid.Row, grid.Col));
            // The date is found by its displayed dd.MM.yyyy text, in row 3, column 3.
            Assert.True(grid.SearchEngine("04.03.2024", true, true));
            Assert.Equal((3, 3), (grid.Row, grid.Col));
        }

        [Fact]
        public void GivesTheSelectedRowsByTheSelectionMode()
        {
            var grid = NewsGrid();
            grid.Select(2, 0, 4, 0, true);
            // Row 3 is hidden inside the selected range 2 to 4: the plain call still lists it,
            // while the call with true drops hidden rows.
            grid.Rows[3].Visible = false;
            Assert.Equal(new[] { 2, 3, 4 }, grid.GetSelectedRows().Select(r => r.Index));
            Assert.Equal(new[] { 2, 4 }, grid.GetSelectedRows(true).Select(r => r.Index));

            grid.SelectionMode = SelectionModeEnum.ListBox;
            // Hidden row 3 is left out of both lists, and so is header row 0.
            grid.SelectAllRows();
            Assert.Equal(new[] { 1, 2, 4 }, grid.GetSelectedRows(true).Select(r => r.Index));
            Assert.Equal(new[] { 1, 2, 4 }, grid.GetVisibleDataRowList().Select(r => r.Index));

            // In Column mode no rows count as selected, even though rows were selected before.
            grid.SelectionMode = SelectionModeEnum.Column;
            Assert.Empty(grid.GetSelectedRows());
        }

        [Fact]
        public void SetForGALMEZAEmptiesTheGridAndSetsItsLook()
        {
            var grid = NewsGrid();
            // With true the grid is emptied to a single fixed row and no columns, which leaves no
            // current row (-1).
            grid.SetForGALMEZA(true);
            Assert.Equal((1, 1, 0), (grid.Rows.Count, grid.Rows.Fixed, grid.Cols.Count));
            Assert.Equal(-1, grid.Row);
            Assert.Equal(SelectionModeEnum.Row, grid.SelectionMode);
            Assert.Equal(TextAlignEnum.LeftTop, grid.Styles.Normal.TextAlign);
            Assert.Equal(ControlPaint.Dark(SystemColors.Window, 90), grid.Styles.Alternate.BackColor);
            Assert.Equal((SystemColors.Highlight, SystemColors.HighlightText), (grid.Styles.Focus.BackColor, grid.Styles.Focus.ForeColor));

            // A fresh grid given no argument keeps the alternate back color equal to the normal
            // one, unlike the call with true above.
            var plain = new C1FlexGrid();
            plain.SetForGALMEZA();
            Assert.Equal(plain.Styles.Normal.BackColor, plain.Styles.Alternate.BackColor);
        }

        [Fact]
        public void AddsColumnsWithTheirDefaults()
        {
            var grid = new C1FlexGrid();
            grid.ColumnInfo = "0,0,0,0,0,85,Columns:";
            grid.SetForGALMEZA();
            // Defaults of the short overload: width -1, header alignment GeneralCenter and data
            // type object.
            Column name = grid.AddColumn("name", "Jméno");
            // Index 1 shows that no fixed column comes before the added ones; the one alignment
            // argument sets both the cell and the header alignment.
            Column time = grid.AddColumn("time", "Čas", 120, TextAlignEnum.RightCenter, ImageAlignEnum.CenterCenter, typeof(DateTime));
            Assert.Equal(("name", -1, TextAlignEnum.GeneralCenter, typeof(object)), (name.Name, name.Width, name.TextAlignFixed, name.DataType));
            Assert.Equal((1, 120, TextAlignEnum.RightCenter, TextAlignEnum.RightCenter, typeof(DateTime)),
                (time.Index, time.Width, time.TextAlign, time.TextAlignFixed, time.DataType));
            // With no data rows the copy is just the caption line, with no line break after it.
            Assert.Equal("Jméno;Čas", grid.CopyAllDataDisplay(true));
        }

        [Fact]
        public void ZoomsByTheKeysWhileZoomingIsOn()
        {
            var grid = (KeyGrid)NewsGrid();
            // A style the test adds itself is zoomed along with Normal, as the next assert checks.
            CellStyle news = grid.Styles.Add("newNews", grid.Styles.Normal);
            float size = grid.Font.Size;
            grid.ZoomingSupportOn();
            grid.Press(Keys.Control | Keys.Add);
            Assert.Equal((size + 1, size + 1), (grid.Styles.Normal.Font.Size, news.Font.Size));
            // The row height follows the new font size: for a 9-point font this is
            // Convert.ToInt32(10 * 1.5 + 6.625) = Convert.ToInt32(21.625) = 22.
            Assert.Equal(Convert.ToInt32((size + 1) * 1.5 + 6.625), grid.Rows.DefaultSize);
            // Two steps down from size + 1 give size - 1, and Control+Multiply then returns to the
            // size before zooming.
            grid.Press(Keys.Control | Keys.Subtract);
            grid.Press(Keys.Control | Keys.Subtract);
            Assert.Equal(size - 1, grid.Styles.Normal.Font.Size);
            grid.Press(Keys.Control | Keys.Multiply);
            Assert.Equal(size, grid.Styles.Normal.Font.Size);

            grid.ZoomingSupportOff();
            // Once zooming is off, the same key changes nothing.
            grid.Press(Keys.Control | Keys.Add);
            Assert.Equal(size, grid.Styles.Normal.Font.Size);
        }

        [Fact]
        public void RemovesTheSelectedRows()
        {
            var grid = NewsGrid();
            grid.Select(2, 0, 3, 0, true);
            // The count returned is the number of rows removed, here rows 2 and 3.
            Assert.Equal(2, grid.RemoveSelectedRows());
            Assert.Equal(new object[] { 1, 4 }, grid.GetVisibleDataRowList().Select(r => r["id"]));
        }

        [Fact]
        public void FindsRowsAndValuesByAColumnValue()
        {
            var grid = NewsGrid();
            // The rows whose group is Provoz are 1 and 3; GetValues gives the author of each of
            // them in row order.
            Assert.Equal(new[] { 1, 3 }, grid.GetRows("group", "Provoz").Select(r => r.Index));
            Assert.Equal(new object[] { "eva", "jan" }, grid.GetValues("group", "Provoz", "author"));
            Assert.Empty(grid.GetRows("group", "Skupina"));   // the header row holds the caption, it is no data row
        }

        [Fact]
        public void TellsTheCurrentRowAndTheSelectionInTheStatusMessage()
        {
            var grid = NewsGrid();
            // With row 2 current and four data rows, the message is "[2] 4". A range from 2 to 4
            // adds its bounds and the selected count out of the total. With no data rows only
            // "0/0" is left.
            grid.Row = 2;
            Assert.Equal("[2] 4", grid.GetStatusMessage());
            grid.Select(2, 0, 4, 0, true);
            Assert.Equal("[2-4] 3/4", grid.GetStatusMessage());
            grid.Rows.Count = grid.Rows.Fixed;
            Assert.Equal("0/0", grid.GetStatusMessage());
        }
    }
}
