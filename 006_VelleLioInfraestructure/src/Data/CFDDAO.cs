using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Data access of the stored comprobantes (tblCFD) over SQL Server. Its queries come with the next step of the
    /// service layer; until then each member says so.
    /// </summary>
    public class CFDDAO : ICFDDAO
    {
        private static NotImplementedException Pendiente(string miembro)
        {
            return new NotImplementedException("CFDDAO." + miembro + " todavía no tiene su consulta.");
        }

        public Comprobante FindById(long id) { throw Pendiente("FindById"); }
        public IList<Comprobante> FindAll() { throw Pendiente("FindAll"); }
        public IList<Comprobante> FindAllByProperties(string[] parameters, object[] values) { throw Pendiente("FindAllByProperties"); }
        public Comprobante FindByProperties(string[] parameters, object[] values) { throw Pendiente("FindByProperties"); }
        public object FindObjectByQuery(string query, string[] parameters, object[] values) { throw Pendiente("FindObjectByQuery"); }
        public IList FindObjectsByQuery(string query) { throw Pendiente("FindObjectsByQuery"); }
        public IList FindObjectsByQuery(string query, int start, int limit) { throw Pendiente("FindObjectsByQuery"); }
        public Comprobante Save(Comprobante entity) { throw Pendiente("Save"); }
        public Comprobante SaveOrUpdate(Comprobante entity) { throw Pendiente("SaveOrUpdate"); }
        public Comprobante Update(Comprobante entity) { throw Pendiente("Update"); }
        public void MakeTransient(Comprobante entity) { throw Pendiente("MakeTransient"); }
        public IList<Comprobante> FindByQueryFiltered(string query, int start, int limit) { throw Pendiente("FindByQueryFiltered"); }
        public IList<Comprobante> FindByCriteriaOrdered(Comprobante entity, IList<string> propertyNames, bool asc) { throw Pendiente("FindByCriteriaOrdered"); }
        public Array FindByExpressionsProjections(string[] expParameters, object[] expValues, string[] projections) { throw Pendiente("FindByExpressionsProjections"); }
        public IList<Comprobante> ObtenerComprobanteEliminar(SqlTransaction sqlTrans, long idDocumento) { throw Pendiente("ObtenerComprobanteEliminar"); }
        public long ObtenerTotalComprobantes(string[] parameters, object[] values) { throw Pendiente("ObtenerTotalComprobantes"); }
        public void CambiarEstatus(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, EstatusDoc eEstatus, string strComentario) { throw Pendiente("CambiarEstatus"); }
        public Comprobante Save(Comprobante entity, SqlTransaction sqlTrans = null) { throw Pendiente("Save"); }
        public void CambiarEstatus(long id, EstatusDoc eEstatus, string strComentario, SqlTransaction sqlTrans, DateTime? fechaCancelacion = null) { throw Pendiente("CambiarEstatus"); }
        public IList<Comprobante> ObtenerComprobantesPreImpresos(string serie = "-1", int folio = 0, DateTime? fechaInicio = null, DateTime? fechaFin = null, string metodoPago = "",
            decimal montoOperacion = 0, decimal montoImpuesto = 0, string emisorRFC = "", string emisorNombre = "", string receptorRFC = "", string receptorNombre = "",
            bool emitidos = true, bool estado = true, long iIdDocto = 0) { throw Pendiente("ObtenerComprobantesPreImpresos"); }
        public void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc) { throw Pendiente("ActualizarIdDocumento"); }
        public void MakeTransient(Comprobante entity, SqlTransaction sqlTrans) { throw Pendiente("MakeTransient"); }
        public void GuardarComprobanteRecibido(string query, SqlTransaction sqlTrans) { throw Pendiente("GuardarComprobanteRecibido"); }
        public string obtenerRPXReeimprimir(EnumTipoComprobanteEmitir tipo) { throw Pendiente("obtenerRPXReeimprimir"); }
        public IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros) { throw Pendiente("ObtenerDiarioCF"); }
        public DataTable ObtenerInfoAduanera(Comprobante comprobante, string tipoCampo) { throw Pendiente("ObtenerInfoAduanera"); }
        public DataTable ObtenerComprobantesTablaReporteMensualCFD(string filtro) { throw Pendiente("ObtenerComprobantesTablaReporteMensualCFD"); }
        public void EliminarComprobantesReporteMensualCFD(string rfc, int anio, int mes, int esquema) { throw Pendiente("EliminarComprobantesReporteMensualCFD"); }
        public void ExecuteNonQuery(string sql, SqlTransaction sqlTrans) { throw Pendiente("ExecuteNonQuery"); }
        public void InsertarComprobantesReporteMensualCFD(string sql) { throw Pendiente("InsertarComprobantesReporteMensualCFD"); }
    }
}
