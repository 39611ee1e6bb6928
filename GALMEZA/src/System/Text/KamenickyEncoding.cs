/*
 * Defines a single-byte text encoding based on a 256-entry table that maps each byte to one
 * character. Bytes 0–127 map to the same code, and 128–255 map to Czech and Slovak letters,
 * line-drawing characters and math symbols. KamenickyDecoder reads the table directly from byte to
 * char. KamenickyEncoder inverts the table into a char-to-byte dictionary and writes 63 for any
 * character it cannot find. Each byte yields exactly one char and each char exactly one byte, so
 * the count methods return the input length and the buffers here are sized by it.
 */
using System.Text;

namespace System.Text
{
    /// <summary>
    /// Encoding pro znaky z DOSu.
    /// </summary>
    public class KamenickyEncoding : ASCIIEncoding
    {
        // dekódovací a kódovací tabulka pro převod z ASCII a do ASCII
        internal static char[] TranslateTable;

        /// <summary>
        /// Přiřazení znakové sady k jednotlivým položkám.
        /// </summary>
        static KamenickyEncoding()
        {
            // The table is filled once, when the type is initialized. The static constructors of
            // KamenickyEncoder and KamenickyDecoder read this field, and touching it from there
            // runs this constructor first, so they never see an unfilled table.
            TranslateTable = new char[256];

            // The lower half maps to itself, so byte 65 stays 'A'. The loop variable is a byte:
            // with the bound 127 it stops at 128, whereas a bound of 255 could never become false
            // and would loop forever.
            for (byte b = 0; b <= 127; b++) TranslateTable[b] = (char)b;

            // Indexes 128 through 255 each get exactly one assignment below, in order, so no slot
            // keeps the default '\0'. Every character in the whole table must stay distinct, the
            // lower half included, because KamenickyEncoder adds each one as a dictionary key and
            // Add throws on a duplicate, which would fail that type's initializer.
            TranslateTable[128] = 'Č';
            TranslateTable[129] = 'ü';
            TranslateTable[130] = 'é';
            TranslateTable[131] = 'ď';
            TranslateTable[132] = 'ä';
            TranslateTable[133] = 'Ď';
            TranslateTable[134] = 'Ť';
            TranslateTable[135] = 'č';
            TranslateTable[136] = 'ě';
            TranslateTable[137] = 'Ě';
            TranslateTable[138] = 'Ĺ';
            TranslateTable[139] = 'Í';
            TranslateTable[140] = 'ľ';
            TranslateTable[141] = 'ĺ';
            TranslateTable[142] = 'Ä';
            TranslateTable[143] = 'Á';
            TranslateTable[144] = 'É';
            TranslateTable[145] = 'ž';
            TranslateTable[146] = 'Ž';
            TranslateTable[147] = 'ô';
            TranslateTable[148] = 'ö';
            TranslateTable[149] = 'Ó';
            TranslateTable[150] = 'ů';
            TranslateTable[151] = 'Ú';
            TranslateTable[152] = 'ý';
            TranslateTable[153] = 'Ö';
            TranslateTable[154] = 'Ü';
            TranslateTable[155] = 'Š';
            TranslateTable[156] = 'Ľ';
            TranslateTable[157] = 'Ý';
            TranslateTable[158] = 'Ř';
            TranslateTable[159] = 'ť';
            TranslateTable[160] = 'á';
            TranslateTable[161] = 'í';
            TranslateTable[162] = 'ó';
            TranslateTable[163] = 'ú';
            TranslateTable[164] = 'ň';
            TranslateTable[165] = 'Ň';
            TranslateTable[166] = 'Ů';
            TranslateTable[167] = 'Ô';
            TranslateTable[168] = 'š';
            TranslateTable[169] = 'ř';
            TranslateTable[170] = 'ŕ';
            TranslateTable[171] = 'Ŕ';
            TranslateTable[172] = '¼';
            TranslateTable[173] = '¡';
            TranslateTable[174] = '«';
            TranslateTable[175] = '»';
            // Entries 176 to 223 are block and line-drawing characters. Encoding maps them back to
            // these bytes only when the caller passes exactly these code points; a similar-looking
            // character that is absent from the table becomes 63.
            TranslateTable[176] = '░';
            TranslateTable[177] = '▒';
            TranslateTable[178] = '▓';
            TranslateTable[179] = '│';
            TranslateTable[180] = '┤';
            TranslateTable[181] = '╡';
            TranslateTable[182] = '╢';
            TranslateTable[183] = '╖';
            TranslateTable[184] = '╕';
            TranslateTable[185] = '╣';
            TranslateTable[186] = '║';
            TranslateTable[187] = '╗';
            TranslateTable[188] = '╝';
            TranslateTable[189] = '╜';
            TranslateTable[190] = '╛';
            TranslateTable[191] = '┐';
            TranslateTable[192] = '└';
            TranslateTable[193] = '┴';
            TranslateTable[194] = '┬';
            TranslateTable[195] = '├';
            TranslateTable[196] = '─';
            TranslateTable[197] = '┼';
            TranslateTable[198] = '╞';
            TranslateTable[199] = '╟';
            TranslateTable[200] = '╚';
            TranslateTable[201] = '╔';
            TranslateTable[202] = '╩';
            TranslateTable[203] = '╦';
            TranslateTable[204] = '╠';
            TranslateTable[205] = '═';
            TranslateTable[206] = '╬';
            TranslateTable[207] = '╧';
            TranslateTable[208] = '╨';
            TranslateTable[209] = '╤';
            TranslateTable[210] = '╥';
            TranslateTable[211] = '╙';
            TranslateTable[212] = '╘';
            TranslateTable[213] = '╒';
            TranslateTable[214] = '╓';
            TranslateTable[215] = '╫';
            TranslateTable[216] = '╪';
            TranslateTable[217] = '┘';
            TranslateTable[218] = '┌';
            TranslateTable[219] = '█';
            TranslateTable[220] = '▄';
            TranslateTable[221] = '▌';
            TranslateTable[222] = '▐';
            TranslateTable[223] = '▀';
            // Entries 224 to 255 are Greek letters and math symbols. 'ß' here and 'µ' at 230 count
            // as table characters, so they also must not appear at any other index.
            TranslateTable[224] = 'α';
            TranslateTable[225] = 'ß';
            TranslateTable[226] = 'Γ';
            TranslateTable[227] = 'π';
            TranslateTable[228] = 'Σ';
            TranslateTable[229] = 'σ';
            TranslateTable[230] = 'µ';
            TranslateTable[231] = 'τ';
            TranslateTable[232] = 'Φ';
            TranslateTable[233] = 'Θ';
            TranslateTable[234] = 'Ω';
            TranslateTable[235] = 'δ';
            TranslateTable[236] = '∞';
            TranslateTable[237] = 'φ';
            TranslateTable[238] = 'ε';
            TranslateTable[239] = '∩';
            TranslateTable[240] = '≡';
            TranslateTable[241] = '±';
            TranslateTable[242] = '≥';
            TranslateTable[243] = '≤';
            TranslateTable[244] = '⌠';
            TranslateTable[245] = '⌡';
            TranslateTable[246] = '÷';
            TranslateTable[247] = '≈';
            TranslateTable[248] = '°';
            TranslateTable[249] = '∙';
            TranslateTable[250] = '·';
            TranslateTable[251] = '√';
            TranslateTable[252] = 'ⁿ';
            TranslateTable[253] = '²';
            TranslateTable[254] = '■';
            TranslateTable[255] = 'ÿ';
        }

        /// <summary>
        /// Dekodér textu.
        /// </summary>
        /// <returns>Dekodér.</returns>
        public override Decoder GetDecoder() => new KamenickyDecoder();

        /// <summary>
        /// Enkodér textu.
        /// </summary>
        /// <returns>Enkodér.</returns>
        public override Encoder GetEncoder() => new KamenickyEncoder();

        /// <summary>
        /// Název kódovacího schematu - body.
        /// </summary>
        public override string BodyName => "kamenicky";

        /// <summary>
        /// Název kódovacího schematu - header.
        /// </summary>
        public override string HeaderName => "kamenicky";

        /// <summary>
        /// Název kódovacího schematu.
        /// </summary>
        public override string WebName => "kamenicky";

        /// <summary>
        /// Kódová stránka.
        /// </summary>
        public override int CodePage => 895;

        /// <summary>
        /// Kódové stránka ve Windows.
        /// </summary>
        public override int WindowsCodePage => 1250;

        /// <summary>
        /// Celý název kódovací schematu.
        /// </summary>
        public override string EncodingName => "Čeština a slovenština (DOS - Kamenických)";

        /// <summary>
        /// Metoda pro dekódování textu. 
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public override string GetString(byte[] bytes)
        {
            // A fresh decoder is created on each call, so no state carries over between calls. Its
            // GetCharCount returns the byte count, which gives one slot per byte; an empty array
            // yields an empty string.
            Decoder decoder = GetDecoder();
            char[] chars = new char[decoder.GetCharCount(bytes, 0, bytes.Length)];
            int len = decoder.GetChars(bytes, 0, bytes.Length, chars, 0);

            // len always equals bytes.Length, because GetChars writes exactly byteCount characters
            // and returns that count.
            return new string(chars, 0, len);
        }

        /// <summary>
        /// Metoda pro kódování řetězce.
        /// </summary>
        /// <param name="s"> Řetezec, který se bude kódovat.</param>
        /// <returns>Překódovaný řetězec.</returns>
        public override byte[] GetBytes(string s) => GetBytes(s.ToCharArray());

        /// <summary>
        /// Počet byte v Stringu.
        /// </summary>
        /// <param name="chars">Znaky.</param>
        /// <returns>Velikost pole.</returns>
        public override int GetByteCount(string chars) => GetEncoder().GetByteCount(chars.ToCharArray(), 0, chars.Length, true);

        /// <summary>
        /// Metoda pro kódování pole dat.
        /// </summary>
        /// <param name="chars">Pro překódování.</param>
        /// <returns>Překódovaný řetězec.</returns>
        public override byte[] GetBytes(char[] chars)
        {
            // As an example, "Žár" encodes to 146, 160 and 114: Ž and á go through the reverse
            // dictionary, and r comes from the identical lower half. A character missing from the
            // table, such as '€', becomes 63.
            Encoder encoder = GetEncoder();
            // GetByteCount returns chars.Length, one byte per char, so the array needs no trimming
            // after encoding.
            byte[] bytes = new byte[encoder.GetByteCount(chars, 0, chars.Length, true)];
            // The returned count is ignored because it always equals chars.Length and the array is
            // already exactly that long.
            encoder.GetBytes(chars, 0, chars.Length, bytes, 0, true);
            return bytes;
        }

        /// <summary>
        /// Metoda pro kódování části pole znaků do pole byte.
        /// </summary>
        public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex) => GetEncoder().GetBytes(chars, charIndex, charCount, bytes, byteIndex, true);

        /// <summary>
        /// Metoda pro kódování části řetězce do pole byte.
        /// </summary>
        public override int GetBytes(string s, int charIndex, int charCount, byte[] bytes, int byteIndex) => GetBytes(s.ToCharArray(), charIndex, charCount, bytes, byteIndex);

        /// <summary>
        /// Metoda pro dekódování části pole byte do pole znaků.
        /// </summary>
        public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex) => GetDecoder().GetChars(bytes, byteIndex, byteCount, chars, charIndex);

        /// <summary>
        /// Metoda pro dekódování části pole byte.
        /// </summary>
        public override string GetString(byte[] bytes, int index, int count) => new string(GetChars(bytes, index, count));
    }
}
