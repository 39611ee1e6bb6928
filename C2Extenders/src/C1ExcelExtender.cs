using System;
using System.Data;
using System.Globalization;
using System.Collections.Generic;
using C1.C1Excel;

namespace C2Extenders
{
	public class C1ExcelExtender
	{
		private C1ExcelExtender()
		{
		}
		/// <summary>
		/// Create a <see cref="C1.C1Excel.C1XLBook" /> based on the data
		/// in the given data table.
		/// </summary>
		/// <param name="dataTable">
		/// The <see cref="System.Data.DataTable" /> containing the 
		/// data used to create the C1XLBook.
		/// </param>
		/// <returns>A C1XLBook with the information from 
		/// <paramref name="dataTable" /></returns>
		public static C1.C1Excel.C1XLBook DataTable2ExcelBook(System.Data.DataTable dataTable)
		{
			return DataTable2ExcelBook(dataTable, null, null, true);
		}
		/// <summary>
		/// Create a <see cref="C1.C1Excel.C1XLBook" /> based on the data
		/// in the given data table.
		/// </summary>
		/// <param name="dataTable">
		/// The <see cref="System.Data.DataTable" /> containing the 
		/// data used to create the C1XLBook.
		/// </param>
		/// <param name="exportedColumnList">The list of columns to export.
		/// If null, all columns are exported.
		/// </param>
		/// <param name="sortedColumnList">The list of columns to sort by
		/// when exporting.
		/// </param>
		/// <param name="includeColumnHeader">
		/// True to include a row with the DataColumn captions
		/// </param>
		/// <returns>A C1XLBook with the information from 
		/// <paramref name="dataTable" /></returns>
		public static C1.C1Excel.C1XLBook DataTable2ExcelBook(System.Data.DataTable dataTable, List<DataColumn> exportedColumnList, List<DataColumn> sortedColumnList, bool includeColumnHeader)
		{
			//sort the data
			DataView dataView = dataTable.DefaultView;
			if (sortedColumnList != null)
			{
				string sortString = string.Empty;
				foreach (System.Data.DataColumn dc in sortedColumnList)
				{
					sortString += "," + dc.ColumnName;
				}
				sortString = sortString.TrimStart(',');
				dataView.Sort = sortString;
			}

			return DataView2ExcelBook(dataView, exportedColumnList, includeColumnHeader);
		}
		/// <summary>
		/// Create a <see cref="C1.C1Excel.C1XLBook" /> based on the data
		/// in the given data view.
		/// </summary>
		/// <param name="dataView">The <see cref="DataView" /> to export.</param>
		/// <param name="exportedColumnList">The list of columns to export.
		/// If null, all columns are exported.
		/// </param>
		/// <param name="includeColumnHeader">
		/// True to include a row with the DataColumn captions
		/// </param>
		/// <returns></returns>
		public static C1.C1Excel.C1XLBook DataView2ExcelBook(System.Data.DataView dataView, List<DataColumn> exportedColumnList,
			bool includeColumnHeader)
		{
			if (exportedColumnList == null)
			{
				exportedColumnList = new List<DataColumn>(dataView.Table.Columns.Count);
				foreach (System.Data.DataColumn dc in dataView.Table.Columns)
				{
					exportedColumnList.Add(dc);
				}
			}
			C1.C1Excel.C1XLBook book = new C1.C1Excel.C1XLBook()
			{
				CompatibilityMode = C1.C1Excel.CompatibilityMode.NoLimits
			};
			C1.C1Excel.XLSheet sheet = book.Sheets[0];
			int rowIndex = 0;
			if (includeColumnHeader)
			{
				int colIndex = 0;
				foreach (System.Data.DataColumn dc in exportedColumnList)
				{
					sheet[rowIndex, colIndex++].Value = dc.Caption;
				}
				rowIndex++;
			}
			XLStyle dateStyle = new C1.C1Excel.XLStyle(book);
			dateStyle.Format = DateTimeFormatInfo.CurrentInfo.ShortDatePattern + " " + DateTimeFormatInfo.CurrentInfo.LongTimePattern;

			for (int i = 0; i < dataView.Count; i++)
			{
				System.Data.DataRow dr = dataView[i].Row;

				int colIndex = 0;
				foreach (System.Data.DataColumn dc in exportedColumnList)
				{
					C1.C1Excel.XLCell xlCell = sheet[rowIndex, colIndex];
					xlCell.Value = dr[dc.ColumnName];
					if (xlCell.Value is DateTime)
					{
						xlCell.Style = dateStyle;
						sheet.Columns[colIndex].Width = 2000;
					}
					colIndex++;
				}
				rowIndex++;
			}

			return book;
		}

		/// <summary>
		/// Given a column index on C1FlexGrid, return a Excel column name
		/// </summary>
		/// <param name="columnIndex">The zero based Index of the column to name</param>
		/// <returns>The excel name of the column, with two or more letters
		/// if there are more than 26 columns</returns>
		public static string GetExcelColumnName(int columnIndex)
		{
			int ascii = Convert.ToInt32('A');
			string colName = string.Empty;
			if (columnIndex >= 26)
			{
				colName = GetExcelColumnName(columnIndex / 26 - 1);
			}
			return colName + Convert.ToChar(ascii + columnIndex % 26);
		}
	}
}
