/*
 * Extension methods read typed values from C1Excel sheet cells and turn a sheet with a header row
 * into a DataTable. GetAsDataTable first finds each requested column by matching header text
 * through GetColumnIndex and records the found position on the column. It then reads every later
 * row through the TryGetValue overload that matches the column's data type. ColumnAddress builds
 * the spreadsheet-style letters used in the missing-column error message.
 */
using C1.C1Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace C2Extenders {
    public static class C1XLBookExtension {

        #region Public API

        /// <summary>
        /// Arguments come as column then row, but GetCell takes the row first. The cell value is
        /// formatted with the current culture and parsed back with the same culture, and a missing
        /// cell or unparsable text returns false.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref double value, NumberStyles numberStyles = NumberStyles.Any) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            return cell != null && double.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out value);
        }
        /// <summary>
        /// Unlike the plain overload, a missing cell counts as success with null. Only unparsable
        /// content returns false, and then value is left unchanged.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref double? value, NumberStyles numberStyles = NumberStyles.Any){
            var cell = sheet.GetCell(rowIndex, colIndex);
            if (cell == null){
                value = null;
                return true;
            }
            double d;
            if (!double.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out d))
            {
                return false;
            }
            value = d;
            return true;
        }

        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref decimal value, NumberStyles numberStyles = NumberStyles.Any) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            return cell != null && decimal.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out value);
        }
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref decimal? value, NumberStyles numberStyles = NumberStyles.Any) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            if (cell == null) {
                value = null;
                return true;
            }
            decimal d;
            if (!decimal.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out d)) {
                return false;
            }
            value = d;
            return true;
        }

        /// <summary>
        /// NumberStyles.Any accepts separators and currency symbols, and it allows a decimal point
        /// only with zero fractional digits, so 1.0 parses while 1.5 returns false.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref int value, NumberStyles numberStyles = NumberStyles.Any) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            return cell != null && int.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out value);
        }
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref int? value, NumberStyles numberStyles = NumberStyles.Any) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            if (cell == null) {
                value = null;
                return true;
            }
            int d;
            if (!int.TryParse(string.Format("{0}", cell.Value), numberStyles, CultureInfo.CurrentCulture, out d)) {
                return false;
            }
            value = d;
            return true;
        }

        /// <summary>
        /// Always returns true: a missing cell yields an empty string, otherwise the result is the
        /// cell's display text rather than its raw value.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref string value) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            value = (cell==null)
                ? string.Empty
                : cell.Text;

            return true;
        }

        /// <summary>
        /// Only a value already stored as DateTime succeeds, so date-like text or numbers return
        /// false. A missing cell makes cell.Value throw, and the catch turns that into false.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref DateTime value) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            try {
                if (cell.Value.GetType() != typeof(DateTime)) { return false; }
                value = (DateTime)cell.Value;
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Same rule as above, except a missing cell gives null and true.
        /// </summary>
        public static bool TryGetValue(this XLSheet sheet, int colIndex, int rowIndex, ref DateTime? value) {
            var cell = sheet.GetCell(rowIndex, colIndex);
            if (cell == null) {
                value = null;
                return true;
            }
            try {
                if (cell.Value.GetType() != typeof(DateTime)) { return false; }
                value = (DateTime)cell.Value;
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Changes the passed DataColumn objects, which each get a SourceIndex extended property
        /// and are added to the returned table. As soon as one header is not found it returns null,
        /// or throws when ignoreInvalidSheet is false.
        /// </summary>
        public static DataTable GetAsDataTable(this XLSheet sheet, List<DataColumn> columnList, bool excludeEmpty = true, bool ignoreInvalidSheet = true, int headerRowIndex = 0, int columnMinIndex = 0, int columnMaxIndex = 100) {
            foreach (DataColumn c in columnList){
                int? columnIndex = sheet.GetColumnIndex(c.ColumnName, headerRowIndex, columnMinIndex, columnMaxIndex);
                if (!columnIndex.HasValue) {
                    if (ignoreInvalidSheet) { return null; }
                    // The message gives the header row 1-based and the searched range as letters,
                    // so the defaults 0 and 100 show A-CW.
                    throw new Exception(string.Format("Sloupec {0} neexistuje. Záložka {1}; Řádek {2}; Prohledávané sloupce {3}-{4}", c.ColumnName, sheet.Name, headerRowIndex + 1, ColumnAddress(columnMinIndex), ColumnAddress(columnMaxIndex)));
                }
                c.ExtendedProperties["SourceIndex"] = columnIndex.Value;
            }

            var result = new DataTable();
            result.Columns.AddRange(columnList.ToArray());
            // Data rows start right after the header row and run to the last row of the sheet.
            for (int i = headerRowIndex + 1; i < sheet.Rows.Count; i++) {
                var resultRow = result.NewRow();
                bool isRowEmpty = true;
                foreach (var c in columnList){
                    int sourceIndex = (int)c.ExtendedProperties["SourceIndex"];
                    // Stays DBNull when parsing fails or when the column type is none of double,
                    // decimal, int, string or DateTime.
                    object value = DBNull.Value;

                    if (c.DataType == typeof(double)) {
                        double vd = 0.0;
                        if (sheet.TryGetValue(sourceIndex, i, ref vd, System.Globalization.NumberStyles.Any)) {
                            value = vd;
                        }
                    } else if (c.DataType == typeof(decimal)) {
                        decimal vd = 0;
                        if (sheet.TryGetValue(sourceIndex, i, ref vd, System.Globalization.NumberStyles.Any)) {
                            value = vd;
                        }
                    } else if (c.DataType == typeof(int)) {
                        int vi = 0;
                        if (sheet.TryGetValue(sourceIndex, i, ref vi, System.Globalization.NumberStyles.Any)) {
                            value = vi;
                        }
                    } else if (c.DataType == typeof(string)) {
                        string vs = string.Empty;
                        if(sheet.TryGetValue(sourceIndex, i, ref vs)) {
                            // An empty string is stored as DBNull, so blank text cells count as
                            // empty.
                            if(!string.IsNullOrEmpty(vs)) {
                                value = vs;
                            }
                        }
                    } else if (c.DataType == typeof(DateTime)) {
                        DateTime vd = new DateTime();
                        if (sheet.TryGetValue(sourceIndex, i, ref vd)) {
                            value = vd;
                        }
                    }
                    // A row is empty only if every column stayed DBNull, and with excludeEmpty
                    // such rows are dropped.
                    if (value!=DBNull.Value) { isRowEmpty = false; }
                    resultRow[c] = value;
                }
                if(!isRowEmpty || !excludeEmpty) {
                    result.Rows.Add(resultRow);
                }
            }
            return result;
        }

        /// <summary>
        /// Scans the header row from columnMinIndex to columnMaxIndex inclusive, clipped to the
        /// sheet's column count. It returns the first cell whose text equals columnName ignoring
        /// case, and gives null for a header row past the last row or when nothing matches.
        /// </summary>
        public static int? GetColumnIndex(this XLSheet sheet, string columnName, int rowIndex=0, int columnMinIndex = 0, int columnMaxIndex = 100){
            if (rowIndex >= sheet.Rows.Count) { return null; }
            for (int columnIndex = columnMinIndex; columnIndex < sheet.Columns.Count && columnIndex <= columnMaxIndex; columnIndex++){
                string value = string.Empty;
                if (!(sheet.TryGetValue(columnIndex, rowIndex, ref value))) { continue; }
                if(columnName.Equals(value, StringComparison.CurrentCultureIgnoreCase)){
                    return columnIndex;
                }                
            }
            return null;
        }

        /// <summary>
        /// Converts a zero-based index to spreadsheet letters, mapping values below 26 straight to
        /// A-Z through character code 65. Larger values recurse on the quotient minus one and on
        /// the remainder, so 27 splits into 1 and 1, which makes ColumnAddress(0) plus
        /// ColumnAddress(1) give AB.
        /// </summary>
        public static string ColumnAddress(int columnIndex) {
            if (columnIndex < 26) {
                return Convert.ToChar(columnIndex + 65).ToString();
            }
            var firstChar = columnIndex / 26;
            var secondChar = columnIndex % 26;

            return ColumnAddress(firstChar - 1) + ColumnAddress(secondChar);
        }
        #endregion
    }
}
