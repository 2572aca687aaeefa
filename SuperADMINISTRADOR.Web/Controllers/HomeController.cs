using System.Web.Mvc;
using VelleLio.Base.View;

namespace SuperADMINISTRADOR.Web.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>GlobalErrorModule sends a request that failed with an HttpException here.</summary>
        public ActionResult Error404()
        {
            return Content("<html><body><h1>La p&aacute;gina solicitada no existe.</h1></body></html>", "text/html");
        }

        /// <summary>GlobalErrorModule sends a request that failed with any other error here.</summary>
        public ActionResult ErrorSL()
        {
            return Content("<html><body><h1>Ocurri&oacute; un error en el servidor.</h1></body></html>", "text/html");
        }

        /// <summary>
        /// The client posts its connection data before each request; it is kept in the session (and its file under
        /// SesionesActivas) so that the services and SessionManager.RecuperarSesion find it.
        /// </summary>
        [HttpPost]
        public ActionResult ActualizarVariablesSesion(string usuarioDB, string contrasenaDB, string servidorDB, string baseDatos,
            string AppComputerID, string idEmpresa, string idSucursal)
        {
            var sm = new SessionManager();
            sm.cadenaConexion = string.Format("Data Source={0};Initial Catalog={1};User ID={2};Password={3}",
                servidorDB, baseDatos, usuarioDB, contrasenaDB);
            sm.currentDataBase = baseDatos;
            // The services keep each database's files under Datos\<idBaseDatos>\<idEmpresa>\<idSucursal>\ (PathSettings).
            sm.idBaseDatos = baseDatos;
            sm.APPCOMPUTERID = AppComputerID;
            sm.idEmpresa = idEmpresa;
            sm.idSucursal = idSucursal;
            return new JsonDataResult("{success:true}");
        }
    }
}
