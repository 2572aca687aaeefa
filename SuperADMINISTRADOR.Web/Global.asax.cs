using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using VelleLio.Base.Sockets;

namespace SuperADMINISTRADOR.Web
{
    /// <summary>
    /// Starts the program: routes, log4net and the socket servers that the services report their progress through.
    /// </summary>
    /// <summary>
    /// Hands MVC's handler to the host as a synchronous handler. Under Mono's asynchronous pipeline the
    /// Response.End of JsonDataResult reaches the Error event as a ThreadAbortException; the synchronous path
    /// ends the request the way ASP.NET does.
    /// </summary>
    public class ManejadorRutaSincrono : IRouteHandler
    {
        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new Manejador(new MvcHandler(requestContext));
        }

        private class Manejador : IHttpHandler, System.Web.SessionState.IRequiresSessionState
        {
            private readonly IHttpHandler _mvc;
            public Manejador(IHttpHandler mvc) { _mvc = mvc; }
            public bool IsReusable { get { return false; } }
            public void ProcessRequest(HttpContext context) { _mvc.ProcessRequest(context); }
        }
    }

    public class MvcApplication : HttpApplication
    {
        public static SocketMensajeUsuarios SocketMensajeUsuarios { get; private set; }
        public static SocketMensajeriaInstantanea SocketMensajeriaInstantanea { get; private set; }
        public static SocketRegeneracionKardex SocketRegeneracionKardex { get; private set; }
        public static SocketImportacionCatalogo SocketImportacionCatalogo { get; private set; }
        public static SocketImportacionComprobantesXML SocketImportacionComprobantesXML { get; private set; }
        public static SocketReparacionBaseDatos SocketReparacionBaseDatos { get; private set; }

        public static void RegisterRoutes(RouteCollection routes)
        {
            routes.IgnoreRoute("{resource}.axd/{*pathInfo}");
            routes.MapRoute("Default", "{controller}/{action}/{id}",
                new { controller = "Home", action = "Error404", id = UrlParameter.Optional }).RouteHandler = new ManejadorRutaSincrono();
        }

        protected void Application_Start()
        {
            log4net.Config.XmlConfigurator.Configure();
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "SesionesActivas");
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CFD", "Temp"));
            RegisterRoutes(RouteTable.Routes);

            var direccion = IPAddress.Parse(ConfigurationManager.AppSettings["DireccionSockets"]);
            SocketMensajeUsuarios = Iniciar(new SocketMensajeUsuarios(), direccion);
            SocketMensajeriaInstantanea = Iniciar(new SocketMensajeriaInstantanea(), direccion);
            SocketRegeneracionKardex = Iniciar(new SocketRegeneracionKardex(), direccion);
            SocketImportacionCatalogo = Iniciar(new SocketImportacionCatalogo(), direccion);
            SocketImportacionComprobantesXML = Iniciar(new SocketImportacionComprobantesXML(), direccion);
            SocketReparacionBaseDatos = Iniciar(new SocketReparacionBaseDatos(), direccion);
        }

        /// <summary>
        /// Starts a socket server. No Application_End stops them: StopSocketServer nulls its listener while an accept is
        /// pending, whose callback then fails on a pool thread and ends the host process (a rebuild restarts the
        /// application); the unload of the application's domain closes the listeners instead.
        /// </summary>
        private static T Iniciar<T>(T servidor, IPAddress direccion) where T : SocketServerBase
        {
            servidor.Direccion = direccion;
            servidor.StartSocketServer();
            return servidor;
        }
    }
}
