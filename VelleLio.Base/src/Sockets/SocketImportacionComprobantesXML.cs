using System.Data.SqlClient;
using System.Net.Security;
using System.Net.Sockets;
using System.Runtime.Serialization.Json;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace VelleLio.Base.Sockets
{
    /// <summary>
    /// Esta es la clase encargada de manejar las conexiones entrantes de los clientes
    /// para la importación de comprobantes XML, en el puerto 4506
    /// </summary>
    public class SocketImportacionComprobantesXML : SocketServerBase
    {
        /// <summary>
        /// Each socket server type uses its own fixed port; two servers on the same port cannot
        /// listen together.
        /// </summary>
        public SocketImportacionComprobantesXML()
        {
            this.Puerto = 4506;
        }
    }
}
