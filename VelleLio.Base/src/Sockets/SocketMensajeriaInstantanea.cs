using log4net;

namespace VelleLio.Base.Sockets
{
    /// <summary>
    /// Clase encargada de atender las peticiones de los clientes de mensajería instantanea.
    /// </summary>
    /// <remarks>
    /// Actualmente solo se ocupa para mensajería instantanea de estatus de reparaciones asignadas a tecnicos de un cliente.
    /// <para>
    /// Estatus posibles: 
    ///     - InicioReparacion
    /// </para>
    /// </remarks>
    public class SocketMensajeriaInstantanea : SocketServerBase
    {
        /// <summary>
        /// Fixed listening port for instant messaging on repair status.
        /// </summary>
        public SocketMensajeriaInstantanea()
        {
            base.Puerto = 4503;
        }
    }

    /// <summary>
    /// Status values sent over the instant-messaging socket; starts at 1.
    /// </summary>
    public enum enumSocketEstatusReparacion
    {
        ///<summary>
        /// Estatus inicial de una reparación.
        ///</summary>
        InicioReparacion = 1,
    }
}
