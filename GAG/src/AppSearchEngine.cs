/*
 * Runs type-to-search over a list. Alt with a letter or digit opens the search box and panel and
 * types that character. Every text change is forwarded to the SearchApp delegate. Escape hides and
 * clears the box, and Return calls EnterApp while searching. Stop hides the box without sending
 * the clearing text to SearchApp.
 */
using System;
using System.Windows.Forms;

namespace GAG
{
	class AppSearchEngine
	{
		private bool _IsAppSearching;
		bool _IsSearchingDisable;

		bool IsAppSearching
		{
			get { return _IsAppSearching; }

			// An unchanged value does nothing. Hiding clears the box, which raises TextChanged and
			// so reaches Search.
			set
			{
				if (_IsAppSearching == value)
					return;

				_IsAppSearching = value;

				TextBox.Visible = _IsAppSearching;
				PanSearch.Visible = _IsAppSearching;

				if (_IsAppSearching)
				{
					TextBox.Focus();
				}
				else
				{
					TextBox.Clear();
				}
			}
		}

		TextBox TextBox { get; }
		public Panel PanSearch { get; }
		Form1.SearchAppDelegate SearchApp { get; }
		Form1.EnterAppDelegate EnterApp { get; }

		public AppSearchEngine(TextBox textBox, Panel panSearch, Form1.SearchAppDelegate searchApp, Form1.EnterAppDelegate enterApp)
		{
			TextBox = textBox;
			PanSearch = panSearch;
			SearchApp = searchApp;
			EnterApp = enterApp;

			// The field is already false, so this call changes nothing, and the controls are
			// hidden explicitly below.
			IsAppSearching = false;

			TextBox.Visible = false;
			PanSearch.Visible = false;

			TextBox.TextChanged += (s, e) => { Search(TextBox.Text); };
		}

		/// <summary>
		/// The flag stops Search from sending the empty text produced by clearing.
		/// </summary>
		public void Stop()
		{
			_IsSearchingDisable = true;
			IsAppSearching = false;
			_IsSearchingDisable = false;
		}

		internal void KeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				IsAppSearching = false;
			}

			if (IsAppSearching && e.KeyCode == Keys.Return) // pro jistotu - uz se to odchytava na RibboneApplication Form1_KeyDown
			{
				EnterApp?.Invoke();
			}

			if (e.Modifiers != Keys.Alt)
				return;

			var keyName = e.KeyCode.ToString();
			char? key = null;

			// Keys.A gives "A" and so 'A'; Keys.D5 gives '5'; Keys.NumPad7 gives '7'. Other keys,
			// such as F1, only focus the box.
			if (keyName.Length == 1)
				key = keyName[0];

			else if (keyName.StartsWith("NumPad") || (keyName.Length == 2 && keyName[0] == 'D')) // "D1", "NumPad1"
				key = keyName[keyName.Length - 1];

			if (key == null)
				TextBox.Focus();
			else
			{
				IsAppSearching = true;
				TextBox.AppendText(key.ToString());
				e.SuppressKeyPress = true;
			}
		}

		void Search(string text)
		{
			if (_IsSearchingDisable)
				return;

			SearchApp?.Invoke(text);
		}
	}
}
