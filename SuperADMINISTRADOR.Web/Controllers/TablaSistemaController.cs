using System;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>Export and import of the session's database tables and catalogues (ServiciosTablaSistema over TablaSistemaDAO).</summary>
    public class TablaSistemaController : ControladorBase
    {
        private readonly SessionManager _sm = new SessionManager();

        private ServiciosTablaSistema Servicios { get { return new ServiciosTablaSistema(new TablaSistemaDAO(_sm.cadenaConexion)); } }

        public JsonDataResult BuscarTablas()
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.BuscarTablas(_sm.cadenaConexion)));
        }

        /// <summary>A zip with the CSV of each table named (separated by '|'), or of the catalogue's layout; the answer names it.</summary>
        [HttpPost]
        public JsonDataResult ObtenerArchivoTabla(string tablas, string esCatalogo = "0", int catalogo = 0)
        {
            return Responder(() =>
            {
                var ruta = Servicios.ObtenerArchivoTabla(tablas.Split('|').Select(t => new TablaSistema { Nombre = t }).ToList(), esCatalogo, catalogo);
                return JsonManager.CreateJSONMessage(true, "CFD/Temp/" + Path.GetFileName(ruta), "");
            });
        }

        /// <summary>Imports the catalogue from the CSV file posted, reporting its progress through the import socket server.</summary>
        [HttpPost]
        public JsonDataResult ImportarCatalogo(int tipoCatalogo, string fechaAplicacion = "", bool noEliminarRegistros = false, bool soloEliminarRegistros = false)
        {
            return Responder(() =>
            {
                var servicios = Servicios;
                string csv = null;
                if (Request.Files.Count > 0)
                {
                    csv = Path.Combine(Path.GetTempPath(), servicios.ObtenerNombreRandom() + ".csv");
                    Request.Files[0].SaveAs(csv);
                }
                servicios.ImportarCatalogo(tipoCatalogo, csv, MvcApplication.SocketImportacionCatalogo, fechaAplicacion, noEliminarRegistros, soloEliminarRegistros);
                return JsonManager.CreateJSONMessage(true, "", "registros: '" + servicios.Registros + "', errores: '" + (servicios.ErrorLog ?? "").Replace("'", "\\'").Replace("\r", "").Replace("\n", "\\n") + "'");
            });
        }
    }
}
