using System;

using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;
using System.Globalization;

namespace GALMEZA.Library
{
	/// <summary>
	/// Rozšířující funkce pro třídu <see cref="System.Data.DataTable"/>.
	/// </summary>
	public static class MyDataTable
	{
		#region save

		/// <summary>
		/// Uloží data do proudu jako tabulku CSV formátu.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="streamWriter">cílový proud</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		/// <param name="columnDelimiter">oddělovač sloupců</param>
		/// <param name="encoding">použité kódování souboru</param>
		/// <param name="cultureInfo">formát dat a čísel</param>
		public static void SaveAsCSV(DataTable dataTable, StreamWriter streamWriter, bool isExportHeader, string columnDelimiter, Encoding encoding, CultureInfo cultureInfo)
		{
			DataColumn lastColumn = dataTable.Columns[dataTable.Columns.Count - 1];

			// Header
			if (isExportHeader)
			{
				foreach (DataColumn column in dataTable.Columns)
				{
					streamWriter.Write(CsvField(column.ColumnName, columnDelimiter));
					if (column != lastColumn)
						streamWriter.Write(columnDelimiter);
				}

				streamWriter.Write(streamWriter.NewLine);
			}

			// Items
			foreach (DataRow row in dataTable.Rows)
			{
				foreach (DataColumn column in dataTable.Columns)
				{
					if (column.DataType == typeof(float) || column.DataType == typeof(double) || column.DataType == typeof(decimal))
						streamWriter.Write(CsvField(Convert.ToString(row[column], cultureInfo), columnDelimiter));
					else
						streamWriter.Write(CsvField(Convert.ToString(row[column]), columnDelimiter));

					if (column != lastColumn)
						streamWriter.Write(columnDelimiter);
				}

				streamWriter.Write(streamWriter.NewLine);
			}
		}

		/// <summary>
		/// Hodnotu s oddělovačem, uvozovkou nebo koncem řádku uzavře do uvozovek (uvozovky zdvojí).
		/// </summary>
		private static string CsvField(string value, string columnDelimiter)
		{
			if (value.Contains(columnDelimiter) || value.IndexOfAny(new char[] { '"', '\r', '\n' }) >= 0)
				return "\"" + value.Replace("\"", "\"\"") + "\"";
			return value;
		}

		/// <summary>
		/// Uloží data do proudu jako tabulku CSV formátu použitím proudu formátu souboru.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="streamWriter">cílový proud</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		/// <param name="columnDelimiter">oddělovač sloupců</param>
		/// <param name="encoding">použité kódování souboru</param>
		public static void SaveAsCSV(DataTable dataTable, StreamWriter streamWriter, bool isExportHeader, string columnDelimiter, Encoding encoding)
		{
			SaveAsCSV(dataTable, streamWriter, isExportHeader, columnDelimiter, encoding, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Uloží data do souboru CSV formátu.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="fileName">cesta k souboru</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		/// <param name="columnDelimiter">oddělovač sloupců</param>
		/// <param name="encoding">použité kódování souboru</param>
		/// <param name="cultureInfo">formát dat a čísel</param>
		public static void SaveAsCSV(DataTable dataTable, string fileName, bool isExportHeader, string columnDelimiter, Encoding encoding, CultureInfo cultureInfo)
		{
			StreamWriter SW = new StreamWriter(fileName, false, encoding);

			try
			{
				SaveAsCSV(dataTable, SW, isExportHeader, columnDelimiter, encoding, cultureInfo);
				SW.Flush();
			}
			catch { throw; }
			finally
			{
				SW.Close();
			}
		}

		/// <summary>
		/// Uloží data do souboru CSV formátu.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="fileName">cesta k souboru</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		/// <param name="columnDelimiter">oddělovač sloupců</param>
		/// <param name="encoding">použité kódování souboru</param>
		public static void SaveAsCSV(DataTable dataTable, string fileName, bool isExportHeader, string columnDelimiter, Encoding encoding)
		{
			SaveAsCSV(dataTable, fileName, isExportHeader, columnDelimiter, encoding, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Uloží data do souboru CSV formátu kódovaného v unicode.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="fileName">cesta k souboru</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		/// <param name="columnDelimiter">oddělovač sloupců</param>
		public static void SaveAsCSV(DataTable dataTable, string fileName, bool isExportHeader, string columnDelimiter)
		{
			SaveAsCSV(dataTable, fileName, isExportHeader, columnDelimiter, Encoding.Unicode);
		}
		/// <summary>
		/// Uloží data do souboru CSV formátu kódovaného v unicode s středníkem v jako oddělovací znak sloupců.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="fileName">cesta k souboru</param>
		/// <param name="isExportHeader">zda se má exportovat hlavička s názvy sloupců</param>
		public static void SaveAsCSV(DataTable dataTable, string fileName, bool isExportHeader)
		{
			SaveAsCSV(dataTable, fileName, isExportHeader, ";", Encoding.Unicode);
		}
		/// <summary>
		/// Uloží data do souboru CSV formátu kódovaného v unicode s středníkem v jako oddělovací znak sloupců s hlavičkou.
		/// </summary>
		/// <param name="dataTable">tabulka dat</param>
		/// <param name="fileName">cesta k souboru</param>
		public static void SaveAsCSV(DataTable dataTable, string fileName)
		{
			SaveAsCSV(dataTable, fileName, true, ";", Encoding.Unicode);
		}

		#endregion save

		/// <summary>
		/// Nastaví hlavičky (ColumnNames) tabulkám podle hlaviček dat (ColumnCaptions).
		/// </summary>
		/// <param name="dataTable">Zdrojová tabuklky obsahující hlavičky sloupců.</param>
		public static void SetColumnNameAsColumnCaption(DataTable dataTable)
		{
			foreach (DataColumn column in dataTable.Columns)
				column.ColumnName = column.Caption;
		}
		/// <summary>
		/// Nastaví záhlaví (ColumnCaptions) tabulkám podle názvů sloupců (ColumnNames).
		/// </summary>
		/// <param name="dataTable">Zdrojová tabuklky obsahující hlavičky sloupců.</param>
		public static void SetColumnCaptionAsColumnName(DataTable dataTable)
		{
			foreach (DataColumn column in dataTable.Columns)
				column.Caption = column.ColumnName;
		}

		/// <summary>
		/// Prohodí názvy sloupců (ColumnNames) za záhlaví (ColumnCaptions).
		/// </summary>
		/// <param name="dataTable">Tabulka se sloupci k prohození.</param>
		public static void SwapColumnNameAsColumnCaption(DataTable dataTable)
		{
			foreach (DataColumn column in dataTable.Columns)
			{
				string tmp = column.Caption;
				column.Caption = column.ColumnName;
				column.ColumnName = tmp;
			}
		}

		/// <summary>
		/// Normalizace délky názvů sloupců pro export dat; tabulku nemění a vrací vždy false.
		/// </summary>
		/// <param name="dataTable">Data s názvy sloupců k normalizaci.</param> 
		/// <param name="columnNameLength">Maximální délka názvu.</param>
		public static bool ColumnsNormalize(DataTable dataTable, int columnNameLength)
		{
			return false;
		}

		/// <summary>
		/// Nastaví nové pořadí sloupců v <see cref="DataColumnCollection"/>.
		/// <para>Pokud součástí <see cref="DataColumnCollection"/> jsou sloupce, jejichż název není obsažen v poli <paramref name="columnOrder"/>, přemístí tyto sloupce na konec v pořadí ve kterém zůstaly v <see cref="DataColumnCollection"/>.</para>
		/// </summary>
		/// <param name="columnCollection">Kolekce sloupců k uspořádání.</param>
		/// <param name="columnOrder">Pole názvů sloupců udávající pořadí sloupců.</param>
		public static void ColumnReorder(DataColumnCollection columnCollection, string[] columnOrder)
		{
			int pos = 0;
			foreach (string columnName in columnOrder)
			{
				DataColumn column = columnCollection[columnName];
				if (column != null)
					column.SetOrdinal(pos++);
			}
		}

		/// <summary>
		/// Odstraní řádky obsažené v kolekci řádků <paramref name="rows"/> z tabulky <paramref name="dataTable"/>.
		/// <para>Odstraňují se pouze řádky, které jsou v tabulce obsaženy.</para>
		/// </summary>
		/// <returns>Počet odstraněných řádků.</returns>
		public static int RemoveRows(DataTable dataTable, List<DataRow> rows)
		{
			int count = 0;
			foreach (DataRow row in rows)
			{
				if (dataTable.Rows.IndexOf(row) >= 0)
				{
					dataTable.Rows.Remove(row);
					count++;
				}
			}

			return count;
		}

		/// <summary>
		/// Vrací tabulku s informacemi o struktuře tabulky <paramref name="dataTable"/>.
		/// </summary>
		public static DataTable GetTableStructure(DataTable dataTable)
		{
			DataTable tableStructure = new DataTable(string.Format("StructureOf{0}", dataTable.TableName));
			tableStructure.Columns.Add("ColumnName", typeof(String));
			tableStructure.Columns.Add("DataType", typeof(Type));
			tableStructure.Columns.Add("MaxLength", typeof(Int32));
			tableStructure.Columns.Add("DefaultValue", typeof(Object));
			tableStructure.Columns.Add("Unique", typeof(Boolean));
			tableStructure.Columns.Add("AllowDBNull", typeof(Boolean));

			foreach (DataColumn column in dataTable.Columns)
				tableStructure.Rows.Add(new object[] { column.ColumnName, column.DataType, column.MaxLength, column.DefaultValue, column.Unique, column.AllowDBNull });

			return tableStructure;
		}
	}
}
