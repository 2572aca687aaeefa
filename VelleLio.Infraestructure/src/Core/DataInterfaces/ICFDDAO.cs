/*
 * Extends the generic long-keyed Comprobante data access with transaction-aware save, delete and
 * status changes, plus filtered queries.
 */
namespace VelleLio.Infraestructure.Core.DataInterfaces
{
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using VelleLio.CFD.Core;
	using VelleLio.CFD.Documentos;

	/// <summary>
	/// Contract for CFDDAO.
	/// </summary>
	public interface ICFDDAO : IGenericDAO<Comprobante, long>
	{
		IList<Comprobante> ObtenerComprobanteEliminar(SqlTransaction sqlTrans, long idDocumento);
		long ObtenerTotalComprobantes(string[] parameters, object[] values);
		void CambiarEstatus(string strEmiRfc, string strFolio, long iNoAprobacion, string strSerie, int iAnoAprobacion, EstatusDoc eEstatus, string strComentario);
		/// <summary>
		/// Through an ICFDDAO reference, Save(entity) binds to this overload with sqlTrans null,
		/// not to the inherited Save(T), because C# drops base-interface candidates when a more
		/// derived method applies.
		/// </summary>
		Comprobante Save(Comprobante entity, SqlTransaction sqlTrans = null);
		/// <summary>
		/// This overload identifies the record by id and needs a transaction. The other identifies
		/// it by RFC, folio, serie and approval number and year.
		/// </summary>
		void CambiarEstatus(long id, EstatusDoc eEstatus, string strComentario, SqlTransaction sqlTrans, System.DateTime? fechaCancelacion = null);
		IList<Comprobante> ObtenerComprobantesPreImpresos(string serie = "-1", int folio = 0, System.DateTime? fechaInicio = null, System.DateTime? fechaFin = null, string metodoPago = "", decimal montoOperacion = 0, decimal montoImpuesto = 0, string emisorRFC = "", string emisorNombre = "", string receptorRFC = "", string receptorNombre = "", bool emitidos = true, bool estado = true, long iIdDocto = 0);
		void ActualizarIdDocumento(SqlTransaction sqlTrans, long idDoc);
		void MakeTransient(Comprobante entity, SqlTransaction sqlTrans);
		void GuardarComprobanteRecibido(string query, SqlTransaction sqlTrans);
		string obtenerRPXReeimprimir(EnumTipoComprobanteEmitir tipo);
		IList<object> ObtenerDiarioCF(rptDiarioCFUI rptParametros);
	}
}
