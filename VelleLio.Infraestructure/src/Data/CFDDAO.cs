using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using VelleLio.Base.View;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Data access of the stored comprobantes over SqlClient: tblCFD (one row per document, as ComprobanteFiscalBase
    /// inserts it), its XML in tblCFD_XML of the database named after the current one plus "_XML", and tblCFDReporteMensual.
    /// Each call runs on the transaction it is handed, or else on the session's connection string. The members of
    /// IGenericDAO that no service calls throw NotImplementedException, as GenericXMLDAO's do.
    /// </summary>
    public class CFDDAO : ICFDDAO
    {
        private readonly string _conn;

        /// <summary>With no connection string the DAO uses the session's (SessionManager.cadenaConexion).</summary>
        public CFDDAO(string conn = null)
        {
            _conn = conn;
        }

        private string Conexion { get { return _conn ?? new SessionManager().cadenaConexion; } }

        #region SqlClient

        private T Ejecutar<T>(SqlTransaction sqlTrans, string sql, Func<SqlCommand, T> accion, params SqlParameter[] parametros)
        {
            if (sqlTrans != null)
                using (var comando = new SqlCommand(sql, sqlTrans.Connection, sqlTrans))
                {
                    comando.Parameters.AddRange(parametros);
                    return accion(comando);
                }
            using (var conexion = new SqlConnection(Conexion))
            {
                conexion.Open();
                using (var transaccion = conexion.BeginTransaction())
                using (var comando = new SqlCommand(sql, conexion, transaccion))
                {
                    comando.Parameters.AddRange(parametros);
                    var resultado = accion(comando);
                    transaccion.Commit();
                    return resultado;
                }
            }
        }

        private DataTable Consultar(SqlTransaction sqlTrans, string sql, params SqlParameter[] parametros)
        {
            return Ejecutar(sqlTrans, sql, comando =>
            {
                var dt = new DataTable();
                using (var adaptador = new SqlDataAdapter(comando)) adaptador.Fill(dt);
                return dt;
            }, parametros);
        }

        private int Ejecutar(SqlTransaction sqlTrans, string sql, params SqlParameter[] parametros)
        {
            return Ejecutar(sqlTrans, sql, comando => comando.ExecuteNonQuery(), parametros);
        }

        /// <summary>The XML database of the current one: its name plus "_XML", as ComprobanteFiscalBase.AlmacenaXML writes it.</summary>
        private string BaseXml(SqlTransaction sqlTrans)
        {
            var baseDatos = sqlTrans != null ? sqlTrans.Connection.Database : new SqlConnectionStringBuilder(Conexion).InitialCatalog;
            return "[" + baseDatos.Replace("]", "]]") + "_XML]";
        }

        private string Seleccion(SqlTransaction sqlTrans)
        {
            return "select c.*, x.documento from tblCFD c left join " + BaseXml(sqlTrans) + ".dbo.tblCFD_XML x on x.idCFD = c.id";
        }

        private static T Valor<T>(DataRow r, string columna, T porOmision = default(T))
        {
            if (!r.Table.Columns.Contains(columna) || r[columna] == DBNull.Value) return porOmision;
            return (T)Convert.ChangeType(r[columna], typeof(T));
        }

        /// <summary>A tblCFD row as the comprobante the services read: a row with a UUID is a CFDI 3.2, any other a CFD.</summary>
        private static Comprobante Comprobante(DataRow r)
        {
            var uuid = Valor<string>(r, "UUID");
            var esCfdi = !string.IsNullOrEmpty(uuid);
            return new Comprobante
            {
                Id = Valor<long>(r, "id"), IdDocumento = Valor<long>(r, "idDocumento"), Fecha = Valor<DateTime>(r, "fecha"),
                Serie = Valor(r, "serie", ""), Folio = Valor(r, "folio", ""), TipoDeComprobante = (TipoComprobante)Valor<int>(r, "tipoComprobante"),
                MetodoDePago = Valor(r, "metodoPago", ""), Total = Valor<decimal>(r, "totalImporte"), SubTotal = Valor<decimal>(r, "subtotalImporte"),
                Descuento = Valor<decimal>(r, "descuentoImporte"), TotalImporteIva = Valor<decimal>(r, "totalImporteIva"),
                Emisor = new Emisor { Rfc = Valor<string>(r, "emisorRFC"), Nombre = Valor<string>(r, "emisorNombre") },
                Receptor = new Receptor { Rfc = Valor<string>(r, "receptorRFC"), Nombre = Valor<string>(r, "receptorNombre") },
                Emitido = Valor<bool>(r, "cfdEnviado"), RutaFisica = Valor(r, "rutaArchivo", ""), NombreArchivo = Valor(r, "nombreArchivo", ""),
                NoAprobacion = Valor<long>(r, "noAprobacion"), AnoAprobacion = Valor<int>(r, "anoAprobacion"),
                TieneCadenaOriginalValida = Valor(r, "cadenaOriginalValida", true), TieneCertificadoValido = Valor(r, "certificadoValido", true),
                TieneEncabezadoValido = Valor(r, "encabezadoValido", true), TieneEstandarCodificacionValida = Valor(r, "codificacionValida", true),
                TieneEstructuraValida = Valor(r, "estructuraValida", true), TieneFechaCertificadoValida = Valor(r, "fechaCertificadoValida", true),
                TieneSerieFolioValido = Valor(r, "serieFolioValido", true), Pedimento = Valor(r, "pedimento", ""), FechaPedimento = Valor(r, "fechaPedimento", ""),
                Aduana = Valor(r, "aduana", ""), CadenaOriginalTimbre = Valor(r, "cadenaOriginalTimbre", ""), TipoCambio = Valor<decimal>(r, "tipoCambio"),
                IdEmpresa = Valor<int>(r, "idEmpresa"), IdSucursal = Valor<int>(r, "idSucursal"), UUID = uuid,
                Estatus = (EstatusDoc)Valor<int>(r, "estatus"), ArchivoXML = Valor(r, "documento", ""),
                TipoComprobanteEmitir = esCfdi ? EnumTipoComprobanteEmitir.CFDI : EnumTipoComprobanteEmitir.CFD, Version = esCfdi ? "3.2" : "2.2"
            };
        }

        private static IList<Comprobante> Comprobantes(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(Comprobante).ToList();
        }

        #endregion

        #region Búsqueda por propiedades

        /// <summary>
        /// The filters ServiciosCFD.ObtenerComprobantes passes by name; a default value (0, "", "-1", null, Todos,
        /// Ninguno) leaves its filter out. "sqlTrans" is the transaction to run on; "iPageIndex"/"iPageSize" page the
        /// result (by date); "bEmitido" tells issued from received documents.
        /// </summary>
        private string Filtro(string[] parametros, object[] valores, List<SqlParameter> sqlParametros, out SqlTransaction sqlTrans, out int pagina, out int tamano)
        {
            var v = new Dictionary<string, object>();
            for (int i = 0; i < parametros.Length; i++) v[parametros[i]] = valores[i];
            Func<string, object> valor = nombre => v.ContainsKey(nombre) ? v[nombre] : null;
            sqlTrans = valor("sqlTrans") as SqlTransaction;
            pagina = Convert.ToInt32(valor("iPageIndex") ?? 0);
            tamano = Convert.ToInt32(valor("iPageSize") ?? 0);
            var filtro = new StringBuilder(" where 1 = 1");
            Action<string, string, object> agregar = (condicion, nombre, dato) =>
            {
                filtro.Append(" and " + condicion);
                sqlParametros.Add(new SqlParameter(nombre, dato));
            };
            var serie = valor("strSerie") as string;
            if (serie != null && serie != "-1") agregar("isnull(c.serie, '') = @serie", "@serie", serie);
            if ((valor("sinSerie") as string) == "true") filtro.Append(" and isnull(c.serie, '') = ''");
            var folio = Convert.ToString(valor("iFolio"));
            if (!string.IsNullOrEmpty(folio) && folio != "0") agregar("c.folio = @folio", "@folio", folio);
            if (valor("dtFechaInicio") is DateTime) agregar("c.fecha >= @fechaInicio", "@fechaInicio", valor("dtFechaInicio"));
            if (valor("dtFechaFin") is DateTime) agregar("c.fecha <= @fechaFin", "@fechaFin", valor("dtFechaFin"));
            if (valor("tipoComprobante") != null && Convert.ToInt32(valor("tipoComprobante")) != 0)
                agregar("c.tipoComprobante = @tipoComprobante", "@tipoComprobante", Convert.ToInt32(valor("tipoComprobante")));
            if (!string.IsNullOrEmpty(valor("strMetodoPago") as string)) agregar("c.metodoPago = @metodoPago", "@metodoPago", valor("strMetodoPago"));
            if (valor("dImporte") != null && Convert.ToDecimal(valor("dImporte")) != 0) agregar("c.totalImporte = @importe", "@importe", Convert.ToDecimal(valor("dImporte")));
            if (!string.IsNullOrEmpty(valor("strEmisorRfc") as string)) agregar("c.emisorRFC = @emisorRFC", "@emisorRFC", valor("strEmisorRfc"));
            if (!string.IsNullOrEmpty(valor("strEmisorNombre") as string)) agregar("c.emisorNombre like @emisorNombre", "@emisorNombre", "%" + valor("strEmisorNombre") + "%");
            if (!string.IsNullOrEmpty(valor("strReceptorRfc") as string)) agregar("c.receptorRFC = @receptorRFC", "@receptorRFC", valor("strReceptorRfc"));
            if (!string.IsNullOrEmpty(valor("strReceptorNombre") as string)) agregar("c.receptorNombre like @receptorNombre", "@receptorNombre", "%" + valor("strReceptorNombre") + "%");
            if (valor("bEmitido") is bool) agregar("c.cfdEnviado = @emitido", "@emitido", valor("bEmitido"));
            if (valor("iEstatus") != null && Convert.ToInt32(valor("iEstatus")) != 0) agregar("c.estatus = @estatus", "@estatus", Convert.ToInt32(valor("iEstatus")));
            if (valor("iId") != null && Convert.ToInt64(valor("iId")) != 0) agregar("c.id = @id", "@id", Convert.ToInt64(valor("iId")));
            if (valor("iNoAprobacion") != null && Convert.ToInt64(valor("iNoAprobacion")) != 0) agregar("c.noAprobacion = @noAprobacion", "@noAprobacion", Convert.ToInt64(valor("iNoAprobacion")));
            if (valor("iAnoAprobacion") != null && Convert.ToInt32(valor("iAnoAprobacion")) != 0) agregar("c.anoAprobacion = @anoAprobacion", "@anoAprobacion", Convert.ToInt32(valor("iAnoAprobacion")));
            if (valor("iIdDocto") != null && Convert.ToInt64(valor("iIdDocto")) != 0) agregar("c.idDocumento = @idDocumento", "@idDocumento", Convert.ToInt64(valor("iIdDocto")));
            if (valor("tipoCFD") != null && (TipoCFD)valor("tipoCFD") == TipoCFD.CFD) filtro.Append(" and isnull(c.UUID, '') = ''");
            if (valor("tipoCFD") != null && (TipoCFD)valor("tipoCFD") == TipoCFD.CFDI) filtro.Append(" and isnull(c.UUID, '') <> ''");
            if (valor("iEsquema") != null && Convert.ToInt32(valor("iEsquema")) != 0) agregar("c.esquema = @esquema", "@esquema", Convert.ToInt32(valor("iEsquema")));
            return filtro.ToString();
        }

        public IList<Comprobante> FindAllByProperties(string[] parameters, object[] values)
        {
            var sqlParametros = new List<SqlParameter>();
            SqlTransaction sqlTrans;
            int pagina, tamano;
            var filtro = Filtro(parameters, values, sqlParametros, out sqlTrans, out pagina, out tamano);
            var sql = Seleccion(sqlTrans) + filtro + " order by c.fecha, c.id";
            if (tamano > 0)
            {
                sql = "select * from (select c.*, x.documento, row_number() over (order by c.fecha, c.id) as renglon from tblCFD c left join " +
                      BaseXml(sqlTrans) + ".dbo.tblCFD_XML x on x.idCFD = c.id" + filtro + ") p where p.renglon > @desde and p.renglon <= @hasta order by p.renglon";
                sqlParametros.Add(new SqlParameter("@desde", pagina * tamano));
                sqlParametros.Add(new SqlParameter("@hasta", (pagina + 1) * tamano));
            }
            return Comprobantes(Consultar(sqlTrans, sql, sqlParametros.ToArray()));
        }

        public long ObtenerTotalComprobantes(string[] parameters, object[] values)
        {
            var sqlParametros = new List<SqlParameter>();
            SqlTransaction sqlTrans;
            int pagina, tamano;
            var filtro = Filtro(parameters, values, sqlParametros, out sqlTrans, out pagina, out tamano);
            return Convert.ToInt64(Ejecutar(sqlTrans, "select count(*) from tblCFD c" + filtro, comando => comando.ExecuteScalar(), sqlParametros.ToArray()));
        }

        #endregion

        public IList<Comprobante> ObtenerComprobanteEliminar(SqlTransaction sqlTrans, long idDocumento)
        {
            return Comprobantes(Consultar(sqlTrans, Seleccion(sqlTrans) + " where c.idDocumento = @idDocumento", new SqlParameter("@idDocumento", idDocumento)));
        }

        public void CambiarEstatus(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, EstatusDoc eEstatus, string strComentario)
        {
            Ejecutar(null, "update tblCFD set estatus = @estatus, estatusComentario = @comentario where emisorRFC = @rfc and folio = @folio " +
                "and noAprobacion = @noAprobacion and isnull(serie, '') = @serie and anoAprobacion = @anoAprobacion",
                new SqlParameter("@estatus", (int)eEstatus), new SqlParameter("@comentario", strComentario ?? ""), new SqlParameter("@rfc", strEmiRfc ?? ""),
                new SqlParameter("@folio", strFolio ?? ""), new SqlParameter("@noAprobacion", iNoAprobacion), new SqlParameter("@serie", strSerie ?? ""),
                new SqlParameter("@anoAprobacion", iAnoAprobacion));
        }

        public void CambiarEstatus(long id, EstatusDoc eEstatus, string strComentario, SqlTransaction sqlTrans, DateTime? fechaCancelacion = null)
        {
            Ejecutar(sqlTrans, "update tblCFD set estatus = @estatus, estatusComentario = @comentario, fechaCancelacion = isnull(@fechaCancelacion, fechaCancelacion) where id = @id",
                new SqlParameter("@estatus", (int)eEstatus), new SqlParameter("@comentario", strComentario ?? ""),
                new SqlParameter("@fechaCancelacion", (object)fechaCancelacion ?? DBNull.Value), new SqlParameter("@id", id));
        }

        /// <summary>
        /// The printed (pre-printed, with CBB) documents: tblCFD rows of the Preimpreso scheme; estado true gives those
        /// in force, false the cancelled ones.
        /// </summary>
        public IList<Comprobante> ObtenerComprobantesPreImpresos(string serie = "-1", int folio = 0, DateTime? fechaInicio = null, DateTime? fechaFin = null, string metodoPago = "",
            decimal montoOperacion = 0, decimal montoImpuesto = 0, string emisorRFC = "", string emisorNombre = "", string receptorRFC = "", string receptorNombre = "",
            bool emitidos = true, bool estado = true, long iIdDocto = 0)
        {
            var sqlParametros = new List<SqlParameter>();
            SqlTransaction sqlTrans;
            int pagina, tamano;
            var filtro = Filtro(
                new[] { "strSerie", "iFolio", "dtFechaInicio", "dtFechaFin", "strMetodoPago", "dImporte", "strEmisorRfc", "strEmisorNombre", "strReceptorRfc", "strReceptorNombre", "bEmitido", "iIdDocto", "iEsquema" },
                new object[] { serie, folio == 0 ? "" : folio.ToString(), fechaInicio, fechaFin, metodoPago, montoOperacion, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, iIdDocto, (int)Esquemas.Preimpreso },
                sqlParametros, out sqlTrans, out pagina, out tamano);
            if (montoImpuesto != 0)
            {
                filtro += " and c.totalImporteIva = @montoImpuesto";
                sqlParametros.Add(new SqlParameter("@montoImpuesto", montoImpuesto));
            }
            filtro += estado ? " and c.estatus <> @cancelado" : " and c.estatus = @cancelado";
            sqlParametros.Add(new SqlParameter("@cancelado", (int)EstatusDoc.Cancelado));
            return Comprobantes(Consultar(null, Seleccion(null) + filtro + " order by c.fecha, c.id", sqlParametros.ToArray()));
        }

        /// <summary>The document's customs data, one row ("campo") per item of its comma-joined column.</summary>
        public DataTable ObtenerInfoAduanera(Comprobante comprobante, string tipoCampo)
        {
            string columna;
            switch (tipoCampo)
            {
                case "aduana": columna = "aduana"; break;
                case "aduanaFecha": columna = "fechaPedimento"; break;
                case "aduanaPedimento": columna = "pedimento"; break;
                default: throw new ArgumentException("Campo aduanero desconocido: " + tipoCampo, "tipoCampo");
            }
            var valor = Convert.ToString(Ejecutar(null, "select " + columna + " from tblCFD where id = @id", comando => comando.ExecuteScalar(), new SqlParameter("@id", comprobante.Id)));
            var dt = new DataTable();
            dt.Columns.Add("campo");
            foreach (var parte in valor.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)) dt.Rows.Add(parte);
            return dt;
        }

        /// <summary>Deletes the document, its XML and its detail rows.</summary>
        public void MakeTransient(Comprobante entity, SqlTransaction sqlTrans)
        {
            Ejecutar(sqlTrans, "delete tblCFDDetalle where idCFD = @id; delete " + BaseXml(sqlTrans) + ".dbo.tblCFD_XML where idCFD = @id; delete tblCFD where id = @id",
                new SqlParameter("@id", entity.Id));
        }

        public void MakeTransient(Comprobante entity)
        {
            MakeTransient(entity, null);
        }

        /// <summary>The layout a reprint uses, by kind of document: the web application's cfd.rpx or cfdi.rpx.</summary>
        public string obtenerRPXReeimprimir(EnumTipoComprobanteEmitir tipo)
        {
            return tipo == EnumTipoComprobanteEmitir.CFDI ? "cfdi.rpx" : "cfd.rpx";
        }

        /// <summary>Runs the SELECT that ServiciosCFD builds over tblCFDReporteMensual.</summary>
        public DataTable ObtenerComprobantesTablaReporteMensualCFD(string filtro)
        {
            return Consultar(null, filtro);
        }

        public void EliminarComprobantesReporteMensualCFD(string rfc, int anio, int mes, int esquema)
        {
            Ejecutar(null, "delete tblCFDReporteMensual where emisorRFC = @rfc and anioGenerado = @anio and mesGenerado = @mes and esquema = @esquema",
                new SqlParameter("@rfc", rfc ?? ""), new SqlParameter("@anio", anio), new SqlParameter("@mes", mes), new SqlParameter("@esquema", esquema));
        }

        /// <summary>Runs SQL text that the service builds, on the transaction it hands or on the session's connection.</summary>
        public void ExecuteNonQuery(string sql, SqlTransaction sqlTrans)
        {
            Ejecutar(sqlTrans, sql);
        }

        /// <summary>Runs the INSERT statements that ServiciosCFD builds for tblCFDReporteMensual.</summary>
        public void InsertarComprobantesReporteMensualCFD(string sql)
        {
            Ejecutar(null, sql);
        }

        #region Members no service calls

        private static NotImplementedException SinUso(string miembro)
        {
            return new NotImplementedException("CFDDAO." + miembro + " no tiene uso en los servicios.");
        }

        public Comprobante FindById(long id) { throw SinUso("FindById"); }
        public IList<Comprobante> FindAll() { throw SinUso("FindAll"); }
        public Comprobante FindByProperties(string[] parameters, object[] values) { throw SinUso("FindByProperties"); }
        public object FindObjectByQuery(string query, string[] parameters, object[] values) { throw SinUso("FindObjectByQuery"); }
        public IList FindObjectsByQuery(string query) { throw SinUso("FindObjectsByQuery"); }
        public IList FindObjectsByQuery(string query, int start, int limit) { throw SinUso("FindObjectsByQuery"); }
        public Comprobante Save(Comprobante entity) { throw SinUso("Save"); }
        public Comprobante Save(Comprobante entity, SqlTransaction sqlTrans = null) { throw SinUso("Save"); }
        public Comprobante SaveOrUpdate(Comprobante entity) { throw SinUso("SaveOrUpdate"); }
        public Comprobante Update(Comprobante entity) { throw SinUso("Update"); }
        public IList<Comprobante> FindByQueryFiltered(string query, int start, int limit) { throw SinUso("FindByQueryFiltered"); }
        public IList<Comprobante> FindByCriteriaOrdered(Comprobante entity, IList<string> propertyNames, bool asc) { throw SinUso("FindByCriteriaOrdered"); }
        public Array FindByExpressionsProjections(string[] expParameters, object[] expValues, string[] projections) { throw SinUso("FindByExpressionsProjections"); }
        public void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc) { throw SinUso("ActualizarIdDocumento"); }
        public void GuardarComprobanteRecibido(string query, SqlTransaction sqlTrans) { throw SinUso("GuardarComprobanteRecibido"); }
        public IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros) { throw SinUso("ObtenerDiarioCF"); }

        #endregion
    }
}
