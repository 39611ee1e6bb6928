/*
 * Tests the GALMEZA DES and SHA-1 helpers and MyZIP's text compression, including how each handles
 * empty and broken input.
 */
using System;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class CryptoZipTests
    {
        [Fact]
        public void DesRoundTripsWithTheSameKey()
        {
            string crypted = SimpleCrypto.String2Des("GAG", "tajné heslo");
            Assert.NotEqual("tajné heslo", crypted);
            Assert.Equal("tajné heslo", SimpleCrypto.Des2String("GAG", crypted));
            Assert.NotEqual("tajné heslo", SimpleCrypto.Des2String("jiný klíč", crypted));
        }

        [Fact]
        public void DesGivesEmptyTextForEmptyOrBrokenInput()
        {
            // Null, text that is not base64, and five zero bytes that are valid base64 but not
            // valid ciphertext all give an empty string.
            Assert.Equal(string.Empty, SimpleCrypto.Des2String("GAG", null));
            Assert.Equal(string.Empty, SimpleCrypto.Des2String("GAG", "není base64!"));
            Assert.Equal(string.Empty, SimpleCrypto.Des2String("GAG", Convert.ToBase64String(new byte[5])));
        }

        [Fact]
        public void Sha1OfUnicodeText()
        {
            Assert.Equal("nwT0GoSFFBYgUOPWjBp6u0QdwrU=", SimpleCrypto.String2SHA1("abc"));
            // The hex form is upper case, two digits for each of the 20 bytes.
            Assert.Equal("9F04F41A848514162050E3D68C1A7ABB441DC2B5", SimpleCrypto.String2SHA1HEX("abc"));
        }

        [Fact]
        public void ZipRoundTripsText()
        {
            string text = string.Concat(System.Linq.Enumerable.Repeat("Žluťoučký kůň; ", 200));
            string compressed = MyZIP.Compress(text);
            // The same phrase repeated 200 times shrinks to under a quarter of its length, even
            // after base64.
            Assert.True(compressed.Length < text.Length / 4);
            // The decoded data starts with the text's UTF-8 byte count as a four-byte integer.
            Assert.Equal(System.Text.Encoding.UTF8.GetByteCount(text), BitConverter.ToInt32(Convert.FromBase64String(compressed), 0));
            Assert.Equal(text, MyZIP.Decompress(compressed));
            Assert.Equal(string.Empty, MyZIP.Decompress(MyZIP.Compress(string.Empty)));
            // Unlike Des2String, Decompress does not hide bad base64; it throws FormatException.
            Assert.Throws<FormatException>(() => MyZIP.Decompress("není base64!"));
        }
    }
}
