/*
 * Round-trips typed values through the MyXml attribute helpers and MyXmlConfigurationFile. The
 * first test writes many value types onto one element: nullable and extreme numbers, booleans,
 * dates, arrays, enums, colours, points and rectangles. Each is read back with a default of the
 * same type, and that default picks the overload. Further checks cover defaults for missing
 * attributes, exceptions for unparsable text, inner-text lookups and node paths. The configuration
 * tests save values to a temporary file, load them into a new instance and expect defaults for
 * missing, null or unconvertible entries.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml;
using GALMEZA.Library;
using System.Windows.Forms;
using Xunit;

namespace GALMEZA.Tests
{
    public class XmlTests
    {
        [Fact]
        public void AttributesRoundTripEveryType()
        {
            // The root element takes the given name; a name containing a space is rejected with
            // XmlException.
            XmlDocument document = MyXml.GetXmlDocument("Settings");
            XmlNode node = document.DocumentElement.AppendChild(document.CreateElement("Form"));
            DateTime date = new DateTime(2024, 2, 29, 23, 59, 58);
            // int.MinValue is stored as the text MinValue rather than digits and still reads back
            // as the number.
            MyXml.SetAttribute(node, "min", int.MinValue);
            MyXml.SetAttribute(node, "none", (int?)null);
            MyXml.SetAttribute(node, "f", 1.5f);
            MyXml.SetAttribute(node, "max", double.MaxValue);
            MyXml.SetAttribute(node, "ok", true);
            MyXml.SetAttribute(node, "date", date);
            MyXml.SetAttribute(node, "nodate", (DateTime?)null);
            // A string item containing ';' must still come back as one item.
            MyXml.SetAttribute(node, "v", new[] { 1.5, -2 });
            MyXml.SetAttribute(node, "s", new[] { "a;b", "c" });
            MyXml.SetAttribute(node, "state", FormWindowState.Maximized);
            MyXml.SetAttribute(node, "color", Color.FromArgb(10, 20, 30));
            MyXml.SetAttribute(node, "p", new PointF(1.5f, -2));
            MyXml.SetAttribute(node, "r", new RectangleF(1, 2, 3.5f, 4));
            // Writing an existing attribute again replaces its value, so f holds 2.5 written with
            // a '.' decimal point.
            MyXml.SetAttribute(node, "f", 2.5f);

            Assert.Equal("2.5", node.Attributes["f"].Value);
            Assert.Equal("MinValue", node.Attributes["min"].Value);
            Assert.Equal(int.MinValue, MyXml.GetAttribute(node, "min", 0));
            // A stored null reads back as null even when the default is not null.
            Assert.Null(MyXml.GetAttribute(node, "none", (int?)5));
            Assert.Equal(2.5f, MyXml.GetAttribute(node, "f", 0f));
            Assert.Equal(double.MaxValue, MyXml.GetAttribute(node, "max", 0.0));
            Assert.True(MyXml.GetAttribute(node, "ok", false));
            Assert.Equal(date, MyXml.GetAttribute(node, "date", DateTime.MinValue));
            Assert.Null(MyXml.GetAttribute(node, "nodate", (DateTime?)date));
            Assert.Equal(new[] { 1.5, -2 }, MyXml.GetAttribute(node, "v", (double[])null));
            Assert.Equal(new[] { "a;b", "c" }, MyXml.GetAttribute(node, "s", (string[])null));
            // Casting the default to Enum selects the enum overload.
            Assert.Equal(FormWindowState.Maximized, MyXml.GetAttribute(node, "state", (Enum)FormWindowState.Normal));
            // Colours are compared by ToArgb because Color equality also compares naming state,
            // not only the ARGB value.
            Assert.Equal(Color.FromArgb(10, 20, 30).ToArgb(), MyXml.GetAttribute(node, "color", Color.Empty).ToArgb());
            Assert.Equal(new PointF(1.5f, -2), MyXml.GetAttribute(node, "p", PointF.Empty));
            Assert.Equal(new RectangleF(1, 2, 3.5f, 4), MyXml.GetAttribute(node, "r", RectangleF.Empty));
        }

        [Fact]
        public void MissingGivesTheDefaultAndBadTextThrows()
        {
            XmlDocument document = new XmlDocument();
            // B carries a numeric, a non-numeric and an empty attribute, plus child C holding
            // text.
            document.LoadXml("<A><B id='5' bad='x' empty=''><C>text</C></B></A>");
            XmlNode node = document.DocumentElement.FirstChild;

            // A missing attribute gives the default; an empty one gives empty text for string and
            // an empty double array, but FormatException for numbers, and non-enum text throws
            // ArgumentException.
            Assert.Equal(7, MyXml.GetAttribute(node, "missing", 7));
            Assert.Equal("d", MyXml.GetAttribute(node, "missing", "d"));
            Assert.Equal(string.Empty, MyXml.GetAttribute(node, "empty", "d"));
            Assert.Empty(MyXml.GetAttribute(node, "empty", new[] { 1.0 }));
            Assert.Throws<FormatException>(() => MyXml.GetAttribute(node, "bad", 0));
            Assert.Throws<FormatException>(() => MyXml.GetAttribute(node, "empty", 0.0));
            Assert.Throws<ArgumentException>(() => MyXml.GetAttribute(node, "bad", (Enum)FormWindowState.Normal));
            Assert.Throws<XmlException>(() => MyXml.GetXmlDocument("bad name"));

            Assert.Equal("text", MyXml.GetInnerText(node, "C", "d"));
            Assert.Equal("d", MyXml.GetInnerText(node, "D", "d"));
            // The path starts at the document node after '//', joins ancestors with '/' and by
            // default lists each element's attributes; false leaves them out.
            Assert.Equal("//#document/A/B id=\"5\" bad=\"x\" empty=\"\"/C", MyXml.GetFullPath(node.FirstChild));
            Assert.Equal("//#document/A/B/C", MyXml.GetFullPath(node.FirstChild, false));
        }

        [Fact]
        public void ConfigurationFileSavesAndLoadsValues()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The description and extension together form the save dialog filter checked at
                // the end.
                MyXmlConfigurationFile config = new MyXmlConfigurationFile("Nastavení", "set");
                DateTime date = new DateTime(2024, 1, 2, 3, 4, 5);
                config.SetValue("Name", "Tomáš");
                config.SetValue("Count", 12);
                config.SetValue("Ratio", 0.25);
                config.SetValue("Top", double.MaxValue);
                config.SetValue("Price", 12.5m);
                config.SetValue("Flag", true);
                config.SetValue("Date", date);
                config.SetValue("Color", Color.Red);
                config.SetValue("State", FormWindowState.Minimized);
                config.SetValue("Nothing", (int?)null);
                // Setting Count again overwrites the first value, so 13 is loaded.
                config.SetValue("Count", 13);
                config.Save(file);

                MyXmlConfigurationFile loaded = new MyXmlConfigurationFile();
                loaded.Load(file);
                Assert.Equal("Tomáš", loaded.GetValue("Name", "?"));
                Assert.Equal(13, loaded.GetValue("Count", 0));
                Assert.Equal(0.25, loaded.GetValue("Ratio", 0.0));
                Assert.Equal(double.MaxValue, loaded.GetValue("Top", 0.0));
                Assert.Equal(12.5m, loaded.GetValue("Price", 0m));
                Assert.True(loaded.GetValue("Flag", false));
                Assert.Equal(date, loaded.GetValue("Date", DateTime.MinValue));
                Assert.Equal(Color.Red.ToArgb(), loaded.GetValue("Color", Color.Empty).ToArgb());
                Assert.Equal(FormWindowState.Minimized, loaded.GetValue("State", (Enum)FormWindowState.Normal));
                // A value saved as null reads back as null for a string default, but the
                // value-type default 4 is returned instead.
                Assert.Null(loaded.GetValue("Nothing", "x"));
                Assert.Equal(4, loaded.GetValue("Nothing", 4));
                Assert.Equal("Nastavení (*.set)|*.set", config.SaveFileDialogFilter);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ConfigurationValueSetAfterNullReadsBack()
        {
            MyXmlConfigurationFile config = new MyXmlConfigurationFile();
            // Setting null and then a value under one name must leave a single child node holding
            // the value.
            config.SetValue("Count", (int?)null);
            config.SetValue("Count", 5);
            Assert.Equal(5, config.GetValue("Count", 0));
            Assert.Single(config.Document.DocumentElement.ChildNodes);
        }

        [Fact]
        public void ConfigurationGivesDefaultsForMissingOrBadValues()
        {
            MyXmlConfigurationFile config = new MyXmlConfigurationFile();
            config.SetValue("Text", "abc");
            // Text that cannot convert to the default's type yields the default instead of
            // throwing, unlike MyXml.GetAttribute.
            Assert.Equal(3, config.GetValue("Text", 3));
            Assert.Equal(3, config.GetValue("Missing", 3));
            Assert.Equal(FormWindowState.Normal, config.GetValue("Missing", (Enum)FormWindowState.Normal));

            // Loading a file that does not exist is expected to leave no values, so Text, set
            // earlier, now gives the default.
            config.Load(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".set"));
            Assert.Equal("d", config.GetValue("Text", "d"));
        }
    }
}
