using System;
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;

namespace GALMEZA.Library
{
    /// <summary>
    /// Konfigurační soubor ve formě XML souboru.
    /// </summary>
    public class MyXmlConfigurationFile
    {
        #region Constants
        /// <summary>
        /// Název kořenového uzlu XML.
        /// </summary>
        private const string RootNodeName = "Config";

        /// <summary>
        /// Název atributu s hodnotou.
        /// </summary>
        private const string ValueAttributeName = "value";

        /// <summary>
        /// Název atributu null flagu.
        /// </summary>
        private const string NullFlagAttributeName = "isNull";

        /// <summary>
        /// Nejvyšší hodnota MaxValue jako string.
        /// </summary>
        private const string MaxValueString = "MaxValue";

        /// <summary>
        /// Nejnižší hodnota MinValue jako string.
        /// </summary>
        private const string MinValueString = "MinValue";

        private const string DefaultFileDescription = "Konfigurační soubor";

        private const string DefaultFileExtension = "cnf";
        #endregion

        #region Private Fields
        /// <summary>
        /// XML dokument konfiguračního souboru.
        /// </summary>
        private XmlDocument _Document;

        private string _FileExtension = DefaultFileExtension;
        private string _FileDescription = DefaultFileDescription;
        #endregion

        #region Constructor
        /// <summary>
        /// Konstruktor zakládající nový konfigurační soubor.
        /// </summary>
        /// <param name="fileDescription">Popisek formátu souboru.</param>
        /// <param name="fileExtension">Přípona formátu souboru.</param>
        public MyXmlConfigurationFile(string fileDescription, string fileExtension)
        {
            _FileDescription = fileDescription;
            _FileExtension = fileExtension;
            _Document = MyXml.GetXmlDocument(RootNodeName);
        }

        /// <summary>
        /// Konstruktor zakládající nový konfigurační soubor.
        /// </summary>
        public MyXmlConfigurationFile()
            : this(DefaultFileDescription, DefaultFileExtension)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Popisek formátu souboru.
        /// </summary>
        public string FileDescription
        {
            get
            {
                return _FileDescription;
            }
        }

        /// <summary>
        /// Přípona formátu souboru.
        /// </summary>
        public string FileExtension
        {
            get
            {
                return _FileExtension;
            }
        }

        /// <summary>
        /// XML dokument konfiguračního souboru.
        /// </summary>
        public XmlDocument Document
        {
            get
            {
                return _Document;
            }
        }

        /// <summary>
        /// Nastavení filtru pro dialogy ukládání souborů.
        /// </summary>
        public string SaveFileDialogFilter
        {
            get
            {
                return string.Format("{0} (*.{1})|*.{1}", FileDescription,
                    FileExtension);
            }
        }

        /// <summary>
        /// Nastavení filtru pro dialogy otevírání souborů.
        /// </summary>
        public string OpenFileDialogFilter
        {
            get
            {
                return string.Format("{0} (*.{1})|*.{1}|Všechny soubory (*.*)|*.*",
                    FileDescription, FileExtension);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Načte konfigurační soubor.
        /// </summary>
        /// <param name="fileName">Jméno souboru.</param>
        public void Load(string fileName)
        {
            try
            {
                this.Document.XmlResolver = null;
                this.Document.Load(fileName);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uloží konfigurační soubor.
        /// </summary>
        /// <param name="fileName">Jméno souboru.</param>
        public void Save(string fileName)
        {
            this.Document.Save(fileName);
        }
        #endregion

        #region String Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, string value)
        {
            XmlNode valueNode = this.Document.DocumentElement.SelectSingleNode(name);
            if (valueNode == null)
            {
                valueNode = this.Document.CreateNode(XmlNodeType.Element, name, null);
            }
            MyXml.SetAttribute(valueNode, ValueAttributeName, value);
            if (value == null)
            {
                MyXml.SetAttribute(valueNode, NullFlagAttributeName, true);
            }
            else
            {
                valueNode.Attributes.RemoveNamedItem(NullFlagAttributeName);
            }
            this.Document.DocumentElement.AppendChild(valueNode);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public string GetValue(string name, string defaultValue)
        {
            XmlNode valueNode = null;
            XmlAttribute valueAttribute = null;
            XmlAttribute isNullAttribute = null;
            bool isNull = false;

            if (this.Document.DocumentElement != null)
            {
                valueNode = this.Document.DocumentElement[name];
                if (valueNode != null)
                {
                    valueAttribute = valueNode.Attributes[ValueAttributeName];
                    isNullAttribute = valueNode.Attributes[NullFlagAttributeName];
                    if (isNullAttribute != null)
                    {
                        bool.TryParse(isNullAttribute.Value, out isNull);
                    }
                    if (isNull)
                    {
                        return null;
                    }
                    if (valueAttribute != null)
                    {
                        return valueAttribute.Value;
                    }
                }
            }

            return defaultValue;
        }
        #endregion

        #region System.Nullable<bool> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<bool> value)
        {
            if (value.HasValue)
            {
                SetValue(name, value.Value.ToString(NumberFormatInfo.InvariantInfo));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, bool value)
        {
            SetValue(name, (Nullable<bool>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<bool> GetValue(string name, Nullable<bool> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            bool value;
            if (bool.TryParse(stringValue, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public bool GetValue(string name, bool defaultValue)
        {
            bool? returnValue = GetValue(name, (bool?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<int> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<int> value)
        {
            if (value.HasValue)
            {
                SetValue(name, value.Value.ToString(NumberFormatInfo.InvariantInfo));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, int value)
        {
            SetValue(name, (Nullable<int>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<int> GetValue(string name, Nullable<int> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            int value;
            if (int.TryParse(stringValue, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public int GetValue(string name, int defaultValue)
        {
            int? returnValue = GetValue(name, (int?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<float> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<float> value)
        {
            if (value.HasValue)
            {
                if (value.Value >= float.MaxValue)
                {
                    SetValue(name, MaxValueString);
                    return;
                }

                if (value.Value <= float.MinValue)
                {
                    SetValue(name, MinValueString);
                    return;
                }

                SetValue(name, value.Value.ToString(NumberFormatInfo.InvariantInfo));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, float value)
        {
            SetValue(name, (Nullable<float>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<float> GetValue(string name, Nullable<float> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            if (stringValue == MinValueString)
            {
                return float.MinValue;
            }

            if (stringValue == MaxValueString)
            {
                return float.MaxValue;
            }

            float value;
            if (float.TryParse(stringValue, NumberStyles.Any,
                NumberFormatInfo.InvariantInfo, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public float GetValue(string name, float defaultValue)
        {
            float? returnValue = GetValue(name, (float?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<double> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<double> value)
        {
            if (value.HasValue)
            {
                if (value.Value >= double.MaxValue)
                {
                    SetValue(name, MaxValueString);
                    return;
                }

                if (value.Value <= double.MinValue)
                {
                    SetValue(name, MinValueString);
                    return;
                }

                SetValue(name, value.Value.ToString(NumberFormatInfo.InvariantInfo));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, double value)
        {
            SetValue(name, (Nullable<double>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<double> GetValue(string name, Nullable<double> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            if (stringValue == MinValueString)
            {
                return double.MinValue;
            }

            if (stringValue == MaxValueString)
            {
                return double.MaxValue;
            }

            double value;
            if (double.TryParse(stringValue, NumberStyles.Any,
                NumberFormatInfo.InvariantInfo, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public double GetValue(string name, double defaultValue)
        {
            double? returnValue = GetValue(name, (double?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<decimal> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<decimal> value)
        {
            if (value.HasValue)
            {
                if (value.Value >= decimal.MaxValue)
                {
                    SetValue(name, MaxValueString);
                    return;
                }

                if (value.Value <= decimal.MinValue)
                {
                    SetValue(name, MinValueString);
                    return;
                }

                SetValue(name, value.Value.ToString(NumberFormatInfo.InvariantInfo));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, decimal value)
        {
            SetValue(name, (Nullable<decimal>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<decimal> GetValue(string name, Nullable<decimal> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            if (stringValue == MinValueString)
            {
                return decimal.MinValue;
            }

            if (stringValue == MaxValueString)
            {
                return decimal.MaxValue;
            }

            decimal value;
            if (decimal.TryParse(stringValue, NumberStyles.Any,
                NumberFormatInfo.InvariantInfo, out value))
            {
                return value;
            }

            return defaultValue;
        } 
        
        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public decimal GetValue(string name, decimal defaultValue)
        {
            decimal? returnValue = GetValue(name, (decimal?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<DateTime>
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<DateTime> value)
        {
            if (value.HasValue)
            {
                if (value.Value >= DateTime.MaxValue)
                {
                    SetValue(name, MaxValueString);
                    return;
                }

                if (value.Value <= DateTime.MinValue)
                {
                    SetValue(name, MinValueString);
                    return;
                }

                SetValue(name, value.Value.ToString("s"));
            }
            else
            {
                SetValue(name, (string)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, DateTime value)
        {
            SetValue(name, (Nullable<DateTime>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<DateTime> GetValue(string name, Nullable<DateTime> defaultValue)
        {
            string stringValue = GetValue(name, string.Empty);

            if (String.IsNullOrEmpty(stringValue))
            {
                return null;
            }

            if (stringValue == MinValueString)
            {
                return DateTime.MinValue;
            }

            if (stringValue == MaxValueString)
            {
                return DateTime.MaxValue;
            }

            DateTime value;
            if (DateTime.TryParse(stringValue, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public DateTime GetValue(string name, DateTime defaultValue)
        {
            DateTime? returnValue = GetValue(name, (DateTime?)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region System.Nullable<Color> Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Nullable<Color> value)
        {
            if (value.HasValue)
            {
                SetValue(name, value.Value.ToArgb());
            }
            else
            {
                SetValue(name, (Nullable<int>)null);
            }
        }

        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Color value)
        {
            SetValue(name, (Nullable<Color>)value);
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Nullable<Color> GetValue(string name, Nullable<Color> defaultValue)
        {
            Nullable<int> value;

            value = GetValue(name, defaultValue.HasValue ? (Nullable<int>)defaultValue.Value.ToArgb() : null);

            if (value.HasValue)
            {
                return Color.FromArgb(value.Value);
            }

            return null;
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Color GetValue(string name, Color defaultValue)
        {
            Nullable<Color> returnValue = GetValue(name, (Nullable<Color>)defaultValue);
            return returnValue.GetValueOrDefault(defaultValue);
        }
        #endregion

        #region Font Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Font value)
        {
            if (value == null)
            {
                SetValue(name, (string)null);
            }
            else
            {
                FontConverter converter = new FontConverter();
                SetValue(name, converter.ConvertToInvariantString(value));
            }
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Font GetValue(string name, Font defaultValue)
        {
            Font value = null;
            string stringValue = GetValue(name, (string)null);
            if (!string.IsNullOrEmpty(stringValue))
            {
                FontConverter converter = new FontConverter();
                value = converter.ConvertFromInvariantString(stringValue) as Font;
            }

            if (value != null)
            {
                return value;
            }

            return defaultValue;
        }
        #endregion

        #region System.Enum Type Methods
        /// <summary>
        /// Nastaví hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="value">Nastavovaná hodnota.</param>
        public void SetValue(string name, Enum value)
        {
            SetValue(name, value.ToString());
        }

        /// <summary>
        /// Vrací hodnotu.
        /// </summary>
        /// <param name="name">Název uzlu, ve kterém je hodnota uložena.</param>
        /// <param name="defaultValue">Výchozí hodnota pro případ, kdy hodnota ve
        /// konfiguračním souboru není.</param>
        /// <returns></returns>
        public Enum GetValue(string name, Enum defaultValue)
        {
            string stringValue;

            stringValue = GetValue(name, string.Empty);
            if (string.IsNullOrEmpty(stringValue))
            {
                return defaultValue;
            }

            return (Enum)Enum.Parse(defaultValue.GetType(), stringValue);
        }
        #endregion
    }
}
