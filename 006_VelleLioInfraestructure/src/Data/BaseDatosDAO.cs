using System;
using System.Data.SqlClient;
using VelleLio.Infraestructure.Core;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Data access of the company database over SQL Server (IBaseDatosDAO). Its queries come with the next step of the
    /// service layer; until then it holds the members BitacoraDAO calls, and each says so.
    /// </summary>
    public class BaseDatosDAO
    {
        private static NotImplementedException Pendiente(string miembro)
        {
            return new NotImplementedException("BaseDatosDAO." + miembro + " todavía no tiene su consulta.");
        }

        public void GrabarBitacora(string conn, Bitacora b, bool usarTransaccion = true) { throw Pendiente("GrabarBitacora"); }
        public string ObtenerNombreEmpresa(string conn, int id) { throw Pendiente("ObtenerNombreEmpresa"); }
        public string ObtenerNombreEmpresa(SqlTransaction sqlTrans, int id) { throw Pendiente("ObtenerNombreEmpresa"); }
        public string ObtenerNombreSucursal(string conn, int id) { throw Pendiente("ObtenerNombreSucursal"); }
    }
}
