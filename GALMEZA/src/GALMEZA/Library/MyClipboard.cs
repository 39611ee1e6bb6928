/*
 * Builds clipboard payloads and puts text on the Windows Forms clipboard. GetHtmlForCLP wraps a
 * fragment in an HTML clipboard header, and GetUnicodeForCLP composes a change notice. SetValue
 * shows a failure in a message box instead of throwing.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace GALMEZA.Library
{
    public class MyClipboard
    {
        private MyClipboard() { }

        public static string GetHtmlForCLP(string fragment)
        {
            // The round trip through the system ANSI code page replaces characters it cannot
            // represent, usually with '?'.
            string text = Encoding.Default.GetString(Encoding.Default.GetBytes(fragment));

            // The offsets are counted on the fixed literals below: 120 header characters come
            // before <html>, 154 reach just past <!--StartFragment-->, and EndHTML adds the 36
            // closing characters after the text. Changing any literal shifts these numbers.
            int startHTML = 120;
            int endHTML = startHTML + text.Length + 70;
            int startFragment = 154;
            int endFragment = startFragment + text.Length;

            string formatted;
            formatted = "Version:0.9" + "\r\n";
            formatted += string.Format("StartHTML:{0:00000000}\r\n", startHTML);
            formatted += string.Format("EndHTML:{0:00000000}\r\n", endHTML);
            formatted += string.Format("StartFragment:{0:00000000}\r\n", startFragment);
            formatted += string.Format("EndFragment:{0:00000000}\r\n", endFragment);
            formatted += "SourceURL:about:blank" + "\r\n";
            formatted += "<html><body>" + "\r\n";
            formatted += "<!--StartFragment-->";
            formatted += text;
            formatted += "<!--EndFragment-->" + "\r\n";
            formatted += "</body>" + "\r\n";
            formatted += "</html>";

            return formatted;
        }

        public static string GetUnicodeForCLP(string assemblyName, string fileName, string sign, string[] changes)
        {
            string text;

            text = string.Format("Nová verze aplikace '{0}'\r\nV assembly {1} byly provedeny následující změny:\r\n\r\n", assemblyName, fileName);

            foreach (string line in changes)
            {
                text += string.Format("\t* {0}\r\n", line);
            }

            text += "\r\n" + sign;

            return text;
        }

        public static void SetValue(string text)
        {
            try
            {
                Clipboard.SetText(text);
            }
            catch (Exception e)
            {
                MessageBox.Show(MyOther.ExceptionMessages(e), "Clipboard");
            }
        }

        public static void SetValue(DateTime dateTime)
        {
            SetValue(string.Format("{0:dd.MM.yyyy HH:mm:ss}", dateTime));
        }
    }
}
