/*
 * Groups the issuer data of a digital tax voucher: RFC and name as text, a fiscal address, an
 * issuing location and the list of tax regimes. Unlike the addenda classes, no member has an XML
 * attribute, so XmlSerializer would write every property as an element named after it.
 */
using System.Xml.Serialization;

namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Competalos con la información de la entidad que esta expidiendo el Comprobante Fiscal Digital.
    /// </summary>
    public class Emisor
    {
        #region Atributos
        private string _rfc;
        private string _nombre;
        private t_UbicacionFiscal _domicilioFiscal;
        private t_Ubicacion _expedidoEn;
        private ListaRegimen _regimenes;
        #endregion

        #region Propiedades

        public string Rfc { get { return _rfc; } set { _rfc = value; } }

        public string Nombre { get { return _nombre; } set { _nombre = value; } }

        public t_UbicacionFiscal DomicilioFiscal { get { return _domicilioFiscal; } set { _domicilioFiscal = value; } }

        public t_Ubicacion ExpedidoEn { get { return _expedidoEn; } set { _expedidoEn = value; } }

        public ListaRegimen Regimenes { get { return _regimenes; } set { _regimenes = value; } }
        #endregion
        
    }
}
