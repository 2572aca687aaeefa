/*
 * Socket server that keeps all base behavior and only sets Puerto to 4505.
 */
using System.Net.Sockets;

namespace VelleLio.Base.Sockets
{
    public class SocketImportacionCatalogo : SocketServerBase
    {
        public SocketImportacionCatalogo()
            : base()
        {
            Puerto = 4505;   
        }
    }
}
