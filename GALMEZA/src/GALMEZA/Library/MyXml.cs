/*
 * Creates XML documents and writes and reads typed values as XML attribute text. Each SetAttribute
 * overload is paired with a GetAttribute overload for the same type, so values survive the round
 * trip. Numbers use the invariant culture, numeric extremes are stored as fixed sentinel words,
 * nullable types write an empty attribute for null, and arrays, points and rectangles are joined
 * with ';'. Readers return the caller's default only when the attribute is missing; parse errors
 * in present attributes throw. GetFullPath and GetAllAtributes describe a node's position.
 */
using System;
using System.Xml;

namespace GALMEZA.Library
{
  /// <summary>
  /// Pomocné funkce pro práci s XML
  /// </summary>
  public class MyXml
  {
    /// <summary>
    /// Název uzlu pro kolekce.
    /// </summary>
    public const string NodeKeyItems = "Items";
    #region Constants
    /// <summary>
    /// Sentinel words written in place of the minimum and maximum of int, float and double. The
    /// matching readers recognize them before parsing and return the exact extreme, regardless of
    /// the caller's default.
    /// </summary>
    private const string MIN_VALUE = "MinValue";
    private const string MAX_VALUE = "MaxValue";
    #endregion

    /// <summary>
    /// All members are static and this constructor is private, so no instance can be created from
    /// outside.
    /// </summary>
    private MyXml()
    {
    }

    #region XmlDocument
    /// <summary>
    /// Vrací nový XmlDocument.
    /// </summary>
    /// <param name="rootNodeName">Název výchozího uzlu</param>
    /// <returns>Je pouze s jedním uzlem, jehož jméno je předáno.</returns>
    public static XmlDocument GetXmlDocument(string rootNodeName)
    {
      XmlDocument xDoc = new XmlDocument();
      // The name is inserted into the markup unchanged, so it must be a valid XML element name, or
      // LoadXml throws an XmlException.
      xDoc.LoadXml(@"<?xml version='1.0' encoding='utf-8'?>" + string.Format(@"<{0}/>", rootNodeName));
      return xDoc;
    }

    /// <summary>
    /// Vrací info o pozici v XML.
    /// </summary>
    public static string GetFullPath(XmlNode node, bool withAtributes)
    {
      // When requested, attribute text is appended after the node name at every level of the path.
      string info = withAtributes ? GetAllAtributes(node) : string.Empty;
      // The recursion ends at the node with no parent. For nodes inside a document that is the
      // XmlDocument itself, named #document, so an element B under root A gives //#document/A/B.
      if (node.ParentNode == null) { return "//" + node.Name + info; }
      return GetFullPath(node.ParentNode, withAtributes) + "/" + node.Name + info;
    }

    /// <summary>
    /// Vrací info o pozici v XML.
    /// </summary>
    public static string GetFullPath(XmlNode node)
    {
      return MyXml.GetFullPath(node, true);
    }

    /// <summary>
    /// Vrací na jednom řádku seznam atributů s hodnotami pro node
    /// </summary>
    public static string GetAllAtributes(XmlNode node)
    {
      string res = string.Empty;
      // Attributes is null for nodes that are not elements, such as the document or text nodes,
      // and those contribute nothing.
      if (node.Attributes != null)
      {
        foreach (XmlAttribute atr in node.Attributes)
        {
          // Each attribute adds a leading space, e.g. attributes id and k give ' id="5" k="x"'.
          // Values are inserted unescaped, so a quote inside a value appears as it is.
          res += string.Format(" {0}=\"{1}\"", atr.Name, atr.Value);
        }
      }
      return res;
    }
    #endregion

    #region SetAttribute(string, type)
    /// <summary>
    /// Re-zapíše string do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, string value)
    {
      // The target needs an owner document and an attribute collection, so in practice it is an
      // element inside a document.
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      xAtributX.Value = value;
      // Append replaces an existing attribute of the same name, so a second call rewrites the
      // value instead of adding another attribute.
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše int do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, int value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // The two extremes become sentinel words so the reader can return them exactly; every other
      // value is written as plain invariant digits, e.g. -42.
      if (value == int.MinValue) { xAtributX.Value = MIN_VALUE; }
      else if (value == int.MaxValue) { xAtributX.Value = MAX_VALUE; }
      else { xAtributX.Value = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše int do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, int? value)
    {
      if (value.HasValue)
      {
        // Non-null values go through the int overload, including its sentinels.
        SetAttribute(nodeTarget, name, value.Value);
      }
      else
      {
        // Null is written as an empty attribute. Only the int? reader maps that back to null; the
        // int reader throws on empty text.
        SetAttribute(nodeTarget, name, string.Empty);
      }
    }

    /// <summary>
    /// Re-zapíše bool do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, bool value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // Writes True or False, which bool.Parse reads back in any letter case.
      xAtributX.Value = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše float do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, float value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // float.MinValue is the most negative float, not the smallest positive one; only the two
      // exact extremes become sentinels.
      if (value == float.MinValue) { xAtributX.Value = MIN_VALUE; }
      else if (value == float.MaxValue) { xAtributX.Value = MAX_VALUE; }
      else { xAtributX.Value = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše double do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, double value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // Same sentinel scheme as for float and int. Other values are written with the invariant
      // decimal point, e.g. 1.5, never 1,5.
      if (value == double.MinValue) { xAtributX.Value = MIN_VALUE; }
      else if (value == double.MaxValue) { xAtributX.Value = MAX_VALUE; }
      else { xAtributX.Value = value.ToString(System.Globalization.NumberFormatInfo.InvariantInfo); }
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše DateTime do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, DateTime value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // The sortable format has no fractional seconds and no time zone, so milliseconds and the
      // DateTimeKind are not stored.
      xAtributX.Value = value.ToString("s"); // Formát ISO 8601 of the SortableDateTime format, yyyy'-'MM'-'dd'T'HH':'mm':'ss
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše DateTime do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, DateTime? value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      if (value.HasValue)
      {
        xAtributX.Value = value.Value.ToString("s"); // Formát ISO 8601 of the SortableDateTime format, yyyy'-'MM'-'dd'T'HH':'mm':'ss
      }
      else
      {
        // Null becomes an empty attribute, which the DateTime? reader returns as null.
        xAtributX.Value = string.Empty;
      }
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše pole double do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, double[] value)
    {
      // Each element is written in invariant form and joined with ';', e.g. {1.5, 2} gives
      // "1.5;2". An empty array gives an empty attribute, which reads back as an empty array.
      string[] newValue = new string[value.Length];
      int i = 0;
      foreach (double item in value)
      {
        newValue[i++] = item.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
      }

      // Save
      SetAttribute(nodeTarget, name, string.Join(";", newValue));
    }

    /// <summary>
    /// Re-zapíše pole string do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, string[] value)
    {
      string[] newValue = new string[value.Length];
      int i = 0;
      foreach (string item in value)
      {
        // A ';' inside an element is swapped for the private-use character U+E000 (valid in XML,
        // unlike NUL) so it cannot be read as the separator, and the string[] reader swaps it
        // back. A null element throws here.
        newValue[i++] = item.Replace(';', '\uE000');
      }

      // Save
      SetAttribute(nodeTarget, name, string.Join(";", newValue));
    }

    /// <summary>
    /// Re-zapíše Enum do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, System.Enum value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // ToString writes the member name, a comma-separated list of names for combined flags, or
      // the number when the value has no name; Enum.Parse in the reader accepts all three.
      xAtributX.Value = value.ToString(); // Parse name only
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše Color do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, System.Drawing.Color value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // ToArgb packs alpha, red, green and blue into one signed int, so opaque colors are
      // negative, e.g. opaque white is written as -1.
      xAtributX.Value = value.ToArgb().ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše PointF do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, System.Drawing.PointF value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // The floats are widened to double for formatting, and the reader converts each part back to
      // a float, e.g. (1.5, 2) gives "1.5;2".
      xAtributX.Value = string.Format(System.Globalization.CultureInfo.InvariantCulture
        , "{0};{1}"
        , (double)value.X
        , (double)value.Y);
      nodeTarget.Attributes.Append(xAtributX);
    }

    /// <summary>
    /// Re-zapíše RectangleF do atributu jmenujícího se atributName
    /// </summary>
    /// <param name="nodeTarget">Uzel, kterému mají být dopsány atributy.</param>
    /// <param name="name">Název vytvořeného atributu.</param>
    /// <param name="value">Hodnota vytvořeného atributu.</param>
    public static void SetAttribute(XmlNode nodeTarget, string name, System.Drawing.RectangleF value)
    {
      XmlAttribute xAtributX = nodeTarget.OwnerDocument.CreateAttribute(name);
      // The order is X, Y, Width, Height, which matches the indices the RectangleF reader uses.
      xAtributX.Value = string.Format(System.Globalization.CultureInfo.InvariantCulture
        , "{0};{1};{2};{3}"
        , (double)value.X
        , (double)value.Y
        , (double)value.Width
        , (double)value.Height);
      nodeTarget.Attributes.Append(xAtributX);
    }
    #endregion

    #region GetAttribute(string)
    /// <summary>
    /// Přečte atribut jmenující se atributName jako string.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static string GetAttribute(XmlNode nodeSource, string name, string value)
    {
      // The indexer returns null for a missing name. A present but empty attribute returns an
      // empty string, not the default.
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr == null) { return value; }
      return xAtr.Value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako integer.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static int GetAttribute(XmlNode nodeSource, string name, int value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr == null) { return value; }
      // Sentinels are checked before parsing. Empty, decimal or out-of-range text makes int.Parse
      // throw.
      if (xAtr.Value == MIN_VALUE) { return int.MinValue; }
      if (xAtr.Value == MAX_VALUE) { return int.MaxValue; }
      return int.Parse(xAtr.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako integer.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static int? GetAttribute(XmlNode nodeSource, string name, int? value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr == null) { return value; }
      if (xAtr.Value == MIN_VALUE) { return int.MinValue; }
      if (xAtr.Value == MAX_VALUE) { return int.MaxValue; }
      // Empty text, as written for null by the int? writer, reads as null. A missing attribute
      // instead returns the caller's default, which may be a number.
      if (string.IsNullOrEmpty(xAtr.Value)) { return null; }
      return int.Parse(xAtr.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako bool.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static bool GetAttribute(XmlNode nodeSource, string name, bool value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      // Present text must be True or False in any letter case, or bool.Parse throws.
      if (xAtr != null) { return bool.Parse(xAtr.Value); }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako float.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static float GetAttribute(XmlNode nodeSource, string name, float value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr != null)
      {
        // Sentinels are checked first; then invariant parsing reads "1.5" the same way under any
        // current culture.
        if (xAtr.Value == MIN_VALUE) { return float.MinValue; }
        if (xAtr.Value == MAX_VALUE) { return float.MaxValue; }
        return float.Parse(xAtr.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
      }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako double.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static double GetAttribute(XmlNode nodeSource, string name, double value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr != null)
      {
        // Only the exact sentinel words match here; empty text makes double.Parse throw.
        if (xAtr.Value == MIN_VALUE) { return double.MinValue; }
        if (xAtr.Value == MAX_VALUE) { return double.MaxValue; }
        return double.Parse(xAtr.Value, System.Globalization.NumberFormatInfo.InvariantInfo);
      }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako DateTime.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static DateTime GetAttribute(XmlNode nodeSource, string name, DateTime value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      // Parsing follows the current culture's rules, and an empty value throws, unlike in the
      // DateTime? reader.
      if (xAtr != null) { return DateTime.Parse(xAtr.Value); }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako DateTime.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static DateTime? GetAttribute(XmlNode nodeSource, string name, DateTime? value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr != null)
      {
        // Empty text means null, matching what the DateTime? writer stores.
        if (string.IsNullOrEmpty(xAtr.Value)) { return null; }
        return DateTime.Parse(xAtr.Value);
      }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako pole double.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static double[] GetAttribute(XmlNode nodeSource, string name, double[] value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr == null) { return value; }

      // Split keeps empty segments, so they are counted and skipped below; e.g. "1.5;;2" yields
      // {1.5, 2}, and an empty attribute yields an empty array.
      string[] items = xAtr.Value.Split(';');

      // How many items?
      int c = 0;
      foreach (string item in items)
      {
        // Counting first sizes the result to exactly the number of non-empty parts.
        if (item.Length > 0) { c++; }
      }

      // Prepare the vector result
      double[] res = new double[c];
      // c is reset and reused as the fill index for the second pass.
      c = 0;
      foreach (string item in items)
      {
        if (item.Length > 0)
        {
          res[c++] = double.Parse(item, System.Globalization.NumberFormatInfo.InvariantInfo);
        }
      }

      return res;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako pole string.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static string[] GetAttribute(XmlNode nodeSource, string name, string[] value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr == null) { return value; }
      // Without this check, splitting empty text would give one empty element. As a result, an
      // array holding a single empty string also reads back as an empty array.
      if (xAtr.Value.Length == 0) { return new string[0]; }
      string[] res = xAtr.Value.Split(';');
      for (int r = 0; r < res.Length; r++)
      {
        // Restores the ';' characters that the string[] writer replaced with U+E000 (or, in files
        // written before, with NUL).
        res[r] = res[r].Replace('\uE000', ';').Replace('\0', ';');
      }
      return res;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako Enum.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static Enum GetAttribute(XmlNode nodeSource, string name, Enum value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      // The default fixes the enum type to parse into, so it must be a non-null value of that
      // type, and the caller casts the returned Enum back. Unknown names make Enum.Parse throw.
      if (xAtr != null) { return (Enum)Enum.Parse(value.GetType(), xAtr.Value); }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako Color.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static System.Drawing.Color GetAttribute(XmlNode nodeSource, string name, System.Drawing.Color value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      // FromArgb rebuilds the color from the stored int. The result carries no known-color name,
      // so it may compare unequal to a named color with the same ARGB value.
      return (xAtr == null) ? value : System.Drawing.Color.FromArgb(int.Parse(xAtr.Value, System.Globalization.NumberFormatInfo.InvariantInfo));
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako PointF.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static System.Drawing.PointF GetAttribute(XmlNode nodeSource, string name, System.Drawing.PointF value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr != null)
      {
        // At most two parts are made, so any extra ';' stays in the second part and fails to
        // convert. With no ';', reading val[1] throws IndexOutOfRangeException.
        string[] val = xAtr.Value.Split(new char[] { ';' }, 2);
        return new System.Drawing.PointF(
          Convert.ToSingle(val[0], System.Globalization.NumberFormatInfo.InvariantInfo),
          Convert.ToSingle(val[1], System.Globalization.NumberFormatInfo.InvariantInfo));
      }
      return value;
    }

    /// <summary>
    /// Přečte atribut jmenující se atributName jako RectangleF.
    /// </summary>
    /// <param name="nodeSource">Uzel ze kterého se má zvednout specifický atribut.</param>
    /// <param name="name">Název atributu.</param>
    /// <param name="value">Výchozí hodnota, pokud je prázdný.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static System.Drawing.RectangleF GetAttribute(XmlNode nodeSource, string name, System.Drawing.RectangleF value)
    {
      XmlAttribute xAtr = nodeSource.Attributes[name];
      if (xAtr != null)
      {
        // The parts are X, Y, Width and Height; if any part is missing, the indexing throws.
        string[] val = xAtr.Value.Split(new char[] { ';' }, 4);
        return new System.Drawing.RectangleF(
          Convert.ToSingle(val[0], System.Globalization.NumberFormatInfo.InvariantInfo),
          Convert.ToSingle(val[1], System.Globalization.NumberFormatInfo.InvariantInfo),
          Convert.ToSingle(val[2], System.Globalization.NumberFormatInfo.InvariantInfo),
          Convert.ToSingle(val[3], System.Globalization.NumberFormatInfo.InvariantInfo)
          );
      }
      return value;
    }

    /// <summary>
    /// Přečte InnerText uzlu vybraného přes xpath, pokud není nalezen, vrací se defaultní hodnota.
    /// </summary>
    /// <param name="nodeSource">Uzel, ze kterého se hledá.</param>
    /// <param name="xpath">XPath hledaného uzlu.</param>
    /// <param name="value">Výchozí hodnota, pokud uzel neexistuje.</param>
    /// <returns>Pokud neexistuje, vrací se defaultní hodnota.</returns>
    public static string GetInnerText(XmlNode nodeSource, string xpath, string value)
    {
      // The XPath is evaluated relative to nodeSource, and InnerText joins the text of all
      // descendants of the node found.
      XmlNode node = nodeSource.SelectSingleNode(xpath);
      return (node == null) ? value : node.InnerText;
    }
    #endregion
  }
}
