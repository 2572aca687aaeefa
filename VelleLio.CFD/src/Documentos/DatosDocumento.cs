/*
 * Adapts a Comprobante to IDatosDocumento. The constructor copies the id, concept count, document
 * type and whether a seal is present, and the other getters read the comprobante directly.
 * ObtenerValorCampo resolves a dotted property path by reflection against either the whole
 * comprobante or one of its concepts, selected by a 1-based row number.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;

using VelleLio.CFDI.Core;
using VelleLio.CFD.Core;
using VelleLio.CFD.Generadores;


namespace VelleLio.CFD.Documentos
{
    public class DatosDocumento : IDatosDocumento
    {
        protected int _iContadorFilas;
        protected long _iIdDoc;
        protected int _iIdTipoDoc;

        protected bool _bTieneFirma;

        /// <summary>
        /// Propiedad que indica el comprobante a generar
        /// </summary>
        protected internal Core.Comprobante _oComprobante;

        /// <summary>
        /// Propiedad que indica el emisor del comprobante a generar
        /// </summary>
        protected internal Core.Emisor _oEmisor;

        /// <summary>
        /// Requires a non-null comprobante with a non-null Conceptos list. The values copied here
        /// are not refreshed if the comprobante changes later.
        /// </summary>
        public DatosDocumento(Core.Comprobante oComprobante)
        {
            this._oComprobante = oComprobante;
            this._oEmisor = oComprobante.Emisor;

            this._iIdDoc = oComprobante.Id;
            this._iContadorFilas = oComprobante.Conceptos.Count;
            this._iIdTipoDoc = oComprobante.IdTipoDocumento;
            // A null or empty Sello counts as unsigned.
            this._bTieneFirma = !String.IsNullOrEmpty(oComprobante.Sello);
        }
        #region IDatosDocumento Members

        public int Renglones
        {
            get { return (_iContadorFilas); }
        }

        public long IdDocumento
        {
            get { return (_iIdDoc); }
        }
        public bool TieneFirma
        {
            get { return (_bTieneFirma); }
        }

        public bool TieneDireccionEmision
        {
            // Read live on each call, unlike the values cached by the constructor.
            get { return (_oComprobante.Emisor.ExpedidoEn != null); }
        }

        public int IdTipoDocumento
        {
            get { return (_iIdTipoDoc); }
        }
        public DateTime FechaDocumento
        {
            get { return (_oComprobante.Fecha); }
        }


        public Core.Comprobante ComprobanteFiscal
        {
            get { return (_oComprobante); }
        }
        #endregion


        private object GetPropValue(String strName, object oObj)
        {
            string strPropiedad;
            // Walks the path one segment at a time. For example, "Emisor.ExpedidoEn" reads Emisor
            // from the root and then ExpedidoEn from that result.
            foreach (string s in strName.Split('.'))
            {
                strPropiedad = s;
                // A null value partway through the path makes the whole lookup return null instead
                // of throwing.
                if (oObj == null) { return null; }
                
                // GetProperty returns null for a name the type lacks, so an unknown segment throws
                // NullReferenceException.
                oObj = oObj.GetType().GetProperty(strPropiedad).GetValue(oObj, null);
            }
            return oObj;
        }
        /// <summary>
        /// Función que obtiene un valor de campo
        /// </summary>
        public object ObtenerValorCampo(String strCampo, int iRenglon)
        {
            object oRetorno = null;
            
            //verificar si es renglón
            if (iRenglon > 0)
            {
                // Rows are 1-based, so iRenglon 1 reads Conceptos[0], while zero or negative reads
                // from the comprobante itself. A row beyond Conceptos.Count throws.
                oRetorno = this.GetPropValue(strCampo, _oComprobante.Conceptos[iRenglon - 1]);
            }
            else
                oRetorno = this.GetPropValue(strCampo, _oComprobante);

            return (oRetorno);
        }
    }
}
