/*
 * Replacement of ComponentOne's C1FlexGrid parts (C1.Win.C1FlexGrid: rows, columns, their collections,
 * cell styles and the enums), written for this project because ComponentOne can't be had. Only the
 * members the project calls.
 */
namespace C1.Win.C1FlexGrid
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;

	public class Row
	{
		private readonly Dictionary<Column, object> _data = new Dictionary<Column, object>();
		private bool _visible = true;
		internal readonly Dictionary<Column, Image> Images = new Dictionary<Column, Image>();
		internal int _index;

		internal Row(C1FlexGrid grid)
		{
			Grid = grid;
		}

		public C1FlexGrid Grid { get; }
		public int Index => _index;
		public object UserData { get; set; }
		public bool Selected { get; set; }
		public CellStyle Style { get; set; }

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; Grid.Invalidate(); }
		}

		public object this[int col]
		{
			get { return Get(Grid.Cols[col]); }
			set { Set(Grid.Cols[col], value); }
		}

		public object this[string col]
		{
			get { return Get(Grid.Cols[col]); }
			set { Set(Grid.Cols[col], value); }
		}

		// the first fixed row holds the column captions
		private object Get(Column column)
		{
			object value;
			return (_index == 0 && Grid.Rows.Fixed > 0) ? column.Caption : (_data.TryGetValue(column, out value) ? value : null);
		}

		private void Set(Column column, object value)
		{
			if (_index == 0 && Grid.Rows.Fixed > 0)
			{
				column.Caption = Convert.ToString(value);
			}
			else
			{
				_data[column] = value;
			}
			Grid.Invalidate();
		}
	}

	public class Column
	{
		private readonly C1FlexGrid _grid;
		private TextAlignEnum? _textAlign;
		private TextAlignEnum? _textAlignFixed;
		private int _width = -1;
		private bool _visible = true;
		internal int _index;

		internal Column(C1FlexGrid grid)
		{
			_grid = grid;
		}

		public int Index => _index;
		public string Name { get; set; }
		public string Caption { get; set; }
		public Type DataType { get; set; }
		public string Format { get; set; }
		/// <summary>
		/// These column settings are only stored: the grid neither resizes nor sorts columns, and
		/// it draws a cell image centred when the cell has no text and at the left otherwise,
		/// whatever ImageAndText and ImageAlign say.
		/// </summary>
		public bool AllowResizing { get; set; } = true;
		public bool AllowSorting { get; set; } = true;
		public bool ImageAndText { get; set; }
		public ImageAlignEnum ImageAlign { get; set; }
		public ImageAlignEnum ImageAlignFixed { get; set; }
		public SortFlags Sort { get; set; }

		/// <summary>-1: the default width.</summary>
		public int Width
		{
			get { return _width; }
			set { _width = value; _grid.Invalidate(); }
		}

		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; _grid.Invalidate(); }
		}

		public TextAlignEnum TextAlign
		{
			get { return _textAlign ?? _grid.Styles.Normal.TextAlign; }
			set { _textAlign = value; }
		}

		public TextAlignEnum TextAlignFixed
		{
			get { return _textAlignFixed ?? TextAlign; }
			set { _textAlignFixed = value; }
		}

		public void Move(int index)
		{
			_grid.Cols.Move(this, index);
		}
	}

	public class RowCollection : IEnumerable<Row>
	{
		private readonly C1FlexGrid _grid;
		private readonly List<Row> _rows = new List<Row>();
		private int _fixed = 1;
		private int _defaultSize = 17;

		internal RowCollection(C1FlexGrid grid)
		{
			_grid = grid;
			_rows.Add(new Row(grid));
		}

		public Row this[int index] => _rows[index];

		public List<Row> Selected => _rows.FindAll(row => row.Selected);

		public int Count
		{
			get { return _rows.Count; }
			set
			{
				int count = _rows.Count;
				while (_rows.Count < value)
				{
					_rows.Add(new Row(_grid) { _index = _rows.Count });
				}
				if (value < count)
				{
					_rows.RemoveRange(value, count - value);
				}
				_grid.RowsChanged(value, Math.Max(0, count - value));
			}
		}

		public int Fixed
		{
			get { return _fixed; }
			set { _fixed = value; _grid.RowsChanged(0, 0); }
		}

		public int DefaultSize
		{
			get { return _defaultSize; }
			set { _defaultSize = value; _grid.Invalidate(); }
		}

		public Row Add()
		{
			var row = new Row(_grid) { _index = _rows.Count };
			_rows.Add(row);
			_grid.RowsChanged(_rows.Count, 0);
			return row;
		}

		public void Remove(Row row)
		{
			int index = row.Index;
			_rows.RemoveAt(index);
			for (int i = index; i < _rows.Count; i++)
			{
				_rows[i]._index = i;
			}
			_grid.RowsChanged(index, 1);
		}

		public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _rows.GetEnumerator();
	}

	public class ColumnCollection : IEnumerable<Column>
	{
		private readonly C1FlexGrid _grid;
		private readonly List<Column> _cols = new List<Column>();
		private int _fixed = 1;

		internal ColumnCollection(C1FlexGrid grid)
		{
			_grid = grid;
			_cols.Add(new Column(grid));
		}

		public Column this[int index] => _cols[index];

		public Column this[string name] => _cols.Find(col => col.Name == name) ?? throw new ArgumentException("Sloupec nenalezen: " + name);

		public bool Contains(string name) => _cols.Exists(col => col.Name == name);

		public int Count
		{
			get { return _cols.Count; }
			set
			{
				while (_cols.Count < value)
				{
					_cols.Add(new Column(_grid) { _index = _cols.Count });
				}
				if (value < _cols.Count)
				{
					_cols.RemoveRange(value, _cols.Count - value);
				}
				_grid.ColsChanged();
			}
		}

		public int Fixed
		{
			get { return _fixed; }
			set { _fixed = value; _grid.ColsChanged(); }
		}

		public Column Add()
		{
			var col = new Column(_grid) { _index = _cols.Count };
			_cols.Add(col);
			_grid.ColsChanged();
			return col;
		}

		internal void Move(Column col, int index)
		{
			_cols.Remove(col);
			_cols.Insert(index, col);
			for (int i = 0; i < _cols.Count; i++)
			{
				_cols[i]._index = i;
			}
			_grid.ColsChanged();
		}

		internal int IndexOfLastVisible() => _cols.FindLastIndex(col => col.Visible);

		public IEnumerator<Column> GetEnumerator() => _cols.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _cols.GetEnumerator();
	}

	/// <summary>What a style leaves unset it takes from the style it is based on (Normal at last).</summary>
	public class CellStyle
	{
		private readonly C1FlexGrid _grid;
		private readonly CellStyle _basedOn;
		private Color _backColor;
		private Color _foreColor;
		private Font _font;
		private TextAlignEnum? _textAlign;
		private StringTrimming? _trimming;
		private bool? _wordWrap;

		internal CellStyle(C1FlexGrid grid, CellStyle basedOn)
		{
			_grid = grid;
			_basedOn = basedOn;
		}

		/// <summary>
		/// Border is only stored; every cell is drawn with the same one-pixel dark lines on its
		/// right and bottom, while C1FlexGrid draws the style's border.
		/// </summary>
		public CellBorder Border { get; } = new CellBorder();

		public Color BackColor
		{
			get { return _backColor.IsEmpty ? (_basedOn?.BackColor ?? SystemColors.Window) : _backColor; }
			set { _backColor = value; }
		}

		public Color ForeColor
		{
			get { return _foreColor.IsEmpty ? (_basedOn?.ForeColor ?? SystemColors.WindowText) : _foreColor; }
			set { _foreColor = value; }
		}

		public Font Font
		{
			get { return _font ?? _basedOn?.Font ?? _grid.Font; }
			set { _font = value; }
		}

		public TextAlignEnum TextAlign
		{
			get { return _textAlign ?? _basedOn?.TextAlign ?? TextAlignEnum.GeneralCenter; }
			set { _textAlign = value; }
		}

		public StringTrimming Trimming
		{
			get { return _trimming ?? _basedOn?.Trimming ?? StringTrimming.None; }
			set { _trimming = value; }
		}

		public bool WordWrap
		{
			get { return _wordWrap ?? _basedOn?.WordWrap ?? false; }
			set { _wordWrap = value; }
		}
	}

	public class CellBorder
	{
		public int Width { get; set; }
		public Color Color { get; set; }
		public BorderDirEnum Direction { get; set; }
	}

	public class CellStyleCollection : IEnumerable<CellStyle>
	{
		private readonly Dictionary<string, CellStyle> _styles = new Dictionary<string, CellStyle>();
		private readonly C1FlexGrid _grid;

		internal CellStyleCollection(C1FlexGrid grid)
		{
			_grid = grid;
			Normal = _styles["Normal"] = new CellStyle(grid, null);
			Alternate = _styles["Alternate"] = new CellStyle(grid, Normal);
			Focus = _styles["Focus"] = new CellStyle(grid, Normal) { BackColor = SystemColors.Highlight, ForeColor = SystemColors.HighlightText };
			EmptyArea = _styles["EmptyArea"] = new CellStyle(grid, Normal) { BackColor = SystemColors.AppWorkspace };
			Search = _styles["Search"] = new CellStyle(grid, Normal);
		}

		public CellStyle Normal { get; }
		public CellStyle Alternate { get; }
		public CellStyle Focus { get; }
		public CellStyle EmptyArea { get; }
		public CellStyle Search { get; }

		public CellStyle Add(string name, CellStyle basedOn)
		{
			return _styles[name] = new CellStyle(_grid, basedOn);
		}

		public IEnumerator<CellStyle> GetEnumerator() => _styles.Values.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => _styles.Values.GetEnumerator();
	}

	/// <summary>
	/// These enums hold only the members the project names, while C1FlexGrid's enums have more.
	/// </summary>
	public enum SelectionModeEnum { Default, Cell, CellRange, Row, RowRange, Column, ColumnRange, ListBox }

	public enum TextAlignEnum { LeftTop, RightCenter, GeneralCenter }

	public enum ImageAlignEnum { CenterCenter }

	public enum SortFlags { None }

	public enum AllowSortingEnum { SingleColumn }

	public enum AllowDraggingEnum { None }

	public enum KeyActionEnum { None }

	public enum ShowButtonsEnum { Always }

	public enum AutoSearchEnum { FromTop }

	public enum BorderDirEnum { Horizontal }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
	public enum BorderStyleEnum { Light3D }
}
