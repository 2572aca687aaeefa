/*
 * Texto rebuilds its result on every read but writes only separators: with a data object it
 * returns "|||", with null an empty string.
 */
#region

using System;
using System.Text;


#endregion

namespace VelleLio.CFD.Documentos
{
    public sealed class CadenaOriginal
    {
        private readonly IDatosDocumento _oDatos;

        public CadenaOriginal(IDatosDocumento oDatos)
        {
            _oDatos = oDatos;
        }

        public string Texto
        {
            get
            {
                var sb = new StringBuilder();
                if (_oDatos != null)
                {
                    sb.Append("||");
                    sb.Append("|");
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Appends the value plus "|" only when its trimmed text is non-empty; a null value throws
        /// at Trim.
        /// </summary>
        private void EscribeNodo(StringBuilder strSb, String strValor)
        {
            if (!(string.IsNullOrEmpty(strValor.Trim())))
            {
                strSb.Append(strValor);
                strSb.Append("|");
            }
        }
    }
}
