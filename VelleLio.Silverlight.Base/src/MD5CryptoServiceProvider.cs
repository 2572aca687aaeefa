/*
 * Derives from MD5 and declares no members of its own.
 */
namespace VelleLio.Silverlight.Base
{
    public class MD5CryptoServiceProvider:MD5
    {
        
    }
}
