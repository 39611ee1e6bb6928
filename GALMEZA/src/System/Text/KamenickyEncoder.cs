using System;
using System.Collections.Generic;
using System.Text;

namespace System.Text
{
    /// <summary>
    /// Enkodér, který kóduje text do znakové sady DOS.
    /// </summary>
    public class KamenickyEncoder : Encoder
    {
        // kodovací tabulka
        private static Dictionary<char, byte> _EncodeTable;

        /// <summary>
        /// Naplňuje kodovací tabulku do znakové sady DOS.
        /// </summary>
        static KamenickyEncoder()
        {
            _EncodeTable = new Dictionary<char, byte>(256);

            for (int i = 0; i <= 255; i++)
            {
                byte b = (byte)i;
                _EncodeTable.Add(KamenickyEncoding.TranslateTable[b], b);
            }
        }

        /// <summary>
        /// Vrací počet byte v poli.
        /// </summary>
        /// <param name="chars">text.</param>
        /// <param name="index">Index.</param>
        /// <param name="count">Počet.</param>
        /// <param name="flush">Příznak návratu na začátek.</param>
        /// <returns>Počet byte v poli.</returns>
        public override int GetByteCount(char[] chars, int index, int count, bool flush) => count;

        /// <summary>
        /// Převádí pole znaků do pole byte.
        /// </summary>
        /// <param name="chars">Pole znaků.</param>
        /// <param name="charIndex">Index do pole znaků.</param>
        /// <param name="charCount">Počet znaků.</param>
        /// <param name="bytes">Pole byte.</param>
        /// <param name="byteIndex">Index pole byte.</param>
        /// <param name="flush">Příznak návratu na začátek.</param>
        /// <returns>Počet převedených byte.</returns>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
        {
            byte b = 0;

            for (int i = charIndex; i < charIndex + charCount; i++)
            {
                if (_EncodeTable.TryGetValue(chars[i], out b))
                    bytes[byteIndex + (i - charIndex)] = b;
                else
                    bytes[byteIndex + (i - charIndex)] = 63;
            }

            return charCount;
        }
    }
}
