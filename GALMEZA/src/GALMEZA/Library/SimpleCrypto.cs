using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GALMEZA.Library
{
    /// <summary>
    /// Zjednodušení přístupu k poskytovaným šifrovacím algoritmům.
    /// </summary>
    public class SimpleCrypto
    {
        /// <summary>
        /// Prázdný konstruktor.
        /// </summary>
        private SimpleCrypto()
        {
        }

        /// <summary>
        /// Zakóduje řetězec s použitím DES kódu.
        /// </summary>
        /// <param name="inputKey">Klíč.</param>
        /// <param name="publicString">Kódovaný řetězec.</param>
        /// <returns>Zakodovaný řetězec v formě base64.</returns>
        public static string String2Des(string inputKey, string publicString)
        {
            byte[] stringBytes = Encoding.Unicode.GetBytes(publicString);
            byte[] validKey = ValidKey(inputKey, 8);
            MemoryStream outputStream = new MemoryStream();
            ICryptoTransform desencrypt = new DESCryptoServiceProvider().CreateEncryptor(validKey, validKey);
            CryptoStream cryptostream = new CryptoStream(outputStream, desencrypt, CryptoStreamMode.Write);
            cryptostream.Write(stringBytes, 0, stringBytes.Length);
            cryptostream.FlushFinalBlock();
            return Convert.ToBase64String(outputStream.ToArray());
        }

        /// <summary>
        /// Odkóduje řetězec s použitím DES kódu.
        /// </summary>
        /// <param name="inputKey">Klíč.</param>
        /// <param name="cryptedString">Zakódovaný řetězec ve formě base64.</param>
        /// <returns>Odkodovaný řetězec.</returns>
        public static string Des2String(string inputKey, string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
                return String.Empty;
            }
            try
            {
                byte[] cryptedStringBytes = Convert.FromBase64String(cryptedString);
                byte[] validKey = ValidKey(inputKey, 8);
                MemoryStream inputStream = new MemoryStream(cryptedStringBytes, 0, cryptedStringBytes.Length);
                ICryptoTransform desdecrypt = new DESCryptoServiceProvider().CreateDecryptor(validKey, validKey);
                StreamReader outputReader = new StreamReader(new CryptoStream(inputStream, desdecrypt, CryptoStreamMode.Read), Encoding.Unicode);
                return outputReader.ReadToEnd();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Zakóduje řetězec s použitím SHA1 kódu.
        /// </summary>
        /// <param name="publicString"></param>
        /// <returns>Zakodovaný řetězec v formě base64.</returns>
        public static string String2SHA1(string publicString)
        {
            byte[] stringBytes = Encoding.Unicode.GetBytes(publicString);
            SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider();
            return Convert.ToBase64String(sha1Hash.ComputeHash(stringBytes));
        }

        /// <summary>
        /// Zakóduje řetězec s použitím SHA1 kódu.
        /// </summary>
        /// <param name="publicString"></param>
        /// <returns>Zakodovaný řetězec v HEX.</returns>
        public static string String2SHA1HEX(string publicString)
        {
            byte[] stringBytes = Encoding.Unicode.GetBytes(publicString);
            SHA1CryptoServiceProvider sha1Hash = new SHA1CryptoServiceProvider();
            byte[] encodedString = sha1Hash.ComputeHash(stringBytes);
            string s = string.Empty;
            for (int i = 0; i < encodedString.Length; i++)
                s += string.Format("{0:X2}", encodedString[i]);
            return s;
        }

        /// <summary>
        /// Pomocná procedura, kterou lze snadno upravit při změně požadavků 
        /// na konverzi klíče do validní formy (konkrétní velikosti).
        /// </summary>
        /// <param name="inputKey">Vstupní klíč.</param>
        /// <param name="validLength">Validní (přípustná nebo požadovaná) délka klíče.</param>
        /// <returns>Klíč v přípustné délce.</returns>
        private static byte[] ValidKey(string inputKey, int validLength)
        {
            byte[] sha1Key = Encoding.UTF8.GetBytes(String2SHA1(inputKey));
            byte[] validKey = new byte[validLength];
            for (int i = 0; i < validLength; i++)
                validKey[i] = sha1Key[i];
            return validKey;
        }
    }
}
