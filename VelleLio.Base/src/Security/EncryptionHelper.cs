using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace VelleLio.Base.Security
{
    public static class EncryptionHelper
    {
        // The key is the appSetting "cryptoKey", not written in the code.
        private static string cryptoKey { get { return ConfigurationManager.AppSettings["cryptoKey"]; } }
        private static readonly byte[] IV = new byte[] { 240, 3, 45, 29, 0, 76, 173, 59 };

        /// <summary>
        /// Encripta una cadena de texto utilizando MD5CryptoServiceProvider y TripleDESCryptoServiceProvider
        /// </summary>
        /// <param name="s">Cadena de texto a encriptar</param>
        /// <returns>Cadena encriptada</returns>
        public static string Encrypt(string s)
        {
            if (s == null || s.Length == 0) { return string.Empty; }
            string returnValue = string.Empty;

            byte[] buffer = Encoding.ASCII.GetBytes(s);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider cryptoMD5 = new MD5CryptoServiceProvider();

            tripleDES.Key = cryptoMD5.ComputeHash(Encoding.ASCII.GetBytes(cryptoKey));
            tripleDES.IV = IV;

            returnValue = Convert.ToBase64String(tripleDES.CreateEncryptor().TransformFinalBlock(buffer, 0, buffer.Length));

            return returnValue;

        }

        /// <summary>
        /// Desencripta una cadena de texto previamente encriptada con MD5CryptoServiceProvider y TripleDESCryptoServiceProvider
        /// </summary>
        /// <param name="s">Cadena de texto a desencriptar</param>
        /// <returns>Cadena desencriptada</returns>
        public static string Decrypt(string s)
        {
            if (s == null || s.Length == 0 || s == "|||") { return string.Empty; }
            string returnValue = string.Empty;

            byte[] buffer = Convert.FromBase64String(s);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider cryptoMD5 = new MD5CryptoServiceProvider();

            tripleDES.Key = cryptoMD5.ComputeHash(Encoding.ASCII.GetBytes(cryptoKey));
            tripleDES.IV = IV;

            returnValue = Encoding.ASCII.GetString(tripleDES.CreateDecryptor().TransformFinalBlock(buffer, 0, buffer.Length));

            return returnValue;

        }
        /// <summary>
        /// Decodificación de cadena en Base64
        /// </summary>
        /// <param name="data">Cadena de texto previamente encriptada a descodificar</param>
        /// <returns>Cadena descodificada</returns>
        public static string Base64Decode(string data)
        {
            //restituimos el "+" que pudo ser sustituido por "_mas_"
            //para evitar problemas al pasarlos en la URL
            data = data.Replace("_mas_", "+");
            UTF8Encoding encoder = new UTF8Encoding();
            Decoder utf8Decode = encoder.GetDecoder();

            byte[] todecode_byte = Convert.FromBase64String(data);
            int charCount = utf8Decode.GetCharCount(todecode_byte, 0, todecode_byte.Length);
            char[] decoded_char = new char[charCount];
            utf8Decode.GetChars(todecode_byte, 0, todecode_byte.Length, decoded_char, 0);
            string result = new String(decoded_char);
            return result;
        }
        /// <summary>
        /// Codificación en Base64 de una cadena de texto
        /// </summary>
        /// <param name="data">Cadena de texto a codificar</param>
        /// <returns>Cadena codificada</returns>
        public static string Base64Encode(string data)
        {
            byte[] encData_byte = new byte[data.Length];
            encData_byte = System.Text.Encoding.UTF8.GetBytes(data);
            string encodedData = Convert.ToBase64String(encData_byte);
            return encodedData;
        }

        /// <summary>
        /// Codificación en MD5 de una cadena de texto
        /// </summary>
        /// <param name="value">Cadena de texto a codificar</param>
        /// <returns>Cadena codificada</returns>
        public static string EncriptarMD5(string value)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();

            byte[] hashedDataBytes = Encoding.ASCII.GetBytes(value);

            hashedDataBytes = md5Hasher.ComputeHash(hashedDataBytes);

            string hex = null;
            for (int i = 0; i < hashedDataBytes.Length; i++)
            {
                hex += hashedDataBytes[i].ToString("x2").ToLower();
            }

            return hex;
        }
    }
}
