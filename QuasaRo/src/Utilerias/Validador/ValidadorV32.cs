/*
 * Runs an ordered chain of checks over one invoice given as raw bytes and stops at the first
 * failure, leaving its message in MensajeError. ValidacionCompleta first validates the bytes
 * against the schemas, then decodes them as UTF-8, rejects doubled whitespace and deserializes the
 * invoice, which also fills the document reference and the signing certificate. Later checks read
 * that shared state. The signature check rebuilds the original string and verifies the seal. The
 * certificate is then matched to the issuer's RFC and to its validity window, and the issue date
 * is checked against the current time and a 2011 lower bound.
 */
using System;
using System.Text;
using QuasaRo.Utilerias.SelloDigital;
using QuasaRo.Utilerias.CadenaOriginal;
using Org.BouncyCastle.Security;
using QuasaRo.Utilerias.Certificado;
using System.Security.Cryptography.X509Certificates;

namespace QuasaRo.Utilerias.Validador
{
    public class ValidadorV32
    {
        /// <summary>
        /// Filled by CargarDocumento from the document's certificate field; checks 303 and 305 read
        /// it.
        /// </summary>
        private X509Certificate _cert;
        private CFDv32.Comprobante _cfd;
        private string _mensajeError;
        private byte[] _xmlFile;
        /// <summary>
        /// Filled by Validacion_302 with the original string rebuilt from the deserialized invoice.
        /// </summary>
        private string _cadenaOriginal = "";
        /// <summary>
        /// The serie followed by the folio, used only to name the document in messages; for
        /// example, serie "A" and folio "15" give "A15". Either part is skipped when
        /// CGlobal.ComprobarCampo rejects it.
        /// </summary>
        private string _referenciaDocumento = "";
        private string _xmlFileString = "";

        public ValidadorV32(byte[] xmlFile)
        {
            _xmlFile = xmlFile;
        }

        public string MensajeError
        {
            get { return _mensajeError; }
        }

        /// <summary>
        /// Deserializes _xmlFileString, so it must run after ValidacionCompleta has decoded the
        /// bytes. Returns false with the deserializer's exception message, or when a present
        /// certificate field cannot be read. An absent certificate field still returns true and
        /// leaves _cert unset.
        /// </summary>
        private bool CargarDocumento()
        {
            _cfd = new CFDv32.Comprobante();
            Exception ex;

            if (CFDv32.Comprobante.Deserialize(_xmlFileString, out _cfd, out ex))
            {
                if (CGlobal.ComprobarCampo(_cfd.serie))
                {
                    // Assigns rather than appends, so the reference always starts from the serie.
                    _referenciaDocumento = _cfd.serie;
                }

                if (CGlobal.ComprobarCampo(_cfd.folio))
                {
                    _referenciaDocumento += _cfd.folio;
                }

                if (CGlobal.ComprobarCampo(_cfd.certificado))
                {
                    Utilerias.Certificado.Certificado cert = new Utilerias.Certificado.Certificado();

                    if (cert.GetCertFromBase64(_cfd.certificado))
                    {
                        _cert = new X509Certificate(cert.Cert);
                    }
                    else
                    {
                        _mensajeError = "El documento no cuenta con un certificado";
                        return false;
                    }
                }

                return true;
            }
            else
            {
                _mensajeError = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Wraps the code and the text in an ErrorValidacion element with Codigo and Mensaje
        /// children, inserting both as given.
        /// </summary>
        private string GenerarMensajeError(string codigo, string mensaje)
        {
            string error = "<ErrorValidacion><Codigo>{0}</Codigo><Mensaje>{1}</Mensaje></ErrorValidacion>";

            return string.Format(error, codigo, mensaje);
        }

        /// <summary>
        /// Validación del XML contra el esquema.
        /// </summary>
        private bool Validacion_301()
        {
            EsquemasV32 esquemas = new EsquemasV32();

            // Runs on the raw bytes before any decoding, so encoding problems are judged by the
            // XML reader.
            if (esquemas.Validar(_xmlFile))
            {
                return true;
            }
            else
            {
                _mensajeError = GenerarMensajeError("301", "El comprobante no cumple con el estándar XML (Confirme al W3C) o con la estructura XML (XSD y complementos aplicables).");
                return false;
            }
        }

        /// <summary>
        /// El documento debe estar firmado
        /// </summary>
        private bool Validacion_302()
        {
            // A missing seal fails with code 302 before any cryptography runs.
            if (!CGlobal.ComprobarCampo(_cfd.sello))
            {
                _mensajeError = GenerarMensajeError("302", "El documento <" + _referenciaDocumento + "> no está firmado.");
                return false;
            }
            else
            {
                CadenaOriginal.CadenaOriginal cadena = new Utilerias.CadenaOriginal.CadenaOriginal();

                // The seal is verified against this string rebuilt from the deserialized invoice,
                // not against the XML text itself.
                if (cadena.GenerarCadenaV3(_cfd))
                {
                    _cadenaOriginal = cadena.Cadena;
                }
                else
                {
                    _mensajeError = "Ocurrió un error al calcular la cadena original del documento";
                    return false;
                }

                SelloDigital.SelloDigital sd = new SelloDigital.SelloDigital();

                // Verification uses the certificate embedded in the document itself; check 303
                // then ties that certificate to the issuer's RFC.
                if (!sd.ValidarFirmaDocumento(_cfd.sello, _cadenaOriginal, _cfd.certificado))
                {
                    _mensajeError = GenerarMensajeError("302", "Error al verificar la firma del documento <" + _referenciaDocumento + ">. El CFDi fue firmado de manera incorrecta.");
                    return false;
                }
                else
                    return true;
            }
        }

        /// <summary>
        /// El certificado debe de ser CSD y vigente
        /// </summary>
        private bool Validacion_303()
        {
            //certificado vigente por rfc
            Utilerias.Certificado.Certificado cert = new Utilerias.Certificado.Certificado();

            // The CSD and RFC check is delegated to the Certificado helper, which receives the
            // certificate loaded in CargarDocumento.
            if (cert.ValidarCsdAutentico(_cert, _cfd.Emisor.rfc))
                return true;
            else
            {
                _mensajeError = GenerarMensajeError("303", "El certificado <" + _cfd.noCertificado + "> con el que se ha firmado el documento <" 
                                                            + _referenciaDocumento + "> no pertenece al rfc <" + _cfd.Emisor.rfc + ">.");
                return false;
            }
        }

        private bool Validacion_304()
        {
            return true;
        }

        /// <summary>
        /// Fecha de emisión del comprobante debe estar entre la fecha de inicio y final de vigencia del certificado de sello digital.
        /// </summary>
        private bool Validacion_305()
        {
            // The validity dates are read back from their string forms and parsed with
            // Convert.ToDateTime, so both use the current culture.
            DateTime fInicio = Convert.ToDateTime(_cert.GetEffectiveDateString());
            DateTime fFin = Convert.ToDateTime(_cert.GetExpirationDateString());

            // Both ends are inclusive: a document dated exactly at the start or exactly at the
            // expiry passes, while one a second before the start or after the expiry fails with
            // the matching message.
            if (_cfd.fecha < fInicio)
            {
                _mensajeError = GenerarMensajeError("305", "El certificado <" + _cfd.noCertificado + "> todavía no es válido para la fecha del documento <"
                                                            + _referenciaDocumento + "> <" + _cfd.fecha.ToString("s") + ">.");
                return false;
            }
            else if (_cfd.fecha <= fFin)
            {
                return true;
            }
            else
            {
                _mensajeError = GenerarMensajeError("305", "El certificado <" + _cfd.noCertificado + "> ya no es válido para la fecha del documento <"
                                                            + _referenciaDocumento + "> <" + _cfd.fecha.ToString("s") + ">.");
                return false;
            }
        }

        private bool Validacion_306()
        {
            return true;
        }

        private bool Validacion_307()
        {
            return true;
        }

        private bool Validacion_308()
        {
            return true;
        }

        /// <summary>
        /// La fecha de asignación de folio fiscal no se haya concretado más de 72 horas después de la fecha de 
        /// generación del comprobante.
        /// </summary>
        private bool Validacion_401()
        {
            // Compares against local DateTime.Now, so the document date is treated as local time.
            DateTime fCFD = Convert.ToDateTime(_cfd.fecha);
            DateTime fAhora = DateTime.Now;

            TimeSpan diferencia = fAhora - fCFD;
            string strFecha = fCFD.ToString("s");

            // The future-date case is tested first because diferencia is negative there. For
            // example, a document dated 10:00 and checked at 11:00 three days later is 73 hours
            // old and fails, while one checked at exactly 10:00 three days later is 72 hours old
            // and passes.
            if (fCFD > fAhora)
            {
                _mensajeError = GenerarMensajeError("401", "No puede firmarse el documento <" + _referenciaDocumento + "> con <" + strFecha 
                                                            + ">. La fecha es posterior a la fecha actual.");
                return false;
            }
            else if (diferencia.TotalHours > 72)
            {
                _mensajeError = GenerarMensajeError("401", "No puede firmarse el documento <" + _referenciaDocumento + "> con fecha <" + strFecha
                                                            + ">. Han pasado más de 72 horas desde su generación.");
                return false;
            }
            else
                return true;
        }

        private bool Validacion_402()
        {
            return true;
        }

        /// <summary>
        /// La fecha de emisión no debe ser anterior al 01 de enero de 2011
        /// </summary>
        private bool Validacion_403()
        {
            // The bound is midnight, so any time on 1 January 2011 passes.
            if (_cfd.fecha < new DateTime(2011, 01, 01))
            {
                _mensajeError = GenerarMensajeError("403", "La fecha de emisión del comprobante no puede ser anterior al 01 de Enero de 2011");
                return false;
            }
            else
                return true;
        }

        public bool ValidacionCompleta()
        {
            // The schema check comes first, so a document that is not valid XML never reaches
            // deserialization.
            if (!Validacion_301())
            {
                return false;
            }

            // The string form serves only the whitespace test and deserialization; schema
            // validation has already used the bytes.
            _xmlFileString = System.Text.Encoding.UTF8.GetString(_xmlFile);

            // This failure reuses code 301 with its own message.
            if (CGlobal.TieneEspaciosDobles(_xmlFileString))
            {
                _mensajeError = GenerarMensajeError("301", "XML mal formado [Espacios en blanco no colapsados].");
                return false;
            }

            if (!CargarDocumento())
            {
                return false;
            }

            // Check 302 comes before 303 and 305, which read _cert and the issuer data loaded
            // above.
            if (!Validacion_302())
            {
                return false;
            }

            if (!Validacion_303())
            {
                return false;
            }

            if (!Validacion_304())
            {
                return false;
            }

            if (!Validacion_305())
            {
                return false;
            }

            if (!Validacion_306())
            {
                return false;
            }

            if (!Validacion_307())
            {
                return false;
            }

            if (!Validacion_308())
            {
                return false;
            }

            if (!Validacion_401())
            {
                return false;
            }

            if (!Validacion_402())
            {
                return false;
            }

            if (!Validacion_403())
            {
                return false;
            }

            return true;
        }
    }
}
