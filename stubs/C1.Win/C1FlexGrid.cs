/*
 * Replacement of ComponentOne's C1FlexGrid control (C1.Win.C1FlexGrid), written for this project because
 * ComponentOne can't be had. It holds only the members the project calls: rows, columns, cells, cell
 * images, styles, user data, selection and the current cell; it paints its header and cells plainly,
 * moves the current row by mouse and arrow keys and raises AfterRowColChange when the current row or
 * column changes.
 */
namespace C1.Win.C1FlexGrid
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Win.C1FlexGrid.Util.BaseControls;

	public delegate void RangeEventHandler(object sender, RangeEventArgs e);

	/// <summary>
	/// In this stub the event arguments carry nothing, so AfterRowColChange handlers can only read
	/// Row and Col from the grid; C1FlexGrid's RangeEventArgs gives the old and new range.
	/// </summary>
	public class RangeEventArgs : EventArgs
	{
	}

	public struct CellRange
	{
		public int r1, c1, r2, c2;

		public int TopRow => Math.Min(r1, r2);
		public int BottomRow => Math.Max(r1, r2);
		public int LeftCol => Math.Min(c1, c2);
		public int RightCol => Math.Max(c1, c2);
	}

	public class C1FlexGrid : Control, ISupportInitialize
	{
		private const int DefaultColWidth = 85;

		private int _row = -1;
		private int _col = -1;
		private int _top;   // first scrollable row shown
		private bool _redraw = true;
		private CellRange _selection = new CellRange { r1 = -1, c1 = -1, r2 = -1, c2 = -1 };

		public C1FlexGrid()
		{
			Rows = new RowCollection(this);
			Cols = new ColumnCollection(this);
			Styles = new CellStyleCollection(this);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
		}

		public event RangeEventHandler AfterRowColChange;

		public RowCollection Rows { get; }
		public ColumnCollection Cols { get; }
		public CellStyleCollection Styles { get; }
		/// <summary>
		/// Apart from SelectionMode and ExtendLastCol, these options are only stored: this grid
		/// never sorts, drags, edits or auto-searches, all of which C1FlexGrid does.
		/// </summary>
		public SelectionModeEnum SelectionMode { get; set; }
		public AllowSortingEnum AllowSorting { get; set; }
		public AllowDraggingEnum AllowDragging { get; set; }
		public KeyActionEnum KeyActionEnter { get; set; }
		public ShowButtonsEnum ShowButtons { get; set; }
		public AutoSearchEnum AutoSearch { get; set; }
		public BorderStyleEnum BorderStyle { get; set; }
		public bool AllowEditing { get; set; }
		public bool ExtendLastCol { get; set; }

		/// <summary>"count,fixed,...": the number of columns and of fixed ones.</summary>
		public string ColumnInfo
		{
			// Only the first two numbers are read and there is no getter; in C1FlexGrid,
			// ColumnInfo can be read back and also holds each column's settings.
			set
			{
				string[] parts = value.Split(',');
				Cols.Count = int.Parse(parts[0]);
				Cols.Fixed = int.Parse(parts[1]);
			}
		}

		public bool Redraw
		{
			get { return _redraw; }
			set { _redraw = value; if (value) Invalidate(); }
		}

		public int Row
		{
			get { return _row; }
			set { MoveTo(value, _col, value, _col, false); }
		}

		public int Col
		{
			get { return _col; }
			set { MoveTo(_row, value, _row, value, false); }
		}

		public CellRange Selection => _selection;

		/// <summary>The current cell goes to (row1, col1); the range reaches to (row2, col2).</summary>
		public void Select(int row1, int col1, int row2, int col2, bool show)
		{
			// show is ignored here, since MoveTo always scrolls the current row into view; in
			// C1FlexGrid, show decides whether the selection is scrolled into view.
			MoveTo(row1, col1, row2, col2, false);
		}

		public string GetDataDisplay(int row, int col)
		{
			object value = Rows[row][col];
			string format = Cols[col].Format;

			if (value is IFormattable formattable && !string.IsNullOrEmpty(format))
			{
				return formattable.ToString(format, null);
			}
			return Convert.ToString(value);
		}

		public void SetCellImage(int row, int col, Image image)
		{
			Rows[row].Images[Cols[col]] = image;
			Invalidate();
		}

		void ISupportInitialize.BeginInit()
		{
			Redraw = false;
		}

		void ISupportInitialize.EndInit()
		{
			Redraw = true;
		}

		private void MoveTo(int row, int col, int row2, int col2, bool force)
		{
			bool changed = force || row != _row || col != _col;

			_row = row;
			_col = col;
			_selection = new CellRange { r1 = Math.Min(row, row2), r2 = Math.Max(row, row2), c1 = Math.Min(col, col2), c2 = Math.Max(col, col2) };
			if (SelectionMode == SelectionModeEnum.ListBox)
			{
				foreach (Row r in Rows)
				{
					r.Selected = r.Index >= _selection.r1 && r.Index <= _selection.r2 && r.Index >= Rows.Fixed;
				}
			}
			// keeps the current row in view
			int shown = Math.Max(1, (ClientSize.Height - Rows.Fixed * Rows.DefaultSize) / Math.Max(1, Rows.DefaultSize));
			int top = Math.Max(_top, Rows.Fixed);
			if (row >= Rows.Fixed && row < top)
			{
				_top = row;
			}
			else if (row >= top + shown)
			{
				_top = row - shown + 1;
			}
			Invalidate();
			if (changed)
			{
				AfterRowColChange?.Invoke(this, new RangeEventArgs());
			}
		}

		/// <summary>After rows [from, from + removed) went or rows were added: the current row stays on its row or the next one.</summary>
		internal void RowsChanged(int from, int removed)
		{
			int row = _row >= from + removed ? _row - removed : (_row >= from ? from : _row);
			bool gone = _row >= from && _row < from + removed;

			if (row >= Rows.Count)
			{
				row = Rows.Count - 1;
			}
			if (row < Rows.Fixed)
			{
				row = Rows.Count > Rows.Fixed ? Rows.Fixed : -1;
			}
			if (_top >= Rows.Count)
			{
				_top = 0;
			}
			if (gone || row != _row)
			{
				MoveTo(row, _col, row, _col, true);
			}
			Invalidate();
		}

		internal void ColsChanged()
		{
			if (_col >= Cols.Count)
			{
				_col = Cols.Count - 1;
			}
			if (_col < Cols.Fixed)
			{
				_col = Cols.Count > Cols.Fixed ? Cols.Fixed : -1;
			}
			_selection.c1 = _selection.c2 = _col;
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (!_redraw)
			{
				return;
			}
			e.Graphics.Clear(Styles.EmptyArea.BackColor);

			int y = 0;
			for (int r = 0; r < Rows.Count && y < ClientSize.Height; r++)
			{
				if (!IsShown(r))
				{
					continue;
				}
				int x = 0;
				for (int c = 0; c < Cols.Count; c++)
				{
					if (Cols[c].Visible)
					{
						int width = ColWidth(c);
						PaintCell(e.Graphics, r, c, new Rectangle(x, y, width, Rows.DefaultSize));
						x += width;
					}
				}
				y += Rows.DefaultSize;
			}
		}

		/// <summary>Fixed rows always show; the others from the scroll position on, when visible.</summary>
		private bool IsShown(int row)
		{
			return Rows[row].Visible && (row < Rows.Fixed || row >= _top);
		}

		private int ColWidth(int col)
		{
			int width = Cols[col].Width < 0 ? DefaultColWidth : Cols[col].Width;

			if (ExtendLastCol && Cols.IndexOfLastVisible() == col)
			{
				int x = 0;
				for (int c = 0; c < col; c++)
				{
					x += Cols[c].Visible ? (Cols[c].Width < 0 ? DefaultColWidth : Cols[c].Width) : 0;
				}
				width = Math.Max(width, ClientSize.Width - x);
			}
			return width;
		}

		private void PaintCell(Graphics g, int row, int col, Rectangle bounds)
		{
			bool isFixed = row < Rows.Fixed || col < Cols.Fixed;
			CellStyle style = Rows[row].Style ?? ((row - Rows.Fixed) % 2 == 1 ? Styles.Alternate : Styles.Normal);
			bool selected = !isFixed && (SelectionMode == SelectionModeEnum.ListBox ? Rows[row].Selected
				: row >= _selection.TopRow && row <= _selection.BottomRow
				  && (SelectionMode == SelectionModeEnum.Row || SelectionMode == SelectionModeEnum.RowRange || (col >= _selection.LeftCol && col <= _selection.RightCol)));
			Color back = isFixed ? SystemColors.Control : (selected ? Styles.Focus.BackColor : style.BackColor);
			Color fore = isFixed ? SystemColors.ControlText : (selected ? Styles.Focus.ForeColor : style.ForeColor);

			using (var brush = new SolidBrush(back))
			{
				g.FillRectangle(brush, bounds);
			}
			g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);

			string text = GetDataDisplay(row, col);
			Image image;
			if (Rows[row].Images.TryGetValue(Cols[col], out image) && image != null)
			{
				int x = text.Length == 0 ? bounds.X + (bounds.Width - image.Width) / 2 : bounds.X + 2;
				g.DrawImage(image, x, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
				bounds = Rectangle.FromLTRB(Math.Min(bounds.Right, x + image.Width + 2), bounds.Top, bounds.Right, bounds.Bottom);
			}

			TextAlignEnum align = isFixed ? Cols[col].TextAlignFixed : Cols[col].TextAlign;
			object value = Rows[row][col];
			using (var format = new StringFormat())
			using (var brush = new SolidBrush(fore))
			{
				format.Alignment = align == TextAlignEnum.RightCenter || (align == TextAlignEnum.GeneralCenter && value is IFormattable) ? StringAlignment.Far : StringAlignment.Near;
				format.LineAlignment = align == TextAlignEnum.LeftTop ? StringAlignment.Near : StringAlignment.Center;
				format.Trimming = style.Trimming;
				format.FormatFlags = style.WordWrap ? 0 : StringFormatFlags.NoWrap;
				g.DrawString(text, style.Font, brush, bounds, format);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();

			int y = 0;
			for (int r = 0; r < Rows.Count; r++)
			{
				if (!IsShown(r))
				{
					continue;
				}
				y += Rows.DefaultSize;
				if (e.Y < y)
				{
					if (r >= Rows.Fixed)
					{
						int col = _col;
						for (int c = 0, x = 0; c < Cols.Count; c++)
						{
							x += Cols[c].Visible ? ColWidth(c) : 0;
							if (e.X < x && Cols[c].Visible)
							{
								col = c >= Cols.Fixed ? c : _col;
								break;
							}
						}
						MoveTo(r, col, r, col, false);
					}
					return;
				}
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			int row = _row;
			for (int i = 0; i < 3; i++)
			{
				row = Step(row, -Math.Sign(e.Delta), Rows.Fixed, Rows.Count, r => Rows[r].Visible);
			}
			MoveTo(row, _col, row, _col, false);
		}

		protected override bool IsInputKey(Keys keyData)
		{
			switch (keyData & Keys.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
				case Keys.Left:
				case Keys.Right:
					return true;
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Handled || e.Modifiers != Keys.None)
			{
				return;
			}
			switch (e.KeyCode)
			{
				case Keys.Up:
				case Keys.Down:
					int row = Step(_row, e.KeyCode == Keys.Up ? -1 : 1, Rows.Fixed, Rows.Count, r => Rows[r].Visible);
					MoveTo(row, _col, row, _col, false);
					e.Handled = true;
					break;
				case Keys.Left:
				case Keys.Right:
					int col = Step(_col, e.KeyCode == Keys.Left ? -1 : 1, Cols.Fixed, Cols.Count, c => Cols[c].Visible);
					MoveTo(_row, col, _row, col, false);
					e.Handled = true;
					break;
			}
		}

		/// <summary>The next visible index from 'from' in the direction of step, or 'from' when there is none.</summary>
		private static int Step(int from, int step, int min, int count, Func<int, bool> visible)
		{
			for (int i = Math.Max(from, min - 1) + step; i >= min && i < count; i += step)
			{
				if (visible(i))
				{
					return i;
				}
			}
			return from;
		}
	}
}
