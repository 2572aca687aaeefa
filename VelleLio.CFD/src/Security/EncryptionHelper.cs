/*
 * Provides symmetric string encryption with TripleDES and plain Base64 conversion. Encrypt and
 * Decrypt derive the key on every call by hashing the cryptoKey app setting with MD5 and use the
 * fixed eight-byte IV. Both calls must see the same setting for a round trip to work. The cipher
 * methods read and write text as ASCII, while the Base64 helpers use UTF-8.
 */
using System;
using System.Configuration;
using System.Text;
using System.Security.Cryptography;

namespace VelleLio.CFD.Security
{
	public static class EncryptionHelper
	{
		//Point of Encryption references: the key is the appSetting "cryptoKey", not written in the code
		private static string cryptoKey { get { return ConfigurationManager.AppSettings["cryptoKey"]; } }
		static readonly byte[] IV = { 240, 3, 45, 29, 0, 76, 173, 59 };

		/// <summary>
		/// Encrypt Data 
		/// </summary>
		public static string Encrypt(string s)
		{
			if(s == null || s.Length == 0) return string.Empty;
			string retVal = string.Empty;
			// ASCII turns any character above 127 into ?, so accented text does not come back
			// unchanged after decryption.
			byte[] data = ASCIIEncoding.ASCII.GetBytes(s);
			TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
			MD5CryptoServiceProvider mdMD5 = new MD5CryptoServiceProvider();
			// MD5 yields 16 bytes, which TripleDES accepts as a two-part key. A missing cryptoKey
			// setting makes GetBytes throw.
			tdes.Key=mdMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(cryptoKey));
			tdes.IV=IV;

			// With the default PKCS7 padding, a 5-byte input becomes one 8-byte block, which
			// Base64 writes as 12 characters.
			retVal = Convert.ToBase64String(tdes.CreateEncryptor().TransformFinalBlock(data,0,data.Length));
      
			return retVal;
		}

		public static string Decrypt(string s)
		{
			// Empty input and the literal ||| both return an empty string without decrypting.
			// Malformed Base64 throws FormatException.
			if(s == null || s.Length == 0 || s=="|||") return string.Empty;
			string retVal = string.Empty;
			byte[] data = Convert.FromBase64String(s);
			TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
			MD5CryptoServiceProvider mdMD5 = new MD5CryptoServiceProvider();
			tdes.Key=mdMD5.ComputeHash(ASCIIEncoding.ASCII.GetBytes(cryptoKey));
			tdes.IV=IV;
			retVal = ASCIIEncoding.ASCII.GetString(tdes.CreateDecryptor().TransformFinalBlock(data,0,data.Length));
			return retVal;
		}

		public static string Base64Decode(string data)
		{
			System.Text.UTF8Encoding encoder = new System.Text.UTF8Encoding();
			System.Text.Decoder utf8Decode = encoder.GetDecoder();

			byte[] todecode_byte = Convert.FromBase64String(data);
			// Counts the characters first so the output array is sized exactly before decoding.
			int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
			char[] decoded_char = new char[charCount];
			utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
			string result = new String(decoded_char);
			return result;
		}

		public static string Base64Encode(string data)
		{
			byte[] encData_byte = new byte[data.Length];
			// UTF-8 uses two bytes for characters such as ñ, so the encoded length depends on
			// content, not just on string length.
			encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
			string encodedData = Convert.ToBase64String(encData_byte);
      return encodedData;
		}
	}
}
