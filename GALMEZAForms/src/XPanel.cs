/*
 * Shows one record in a user control by filling a fixed pool of thirty caption/value rows from a
 * grid row, a data row or a dictionary. Each ShowData overload sets Lock first, then fills rows in
 * source order, then hides the rows left over from any earlier, longer record. A null source goes
 * to HideData instead. Lock and LockImage both repaint through ShowLock, so they can be set in
 * either order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace GALMEZA.Forms {
	public partial class XPanel : UserControl {
		/// <summary>
		/// Slots are filled in this list's order, so it decides which control shows which value;
		/// sources with more than thirty fields lose the rest.
		/// </summary>
		private List<uscInfoText> _InfoTextList;
		private Image _LockImage;
		private bool _Lock;

		/// <summary>
		/// Key in a DataColumn's ExtendedProperties whose value goes through Convert.ToBoolean;
		/// false hides that column, and a missing key shows it.
		/// </summary>
		public const String VisibilityKey = "XPanelVisibility";

		public XPanel() {
			InitializeComponent();

			_InfoTextList = new List<uscInfoText>(30);
			_InfoTextList.AddRange(new uscInfoText[] {
				uscInfoText1, uscInfoText2, uscInfoText3, uscInfoText4, uscInfoText5, uscInfoText6, uscInfoText7, uscInfoText8, uscInfoText9, uscInfoText10, uscInfoText11,uscInfoText12,uscInfoText13,uscInfoText14,uscInfoText15,
				uscInfoText16,uscInfoText17,uscInfoText18,uscInfoText19,uscInfoText20,uscInfoText21,uscInfoText22,uscInfoText23,uscInfoText24,uscInfoText25,uscInfoText26,uscInfoText27,uscInfoText28,uscInfoText29,uscInfoText30});

			picEntityImage.Image = XSupport.GetImage("entity_image_48x52.png");
			_LockImage = XSupport.GetImage("lock_16x16.png");
			// Null is routed to HideData, so the panel starts with every row hidden and no lock;
			// the cast chooses one overload for the untyped null.
			ShowData((Row)null);
		}
		public String EntityName {
			get {
				return labEntityName.Text;
			}
			set {
				labEntityName.Text = value;
			}
		}
		public String EntityDescription {
			get {
				return labEntityDescription.Text;
			}
			set {
				labEntityDescription.Text = value;
			}
		}
		public Image EntityImage {
			get {
				return picEntityImage.Image;
			}
			set {
				picEntityImage.Image = value;
				// The picture box collapses when it has no image.
				picEntityImage.Visible = (picEntityImage.Image != null);
			}
		}
		public Image LockImage {
			get {
				return _LockImage;
			}
			set {
				_LockImage = value;
				ShowLock();
			}
		}
		public Boolean Lock {
			get {
				return _Lock;
			}
			set {
				_Lock = value;
				ShowLock();
			}
		}
		public List<uscInfoText> InfoTextList {
			get {
				return _InfoTextList;
			}
		}

		public void ShowData(Row row) {
			if(row == null) {
				HideData();
				return;
			}

			Int32 index = 0;
			C1FlexGridBase grid = row.Grid;

			// Grid lock state comes from whether the lock cell holds an image, not from the cell's
			// value.
			if(grid.Cols.Contains("lock")) {
				Object lockValue = grid.GetCellImage(row.Index, grid.Cols["lock"].Index);
				if(lockValue == null) {
					Lock = false;
				} else {
					Lock = true;
				}
			} else {
				Lock = false;
			}

			foreach(Column column in grid.Cols) {
				// Fixed columns are skipped and do not advance index; with 2 fixed of 5 columns,
				// columns 2 to 4 fill slots 0 to 2 and slots 3 to 29 are hidden.
				if(column.Index >= grid.Cols.Fixed) {
					uscInfoText infoText;
					if(index < _InfoTextList.Count) {
						infoText = _InfoTextList[index];
						infoText.Text1 = column.Caption + ": ";
						if(column.DataType == typeof(Boolean) && row[column.Index] != DBNull.Value) {
							infoText.Text2 = ((Convert.ToBoolean(row[column.Index]) == true) ? "Ano" : "Ne");
						} else {
							infoText.Text2 = Convert.ToString(row[column.Index]);
						}
						infoText.Visible = true;
						++index;
					}
				}
			}
			// Hides slots still showing values from a previous call.
			for(Int32 j = index; j < _InfoTextList.Count; j++) {
				_InfoTextList[j].Visible = false;
			}
		}
		public void ShowData(DataRow row) {
			if(row == null) {
				HideData();
				return;
			}
			Int32 index = 0;
			DataTable table = row.Table;
			if(table.Columns.Contains("lock")) {
				Boolean isLock = false;
				// TryParse works on the text form: "True" or "true" locks, while "1", null or
				// other text leaves false. The lock column is still listed as a row unless
				// VisibilityKey hides it.
				Boolean.TryParse(Convert.ToString(row["lock"]), out isLock);
				Lock = isLock;
			} else {
				Lock = false;
			}

			foreach(DataColumn column in table.Columns) {
				Boolean visible = true;
				if(column.ExtendedProperties.ContainsKey(VisibilityKey)) {
					visible = Convert.ToBoolean(column.ExtendedProperties[VisibilityKey]);
				}
				if(visible) {
					uscInfoText infoText;
					if(index < _InfoTextList.Count) {
						infoText = _InfoTextList[index];
						infoText.Text1 = column.Caption + ": ";
						if(column.DataType == typeof(Boolean) && row[column] != DBNull.Value) {
							infoText.Text2 = ((Convert.ToBoolean(row[column]) == true) ? "Ano" : "Ne");
						} else {
							infoText.Text2 = Convert.ToString(row[column]);
						}
						infoText.Visible = true;
						++index;
					}
				}
			}
			for(Int32 j = index; j < _InfoTextList.Count; j++) {
				_InfoTextList[j].Visible = false;
			}
		}

		public void ShowData(Dictionary<String, Object> dictionary) {
			if(dictionary == null) {
				HideData();
			} else {
				Int32 index = 0;
				// The lock entry is also listed among the rows below.
				if(dictionary.Keys.Contains("lock")) {
					Boolean isLock = false;
					Boolean.TryParse(Convert.ToString(dictionary["lock"]), out isLock);
					Lock = isLock;
				} else {
					Lock = false;
				}
				foreach(String key in dictionary.Keys) {

					if(index < _InfoTextList.Count) {
						uscInfoText infoText = _InfoTextList[index];

						infoText.Text1 = key + ": ";
						Object value = dictionary[key];
						// Only this overload shows "-" for a null value.
						if(value == null) {
							infoText.Text2 = "-";
						} else {
							// Yes/no text is chosen by each value's own type, as a dictionary has
							// no column type.
							if(value.GetType() == typeof(Boolean)) {
								infoText.Text2 = ((Convert.ToBoolean(value) == true) ? "Ano" : "Ne");
							} else {
								infoText.Text2 = Convert.ToString(value);
							}
						}
						infoText.Visible = true;
						++index;
					} else {
						// Stops once all thirty slots are used.
						break;
					}

				}
				for(Int32 j = index; j < _InfoTextList.Count; j++) {
					_InfoTextList[j].Visible = false;
				}
			}
		}

		public void HideData() {
			foreach(uscInfoText infoText in _InfoTextList) {
				infoText.Visible = false;
			}
			// Name, description and picture are left as they were.
			Lock = false;
		}

		private void ShowLock() {
			labLock.Image = (_Lock == true) ? _LockImage : null;
		}
	}
}
