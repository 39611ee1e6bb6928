/*
 * Static helpers that fill and read dropdown-list combos. ShowData binds an ArrayList and maps
 * column 0 to "Id" and hides it. It adds one visible column per row of columnsDef, then aligns and
 * autosizes those columns and widens the dropdown to fit them. It selects the row for an id and
 * attaches static key and focus handlers, which every combo shares. SetText writes one text to
 * many combos, and GetIntByValue reads the selected value back as an int.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1List;


namespace C2Extenders
{
	public class C1ComboExtender
	{
		/// <summary>
		/// Private so the class is never instantiated; every member is static.
		/// </summary>
		private C1ComboExtender()
		{
		}

		/// <summary>
		/// Each row of columnsDef is {DataField, Caption}. Columns tagged true become visible and
		/// columns whose Tag is null are hidden, so the Id column stays invisible.
		/// </summary>
		public static void ShowData(C1Combo combo, ArrayList data, string displayMember, string[,] columnsDef, int id, bool userFriendly)
		{
			combo.BeginInit();
			combo.ComboStyle = C1.Win.C1List.ComboStyleEnum.DropdownList;
			combo.ExtendRightColumn = true;
			combo.AllowColMove = false;
			combo.DataSource = data;
			if (data.Count == 0)
			{
				combo.Text = string.Empty;
			}
			else
			{
				combo.DisplayMember = displayMember;
				if (combo.ValueMember.Length == 0)
				{
					combo.ValueMember = "Id";
				}

				combo.Columns[0].DataField = "Id";
				combo.Columns[0].Caption = "Id";
				combo.Columns[0].Tag = null;

				// Definitions go after column 0. For example, a 2x2 columnsDef fills Columns[1]
				// and Columns[2].
				for (int i = 0; i <= columnsDef.GetUpperBound(0); i++)
				{
					C1DataColumn col = combo.Columns[i + 1];
					if (col == null)
					{
						col = new C1.Win.C1List.C1DataColumn();
						combo.Columns.Add(col);
					}
					col.DataField = columnsDef[i, 0];
					col.Caption = columnsDef[i, 1];
					col.Tag = true;
				}

				// the width of the dropdown can grow if some columns are
				// autosized with wide column names.			
				int dropWidth = 10 + combo.VScrollBar.Width;
				// Starts at 10 pixels plus the scrollbar, then adds each visible autosized width.
				// For example, with a 17-pixel scrollbar and columns of 40 and 120, the total is
				// 187.
				foreach (C1DisplayColumn dc in combo.Splits[0].DisplayColumns)
				{
					if (dc.DataColumn.Tag == null)
					{
						dc.Visible = false;
						continue;
					}
					dc.Visible = true;
					dc.HeadingStyle.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Near;
					switch (dc.DataColumn.Value.GetType().Name)
					{
						case "Int32":
							dc.Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Far;
							break;
						case "Boolean":
							dc.Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Center;
							dc.DataColumn.ValueItems.Presentation = PresentationEnum.CheckBox;
							break;
						default:
							dc.Style.HorizontalAlignment = C1.Win.C1List.AlignHorzEnum.Near;
							break;
					}
					dc.AutoSize();
					dropWidth += dc.Width;
				}
				// The dropdown only grows. An explicit DropDownWidth already set on the combo is
				// left alone.
				if (dropWidth > combo.Width && combo.DropDownWidth == 0)
				{
					combo.DropDownWidth = dropWidth;
				}
			}
			combo.EndInit();
			if (data.Count > 0)
			{
				// If setting the id leaves SelectedValue null, the first row is selected instead.
				combo.SelectedValue = id;
				if (combo.SelectedValue == null)
				{
					combo.SelectedIndex = 0;
				}
			}

			if (userFriendly)
			{
				// a repeated ShowData keeps one handler of each
				combo.GotFocus -= new System.EventHandler(combo_GotFocus);
				combo.GotFocus += new System.EventHandler(combo_GotFocus);
				combo.KeyDown -= new System.Windows.Forms.KeyEventHandler(combo_KeyDown);
				combo.KeyDown += new System.Windows.Forms.KeyEventHandler(combo_KeyDown);
			}

			// Unlike the focus and Enter handlers, the Apps-key handler is attached to every
			// combo, whether or not userFriendly is set.
			combo.KeyDown -= new System.Windows.Forms.KeyEventHandler(combo_KeyDownApps);
			combo.KeyDown += new System.Windows.Forms.KeyEventHandler(combo_KeyDownApps);
		}

		private static void combo_GotFocus(object sender, System.EventArgs e)
		{
			C1Combo combo = sender as C1Combo;
			if (!combo.ReadOnly)
			{
				combo.OpenCombo();
			}
		}

		/// <summary>
		/// On Enter, focus moves forward in tab order across the whole top-level window, wrapping
		/// at the end.
		/// </summary>
		private static void combo_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				Control ctrl = sender as Control;
				ctrl.TopLevelControl.SelectNextControl(ctrl, true, true, true, true);
			}
		}

		private static void combo_KeyDownApps(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			C1Combo combo = sender as C1Combo;
			if (e.KeyCode == Keys.Apps && combo != null && !combo.ReadOnly)
			{
				if (combo.DroppedDown)
				{
					combo.CloseCombo();
				}
				else
				{
					combo.OpenCombo();
					combo.OpenCombo();
				}
			}
		}

		public static void SetText(C1Combo[] comboArray, string text)
		{
			if (comboArray != null)
			{
				foreach (C1Combo combo in comboArray)
				{
					combo.Text = text;
				}
			}
		}

		public static int GetIntByValue(C1Combo combo)
		{
			try
			{
				// int.MinValue stands for "no value", both when nothing is selected and when the
				// value cannot be converted.
				return combo.SelectedValue == null ? int.MinValue : Convert.ToInt32(combo.SelectedValue);
			}
			catch
			{
				return int.MinValue;
			}
		}
	}
}
