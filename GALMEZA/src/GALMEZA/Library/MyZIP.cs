using System;
using System.IO;
using System.IO.Compression;

namespace GALMEZA.Library
{

    /// <summary>
    /// Komprimace a dekomprimace textu algoritmem ZIP (implicitní jen základní nastavení).
    /// </summary>
    public static class MyZIP
    {

        /// <summary>
        /// Komprimuje daný text a výsledek vrací ve formě base64.
        /// </summary>
        /// <param name="text">Komprimovaný text</param>
        /// <returns>Vstupní text ve formě base64.</returns>
        public static string Compress(string text)
        {
            // nejdříve celý text převedeme na pole byte (UTF-8)
            byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(text);
            // vytvoříme si cílový datový tok a spustíme v něm kompresi
            MemoryStream outputStream = new MemoryStream();
            // komprimační datový tok zapisuje do outputStream, který po jeho
            // uzavření zůstane otevřený
            using (GZipStream compressorStream = new GZipStream(outputStream, CompressionMode.Compress, true))
                compressorStream.Write(textBytes, 0, textBytes.Length);

            // na outputu jsou již komprimovaná data
            outputStream.Position = 0;
            // vytvoříme si pole byte o velikosti komprimovaných dat
            byte[] destinationBytes = new byte[outputStream.Length];
            // do tohoto pole zkopírujeme data z komprimačního datového toku
            outputStream.Read(destinationBytes, 0, destinationBytes.Length);
            // v dalším kroku si vytvoříme nové pole, které oproti starému bude
            // mít 4 byte navíc (přidaná délka původního textu)
            byte[] compressedBytes = new byte[destinationBytes.Length + 4];
            // zkopírujeme komprimované pole dat do nového pole na pozici 4
            // (0,1,2,3 bude obsahovat délku původního textu, která jeden datový typ int)
            Buffer.BlockCopy(destinationBytes, 0, compressedBytes, 4, destinationBytes.Length);
            // do prvních 4 byte nového pole zkopírujeme délku textu
            Buffer.BlockCopy(BitConverter.GetBytes(textBytes.Length), 0, compressedBytes, 0, 4);
            // nakonec převedeme pole na base64
            return System.Convert.ToBase64String(compressedBytes);
        }

        /// <summary>
        /// Dekomprimuje text ve formě base64.
        /// </summary>
        /// <param name="compressedText">Komprimovaný text ve formě base64</param>
        /// <returns>Původní text, který byl komprimován metodou Compress.</returns>
        public static string Decompress(string compressedText)
        {
            // nejdříve převedeme kompletní komprimovaný text na pole byte
            byte[] compressedBytes = System.Convert.FromBase64String(compressedText);
            // vytvoříme paměťový datový tok
            using (MemoryStream inputStream = new MemoryStream())
            {
                // získáme první 4 byte - délku původního textu = int (32bit)
                int dataLength = BitConverter.ToInt32(compressedBytes, 0);
                // zkopírujeme originální data z pole do paměťového datového toku (bez prvních 4 bytů)
                inputStream.Write(compressedBytes, 4, compressedBytes.Length - 4);
                // vytvoříme si pole, pro dekomprimovaná data
                byte[] decompressedBytes = new byte[dataLength];
                // na začátek inputStreamu
                inputStream.Position = 0;
                // dekomprimační datový tok čte ze vstupního datového toku,
                // dokud není načtena celá délka původních dat
                using (GZipStream decompressorStream = new GZipStream(inputStream, CompressionMode.Decompress))
                {
                    int totalRead = 0;
                    int read;
                    while (totalRead < decompressedBytes.Length
                        && (read = decompressorStream.Read(decompressedBytes, totalRead, decompressedBytes.Length - totalRead)) > 0)
                    {
                        totalRead += read;
                    }
                }

                // vrátíme pole na string a s UTF-8 kódováním
                return System.Text.Encoding.UTF8.GetString(decompressedBytes);
            }
        }
    }
}
