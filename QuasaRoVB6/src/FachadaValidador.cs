/*
 * Checks that an XML file exists, validates it with Verificador, and flattens the result object's
 * readable properties into Resultado as one "Name:value" line each; any failure sets MensajeError
 * and returns false.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using QuasaRo.Utilerias.Validador;

namespace QuasaRoVB6
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [ProgId("QuasaRoVB6.FachadaValidador")]
    [Guid("5D5B58A2-C831-4901-AE8E-466EDDE235FE")]
    public class FachadaValidador : IFachadaValidador
    {
        [ComVisible(true)]
        public string MensajeError { get; private set; }

        [ComVisible(true)]
        public string Resultado { get; private set; }

        [ComVisible(true)]
        public bool ValidarXml(string rutaXml)
        {
            if (System.IO.File.Exists(rutaXml))
            {
                try
                {
                    var v = new Verificador();
                    var res = v.ValidaXml(rutaXml);
                    var type = res.GetType();
                    var info = type.GetProperties();

                    string lblResultado = "";
                    foreach (var p in info)
                    {
                        string mname = p.Name;
                        // Write-only properties are skipped because GetValue would throw on them.
                        if (!p.CanRead) continue;

                        var value = p.GetValue(res, null);
                        // Strings are kept because they are IEnumerable<char>, not
                        // IEnumerable<object>; lists of reference types are dropped, e.g. a
                        // boolean property Valido set to true adds "Valido:True\r\n".
                        if (value != null && !Convert.IsDBNull(value) && !(value is IEnumerable<object>))
                            lblResultado += mname + ":" + value + "\r\n";
                    }

                    Resultado = lblResultado;
                    return true;
                }
                catch (Exception ex)
                {
                    MensajeError = ex.Message;
                    return false;
                }
            }

            // Reached only when the file is missing, since both branches inside the if return.
            MensajeError = "El archivo no existe en la ruta especificada";
            return false;
        }
    }
}
