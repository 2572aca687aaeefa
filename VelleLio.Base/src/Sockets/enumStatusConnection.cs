/*
 * Three connection states, with None as the zero value that a default-initialized field or
 * variable of this type holds.
 */
using VelleLio.Base.Excepciones;
using log4net;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Web;

namespace VelleLio.Base.Sockets
{
    public enum enumStatusConnection
    {
        None = 0,
        Connected = 1,
        Disconnected = 2
    }
}
