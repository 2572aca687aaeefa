/*
 * Socket server whose constructor only sets Puerto to 4530; every other behavior comes from
 * SocketServerBase.
 */
using VelleLio.Base.Sockets;
using VelleLio.Base.Utils;
using NHibernate;
using NHibernate.Transform;
using System.Net.Sockets;

namespace  VelleLio.Base.Sockets
{
    public class SocketReparacionBaseDatos : SocketServerBase
    {
        public SocketReparacionBaseDatos()
            : base()
        {
            Puerto = 4530;
        }
    }
}
