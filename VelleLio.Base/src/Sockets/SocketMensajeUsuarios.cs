/*
 * Socket server that listens on TCP port 4502, inheriting all its behaviour from SocketServerBase.
 */
using System.Net.Sockets;
namespace VelleLio.Base.Sockets
{
    public class SocketMensajeUsuarios : SocketServerBase
    {
        public SocketMensajeUsuarios()
        {
            Puerto = 4502;
        }
    }
}
