/*
 * Serves the audit-log entries (Bitacora) by passing work to an injected IBaseDatosDAO. Writes go
 * straight to the DAO. The catalog list maps each row's "catalogo" column to a Catalogo. The log
 * query builds a SQL string from a date range and optional filters, sends it to the DAO, and turns
 * each returned row into a Bitacora.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Core.BusinessInterfaces;


namespace VelleLio.Infraestructure.Services
{
    

    public class ServiciosBitacora : IServiciosBitacora
    {
        private readonly IBaseDatosDAO _DAO;


        /// <summary>
        /// The DAO takes the connection string first, so the arguments are reordered when
        /// forwarded.
        /// </summary>
        public void GrabarBitacora(Bitacora b, string cadenaConexion, bool usarTransaccion = true)
        {
            _DAO.GrabarBitacora(cadenaConexion, b, usarTransaccion);
        }

        public ServiciosBitacora(IBaseDatosDAO dao)
        {
            _DAO = dao;
        }

        public IList<Catalogo> ObtenerCatalogosBitacora()
        {
            DataTable dt = _DAO.ObtenerCatalogosBitacora();
            var lista = new List<Catalogo>();
            Catalogo cat;
            foreach (DataRow dr in dt.Rows)
            {
            	cat=new Catalogo();
				cat.Nombre = dr["catalogo"].ToString();
            	lista.Add(cat);
            }
        	return lista;
        }

        private static string EscaparSql(string valor)
        {
            // Doubles each single quote so that values can sit inside quoted SQL literals; a null
            // input stays null.
            return valor == null ? null : valor.Replace("'", "''");
        }

        public IList<Bitacora> ObtenerListaBitacora(string conn, string fechaInicio, string fechaFin, int orden, int tipoOrden, string empresa, string sucursal, string usuario, string catalogo, EnumTipoMovimiento tipoMovimiento )
        {
            StringBuilder query = new StringBuilder();
            // Dates must arrive as day/month/year with slashes and become year+month+day with no
            // separators; fewer than three parts throws IndexOutOfRangeException.
            string año = fechaInicio.Split('/')[2];
            string mes = fechaInicio.Split('/')[1];
                fechaInicio = año + mes + fechaInicio.Split('/')[0];
            string año2 = fechaFin.Split('/')[2];
            string mes2 = fechaFin.Split('/')[1];
                fechaFin = año2 + mes2 + fechaFin.Split('/')[0];
            // The range covers whole days, from 00:00:00 on the start date to 23:59:59 on the end
            // date.
            query.Append(string.Format("select idEmpresa,nombreEmpresa,idSucursal,nombreSucursal,idusuario,nombreUsuario,catalogo,tipoMovimiento,fecha,descripcion from tblBitacora where fecha between '{0} 00:00:00' and '{1} 23:59:59'", EscaparSql(fechaInicio), EscaparSql(fechaFin))); 

            // Only an empty string skips a filter; a null passes the check and formats as an empty
            // value, giving like '%%'.
            if (empresa != "")
                query.Append(string.Format(" and nombreEmpresa like '%{0}%' ", EscaparSql(empresa)));
            if (sucursal != "")
                query.Append(string.Format(" and nombreSucursal like '%{0}%' ", EscaparSql(sucursal)));
            if (usuario != "")
                query.Append(string.Format(" and nombreUsuario like '%{0}%' ", EscaparSql(usuario))); 
            if (catalogo != "")
                query.Append(string.Format(" and catalogo = '{0}' ", EscaparSql(catalogo)));
            // Ninguno means no movement filter; any other value is compared as its integer.
            if (tipoMovimiento !=   EnumTipoMovimiento.Ninguno)
                query.Append(string.Format(" and tipoMovimiento = {0}", (int)tipoMovimiento));


            // tipoOrden 1 sorts ascending and any other value sorts descending, applied to all
            // four sort columns; grouping on every selected column merges identical rows.
            query.Append(string.Format(" group by idEmpresa,nombreEmpresa,idSucursal,nombreSucursal,idusuario,nombreUsuario,catalogo,tipoMovimiento,fecha,descripcion order by nombreEmpresa {0},nombreSucursal {0}, nombreUsuario {0}, fecha {0}", tipoOrden==1? "asc":"desc"));
            DataTable dt = _DAO.ObtenerListaBitacora(conn, query.ToString());
            IList<Bitacora> lista = new List<Bitacora>();
            Bitacora bitacora;
            foreach (DataRow dr in dt.Rows)
            {
                bitacora = new Bitacora();
                bitacora.Catalogo = dr["catalogo"].ToString();
                bitacora.Descripcion = dr["descripcion"].ToString();
                bitacora.Fecha = DateTime.Parse(dr["fecha"].ToString());
                // int.Parse throws a FormatException if the column is NULL, because DBNull
                // converts to an empty string.
                bitacora.IdEmpresa = int.Parse(dr["idEmpresa"].ToString());
                bitacora.IdSucursal = int.Parse(dr["idSucursal"].ToString());
                bitacora.IdUsuario = int.Parse(dr["idUsuario"].ToString());
                bitacora.NombreEmpresa = dr["nombreEmpresa"].ToString();
                bitacora.NombreSucursal = dr["nombreSucursal"].ToString();
                bitacora.NombreUsuario = dr["nombreUsuario"].ToString();
                // The integer is cast to the enum without a range check, so unknown codes pass
                // through unchanged.
                bitacora.TipoMovimiento = (EnumTipoMovimiento)int.Parse(dr["tipoMovimiento"].ToString());
                lista.Add(bitacora);

            }
            return lista;
        }
    }
}
