using System.Security.Cryptography;

namespace VelleLio.Silverlight.Base
{
    /// <summary>
    /// MD5 for the client (Silverlight had none): the hash algorithm of MD5CryptoServiceProvider, handed on to the
    /// framework's MD5.
    /// </summary>
    public class MD5 : HashAlgorithm
    {
        private readonly System.Security.Cryptography.MD5 _md5 = System.Security.Cryptography.MD5.Create();

        public MD5()
        {
            HashSizeValue = 128;
        }

        public override void Initialize() { _md5.Initialize(); }

        protected override void HashCore(byte[] array, int ibStart, int cbSize)
        {
            _md5.TransformBlock(array, ibStart, cbSize, null, 0);
        }

        protected override byte[] HashFinal()
        {
            _md5.TransformFinalBlock(new byte[0], 0, 0);
            return _md5.Hash;
        }
    }
}
