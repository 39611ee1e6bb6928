namespace System.Text
{
    /// <summary>
    /// Transkodovací tabulka, která transkoduje CZ a SK diakritické znaky z ISO-8559-2
    /// na vzhled znaků ISO-8859-1. Tj například na písmeno 'ž' se zapíše písmeno 'z'. Tato
    /// tabulka je vhodná pro transkodovho v systémech, které nepodporují CZ a SK diakritiku.
    /// </summary>
    public class ASCIIEncodingNoCZ : ASCIIEncoding
    {
        /// <summary>
        /// Statická implicitně nastavená instance takového kodovacího schématu.
        /// </summary>
        public static ASCIIEncodingNoCZ ASCIINoCZ => new ASCIIEncodingNoCZ();

        // interni kodovaci enkoder
        private ASCIIEncoderNoCZ m_Encoder = new ASCIIEncoderNoCZ();

        /// <summary>
        /// Méodou pro převod řetězce do cíleného kódového stránkování.
        /// </summary>
        /// <param name="text">Text, který má být kodován.</param>
        /// <returns>Kodovany řetězec. </returns>
        public string GetString(string text)
        {
            ASCIIEncoderNoCZ encoder = new ASCIIEncoderNoCZ();

            byte[] bytes = new byte[text.Length];
            encoder.GetBytes(text.ToCharArray(), 0, bytes.Length, bytes, 0, true);
            return ASCIIEncoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// Název vytvořeného schématu.
        /// </summary>
        public override string EncodingName => base.EncodingName + " without Czech and Slovac diacritic marks";

        /// <summary>
        /// Název těla.
        /// </summary>
        public override string BodyName => base.BodyName + "-nocz";

        /// <summary>
        /// Název hlavičky.
        /// </summary>
        public override string HeaderName => base.BodyName + "-nocz";

        /// <summary>
        /// Název cíleného kódování.
        /// </summary>
        public override string WebName => base.BodyName + "-nocz";

        /// <summary>
        /// Kódová stránka.
        /// </summary>
        public override int CodePage => 0;

        /// <summary>
        /// Metoda pro transkodování řetězce do cíleného kódování.
        /// </summary>
        /// <param name="s">Transkodovaný objekt.</param>
        /// <param name="charIndex"></param>
        /// <param name="charCount"></param>
        /// <param name="bytes">Pole s byte.</param>
        /// <param name="byteIndex"></param>
        /// <returns></returns>
        public override int GetBytes(string s, int charIndex, int charCount, byte[] bytes, int byteIndex) => GetBytes(s.ToCharArray(), charIndex, charCount, bytes, byteIndex);

        /// <summary>
        /// Metoda pro transkodování pole dat do pole cíleného kódování.
        /// </summary>
        /// <param name="chars">Pole dat, které má být transkodováno.</param>
        /// <param name="charIndex"></param>
        /// <param name="charCount"></param>
        /// <param name="bytes">Pole s byte.</param>
        /// <param name="byteIndex"></param>
        /// <returns></returns>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) => m_Encoder.GetBytes(chars, charIndex, charCount, bytes, byteIndex, true);

        /// <summary>
        /// Vrací transformační enkodér.
        /// </summary>
        /// <returns> ASCIIEncoderNoCZ.</returns>
        public override Encoder GetEncoder() => new ASCIIEncoderNoCZ();
    }

}
