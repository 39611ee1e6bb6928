using System;
using System.Text;

namespace System.Text
{
    /// <summary>
    /// Dekodér.
    /// </summary>
    public class KamenickyDecoder : Decoder
    {
        // dekódovací tabulka
        private static char[] _DecodeTable;

        /// <summary>
        /// Vrací dekódovací tabulku.
        /// </summary>
        static KamenickyDecoder()
        {
            _DecodeTable = KamenickyEncoding.TranslateTable;
        }

        /// <summary>
        /// Počet byte v pole.
        /// </summary>
        /// <param name="bytes">Pole byte.</param>
        /// <param name="index">Index do pole byte.</param>
        /// <param name="count">Počet byte v poli.</param>
        /// <returns>Počet byte v poli.</returns>
        public override int GetCharCount(byte[] bytes, int index, int count) => count;

        /// <summary>
        /// Vrací pole dekódoených znaků.
        /// </summary>
        /// <param name="bytes">Pole byte.</param>
        /// <param name="byteIndex">Index do pole byte.</param>
        /// <param name="byteCount">Počet byte v poli.</param>
        /// <param name="chars">Pole pro dekódované znaky.</param>
        /// <param name="charIndex">Index počtu znaků.</param>
        /// <returns>Pole dekódovaných znaků.</returns>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
        {
            for (int i = byteIndex; i < byteIndex + byteCount; i++)
                chars[charIndex + (i - byteIndex)] = _DecodeTable[bytes[i]];

            return byteCount;
        }
    }
}
