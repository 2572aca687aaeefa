using System.IO;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;

namespace VelleLio.CFD.Generadores
{
    /// <summary>
    /// Derived generators implement both Generar overloads. Validation is opt-in by overriding
    /// Validar.
    /// </summary>
    public abstract class GeneradorBase
    {
        /// <summary>
        /// Holds document data for derived generators. The base class never sets it.
        /// </summary>
        protected IDatosDocumento _datos;

        /// <summary>
        /// Genera el documento
        /// </summary>
        /// <param name="oDocumentoSalida">El objeto que contiene el documento generado</param>
        /// <param name="oComprobante">Los datos del documento</param>
        /// <param name="oSalida">Objeto de salida</param>
        /// <param name="oDe">Datos Externos</param>
        public abstract void Generar(out object oDocumentoSalida, Comprobante oComprobante, Stream oSalida, DatosExternos oDe, string strXmlTimbrado = "", bool escribirDatosAddenda = true);

        /// <summary>
        /// Genera el documento
        /// </summary>
        /// <param name="oDocumentoSalida">El objeto que contiene el documento generado</param>
        /// <param name="oComprobante">Los datos del documento</param>
        /// <param name="oSalida">Objeto de salida</param>
        /// <param name="oDe">Datos Externos</param>
        public abstract void Generar(out object oDocumentoSalida, Comprobante oComprobante, Stream oSalida, DatosExternos oDe, bool bEscribirInicioDocumento = true, IDatosDocumento oDocData = null, string strXmlTimbrado = "", bool escribirDatosAddenda = true);

        /// <summary>
        /// The default does nothing, so generators that do not override this accept every document.
        /// </summary>
        public virtual void Validar(string strDoc, Stream oSalida)
        {

        }

        /// <summary>
        /// Also empty by default. Overrides decide how bValidar is used.
        /// </summary>
        public virtual void Validar(string strDoc, Stream oSalida, bool bValidar)
        {

        }
    }
}
