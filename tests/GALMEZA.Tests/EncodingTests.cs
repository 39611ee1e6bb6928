/*
 * Tests two Encoding subclasses, both directly and through StreamWriter and StreamReader.
 * ASCIIEncodingNoCZ writes accented letters as their bare ASCII letters. KamenickyEncoding uses
 * one byte for each character and reads Czech text back unchanged.
 */
using System.IO;
using System.Text;
using Xunit;

namespace GALMEZA.Tests
{
    public class EncodingTests
    {
        const string Czech = "Příliš žluťoučký kůň úpěl ďábelské ódy, ĽŔÖ";

        [Fact]
        public void AsciiNoCZDropsTheDiacritics()
        {
            Assert.Equal("Prilis zlutoucky kun upel dabelske ody, LRO", ASCIIEncodingNoCZ.ASCIINoCZ.GetString(Czech));
            // Characters with no bare-letter form, such as ß and €, become '?'.
            Assert.Equal("Ma?e ?", ASCIIEncodingNoCZ.ASCIINoCZ.GetString("Maße €"));
        }

        [Fact]
        public void AsciiNoCZWritesAFile()
        {
            MemoryStream stream = new MemoryStream();
            using (StreamWriter writer = new StreamWriter(stream, new ASCIIEncodingNoCZ()))
                writer.Write(Czech);
            // The stream holds exactly the ASCII bytes, so the writer adds no preamble.
            Assert.Equal("Prilis zlutoucky kun upel dabelske ody, LRO", Encoding.ASCII.GetString(stream.ToArray()));
            Assert.Equal(Encoding.ASCII.GetBytes("Zlutoucky"), new ASCIIEncodingNoCZ().GetBytes("Žluťoučký"));
            char[] chars = "Žluť".ToCharArray();
            // Encoding from a char array must leave the caller's array unchanged, which the next
            // assertion checks.
            new ASCIIEncodingNoCZ().GetBytes(chars, 0, chars.Length, new byte[4], 0);
            Assert.Equal("Žluť", new string(chars));
        }

        [Fact]
        public void KamenickyRoundTripsCzechText()
        {
            KamenickyEncoding kamenicky = new KamenickyEncoding();
            byte[] bytes = kamenicky.GetBytes("Čeština ř°");
            // Plain ASCII letters keep their own byte values.
            Assert.Equal(new byte[] { 128, (byte)'e', 168, (byte)'t', (byte)'i', (byte)'n', (byte)'a', (byte)' ', 169, 248 }, bytes);
            Assert.Equal("Čeština ř°", kamenicky.GetString(bytes));
            // €, which has no byte in this encoding, becomes '?'.
            Assert.Equal(new byte[] { (byte)'?', (byte)'x' }, kamenicky.GetBytes("€x"));
            Assert.Equal(3, kamenicky.GetByteCount("Šíř"));
            // Decodes the three bytes starting at index 1: "e", "š" and "t".
            Assert.Equal("ešt", kamenicky.GetString(bytes, 1, 3));
            byte[] buffer = new byte[3];
            kamenicky.GetBytes("Češ", 0, 3, buffer, 0);
            Assert.Equal(new byte[] { 128, (byte)'e', 168 }, buffer);
        }

        [Fact]
        public void KamenickyWritesAndReadsADosFile()
        {
            MemoryStream stream = new MemoryStream();
            using (StreamWriter writer = new StreamWriter(stream, new KamenickyEncoding()))
                writer.Write(Czech);
            byte[] bytes = stream.ToArray();
            // Equal lengths show one byte for each character and no preamble.
            Assert.Equal(Czech.Length, bytes.Length);
            Assert.Equal(Czech, new StreamReader(new MemoryStream(bytes), new KamenickyEncoding()).ReadToEnd());
        }
    }
}
