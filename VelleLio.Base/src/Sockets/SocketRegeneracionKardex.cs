namespace VelleLio.Base.Sockets
{
    /// <summary>
    /// Servidor de sockets para la regeneración del kardex
    /// </summary>
    public class SocketRegeneracionKardex : SocketServerBase
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SocketRegeneracionKardex()
        {
            // The port is fixed here, and clients must connect on the same number.
            Puerto = 4504;
        }
    }
}
