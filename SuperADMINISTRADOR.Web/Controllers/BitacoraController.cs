using System;
using System.Web.Mvc;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Data;
using VelleLio.Infraestructure.Services;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>The audit log (tblBitacora of the session's database), through ServiciosBitacora over BaseDatosDAO.</summary>
    public class BitacoraController : ControladorBase
    {
        private readonly SessionManager _sm = new SessionManager();

        private static ServiciosBitacora Servicios { get { return new ServiciosBitacora(new BaseDatosDAO()); } }

        [HttpPost]
        public JsonDataResult GrabarBitacora(int idEmpresa, string nombreEmpresa, int idSucursal, string nombreSucursal, int idUsuario, string nombreUsuario,
            string catalogo, EnumTipoMovimiento tipoMovimiento, string descripcion)
        {
            return Responder(() =>
            {
                Servicios.GrabarBitacora(new Bitacora(idEmpresa, nombreEmpresa, idSucursal, nombreSucursal, idUsuario, nombreUsuario, catalogo, tipoMovimiento, descripcion)
                    { Fecha = DateTime.Now }, _sm.cadenaConexion);
                return JsonManager.CreateJSONMessage(true, "", "");
            });
        }

        public JsonDataResult ObtenerCatalogosBitacora()
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerCatalogosBitacora()));
        }

        /// <summary>The entries between two dates (dd/MM/yyyy), filtered and ordered as ServiciosBitacora builds the query.</summary>
        public JsonDataResult ObtenerListaBitacora(string fechaInicio, string fechaFin, int orden = 0, int tipoOrden = 1, string empresa = "", string sucursal = "",
            string usuario = "", string catalogo = "", EnumTipoMovimiento tipoMovimiento = EnumTipoMovimiento.Ninguno)
        {
            return Responder(() => JsonManager.ConvertObjectToJSON(Servicios.ObtenerListaBitacora(_sm.cadenaConexion, fechaInicio, fechaFin, orden, tipoOrden,
                empresa ?? "", sucursal ?? "", usuario ?? "", catalogo ?? "", tipoMovimiento)));
        }
    }
}
