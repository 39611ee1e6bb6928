/*
 * Tests WinForms helpers: three-state check boxes, context menus that check all items or copy a
 * label's text or id, clipboard text, dates and HTML, and colour blending and image scaling.
 * Clicks and context-menu requests are simulated by calling the protected OnClick and WndProc
 * through reflection.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    // WinForms helpers; run under an X display (Xvfb).
    public class FormsTests
    {
        /// <summary>
        /// OnClick is protected on Control, so reflection is the only way to call it from outside.
        /// </summary>
        static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        // What a right click or the menu key sends: the control opens its context menu as the source.
        static ToolStripItem OpenContextMenu(Control control)
        {
            // The control is both the window and the source, so it handles the request itself.
            // Reading Handle creates the window if it does not exist yet.
            Message message = Message.Create(control.Handle, 0x7B, control.Handle, (IntPtr)(-1));
            typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { message });
            // The first item is the copy command for both helpers tested here.
            return control.ContextMenuStrip.Items[0];
        }

        static string Cycle(CheckBox checkBox)
        {
            // Records the starting state and the state after each of three clicks, joined by
            // commas.
            string states = checkBox.CheckState.ToString();
            for (int i = 0; i < 3; i++)
            {
                Click(checkBox);
                states += "," + checkBox.CheckState;
            }
            return states;
        }

        [Fact]
        public void CheckBoxesCycleThroughThreeStates()
        {
            CheckBox checkBox = new CheckBox();
            MyCheckBox.SetAsTristate(checkBox);
            Assert.Equal("Unchecked,Checked,Indeterminate,Unchecked", Cycle(checkBox));

            checkBox = new CheckBox();
            MyControl.AddTriStateSupport(checkBox);
            // The helper turns off AutoCheck, so the three-state cycle comes from its own click
            // handling, not the built-in one.
            Assert.False(checkBox.AutoCheck);
            Assert.Equal("Unchecked,Checked,Indeterminate,Unchecked", Cycle(checkBox));
        }

        [Fact]
        public void CheckListBoxMenuChecksAndUnchecksAll()
        {
            CheckedListBox list = new CheckedListBox();
            list.Items.AddRange(new object[] { "a", "b", "c" });
            // One item starts checked, so "check all" has to add the other two and "uncheck all"
            // has to clear a mixed list.
            list.SetItemChecked(1, true);
            MyCheckListBox.AddCheckedPopupMenu(list);

            ToolStripItemCollection items = list.ContextMenuStrip.Items;
            // In WinForms menu text, & marks the mnemonic letter.
            Assert.Equal("Označit &vše", items[0].Text);
            items[0].PerformClick();
            Assert.Equal(3, list.CheckedItems.Count);
            items[1].PerformClick();
            Assert.Empty(list.CheckedItems);
        }

        [Fact]
        public void ControlMenusCopyTheTextOrTheId()
        {
            using (Form form = new Form())
            {
                // The spaces around the text check that copying trims it.
                Label text = new Label { Text = "  Nějaký text  " };
                Label id = new Label { Text = "ID: 1234", Top = 30 };
                form.Controls.AddRange(new Control[] { text, id });
                MyControl.AddCopyTextSupport(text);
                MyControl.AddCopyIdSupport(id);
                form.Show();

                OpenContextMenu(text).PerformClick();
                // Each menu is closed after its click, so it does not stay open when the next
                // label's menu opens.
                text.ContextMenuStrip.Close();
                Assert.Equal("Nějaký text", Clipboard.GetText());

                OpenContextMenu(id).PerformClick();
                id.ContextMenuStrip.Close();
                // Only the number after "ID: " is copied.
                Assert.Equal("1234", Clipboard.GetText());
            }
        }

        [Fact]
        public void ClipboardTakesTextAndDates()
        {
            MyClipboard.SetValue(new DateTime(2024, 3, 1, 8, 5, 9));
            // Dates go to the clipboard as day.month.year with a 24-hour time.
            Assert.Equal("01.03.2024 08:05:09", Clipboard.GetText());
            MyClipboard.SetValue("Žluťoučký");
            Assert.Equal("Žluťoučký", Clipboard.GetText());

            // Lines end in CRLF, each change becomes a tab-indented "* " item, and the last
            // argument closes the text after a blank line.
            Assert.Equal("Nová verze aplikace 'GAG'\r\nV assembly GAG.exe byly provedeny následující změny:\r\n\r\n\t* a\r\n\t* b\r\n\r\nJN",
                MyClipboard.GetUnicodeForCLP("GAG", "GAG.exe", "JN", new[] { "a", "b" }));
        }

        [Fact]
        public void HtmlForClipboardHasMatchingOffsets()
        {
            string html = MyClipboard.GetHtmlForCLP("<b>tučně</b>");
            // Reads the 8-digit number that follows a header key of the Windows HTML clipboard
            // format. The test uses these numbers as string indexes.
            Func<string, int> offset = key => int.Parse(html.Substring(html.IndexOf(key) + key.Length, 8));

            Assert.StartsWith("<html>", html.Substring(offset("StartHTML:")));
            // EndHTML equals the full length, so the document runs to the end of the string.
            Assert.Equal(html.Length, offset("EndHTML:"));
            Assert.Equal("<b>tučně</b>", html.Substring(offset("StartFragment:"), offset("EndFragment:") - offset("StartFragment:")));
            Assert.StartsWith("<!--EndFragment-->", html.Substring(offset("EndFragment:")));
        }

        [Fact]
        public void DrawingBlendsColorsAndScalesImages()
        {
            Color[] palette = MyDrawing.GetColorPalete(Color.Black, Color.FromArgb(255, 100, 0), 3);
            // Three colours include both ends. The middle one is halfway, and red's 127.5 comes
            // out as 128.
            Assert.Equal(new[] { Color.FromArgb(0, 0, 0), Color.FromArgb(128, 50, 0), Color.FromArgb(255, 100, 0) }, palette);
            // With 1 and 0 as the last arguments, the result is the first colour unchanged.
            Assert.Equal(Color.FromArgb(10, 20, 30), MyDrawing.GetColor(Color.FromArgb(10, 20, 30), Color.White, 1, 0));

            Bitmap wide = new Bitmap(100, 50);
            using (Graphics graphics = Graphics.FromImage(wide))
                graphics.Clear(Color.Red);
            // The width is set to 40 and the height follows the 2:1 shape.
            Assert.Equal(new Size(40, 20), MyDrawing.GetThumbnail(wide, 40).Size);

            Bitmap icon = MyDrawing.MakeIcon(wide, 32, true).ToBitmap();
            Assert.Equal(new Size(32, 32), icon.Size);
            // With true, the wide image does not fill the square: near the top it is transparent
            // and in the middle it is red. With false, that top pixel is red too.
            Assert.Equal(0, icon.GetPixel(16, 2).A);
            Assert.Equal(Color.Red.ToArgb(), icon.GetPixel(16, 16).ToArgb());
            Assert.Equal(Color.Red.ToArgb(), MyDrawing.MakeIcon(wide, 32, false).ToBitmap().GetPixel(16, 2).ToArgb());
        }
    }
}
