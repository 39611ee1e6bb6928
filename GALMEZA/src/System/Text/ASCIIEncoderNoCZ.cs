using System;
using System.Collections;

namespace System.Text
{
    /// <summary>
    /// Transkodovací tabulka, která transkoduje CZ a SK diakritické znaky z ISO-8559-2
    /// na vzhled znaků ISO-8859-1. Tj například na písmeno 'ž' se zapíše písmeno 'z'. Tato
    /// tabulka je vhodná pro transkodovho v systémech, které nepodporují CZ a SK diakritiku.
    /// </summary>
    public class ASCIIEncoderNoCZ : Encoder
    {
        // hashovací tabulka pro conversi
        private Hashtable m_Translator;

        // interni enkoder pro ascii
        private Encoder m_Encoder = Encoding.ASCII.GetEncoder();

        /// <summary>
        /// Prozkoumá pole byte, které jsou očekávány po převodu charů do bytes kodovacím 
        /// schematem ASCIIEncoderNoCZ.
        /// </summary>
        /// <param name="chars">Překládáné znaky.</param>
        /// <param name="index">Index počátku překladu.</param>
        /// <param name="count">Počet překládáných znaků.</param>
        /// <param name="flush"></param>
        /// <returns></returns>
        public override int GetByteCount(char[] chars, int index, int count, bool flush) => m_Encoder.GetByteCount(chars, index, count, flush);

        /// <summary>
        /// Metoda pro transkodování pole dat.
        /// </summary>
        /// <param name="chars">Překládáné znaky.</param>
        /// <param name="charIndex"></param>
        /// <param name="charCount"></param>
        /// <param name="bytes"></param>
        /// <param name="byteIndex"></param>
        /// <param name="flush"></param>
        /// <returns></returns>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex, bool flush)
        {
            chars = (char[])chars.Clone(); // the caller's characters stay as they were
            for (int i = charIndex + charCount - 1; i >= charIndex; i--)
            {
                if (chars[i] >= 193)
                    if (m_Translator.ContainsKey(chars[i]))
                        chars[i] = (char)m_Translator[chars[i]];
            }
            return m_Encoder.GetBytes(chars, charIndex, charCount, bytes, byteIndex, flush);
        }

        /// <summary>
        /// Konverzní mapa mezi ISO-8859-2 a ISO-8859-1 (Kompatibilní s advance Windows encodingem).
        /// Jen pro českou a slovenskou diakritiku. 
        /// </summary>
        public ASCIIEncoderNoCZ()
        {
            string source = "áčďéěíľňóŕřšťúůýžöÁČĎÉĚÍĽŇÓŔŘŠŤÚŮÝŽÖűŰ";
            string destination = "acdeeilnorrstuuyzoACDEEILNORRSTUUYZOuU";
            int l = source.Length;
            m_Translator = new Hashtable(l);
            for (int i = 0; i < l; i++)
                m_Translator.Add(source[i], destination[i]);
        }

    }

}
