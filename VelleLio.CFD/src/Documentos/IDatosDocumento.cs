/*
 * Exposes a document's identifiers, date, flags and Comprobante. ObtenerValorCampo returns the
 * value of a named field for a given row.
 */
using System;
using VelleLio.CFD.Core;

namespace VelleLio.CFD.Documentos
{
    public interface IDatosDocumento
    {
        int Renglones { get; }
        long IdDocumento { get; }
        int IdTipoDocumento { get; }

        bool TieneFirma { get; }
        bool TieneDireccionEmision { get; }
        DateTime FechaDocumento { get; }
        Comprobante ComprobanteFiscal { get; }

        /// <summary>
        /// The result is typed as object, so callers must cast it to the field's actual type.
        /// </summary>
        object ObtenerValorCampo(string campo, int renglon);
    }
}
