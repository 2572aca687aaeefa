/*
 * Declares the audit-log service: writing one Bitacora record to a given connection, listing the
 * catalogs the log covers, and reading records filtered by date range, company, branch, user,
 * catalog and movement type, with a sort order.
 */
using System.Collections.Generic;

using System.Data.SqlClient;

namespace VelleLio.Infraestructure.Core.BusinessInterfaces
{
    public interface IServiciosBitacora
    {
        void GrabarBitacora(Bitacora b, string cadenaConexion, bool usarTransaccion = true);

        IList<Catalogo> ObtenerCatalogosBitacora(); //para ser usado en la consulta de registros de auditorias     

        IList<Bitacora> ObtenerListaBitacora(string conn, string fechaInicio, string fechaFin,
                                                      int orden, int tipoOrden, string empresa, string sucursal, string usuario, string catalogo, EnumTipoMovimiento tipoMovimiento);
    }
}
