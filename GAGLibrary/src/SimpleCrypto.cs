/*
 * Encrypts and decrypts Unicode text with DES and computes SHA1 hashes as Base64 or hex.
 * String2Des and Des2String both derive their key through ValidKey, which hashes the key string
 * with String2SHA1 and keeps the leading bytes of that Base64 text. The same input string
 * therefore gives the same 8 bytes on both sides. Des2String returns an empty string on any
 * failure.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;


namespace GALMEZA.GAG.GAGLibrary
{

	public class SimpleCrypto
	{

		/// <summary>
		/// Every member is static, and this private constructor prevents instances.
		/// </summary>
		private SimpleCrypto()
		{
		}

		/// <summary>
		/// Funkce pro kryptaci řetezce pomocí algoritmu DES
		/// A jako klíč slouzi SHA1 hash jiného řetezce
		/// </summary>
		public static string String2Des(string inputKey, string publicString)
		{

			byte[] aValue;
			byte[] bKey;

			aValue = Encoding.Unicode.GetBytes(publicString);
			// Eight bytes is the DES key size.
			bKey = ValidKey(inputKey, 8);


			MemoryStream msEncrypt = new MemoryStream();

			DESCryptoServiceProvider DesProvider = new DESCryptoServiceProvider();

			// The same bytes serve as both key and IV, so Des2String must pass them the same way
			// to decrypt.
			ICryptoTransform Encryptor = DesProvider.CreateEncryptor(bKey, bKey);

			CryptoStream EncryptStream = new CryptoStream(msEncrypt, Encryptor, CryptoStreamMode.Write);

			EncryptStream.Write(aValue, 0, aValue.Length);
			// Writes the padded last block; without it the Base64 output would lack the final
			// bytes.
			EncryptStream.FlushFinalBlock();

			return Convert.ToBase64String(msEncrypt.ToArray());


		}


		/// <summary>
		/// Funkce pro dekryptaci řeteze pomocí altgoritmu DES
		/// A jako klíč slouží SHA1 hash jiného řetezce
		/// </summary>
		public static string Des2String(string inputKey, string cryptedString)
		{
			try
			{
				byte[] aValue;
				byte[] bKey;

				aValue = Convert.FromBase64String(cryptedString);

				MemoryStream msDecrypt = new MemoryStream(aValue, 0, aValue.Length);

				bKey = ValidKey(inputKey, 8);

				DESCryptoServiceProvider DesProvider = new DESCryptoServiceProvider();

				ICryptoTransform Decryptor = DesProvider.CreateDecryptor(bKey, bKey);

				CryptoStream DecryptStream = new CryptoStream(msDecrypt, Decryptor, CryptoStreamMode.Read);

				// UTF-16 decoding matches the Encoding.Unicode bytes encrypted in String2Des.
				StreamReader strmReader = new StreamReader(DecryptStream, Encoding.Unicode);
				return strmReader.ReadToEnd();

			}
			catch
			{
				// Bad Base64, a wrong key or bad padding all end here, so this result looks the
				// same as an encrypted empty string.
				return string.Empty;
			}

		}

		/// <summary>
		/// Vytvoří SHA1 hash
		/// </summary>
		public static string String2SHA1(string publicString)
		{
			byte[] aValue;

			aValue = Encoding.Unicode.GetBytes(publicString);

			SHA1CryptoServiceProvider Sha1Provider = new SHA1CryptoServiceProvider();

			return Convert.ToBase64String(Sha1Provider.ComputeHash(aValue));
		}

		/// <summary>
		/// Vytvare sha1 v hex formatu
		/// </summary>
		public static string String2SHA1HEX(string publicString)
		{
			byte[] aValue;

			aValue = Encoding.Unicode.GetBytes(publicString);

			byte[] hashValue;
			string hexResult = string.Empty;

			System.Security.Cryptography.SHA1CryptoServiceProvider provider = new System.Security.Cryptography.SHA1CryptoServiceProvider();
			hashValue = provider.ComputeHash(aValue);

			for (int i = 0; i < hashValue.Length; i++)
			{
				// Two uppercase hex digits per byte turn the 20-byte hash into 40 characters.
				hexResult += string.Format("{0:X2}", hashValue[i]);
			}

			return hexResult;
		}

		/// <summary>
		/// Vytvoří validní klíč ze vstupníhé řetezce
		/// </summary>
		private static byte[] ValidKey(string inputKey, int validLength)
		{

			byte[] result;
			byte[] outKey;

			// The Base64 text of a 20-byte hash is 28 ASCII characters, so validLength above 28
			// throws in the copy loop.
			result = Encoding.UTF8.GetBytes(String2SHA1(inputKey));

			outKey = new byte[validLength];

			for (int i = 0; i < validLength; i++)
			{
				outKey[i] = result[i];
			}

			return outKey;
		}
	}

}
