/*
 * Extension methods for the C1FlexGrid control. They move the cursor without going out of range,
 * read the selection, copy displayed cell text to semicolon-separated text or to a DataTable, and
 * save and restore column widths and order as strings. They also search cell text, zoom by
 * resizing style fonts, and set up a grid preset. Most overload families funnel into one core
 * method: SetColSafe(int), CopyDataDisplay with four bounds, the six-argument SearchEngine, and
 * the full AddColumn. The selection-based copy methods first turn the grid's SelectionMode into a
 * CellRange. In ListBox mode they switch to per-row Selected flags instead. The Store methods
 * produce the same "name=width" or "name" lists, joined by ';', that the Restore methods parse.
 */
namespace C2Extenders
{
    #region Using directives
    using C1.Win.C1FlexGrid;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using System.Linq;
    #endregion

    /// <summary>
    /// 
    /// </summary>
    public static class C1FlxGridExtender
    {
        #region Public metods
        /// <summary>
        /// 
        /// </summary>
        public static void SetRowColSafe(this C1FlexGrid flexGrid, int rowIndex, int columnIndex)
        {
            // row
            flexGrid.SetRowSafe(rowIndex);
            // col
            flexGrid.SetColSafe(columnIndex);
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SetRowColSafe(this C1FlexGrid flexGrid, int rowIndex, string columnName)
        {
            // row
            flexGrid.SetRowSafe(rowIndex);
            // col
            flexGrid.SetColSafe(columnName);
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SetRowSafe(this C1FlexGrid flexGrid, int rowIndex)
        {
            // Acts only when at least one data row exists below the fixed rows; otherwise Row is
            // left as it is. The index is clamped into the data rows: with Fixed=1 and Count=5,
            // rowIndex 0 or -3 gives 1, rowIndex 9 gives 4, and rowIndex 3 stays 3.
            if (flexGrid.Rows.Count > flexGrid.Rows.Fixed)
            {
                // OK
                if (rowIndex < flexGrid.Rows.Count)
                {
                    flexGrid.Row = (rowIndex < flexGrid.Rows.Fixed) ? flexGrid.Rows.Fixed : rowIndex;
                }
                else
                {
                    flexGrid.Row = flexGrid.Rows.Count - 1;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SetRowSafe(this C1FlexGrid flexGrid, object userData)
        {
            // GetRowByUserData scans every row, fixed rows included, and returns the first match,
            // so a match is applied without clamping. When nothing matches, SetRowSafe(0) is
            // clamped up to the first data row.
            var row = flexGrid.GetRowByUserData(userData);

            if (row != null)
            {
                // OK
                flexGrid.Row = row.Index;
            }
            else 
            {
                // nenalezeno
                flexGrid.SetRowSafe(0);
            }
        }
        
        /// <summary>
        /// 
        /// </summary>
        public static void SetColSafe(this C1FlexGrid flexGrid, int columnIndex)
        {
            // Columns are adjusted differently from rows. An index below Fixed is raised to Fixed,
            // and hidden columns are skipped forward. An index already at or past Count is not
            // clamped, so Col stays unchanged.
            if (flexGrid.Cols.Count > flexGrid.Cols.Fixed)
            {
                if (columnIndex < flexGrid.Cols.Fixed)
                {
                    columnIndex = flexGrid.Cols.Fixed;
                }

                bool allowScroll = true;

                // Example with Fixed=1 and Count=4, where column 3 is hidden and column 1 is
                // visible: a request for 3 advances to 4, wraps to 1 and settles on 1.
                while (columnIndex < flexGrid.Cols.Count && !flexGrid.Cols[columnIndex].Visible)
                {
                    columnIndex++;
                    
                    if (columnIndex >= flexGrid.Cols.Count)
                    {
                        if (allowScroll)
                        {
                            // allowScroll allows only one wrap back to the first scrollable
                            // column. If every scrollable column is hidden, the loop ends at Count
                            // and the bounds check below leaves Col unchanged.
                            allowScroll = false;
                            columnIndex = flexGrid.Cols.Fixed;
                        }
                    }                    
                }

                // OK
                if (columnIndex >= 0 && columnIndex < flexGrid.Cols.Count)
                {
                    // Reached only with a visible, in-range column index.
                    flexGrid.Col = columnIndex;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SetColSafe(this C1FlexGrid flexGrid, string columnName)
        {
            // An unknown column name changes nothing.
            if (flexGrid.Cols.Contains(columnName))
            {
                flexGrid.SetColSafe(flexGrid.Cols[columnName].Index);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SetRowColStart(this C1FlexGrid flexGrid)
        {
            // row
            flexGrid.SetRowSafe(flexGrid.Rows.Fixed);
            // col
            flexGrid.SetColSafe(flexGrid.Cols.Fixed);            
        }

        /// <summary>
        /// Vraci UserData Vybraneho Radku (jiny, nez Fixed). Pokud neni vybran datovy radek, pak vraci null.
        /// </summary>
        public static object GetCurrentUserDataSafe(this C1FlexGrid flexGrid)
        {
            // null nebo platna aktualni pozice
            if (flexGrid != null && flexGrid.Row >= flexGrid.Rows.Fixed)
            {
                // A null grid, or a cursor on a fixed row or at -1, gives null.
                return flexGrid.Rows[flexGrid.Row].UserData;
            }
            return null;
        }
        
        /// <summary>
        /// 
        /// </summary>
        public static Row GetRowByUserData(this C1FlexGrid flexGrid, object userData)
        {
            Row selected = null;

            // Fixed rows are scanned too. Rows whose UserData is null never match, so a null
            // userData always gives null.
            foreach (Row row in flexGrid.Rows)
            {
                if (row.UserData != null && row.UserData.Equals(userData))
                {
                    selected = row;
                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// 
        /// </summary>
        public static void SelectAllRows(this C1FlexGrid flexGrid)
        {
            // Needs at least one data row and one column. It selects from the first data row to
            // the last row, across every column including the fixed ones.
            if (flexGrid.Rows.Count > flexGrid.Rows.Fixed && flexGrid.Cols.Count > 0)
            {
                // vsechny radky
                flexGrid.Select(flexGrid.Rows.Fixed, 0, flexGrid.Rows.Count - 1, flexGrid.Cols.Count - 1, true);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column GetFirstSortedColumn(this C1FlexGrid flexGrid)
        {
            // Columns are checked in their current order; null means no column has a sort flag.
            foreach (Column col in flexGrid.Cols)
            {
                if (col.Sort != SortFlags.None)
                {
                    return col;
                }
            }

            return null;
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyDataDisplay(this C1FlexGrid flexGrid, int startRow, int endRow, int startCol, int endCol, bool includeHideColumns)
        {
            // Any negative bound, as in an empty selection whose rows are -1, gives an empty
            // string.
            if (startRow < 0 || endRow < 0 || startCol < 0 || endCol < 0)
            {
                return string.Empty;
            }

            var result = new StringBuilder(64000);

            // Hidden rows produce no output at all, so they add neither cells nor line breaks.
            for (int row = startRow; row <= endRow; row++)
            {
                if (flexGrid.Rows[row].Visible)
                {
                    bool isFirst = true;
                    for (int col = startCol; col <= endCol; col++)
                    {
                        // Hidden columns are left out unless includeHideColumns is true. isFirst
                        // places ';' only between emitted cells. For example, rows with A,B and
                        // C,D give "A;B\r\nC;D".
                        if (includeHideColumns || flexGrid.Cols[col].Visible)
                        {
                            if (!isFirst)
                            {
                                result.Append(';');
                            }
                            isFirst = false;

                            // GetDataDisplay returns the formatted text as shown in the grid, not
                            // the raw value.
                            result.Append(flexGrid.GetDataDisplay(row, col));
                        }
                    }

                    // A line break follows every visible row except endRow. When endRow itself is
                    // hidden, the text ends with the break after the last visible row.
                    if (row < endRow)
                    {
                        result.Append("\r\n");
                    }
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyAllDataDisplay(this C1FlexGrid flexGrid, bool includeFixed)
        {
            return flexGrid.CopyAllDataDisplay(includeFixed, false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyAllDataDisplay(this C1FlexGrid flexGrid, bool includeFixed, bool includeHideColumns)
        {
            // includeFixed=false starts at the first data row and column; true starts at 0 so
            // header rows and fixed columns are copied. An empty grid gives endRow -1, which the
            // core method turns into an empty string.
            int startRow = (includeFixed) ? 0 : flexGrid.Rows.Fixed;
            int endRow = flexGrid.Rows.Count - 1;
            int startCol = (includeFixed) ? 0 : flexGrid.Cols.Fixed;
            int endCol = flexGrid.Cols.Count - 1;

            return flexGrid.CopyDataDisplay(startRow, endRow, startCol, endCol, includeHideColumns);
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyDataDisplay(this C1FlexGrid flexGrid, CellRange cellRange)
        {
            return flexGrid.CopyDataDisplay(cellRange, false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyDataDisplay(this C1FlexGrid flexGrid, CellRange cellRange, bool includeHideColumns)
        {
            // TopRow/BottomRow and LeftCol/RightCol are the ordered ends of the range, so a
            // selection dragged upward or leftward is still copied top-down and left-to-right.
            return flexGrid.CopyDataDisplay(cellRange.TopRow, cellRange.BottomRow, cellRange.LeftCol, cellRange.RightCol, includeHideColumns);
        }

        /// <summary>
        /// hodi se e.g pro ListBox - kopirovani datovych radku (zaslaných jako parametry) do schranky. Funkce zohlednuje kontrolu viditelnosti sloupecku.
        /// </summary>
        public static string CopyDataDisplayForListBox(this C1FlexGrid flexGrid, int startCol, int endCol)
        {
            var result = new StringBuilder(64000);

            // This early return also keeps the final Remove from running on an empty builder.
            if (flexGrid.Rows.Selected.Count == 0)
            {
                return string.Empty;
            }
            
            // Rows come from the grid's Selected flags, not from Selection. The assertion checks
            // visibility only in debug builds; in release builds a hidden selected row is still
            // copied.
            foreach (Row row in flexGrid.Rows.Selected)
            {
                Debug.Assert(row.Visible);

                bool isFirst = true;
                for (int col = startCol; col <= endCol; col++)
                {
                    // Hidden columns are always skipped here; there is no includeHideColumns
                    // switch.
                    if (flexGrid.Cols[col].Visible)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            result.Append(';');
                        }
                        result.Append(flexGrid.GetDataDisplay(row.Index, col));
                    }
                }

                result.Append("\r\n");
            }

            // Every row ended with "\r\n", so the last two characters are cut to drop the trailing
            // break.
            result.Remove(result.Length - 2, 2);

            return result.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        public static string CopyDataDisplay(this C1FlexGrid flexGrid)
        {
            var cellRange = new CellRange();

            // Turns the current selection into a range according to the selection mode.
            switch (flexGrid.SelectionMode)
            {
                case SelectionModeEnum.Default:
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.CellRange:
                    // Cell modes copy the selection exactly as it stands.
                    cellRange = flexGrid.Selection; 
                    break;

                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    // Column modes take the selected columns and every row from 0, so header rows
                    // are copied too.
                    cellRange.c1 = flexGrid.Selection.c1;
                    cellRange.c2 = flexGrid.Selection.c2;
                    cellRange.r1 = 0;
                    cellRange.r2 = flexGrid.Rows.Count-1;
                    break;

                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                    // Row modes take the selected rows across the scrollable columns only, leaving
                    // out fixed columns.
                    cellRange.r1 = flexGrid.Selection.r1;
                    cellRange.r2 = flexGrid.Selection.r2;
                    cellRange.c1 = flexGrid.Cols.Fixed;
                    cellRange.c2 = flexGrid.Cols.Count - 1;
                    break;

                case SelectionModeEnum.ListBox:
                    // ListBox mode sets only the columns; the rows come from the Selected flags in
                    // CopyDataDisplayForListBox.
                    cellRange.c1 = flexGrid.Cols.Fixed;
                    cellRange.c2 = flexGrid.Cols.Count - 1;
                    break;
            }

            if (flexGrid.SelectionMode == SelectionModeEnum.ListBox)
            {
                return flexGrid.CopyDataDisplayForListBox(cellRange.c1, cellRange.c2);
            }

            // A negative bottom row means there is no selection.
            if (cellRange.BottomRow < 0)
            {
                return string.Empty;
            }

            return flexGrid.CopyDataDisplay(cellRange);
        }

        /// <summary>
        /// 
        /// </summary>
        public static DataTable CopyDataDisplayToDataTable(this C1FlexGrid flexGrid, CellRange cellRange)
        {
            return flexGrid.CopyDataDisplayToDataTable(cellRange.TopRow, cellRange.BottomRow, cellRange.LeftCol, cellRange.RightCol);
        }

        /// <summary>
        /// 
        /// </summary>
        public static DataTable CopyAllDataDisplayToDataTable(this C1FlexGrid flexGrid)
        {
            // Covers only data rows and scrollable columns. With zero rows r2 is -1 and an empty
            // table without columns is returned. With only fixed rows, the result has columns but
            // no rows.
            var cellRange = new CellRange
                                { c1 = flexGrid.Cols.Fixed,
                                  c2 = flexGrid.Cols.Count - 1,
                                  r1 = flexGrid.Rows.Fixed,
                                  r2 = flexGrid.Rows.Count - 1 };

            if (cellRange.BottomRow < 0)
            {
                return new DataTable();
            }

            return flexGrid.CopyDataDisplayToDataTable(cellRange);
        }

        /// <summary>
        /// 
        /// </summary>
        public static DataTable CopyDataDisplayToDataTable(this C1FlexGrid flexGrid)
        {
            var cellRange = new CellRange();

            // Mirrors the text version, with one difference: Row modes start at column 0 here, so
            // fixed columns become table columns.
            switch (flexGrid.SelectionMode)
            {
                case SelectionModeEnum.Default:
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.CellRange:
                    cellRange = flexGrid.Selection;
                    break;

                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    cellRange.c1 = flexGrid.Selection.c1;
                    cellRange.c2 = flexGrid.Selection.c2;
                    cellRange.r1 = 0;
                    cellRange.r2 = flexGrid.Rows.Count - 1;
                    break;

                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                    cellRange.r1 = flexGrid.Selection.r1;
                    cellRange.r2 = flexGrid.Selection.r2;
                    cellRange.c1 = 0;
                    cellRange.c2 = flexGrid.Cols.Count - 1;
                    break;

                case SelectionModeEnum.ListBox:
                    cellRange.c1 = flexGrid.Cols.Fixed;
                    cellRange.c2 = flexGrid.Cols.Count - 1;
                    break;
            }

            if (flexGrid.SelectionMode == SelectionModeEnum.ListBox)
            {
                // In ListBox mode, the (startCol, endCol) overload collects the rows from the
                // Selected flags.
                return flexGrid.CopyDataDisplayToDataTable(cellRange.c1, cellRange.c2);
            }

            if (cellRange.BottomRow < 0)
            {
                return new DataTable();
            }

            return flexGrid.CopyDataDisplayToDataTable(cellRange);
        }

        /// <summary>
        /// v tomto pripade z C1FlexGridu (zaslane sloupce) se pouziji vsechny viditelne vybrane radky.
        /// </summary>
        public static DataTable CopyDataDisplayToDataTable(this C1FlexGrid flexGrid, int startCol, int endCol)
        {
            // Passing startRow 0 and endRow -1 makes the core method skip its row loop and return
            // only the columns. The visible selected rows are then added below.
            DataTable dt = flexGrid.CopyDataDisplayToDataTable(0, -1, startCol, endCol);

            foreach (Row selectedRow in flexGrid.Rows.Selected)
            {
                if (!(selectedRow.Visible))
                {
                    continue;
                }

                object[] newRow = new object[endCol - startCol + 1];
                for (int col = startCol; col <= endCol; col++)
                {
                    // The Row indexer supplies raw cell values, not the displayed text used by the
                    // string copies.
                    newRow[col - startCol] = selectedRow[col];
                }
                dt.Rows.Add(newRow);
            }

            return dt;
        }

        /// <summary>
        /// 
        /// </summary>
        public static DataTable CopyDataDisplayToDataTable(this C1FlexGrid flexGrid, int startRow, int endRow, int startCol, int endCol)
        {
            var data = new DataTable();

            for (int col = startCol; col <= endCol; col++)
            {
                string caption;

                // With a header row, column Captions become the DataTable column names; otherwise
                // names like "Col3" use the grid index. Two equal captions make Columns.Add throw
                // a DuplicateNameException.
                if (flexGrid.Rows.Fixed > 0)
                {
                    caption = flexGrid.Cols[col].Caption;
                }
                else
                {
                    caption = string.Format("Col{0}", col);
                }

                data.Columns.Add(caption);
            }

            // Hidden rows are skipped, but hidden columns are included, unlike the string copy's
            // default.
            for (int row = startRow; row <= endRow; row++)
            {
                if (!(flexGrid.Rows[row].Visible))
                {
                    continue;
                }

                object[] newRow = new object[endCol - startCol + 1];
                for (int col = startCol; col <= endCol; col++)
                {
                    // Each value's position in the array is its offset from startCol, matching the
                    // column added in the loop above.
                    newRow[col - startCol] = flexGrid.Rows[row][col];
                }
                data.Rows.Add(newRow);
            }

            return data;
        }

        /// <summary>
        /// 
        /// </summary>
        public static string StoreColumnState(this C1FlexGrid flexGrid)
        {
            // napr. S_COLUMN_HEADERS[SituationGridView] = Description=305;Id=80;....   (nazev_sloupce1 + sirka + delimiter + nazev_sloupce2 + sirka + delimiter + ....)
            var columnState = new List<string>(flexGrid.Cols.Count);
            
            // Every column is written in its current order, fixed ones included. A column with a
            // null Name writes "=80", which Restore ignores because its split leaves only one
            // part.
            for (int index = 0; index < flexGrid.Cols.Count; index++)
            {
                var column = flexGrid.Cols[index];
                columnState.Add(string.Format("{0}={1}", column.Name, column.Width));
            }

            return string.Join(";", columnState.ToArray());
        }
        
        /// <summary>
        /// 
        /// </summary>
        public static void RestoreColumnState(this C1FlexGrid flexGrid, string columnState, RestoreColumnStateModeEnum restoreColumnStateMode = RestoreColumnStateModeEnum.WidthAndPosition)
        {
            // Each entry is split on '='. Entries that do not have exactly two non-empty parts are
            // dropped by the Where filter.
            string[] columns = columnState.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // Positions start at 1, so restored columns are laid out from index 1 onward and index
            // 0 is never a target.
            int currentPosition = 1;
            try
            {
                foreach (var column in columns.Select(it => it.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)).Where(it => (it.Length == 2)))
                {
                    string columnName = column[0];
                    int width;

                    // Entries for unknown names, non-resizable columns or non-numeric widths are
                    // skipped for both width and position.
                    if (flexGrid.Cols.Contains(columnName) && flexGrid.Cols[columnName].AllowResizing && int.TryParse(column[1], out width))
                    {
                        var col = flexGrid.Cols[columnName];
                        // The mode is tested as bit flags: WidthAndPosition (3) contains both
                        // Width (1) and Position (2).
                        if ((restoreColumnStateMode & RestoreColumnStateModeEnum.Width) == RestoreColumnStateModeEnum.Width)
                        {
                            col.Width = width;
                        }
                        if ((restoreColumnStateMode & RestoreColumnStateModeEnum.Position) == RestoreColumnStateModeEnum.Position)
                        {
                            // currentPosition advances only for applied entries, so skipped
                            // entries leave no gaps. Columns not named in the string end up after
                            // the restored ones.
                            col.Move(currentPosition);
                            currentPosition++;
                        }
                    }
                }
            }
            catch (Exception) // ulozeno se starsim programem s jinymi soupci ..else nebude neukoncena operace definition
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static string StoreColumnWidth(this C1FlexGrid flexGrid)
        {
            // napr. S_COLUMN_HEADERS[UserColumnsGridView] = Description=305;Id=80;....   (nazev_sloupce1 + sirka + delimiter + nazev_sloupce2 + sirka + delimiter + ....)
            return string.Join(";", flexGrid.Cols.Cast<Column>().Select(column => string.Format("{0}={1}", column.Name, column.Width)).ToArray());
        }
        
        /// <summary>
        /// 
        /// </summary>
        public static void RestoreColumnWidth(this C1FlexGrid flexGrid, string columnWidth)
        {
            // Any exception ends the restore silently, keeping widths already set.
            try
            {
                // Uses the same "name=width;..." format and the same filters as
                // RestoreColumnState, but never moves columns.
                foreach (var column in columnWidth.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(it => it.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)).Where(it => (it.Length == 2)))
                {
                    string columnName = column[0];
                    int width;
                    // Unknown names, non-resizable columns and non-numeric widths are skipped.
                    if (flexGrid.Cols.Contains(columnName) && flexGrid.Cols[columnName].AllowResizing && int.TryParse(column[1], out width))
                    {
                        flexGrid.Cols[columnName].Width = width;
                    }
                }
            }
            catch (Exception) // ulozeno se starsim programem s jinymi soupci ..else nebude neukoncena operace definition
            {

            }
        }

        /// <summary>
        ///
        /// </summary>
        public static string StoreColumnOrder(this C1FlexGrid flexGrid)
        {
            // napr. S_COLUMN_ORDERS[UserColumnsGridView] = Description;Id;....   
            string columnOrder = string.Empty;
            // Each name is prefixed with ';', and the leading one is removed below. An empty grid
            // gives an empty string.
            foreach (Column column in flexGrid.Cols)
            {
                columnOrder += ";" + column.Name;
            }

            if (columnOrder.Length > 0)
            {
                columnOrder = columnOrder.Substring(1);
            }

            return columnOrder;
        }
        /// <summary>
        ///
        /// </summary>
        public static void RestoreColumnOrder(this C1FlexGrid flexGrid, string columnOrder)
        {
            // Any exception ends the restore silently, keeping moves already made.
            try
            {

                // Saved names no longer present in the grid are dropped before placement.
                var order = columnOrder.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Where(it => flexGrid.Cols.Contains(it)).ToList();

                // je treba projit vsechny nazvy column, nektere mohou z konfigurace chybet
                int index = 0;
                // index walks the grid's columns left to right. Each saved name is moved into the
                // next position currently held by any saved column. Trace with grid A,X,B,C and
                // saved "C;A;B": C moves to 0 (C,A,X,B), A stays at 1, X at 2 is passed, and B
                // moves to 3. The result is C,A,X,B.
                foreach (string columnName in order)
                {
                    bool ok = false;
                    // If index runs past the last column, the remaining saved names are not
                    // placed.
                    while (!ok && index < flexGrid.Cols.Count)
                    {
                        string actualColumnName = flexGrid.Cols[index].Name;
                        if (order.Contains(actualColumnName))
                        {
                            flexGrid.Cols[columnName].Move(index);
                            ok = true;
                        }
                        index++;
                    }
                }
            }
            catch // ulozeno se starsim programem s jinymi soupci ..else nebude neukoncena operace definition
            {

            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start)
        {
            // Defaults to substring matching.
            return flexGrid.SearchEngine(text, start, false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start, bool exact)
        {
            // Searches all scrollable columns. With start=false, it begins one column after the
            // cursor so that repeated calls find the next match.
            var startCol = flexGrid.Cols.Fixed;
            var endCol = flexGrid.Cols.Count - 1;
            var beginCol = start ? flexGrid.Cols.Fixed : flexGrid.Col + 1;

            return flexGrid.SearchEngine(text, start, beginCol, startCol, endCol, exact);
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start, Column column)
        {
            return flexGrid.SearchEngine(text, start, column, false);
        }

        /// <summary>
        /// search in row - return true if match
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start, Column column, bool exact)
        {
            if (column == null)
            {
                // A null column falls back to whole-row search.
                return flexGrid.SearchEngine(text, start, exact);
            }

            if (start)
            {
                // Single-column search: startCol and endCol are both the column.
                return flexGrid.SearchEngine(text, true, column.Index, column.Index, column.Index, exact);
            }
            else
            {
                // beginCol = Index+1 exceeds endCol, so the current row is skipped and the search
                // resumes in the next row.
                return flexGrid.SearchEngine(text, false, column.Index + 1, column.Index, column.Index, exact);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start, int beginCol, int startCol, int endCol)
        {
            return flexGrid.SearchEngine(text, start, beginCol, startCol, endCol, false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static bool SearchEngine(this C1FlexGrid flexGrid, string text, bool start, int beginCol, int startCol, int endCol, bool exact)
        {
            // The core search walks the rows in order and, within each row, the columns from
            // beginCol to endCol.
            bool found = false;
            // Both the search text and each cell's text are upper-cased, which makes matching
            // case-insensitive.
            string currText = text.ToUpper();
            // Fixed rows are never searched. A continued search starts on the current row, not the
            // next one, so the rest of that row is scanned first.
            int startRow = (start || (flexGrid.Row < flexGrid.Rows.Fixed)) ? flexGrid.Rows.Fixed : flexGrid.Row;
            int row;

            //----
            flexGrid.Cursor = Cursors.WaitCursor;
            //----

            for (row = startRow; row < flexGrid.Rows.Count; row++)
            {
                // POZOR. Zpomaluje
                Debug.Assert(flexGrid.Rows[row] != null);

                // Example with start=false, Row=5 and Col=2 in a whole-row search: row 5 is
                // scanned from column 3, then rows 6 onward from the first scrollable column.
                for (int col = beginCol; col <= endCol; col++)
                {
                    // 2014-06-25: doplnena kontrola viditelnosti. Moc ale nepomaha. Zkouseno na TaxOutput.
                    if (!(flexGrid.Cols[col].Visible))
                    {
                        continue;
                    }

                    // Matching uses the displayed text, the same text the copy methods use.
                    string cellText = flexGrid.GetDataDisplay(row, col).ToUpper();

                    if (exact)
                    {
                        // Exact mode trims only the cell text, so a search text with spaces at
                        // either end never matches exactly.
                        found = cellText.Trim() == currText; 
                    }
                    else
                    {
                        found = (cellText.IndexOf(currText) >= 0);
                    }

                    if (found)
                    {
                        // A match moves the cursor onto the cell, restores the cursor shape and
                        // returns true at once.
                        flexGrid.Row = row;
                        flexGrid.Col = col;
                        //----
                        flexGrid.Cursor = Cursors.Default;
                        //----
                        return found;
                    }
                }

                // Only the first scanned row starts at beginCol; every later row starts at
                // startCol.
                beginCol = startCol;
            }

            if (start)
            {
                // A search from the top that finds nothing shows a warning and returns false.
                MessageBox.Show("Výskyt textu nenalezen.", "Najít", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // A continued search that finds nothing asks with Yes/No whether to search again
                // from the top.
                if (MessageBox.Show("Další výskyt textu nenalezen.\nPokračovat v hledání od začátku ?", "Najít další…", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // The repeat runs with start=true, so it starts from the first data row. If it
                    // also fails it shows the warning, so the search wraps at most once.
                    found = flexGrid.SearchEngine(text, true, beginCol, startCol, endCol, exact);
                }
            }

            //----
            flexGrid.Cursor = Cursors.Default;
            //----

            return found;
        }

        /// <summary>
        /// Vrací aktualni row. Pokud grid je prazdny, pak vraci null.
        /// </summary>
        public static Row GetCurrentRow(this C1FlexGrid flexGrid)
        {
            // null nebo platna aktualni pozice
            return (flexGrid != null && !flexGrid.IsDisposed && flexGrid.Row >= flexGrid.Rows.Fixed) ? flexGrid.Rows[flexGrid.Row] : null;
        }

        /// <summary>
        /// always output order selected rows
        /// </summary>
        public static List<Row> GetSelectedRows(this C1FlexGrid flexGrid, bool takeOnTheFilter)
        {
            // Gathers the selected rows using one of two methods, chosen by selection mode.
            bool useSelectedFlag;

            var resultList = new List<Row>();

            switch (flexGrid.SelectionMode)
            {
                case SelectionModeEnum.Column:
                case SelectionModeEnum.ColumnRange:
                    // Column modes select no rows, so the list is empty.
                    return resultList;

                case SelectionModeEnum.ListBox:
                    useSelectedFlag = true;
                    break;

                case SelectionModeEnum.Default:
                case SelectionModeEnum.Cell:
                case SelectionModeEnum.CellRange:
                case SelectionModeEnum.Row:
                case SelectionModeEnum.RowRange:
                    useSelectedFlag = false;
                    break;

                default:
                    // Modes not listed fall back to the per-row Selected flags.
                    useSelectedFlag = true;
                    break;
            }

            if (useSelectedFlag)
            {
                // Every row is checked, fixed rows included, so the list follows grid order.
                foreach (Row row in flexGrid.Rows)
                {
                    if (row.Selected)
                    {
                        // takeOnTheFilter=true leaves out hidden rows; false keeps them.
                        if (row.Visible || !takeOnTheFilter)
                        {
                            resultList.Add(row);
                        }
                    }
                }
            }
            else
            {
                var cellRange = new CellRange();
                cellRange.r1 = flexGrid.Selection.r1;
                cellRange.r2 = flexGrid.Selection.r2;

                // Rows are taken from r1 up to r2. The loop yields rows only when r1 is not
                // greater than r2.
                if (cellRange.r1 >= 0 && cellRange.r2 >= 0)
                {
                    for (int rowIndex = cellRange.r1; rowIndex <= cellRange.r2; rowIndex++)
                    {
                        var row = flexGrid.Rows[rowIndex];

                        if (row.Visible || !takeOnTheFilter)
                        {
                            resultList.Add(row);
                        }
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// Selected rows in order.
        /// </summary>
        public static List<Row> GetSelectedRows(this C1FlexGrid flexGrid)
        {
            // Hidden rows are kept.
            return flexGrid.GetSelectedRows(false);
        }

        /// <summary>
        /// tradicne pouziti GALMEZA grida, ktery bude zastupovat vsechny gridy. Pokud useAlternateBGColor=true, pak
        /// se bude pouzivat sude radky pro dalsi bg-color.
        /// </summary>
        public static void SetForGALMEZA(this C1FlexGrid flexGrid, bool useAlternateBGColor = false)
        {
            // Any existing rows and columns are discarded, leaving only the single fixed header
            // row, so columns are added with AddColumn after this call.
            flexGrid.Rows.Count = 1;   // bez nej padalo ve verzi 45
            flexGrid.Rows.Fixed = 1;
            flexGrid.Cols.Count = 0;    // bez nej padalo ve verzi 45

            flexGrid.AllowSorting = AllowSortingEnum.SingleColumn;
            flexGrid.AllowDragging = AllowDraggingEnum.None;
            flexGrid.KeyActionEnter = KeyActionEnum.None;
            // The preset selects whole rows, sorts one column at a time, and disables editing,
            // dragging and the Enter key action.
            flexGrid.SelectionMode = SelectionModeEnum.Row;
            flexGrid.ShowButtons = ShowButtonsEnum.Always;
            flexGrid.ExtendLastCol = true;
            flexGrid.AllowEditing = false;
            flexGrid.AutoSearch = AutoSearchEnum.FromTop;

            // 2013-06-12: textove bunky nebudou mit padding a text bude zakoncen tecckou pokud nebude vejit
            flexGrid.Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            flexGrid.Styles.Normal.WordWrap = false;
            // No wrapping and ellipsis trimming keep each cell to a single line.
            flexGrid.Styles.Normal.TextAlign = TextAlignEnum.LeftTop; // ivm. eliminaci paddingu

            // alt bg-color
            if (useAlternateBGColor)
            {
                // The alternate back color is a darker shade of the Normal style's back color.
                flexGrid.Styles.Alternate.BackColor = ControlPaint.Dark(flexGrid.Styles.Normal.BackColor, 90);
            }

            // aktual.radek podbarveny
            flexGrid.Styles.Focus.Border.Width = 2;
            // The cursor cell gets 2-pixel red horizontal borders in addition to the highlight
            // colors below.
            flexGrid.Styles.Focus.Border.Color = Color.Red;
            flexGrid.Styles.Focus.Border.Direction = BorderDirEnum.Horizontal;
            // jen vybrany radek podbarveny, tj. e.g. neni dosel fokus na grid (bez nastaveni sloupce se o jeden posune)
            flexGrid.Styles.Focus.BackColor = SystemColors.Highlight;
            flexGrid.Styles.Focus.ForeColor = SystemColors.HighlightText;
            // default nastaveni pozadi pro prazdny grid
            flexGrid.Styles.EmptyArea.BackColor = SystemColors.Window;

            // search style
            flexGrid.Styles.Search.BackColor = Color.DarkViolet;
            // Cells found by the grid's built-in AutoSearch use this style.
            flexGrid.Styles.Search.ForeColor = Color.White;
        }

        /// <summary>
        /// tradicne pouziti GALMEZA grida, ktery bude zastupovat vsechny gridy
        /// </summary>
        public static void SetForGALMEZA(this C1FlexGrid flexGrid)
        {
            // When called with only the grid, C# picks this overload over the one with the
            // optional argument; both give a plain background.
            SetForGALMEZA(flexGrid, false);
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column AddColumn(this C1FlexGrid flexGrid, string name, string caption, int width, C1.Win.C1FlexGrid.TextAlignEnum textAlign, C1.Win.C1FlexGrid.ImageAlignEnum imageAlign, Type dataType)
        {
            // The column is appended after the existing ones.
            Column column = flexGrid.Cols.Add();
            column.Name = name;
            column.Caption = caption;
            column.Width = width;
            column.DataType = dataType;
            column.TextAlign = textAlign;
            // The same alignments apply to the column's fixed (header) cells and to its scrollable
            // cells.
            column.TextAlignFixed = textAlign;
            column.ImageAlign = imageAlign;
            column.ImageAlignFixed = imageAlign;
            
            return column;
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column AddColumn(this C1FlexGrid flexGrid, string name, string caption, int width, C1.Win.C1FlexGrid.TextAlignEnum textAlign, C1.Win.C1FlexGrid.ImageAlignEnum imageAlign)
        {
            // The default data type is object.
            return C1FlxGridExtender.AddColumn(flexGrid, name, caption, width, textAlign, imageAlign, typeof(object));
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column AddColumn(this C1FlexGrid flexGrid, string name, string caption, int width, C1.Win.C1FlexGrid.TextAlignEnum textAlign)
        {
            // The default image alignment is CenterCenter.
            return C1FlxGridExtender.AddColumn(flexGrid, name, caption, width, textAlign, C1.Win.C1FlexGrid.ImageAlignEnum.CenterCenter);
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column AddColumn(this C1FlexGrid flexGrid, string name, string caption, int width)
        {
            // The default text alignment is GeneralCenter.
            return C1FlxGridExtender.AddColumn(flexGrid, name, caption, width, C1.Win.C1FlexGrid.TextAlignEnum.GeneralCenter);
        }

        /// <summary>
        /// 
        /// </summary>
        public static Column AddColumn(this C1FlexGrid flexGrid, string name, string caption)
        {
            // Passes -1 as the width.
            return C1FlxGridExtender.AddColumn(flexGrid, name, caption, -1);
        }

        /// <summary>
        /// 
        /// </summary>
        public static void ZoomingSupportOn(this C1FlexGrid flexGrid)
        {
            // Attaches one static handler. Calling this twice attaches it twice, so each key press
            // would zoom twice.
            flexGrid.KeyDown += flexGrid_KeyDown;
        }
        /// <summary>
        /// 
        /// </summary>
        public static void ZoomingSupportOff(this C1FlexGrid flexGrid)
        {
            // Detaches the same static handler that ZoomingSupportOn attached.
            flexGrid.KeyDown -= flexGrid_KeyDown;
        }

        /// <summary>
        /// 
        /// </summary>
        public static void Zoom(this C1FlexGrid flexGrid, float size)
        {
            // Sizes of zero or less are ignored; for example, ZoomOut at size 1 asks for 0 and
            // nothing changes.
            if (size > 0)
            {
                flexGrid.Cursor = Cursors.WaitCursor;
                // Drawing is suspended while every style's font is replaced, then resumed.
                flexGrid.Redraw = false;

                foreach (var style in flexGrid.Styles)
                {
                    ResizeStyle(style as CellStyle, size);
                }

                // Row height follows the font size, rounded by Convert.ToInt32 to the nearest even
                // number on ties. For example, size 10 gives 21.625, which becomes 22, and size 9
                // gives 20.125, which becomes 20.
                flexGrid.Rows.DefaultSize = Convert.ToInt32(size * 1.5 + 6.625);

                flexGrid.Redraw = true;
                flexGrid.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public static void ZoomIn(this C1FlexGrid flexGrid)
        {
            // One step larger than the Normal style's current font size.
            flexGrid.Zoom(flexGrid.Styles.Normal.Font.Size + 1);
        }
        /// <summary>
        /// 
        /// </summary>
        public static void ZoomOut(this C1FlexGrid flexGrid)
        {
            // One step smaller than the Normal style's current font size.
            flexGrid.Zoom(flexGrid.Styles.Normal.Font.Size - 1);
        }
        /// <summary>
        /// 
        /// </summary>
        public static void ZoomDefault(this C1FlexGrid flexGrid)
        {
            // Returns to the grid control's own Font size.
            flexGrid.Zoom(flexGrid.Font.Size);
        }

        /// <summary>
        /// 
        /// </summary>
        public static int RemoveSelectedRows(this C1FlexGrid flexGrid)
        {
            // Drawing is suspended during the removals.
            flexGrid.Redraw = false;
            // Hidden selected rows are removed too. In Column modes the list is empty and 0 is
            // returned.
            var selectedRows = flexGrid.GetSelectedRows();
            int result = selectedRows.Count;

            foreach (var row in selectedRows)
            {
                // Rows are removed by object rather than by index, so earlier removals do not
                // shift the remaining targets.
                flexGrid.Rows.Remove(row);
            }

            flexGrid.Redraw = true;

            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        public static List<Row> GetRows(this C1FlexGrid flexGrid, string columnName, object value)
        {
            var result = new List<Row>();
            foreach (Row row in flexGrid.Rows)
            {
                // Fixed rows are excluded. value.Equals is called on value, so value must not be
                // null. Types must match: an Int32 5 does not equal an Int64 cell value of 5.
                if (row.Index >= flexGrid.Rows.Fixed && value.Equals(row[columnName]))
                {
                    result.Add(row);
                }
            }

            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        public static List<object> GetValues(this C1FlexGrid flexGrid, string columnName, object value, string returnColumn)
        {
            var result = new List<object>();
            // Returns the returnColumn value from each matching row, in row order.
            foreach (var row in flexGrid.GetRows(columnName, value))
            {
                result.Add(row[returnColumn]);
            }

            return result;
        }

        /// <summary>
        /// vraci seznam viditelnych datovych radku
        /// </summary>
        public static List<Row> GetVisibleDataRowList(this C1FlexGrid flexGrid)
        {
            List<Row> list = new List<Row>();
            foreach (Row row in flexGrid.Rows)
            {
                // Fixed rows and hidden rows are excluded.
                if (row.Index >= flexGrid.Rows.Fixed && row.Visible)
                {
                    list.Add(row);
                }
            }
            return list;
        }

        /// <summary>
        /// 
        /// </summary>
        public static string GetStatusMessage(this C1FlexGrid flexGrid)
        {
            int from;
            int to;
            string message;

            // Grid indexes become 1-based data row numbers. For example, with Fixed=1, a selection
            // from rows 3 to 6, Row=3 and Count=11, the numbers are from=3, to=6, countSelected=4
            // and count=10, giving "[3-6] 4/10".
            from = flexGrid.Selection.r1 - flexGrid.Rows.Fixed + 1;
            to = flexGrid.Selection.r2 - flexGrid.Rows.Fixed + 1;
            int row = flexGrid.Row - flexGrid.Rows.Fixed + 1;
            int countSelected = to - from + 1;
            int count = flexGrid.Rows.Count - flexGrid.Rows.Fixed;

            // With no current data row, only the total is shown, for example "0/10".
            if (row <= 0)
            {
                from = 0; to = 0; row = 0; countSelected = 0;
                message = string.Format("{0}/{1}", row, count);
            }
            else if (from == to)
            {
                // A single selected row shows as "[4] 10".
                message = string.Format("[{0}] {1}", row, count);
            }
            else
            {
                message = string.Format("[{0}-{1}] {2}/{3}", from, to, countSelected, count);
            }

            return message;
        }
        #endregion

        #region Private metods
        /// <summary>
        /// 
        /// </summary>
        private static void flexGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Add, Subtract and Multiply are numeric-keypad keys, so zoom reacts to Ctrl with
            // keypad +, - and *.
            if (e.Control && e.KeyCode == Keys.Add) // +
            {
                (sender as C1FlexGrid).ZoomIn();
            }
            else if (e.Control && e.KeyCode == Keys.Subtract) // -
            {
                (sender as C1FlexGrid).ZoomOut();
            }
            else if (e.Control && e.KeyCode == Keys.Multiply) // *
            {
                (sender as C1FlexGrid).ZoomDefault();
            }
        }

        /// <summary>
        /// http://www.c1supportonline.com/InformationCenter/ArticleView.aspx?articleId=4194
        /// </summary>
        private static void ResizeStyle(CellStyle style, float size)
        {
            // Styles without a font are skipped.
            var originalFont = style.Font;
            if (originalFont == null)
            {
                return;
            }
            // The replacement font keeps the family, style, unit, character set and vertical flag;
            // only the size changes.
            style.Font = new Font(originalFont.FontFamily, size, originalFont.Style, originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
        }
        #endregion

        /// <summary>
        /// 
        /// </summary>
        public enum RestoreColumnStateModeEnum
        {
            /// <summary>
            /// 
            /// </summary>
            None = 0,
            /// <summary>
            /// 
            /// </summary>
            Width = 1,
            /// <summary>
            /// 
            /// </summary>
            Position = 2,
            /// <summary>
            /// 
            /// </summary>
            WidthAndPosition = 3
        }
    }
}
