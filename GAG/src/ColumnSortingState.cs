/*
 * Tracks the sorted column and its direction, and stores both as attributes of an element named
 * after the class. Selecting the current column again flips the direction. A new column starts
 * ascending, so for example index 2 ascending, then SetColumn(2) gives descending, and
 * SetColumn(3) gives index 3 ascending.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace GAG
{
	class ColumnSortingState
	{
		public int ColumnIndex { get; private set; }

		public void SetColumn(int columnIndex)
		{
			if (ColumnIndex == columnIndex)
			{
				SwapSortingDirection();
				return;
			}

			ColumnIndex = columnIndex;
			SortingDirection = SortingDirectionEnum.Ascending;
		}

		const string ATTR_SORTING_DIRECTION = "SortingDirection";
		const string ATTR_COLUMN_INDEX = "ColumnIndex";

		public enum SortingDirectionEnum { Ascending = 0, Descending = 1 };

		public SortingDirectionEnum SortingDirection { get; private set; }

		public void SwapSortingDirection() =>
            SortingDirection = (SortingDirection == SortingDirectionEnum.Ascending)
			    ? SortingDirectionEnum.Descending
			    : SortingDirectionEnum.Ascending;

		public override string ToString() =>
            $"Index: {ColumnIndex}; Direction: {SortingDirection}";

		/// <summary>
		/// A missing element or attribute keeps the current value. The direction is parsed
		/// case-insensitively, and any exception is swallowed, keeping whatever was already set.
		/// </summary>
		public void Load(XmlNode sourceNode)
		{
			var node = sourceNode[GetType().Name];

			if (node == null)
				return;

			try
			{
				int index;
				if (node.Attributes[ATTR_COLUMN_INDEX] != null &&
				    Int32.TryParse(node.Attributes[ATTR_COLUMN_INDEX].Value, out index))
					ColumnIndex = index;

				if (node.Attributes[ATTR_SORTING_DIRECTION] != null)
					SortingDirection =
						(SortingDirectionEnum)Enum.Parse(typeof(SortingDirectionEnum),
						node.Attributes[ATTR_SORTING_DIRECTION].Value, true);
			}
			catch (Exception)
			{ }
		}

		public void Save(XmlElement targetNode)
		{
			var node = targetNode.AppendChild(targetNode.OwnerDocument.CreateNode(
				XmlNodeType.Element, GetType().Name, null));

			node.Attributes.Append(targetNode.OwnerDocument.CreateAttribute(ATTR_COLUMN_INDEX)).Value =
				ColumnIndex.ToString(CultureInfo.InvariantCulture);

			node.Attributes.Append(targetNode.OwnerDocument.CreateAttribute(ATTR_SORTING_DIRECTION)).Value = SortingDirection.ToString();
		}
	}
}
