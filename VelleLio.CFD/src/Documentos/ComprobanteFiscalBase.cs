/*
 * Signs, stamps, stores and validates fiscal documents (CFD and CFDI) for the document classes
 * derived from this abstract base. After a save, PostGuardaDocumento calls Firmar, which
 * regenerates the comprobante XML, turns it into an original string through an XSLT, signs that
 * string with the private key and checks the seal against the certificate. AlmacenaXML then stores
 * a CFD directly, or stores a CFDI after it is stamped by the provider class chosen from the "PAC"
 * entry. Storing writes PDF and XML files into a year/month/day folder tree and inserts rows
 * through the inherited _sqlTrans transaction. All steps read settings from _oDatosExternos and
 * work on _oComprobante, while the validation methods call a SOAP service whose address comes from
 * ConfiguracionServicio.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using DataDynamics.ActiveReports.Document;
using VelleLio.CFD.Security;
using VelleLio.CFD.Utils;

namespace VelleLio.CFD.Documentos
{

    /// <summary>
    /// Comprobante Fiscal
    /// </summary>
    public abstract class ComprobanteFiscalBase : DocumentoBase
    {
        /// <summary>
        /// Metodo que guarda el comprobante
        /// </summary>
        /// <returns></returns>
        protected override void PreGuardaDocumento()
        {
            base.PreGuardaDocumento();

        }

        /// <summary>
        /// Metodo que se encarga de validar la cadena original de un comprobante en papel
        /// en base al usuario que se usa para el timbrado
        /// </summary>
        /// <param name="oDe">Clase Datos externos con los parametros para obtener el PAC apropiado </param>
        /// <returns></returns>
        public override void ValidarComprobantePapel(DatosExternos oDe, out string resultado)
        {
            base.ValidarComprobantePapel(oDe, out resultado);

            // After the base call, resultado is reset to an empty string, so whatever the base
            // assigned is discarded and the pipe-separated text built below starts clean.
            resultado = "";
            byte[] zip = (byte[])oDe["Zip"];
            string usuarioWS = oDe["Usuario"].ToString();
            string passwordWS = oDe["Contrasena"].ToString();
            string rfcEmisor = oDe["RfcEmisor"].ToString();
            string serie = oDe["Serie"].ToString();
            // These parses and the casts around them run before the try block, so a non-numeric
            // Folio, approval number or year throws FormatException straight to the caller instead
            // of being wrapped in CFDException. Folio is parsed as long, the approval values as
            // int.
            long folio = long.Parse(oDe["Folio"].ToString());
            int noAprobacion = int.Parse(oDe["NumeroAprobacion"].ToString());
            int anoAprobacion = int.Parse(oDe["AnioAprobacion"].ToString());
            // FechaEmision must already hold a boxed DateTime; a string here fails the cast with
            // InvalidCastException, also outside the try.
            DateTime fechaEmision = (DateTime)oDe["FechaEmision"];
            string noCertificado = oDe["NumeroCertificado"].ToString();

            #region Creacion de cliente

            // The binding is built in code rather than read from configuration, and
            // ValidarComprobante repeats the same settings, so a change must go into both. Each
            // TimeSpan(0, 1, 0) is zero hours, one minute and zero seconds, giving a one-minute
            // limit for open, send, receive and close.
            System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding();
            binding.Name = "TimbradoHttpsEndpoint";
            binding.CloseTimeout = new System.TimeSpan(0, 1, 0);
            binding.OpenTimeout = new System.TimeSpan(0, 1, 0);
            binding.ReceiveTimeout = new System.TimeSpan(0, 1, 0);
            binding.SendTimeout = new System.TimeSpan(0, 1, 0);
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            binding.MaxBufferSize = 65536;
            binding.MaxBufferPoolSize = 524288;
            // Replies larger than 65536 bytes exceed MaxReceivedMessageSize and fail while being
            // received; the resulting communication exception falls into the final catch and
            // becomes a CFDException carrying the library's message.
            binding.MaxReceivedMessageSize = 65536;
            binding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;
            binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            // The reader quotas also bound the reply: a string longer than 8192 characters, an
            // array over 16384 items or nesting deeper than 32 levels makes deserialization of the
            // response fail.
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            binding.Security = new System.ServiceModel.BasicHttpSecurity();
            // Transport mode means HTTPS (an http address, a service on this machine, goes without it). The
            // user name and password travel as method arguments, not as message credentials.
            string direccion = VelleLio.CFDI.Core.ConfiguracionServicio.Direccion("CFD.Validacion", "https://validacion.superadministrador.com.mx/ValidationCFD.asmx");
            binding.Security.Mode = VelleLio.CFDI.Core.ConfiguracionServicio.ModoSeguridad(direccion, System.ServiceModel.BasicHttpSecurityMode.Transport);
            binding.Security.Transport = new System.ServiceModel.HttpTransportSecurity();
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None;
            // A message credential type only takes effect in a security mode that uses message
            // security; in Transport mode, or with no security at all, this setting is not
            // applied.
            binding.Security.Message.ClientCredentialType = System.ServiceModel.BasicHttpMessageCredentialType.UserName;

            #endregion

            #region Llenado de paramentros para el metodo del WS

            WSVAL.VerificadorUnitario verificador;
            WSVAL.ValidationCFDSoapClient ws;
            WSVAL.ResultadoValidacion result;
            try
            {
                #region Crear los parametros
                // The request object carries only the seven identifying values read above; this
                // check sends no document content to the service.
                verificador = new VelleLio.CFD.WSVAL.VerificadorUnitario();
                verificador.AnioAprobacion = anoAprobacion;
                verificador.FechaEmision = fechaEmision;
                verificador.Folio = folio;
                verificador.NoAprobacion = noAprobacion;
                verificador.NoCertificado = noCertificado;
                verificador.RFCEmisor = rfcEmisor;
                verificador.Serie = serie;
                #endregion

                #region Crear cliente del WS
                // A new client is created on every call, pointed at the address resolved above, so
                // the configured "CFD.Validacion" entry, or the fallback address when it is
                // absent, decides where the request goes.
                ws = new WSVAL.ValidationCFDSoapClient(binding,
                     new System.ServiceModel.EndpointAddress(direccion));
                #endregion

                //Metodo que llama a la validacion
                result = ws.ValidarComprobanteUnitario(usuarioWS, passwordWS, verificador);

                // Only the first entry of ResultadosCFDs is read. An empty array leaves resultado
                // as an empty string, while a null array throws NullReferenceException, which the
                // final catch rewraps as CFDException.
                if (result.ResultadosCFDs.Length > 0)
                {
                    // Each check appends "message|true," or "message|false,", so a caller splits
                    // first on commas and then on the pipe. A certificate status other than "A",
                    // "C" or "R" appends nothing for this check, leaving four segments instead of
                    // five.
                    if (result.ResultadosCFDs[0].EstatusCertificado == "A")
                        resultado += "El certificado se encuentra Activo.|true,";
                    else if (result.ResultadosCFDs[0].EstatusCertificado == "C")
                        resultado += "El Certificado se encuentra Cancelado.|false,";
                    else if (result.ResultadosCFDs[0].EstatusCertificado == "R")
                        resultado += "El Certifcado se encuentra Revocado.|false,";

                    if (result.ResultadosCFDs[0].NoCertificado)
                        resultado += "El Certificado se encuentra registrado en los controles del SAT.|true,";
                    else
                        resultado += "El Certificado no se encuentra registrado en los controles del SAT.|false,";

                    if (result.ResultadosCFDs[0].NoAnioAprobacion)
                        resultado += "El Número y Año de Aprobación se encuentran registrados en los controles del SAT.|true,";
                    else
                        resultado += "El Número y Año de Aprobación no se encuentran registrados en los controles del SAT.|false,";

                    if (result.ResultadosCFDs[0].SerieFolio)
                        resultado += "La Serie y el Folio se encuentran registrados en los controles del SAT.|true,";
                    else
                        resultado += "La Serie y el Folio no se encuentran registrados en los controles del SAT.|false,";

                    if (result.ResultadosCFDs[0].FechaEmisionCertificado)
                        resultado += "Fecha de Emisión valida.|true,";
                    else
                        resultado += "Fecha de Emisión invalida.|false,";

                    // Drops the trailing comma left by the last segment. The four boolean checks
                    // always append, so the string is never empty here and Length - 1 is never
                    // negative. Example: "...|true,Fecha de Emisión valida.|true," ends as
                    // "...|true,Fecha de Emisión valida.|true".
                    resultado = resultado.Substring(0, resultado.Length - 1);
                }
            }
            catch (System.Web.Services.Protocols.SoapException sex)
            {
                // SOAP faults keep their own message, timeouts and unreachable endpoints get fixed
                // Spanish messages, and any other exception is rewrapped with its message only.
                // The general Exception catch has to stay last, because C# rejects a more specific
                // catch placed after it.
                throw new CFDException(sex.Message);
            }
            catch (System.TimeoutException ex1)
            {
                string aa = ex1.Message;
                throw new CFDException("El Servicio Web de validación no a respondido, probablemente no este dispónible. Intente de nuevo mas tarde.");
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                string aa = ex.Message;
                throw new CFDException("El Servicio Web de validación no a respondido, probablemente no este dispónible, o no halla conexión a internet. Intente de nuevo mas tarde.");
            }
            catch (System.Exception ex)
            {
                throw new CFDException(ex.Message);

            }
            #endregion
        }

        /// <summary>
        /// Metodo que se encarga de validar la cadena original de un comprobante a traves de un web service,
        /// en base al usuario que se usa para el timbrado
        /// </summary>
        /// <param name="oDe">Clase Datos externos con los parametros para obtener el PAC apropiado </param>
        /// <returns></returns>
        public override void ValidarComprobante(DatosExternos oDe, out IList<Core.CFDResultadoValidacion> resultado)
        {
            // Sends the whole zip to the service in one call and lets ParseResultadoValidacion
            // turn the per-file results into the list returned through resultado; only the user
            // name, password and zip are read from oDe.
            base.ValidarComprobante(oDe, out resultado);

            // The "Zip" entry must already hold a byte array; otherwise the cast throws
            // InvalidCastException outside the try, so it is not rewrapped as CFDException.
            byte[] zip = (byte[])oDe["Zip"];
            string usuarioWS = oDe["Usuario"].ToString();
            string passwordWS = oDe["Contrasena"].ToString();

            #region Creacion de cliente

            // Same binding as in ValidarComprobantePapel. The 65536-byte cap applies only to the
            // reply, so a zip holding many files can produce a result list too large to receive
            // even when the upload itself goes through.
            System.ServiceModel.BasicHttpBinding binding = new System.ServiceModel.BasicHttpBinding();
            binding.Name = "TimbradoHttpsEndpoint";
            binding.CloseTimeout = new System.TimeSpan(0, 1, 0);
            binding.OpenTimeout = new System.TimeSpan(0, 1, 0);
            binding.ReceiveTimeout = new System.TimeSpan(0, 1, 0);
            binding.SendTimeout = new System.TimeSpan(0, 1, 0);
            binding.AllowCookies = false;
            binding.BypassProxyOnLocal = false;
            binding.HostNameComparisonMode = System.ServiceModel.HostNameComparisonMode.StrongWildcard;
            binding.MaxBufferSize = 65536;
            binding.MaxBufferPoolSize = 524288;
            binding.MaxReceivedMessageSize = 65536;
            binding.MessageEncoding = System.ServiceModel.WSMessageEncoding.Text;
            binding.TextEncoding = System.Text.Encoding.UTF8;
            binding.TransferMode = System.ServiceModel.TransferMode.Buffered;
            binding.UseDefaultWebProxy = true;
            binding.ReaderQuotas = new System.Xml.XmlDictionaryReaderQuotas();
            binding.ReaderQuotas.MaxDepth = 32;
            binding.ReaderQuotas.MaxStringContentLength = 8192;
            binding.ReaderQuotas.MaxArrayLength = 16384;
            binding.ReaderQuotas.MaxBytesPerRead = 4096;
            binding.ReaderQuotas.MaxNameTableCharCount = 16384;
            binding.Security = new System.ServiceModel.BasicHttpSecurity();
            string direccion = VelleLio.CFDI.Core.ConfiguracionServicio.Direccion("CFD.Validacion", "https://validacion.superadministrador.com.mx/ValidationCFD.asmx");
            binding.Security.Mode = VelleLio.CFDI.Core.ConfiguracionServicio.ModoSeguridad(direccion, System.ServiceModel.BasicHttpSecurityMode.Transport);
            binding.Security.Transport = new System.ServiceModel.HttpTransportSecurity();
            binding.Security.Transport.ClientCredentialType = System.ServiceModel.HttpClientCredentialType.None;
            binding.Security.Transport.ProxyCredentialType = System.ServiceModel.HttpProxyCredentialType.None;
            binding.Security.Message.ClientCredentialType = System.ServiceModel.BasicHttpMessageCredentialType.UserName;

            #endregion

            #region Llenado de paramentros para el metodo del WS

            WSVAL.ValidationCFDSoapClient ws;
            WSVAL.ResultadoValidacion result;
            try
            {
                #region Crear cliente del WS
                ws = new WSVAL.ValidationCFDSoapClient(binding,
                     new System.ServiceModel.EndpointAddress(direccion));
                #endregion

                //Metodo que llama a la validacion
                result = ws.ValidarComprobante(usuarioWS, passwordWS, zip);

                #region Parsear resultado
                // ParseResultadoValidacion runs inside the try, so a null result array or a null
                // RFC in a CFDI entry also ends up as a CFDException from the last catch.
                resultado = ParseResultadoValidacion(result);
                #endregion
            }
            catch (System.Web.Services.Protocols.SoapException sex)
            {
                throw new CFDException(sex.Message);
            }
            catch (System.TimeoutException ex1)
            {
                string aa = ex1.Message;
                throw new CFDException("El Servicio Web de validación no a respondido, probablemente no este dispónible. Intente de nuevo mas tarde.");
            }
            catch (System.ServiceModel.EndpointNotFoundException ex)
            {
                string aa = ex.Message;
                throw new CFDException("El Servicio Web de validación no a respondido, probablemente no este dispónible, o no halla conexión a internet. Intente de nuevo mas tarde.");
            }
            catch (System.Exception ex)
            {
                throw new CFDException(ex.Message);
            }
            #endregion
        }

        #region Métodos de validacion

        /// <summary>
        /// Converts the service reply into one CFDResultadoValidacion per file: first every entry
        /// of ResultadosCFDs with EsCFD true, then every entry of ResultadosCFDIs with EsCFD false.
        /// Each entry gets up to six detail lines in a fixed order (certificate status, certificate
        /// date, approval number and year, certificate number, schema, serie and folio), and Status
        /// is "OK" only when all six flags of its loop are true, "NO" otherwise.
        /// </summary>
        private IList<Core.CFDResultadoValidacion> ParseResultadoValidacion(WSVAL.ResultadoValidacion val)
        {
            IList<Core.CFDResultadoValidacion> listado = new List<Core.CFDResultadoValidacion>();

            // The flags are declared once for the whole method, not per file. Every check except
            // the certificate status reassigns its flag for each file; when a status is not "A",
            // "C" or "R", no detail line is added and the flag keeps the value left by the
            // previous file of the same loop, or false for the first file.
            bool TieneCertificadoActivo = false;
            bool TieneFechaCertificadoValida = false;
            bool TieneNoAnioAprobacionCertificadoValido = false;
            bool TieneNoCertificadoValido = false;
            bool TieneSchemaValido = false;
            bool TieneSerieValida = false;

            // The CFDI loop uses its own set of six flags, so no value from the CFD loop carries
            // into it.
            bool CFDITieneCertificadoActivo = false;
            bool CFDITieneFechaCertificadoValida = false;
            bool CFDITieneNoAnioAprobacionCertificadoValido = false;
            bool CFDITieneNoCertificadoValido = false;
            bool CFDITieneSchemaValido = false;
            bool CFDITieneSerieValida = false;

            // A null ResultadosCFDs or ResultadosCFDIs throws NullReferenceException in its
            // foreach; two empty arrays give an empty list.
            foreach (WSVAL.ResultadoValicacionXML c in val.ResultadosCFDs)
            {
                Core.CFDResultadoValidacion cfdResultado = new Core.CFDResultadoValidacion();
                cfdResultado.NombreXml = c.NombreArchivo;
                cfdResultado.RfcEmisor = c.RFCEmisor;
                cfdResultado.EsCFD = true;
                cfdResultado.DetalleValidacion = new List<Core.CFDDetalleValidacion>();

                #region Certifcado activo
                // The string switch is exact and case-sensitive, so a lowercase "a" matches no
                // case and adds no detail line.
                switch (c.EstatusCertificado)
                {
                    case "A":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Certificado activo."));
                        TieneCertificadoActivo = true;
                        break;
                    case "C":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Certificado cancelado."));
                        TieneCertificadoActivo = false;
                        break;
                    case "R":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Certificado Revocado."));
                        TieneCertificadoActivo = false;
                        break;
                }
                #endregion

                #region Fecha de emisión del certificado
                // The failure and success texts of this check are fixed; only the schema check
                // below shows text supplied by the service.
                if (!c.FechaEmisionCertificado)
                {
                    TieneFechaCertificadoValida = false;
                    cfdResultado.DetalleValidacion.Add(
                        new Core.CFDDetalleValidacion(false, "La fecha del certificado esta fuera del rango valido."));
                }
                else
                {
                    TieneFechaCertificadoValida = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Fecha de emisión del certificado valida."));
                }
                #endregion

                #region Numero de aprobacio y año de aprobacion del certificado
                if (!c.NoAnioAprobacion)
                {
                    TieneNoAnioAprobacionCertificadoValido = false;
                    cfdResultado.DetalleValidacion.Add(
                        new Core.CFDDetalleValidacion(false, "Número ó año de aprobación no validos."));
                }
                else
                {
                    TieneNoAnioAprobacionCertificadoValido = true;
                    cfdResultado.DetalleValidacion.Add(
                        new Core.CFDDetalleValidacion(true,
                        "Número y año de aprobación validos. "));
                }
                #endregion

                #region Numero de certificado valido

                if (!c.NoCertificado)
                {
                    TieneNoCertificadoValido = false;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Número de certificado invalido."));
                }
                else
                {
                    TieneNoCertificadoValido = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Número de certificado valido."));
                }
                #endregion

                #region Schema
                // Both outcomes show the service's SchemaMessage, so the detail text depends
                // entirely on the reply, and a null message is stored as null.
                if (!c.Schema)
                {
                    TieneSchemaValido = false;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, c.SchemaMessage));
                }
                else
                {
                    TieneSchemaValido = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, c.SchemaMessage));
                }
                #endregion

                #region Serie y folio valido
                if (!c.SerieFolio)
                {
                    TieneSerieValida = false;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "El Folio no fue autorizado por el SAT."));
                }
                else
                {
                    TieneSerieValida = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Serie y Folio validos."));
                }
                #endregion

                #region Validacion total

                // Example: a file with status "A" and every check true except SerieFolio gets
                // Status "NO", while still listing five passing detail lines and one failing one.
                if (TieneCertificadoActivo && TieneFechaCertificadoValida
                    && TieneNoAnioAprobacionCertificadoValido
                    && TieneNoCertificadoValido
                    && TieneSchemaValido
                    && TieneSerieValida
                    )
                {
                    cfdResultado.Status = "OK";
                }
                else
                {
                    cfdResultado.Status = "NO";
                }
                #endregion

                listado.Add(cfdResultado);
            }
            // Same steps as the CFD loop, except that the certificate date and certificate number
            // checks make an exception for issuer RFCs of 13 characters.
            foreach (WSVAL.ResultadoValicacionXML c in val.ResultadosCFDIs)
            {
                Core.CFDResultadoValidacion cfdResultado = new Core.CFDResultadoValidacion();
                cfdResultado.NombreXml = c.NombreArchivo;
                cfdResultado.EsCFD = false;
                cfdResultado.RfcEmisor = c.RFCEmisor;
                cfdResultado.DetalleValidacion = new List<Core.CFDDetalleValidacion>();

                #region Certifcado activo
                switch (c.EstatusCertificado)
                {
                    case "A":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Certificado activo."));
                        CFDITieneCertificadoActivo = true;
                        break;
                    case "C":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Certificado cancelado."));
                        CFDITieneCertificadoActivo = false;
                        break;
                    case "R":
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Certificado Revocado."));
                        CFDITieneCertificadoActivo = false;
                        break;
                }
                #endregion

                #region Fecha de emisión del certificado
                if (!c.FechaEmisionCertificado)
                {
                    // When the service finds no certificate date and the issuer RFC has exactly 13
                    // characters, the file still counts as passing this check for Status, yet the
                    // detail line is added as false with the message that no certificate
                    // information was found. A 12-character RFC takes the failing branch instead,
                    // and a null RfcEmisor throws NullReferenceException here.
                    if (cfdResultado.RfcEmisor.Length == 13)
                    {
                        CFDITieneFechaCertificadoValida = true;
                        // This changes the service's reply object in place; nothing later in this
                        // method reads the field again.
                        c.FechaEmisionCertificado = true;
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "NO se encontró información del Certificado(Posiblemente Firmado con la FIEL (Firma Electrónica Avanzada), validar en la página del SAT)."));
                    }
                    else
                    {
                        CFDITieneFechaCertificadoValida = false;
                        cfdResultado.DetalleValidacion.Add(
                            new Core.CFDDetalleValidacion(false, "La fecha del certificado esta fuera del rango valido."));
                    }
                }
                else
                {
                    CFDITieneFechaCertificadoValida = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Fecha de emisión del certificado valida."));
                }
                #endregion

                #region Numero de aprobacio y año de aprobacion del certificado
                if (!c.NoAnioAprobacion)
                {
                    CFDITieneNoAnioAprobacionCertificadoValido = false;
                    cfdResultado.DetalleValidacion.Add(
                        new Core.CFDDetalleValidacion(false, "Número ó año de aprobación no validos."));
                }
                else
                {
                    CFDITieneNoAnioAprobacionCertificadoValido = true;
                    cfdResultado.DetalleValidacion.Add(
                        new Core.CFDDetalleValidacion(true,
                        "Número y año de aprobación validos. "));
                }
                #endregion

                #region Numero de certificado valido

                // Same 13-character rule as the date check: the certificate-number flag becomes
                // true for Status while the visible detail line stays false.
                if (!c.NoCertificado)
                {
                    if (cfdResultado.RfcEmisor.Length == 13)
                    {
                        CFDITieneNoCertificadoValido = true;
                        c.NoCertificado = true;
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "NO se encontró información del Certificado(Posiblemente Firmado con la FIEL (Firma Electrónica Avanzada), validar en la página del SAT)."));
                    }
                    else
                    {
                        CFDITieneNoCertificadoValido = false;
                        cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "Número de certificado invalido."));

                    }
                }
                else
                {
                    CFDITieneNoCertificadoValido = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Número de certificado valido."));
                }
                #endregion

                #region Schema
                if (!c.Schema)
                {
                    CFDITieneSchemaValido = false;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, c.SchemaMessage));
                }
                else
                {
                    CFDITieneSchemaValido = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, c.SchemaMessage));
                }
                #endregion

                #region Serie y folio valido
                if (!c.SerieFolio)
                {
                    CFDITieneSerieValida = false;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(false, "El Folio no fue autorizado por el SAT."));
                }
                else
                {
                    CFDITieneSerieValida = true;
                    cfdResultado.DetalleValidacion.Add(new Core.CFDDetalleValidacion(true, "Serie y Folio validos."));
                }
                #endregion

                #region Validacion total

                // Because of the two 13-character exceptions, a CFDI can reach "OK" even though
                // two of its detail lines are false.
                if (CFDITieneCertificadoActivo && CFDITieneFechaCertificadoValida
                    && CFDITieneNoAnioAprobacionCertificadoValido
                    && CFDITieneNoCertificadoValido
                    && CFDITieneSchemaValido
                    && CFDITieneSerieValida
                    )
                {
                    cfdResultado.Status = "OK";
                }
                else
                {
                    cfdResultado.Status = "NO";
                }
                #endregion
                listado.Add(cfdResultado);
            }

            // The list holds all CFD entries followed by all CFDI entries, each group in the order
            // of the reply.
            return listado;
        }


        #endregion

        /// <summary>
        /// Metodo que se encarga de obtener la fecha del servidor del PAC
        /// </summary>
        /// <param name="oDe">Clase Datos externos con los parametros para obtener el PAC apropiado </param>
        /// <returns></returns>
        public override void ObtenerFechaServidorPAC(DatosExternos oDe, out DateTime fechaServidor)
        {

            // The provider is chosen from the inherited _oDatosExternos field, not from the oDe
            // argument, so that field must hold a "PAC" entry when this method runs.
            base.ObtenerFechaServidorPAC(oDe, out fechaServidor);

            //Se crea el pac a partir del tipo especificado
            VelleLio.CFDI.Core.Interfaces.IPAC pac = null;
            // The same three-way mapping from the "PAC" string to a provider class appears in
            // ObtenerCFDIDisponibles, Cancelar and Timbrar, so a new provider must be added to all
            // four switches. The match is exact, and any other string leaves pac null, so the next
            // call throws NullReferenceException.
            switch (_oDatosExternos["PAC"].ToString())
            {
                case "VelleLio.CFDI.PAC_SF":
                    pac = new VelleLio.CFDI.PAC_SF.PAC();
                    break;
                case "VelleLio.CFDI.PAC_FD":
                    pac = new VelleLio.CFDI.PAC_FD.PAC();
                    break;
                case "VelleLio.CFDI.PAC_ATEB":
                    pac = new VelleLio.CFDI.PAC_ATEB.PAC();
                    break;
            }

            // fechaServidor takes whatever the provider returns, replacing the value assigned by
            // the base call.
            fechaServidor = pac.ObtenerFechaServidor();

        }

        /// <summary>
        /// Asks the provider chosen by "PAC" for the stamping balance and copies the used,
        /// available and contracted counts into the out parameters, replacing the values the base
        /// call assigned.
        /// </summary>
        public override void ObtenerCFDIDisponibles(DatosExternos oDe, out long usados, out long disponibles, out long contratado)
        {
            //Llamar al PAC apropiado al emisor
            base.ObtenerCFDIDisponibles(oDe, out usados, out disponibles, out contratado);
            try
            {
                VelleLio.CFDI.Core.CFDITimbradoDisponibles cfdiDisponibles = new VelleLio.CFDI.Core.CFDITimbradoDisponibles();
                VelleLio.CFDI.Core.CFDIResultadoTimbres resultadoDisponibles = new VelleLio.CFDI.Core.CFDIResultadoTimbres();

                // These keys, "usuarioPAC", "passwordPAC" and "rfcEmisor", are read from
                // _oDatosExternos and differ in spelling and source from the "Usuario" and
                // "RfcEmisor" keys the validation methods read from oDe. The stored password goes
                // through EncryptionHelper.Base64Decode before it is sent, as it does in Cancelar
                // and Timbrar.
                cfdiDisponibles.Usuario = _oDatosExternos["usuarioPAC"].ToString();
                cfdiDisponibles.Password = EncryptionHelper.Base64Decode(_oDatosExternos["passwordPAC"].ToString());
                cfdiDisponibles.RfcEmisor = _oDatosExternos["rfcEmisor"].ToString();

                //Se crea el pac a partir del tipo especificado
                VelleLio.CFDI.Core.Interfaces.IPAC pac = null;
                switch (_oDatosExternos["PAC"].ToString())
                {
                    case "VelleLio.CFDI.PAC_SF":
                        pac = new VelleLio.CFDI.PAC_SF.PAC();
                        break;
                    case "VelleLio.CFDI.PAC_FD":
                        pac = new VelleLio.CFDI.PAC_FD.PAC();
                        break;
                    case "VelleLio.CFDI.PAC_ATEB":
                        pac = new VelleLio.CFDI.PAC_ATEB.PAC();
                        break;
                }

                resultadoDisponibles = pac.Disponibles(cfdiDisponibles);

                usados = resultadoDisponibles.Usados;
                disponibles = resultadoDisponibles.Disponibles;
                contratado = resultadoDisponibles.Contratados;
            }
            catch (VelleLio.CFDI.Core.CFDIException cfdiEx)
            {
                throw cfdiEx;
            }
        }

        /// <summary>
        /// Cancels the stamped document held in this._oComprobante; the oComprobante argument only
        /// goes to the base call. The cancellation result is not passed back, so success is
        /// signalled only by the absence of an exception.
        /// </summary>
        public override void CancelarCFDI(DatosExternos oDe, VelleLio.CFD.Core.Comprobante oComprobante = null)
        {
            base.CancelarCFDI(oDe, oComprobante);

            // ArchivoXML is expected without an XML declaration, since one is put in front here; a
            // document that already begins with its own declaration fails to load in ObtenerUUID
            // and surfaces as its "No se pudo obtener el UUID" error.
            string strXMLTimbrado = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + this._oComprobante.ArchivoXML;
            VelleLio.CFDI.Core.CFDIResultadoCancelacion cancelar = new VelleLio.CFDI.Core.CFDIResultadoCancelacion();

            try
            {
                cancelar = Cancelar(strXMLTimbrado);
            }
            catch (VelleLio.CFDI.Core.CFDIException cfdiEx)
            {
                throw cfdiEx;
            }
        }

        /// <summary>
        /// Metodo que guarda el comprobante
        /// </summary>
        /// <returns></returns>
        protected override void PostGuardaDocumento()
        {
            // Order matters here: the base save runs first, then Firmar puts the seal, certificate
            // number, original string and certificate on the comprobante, and only after that is
            // the XML produced again, from that same comprobante, for storing or stamping.
            base.PostGuardaDocumento();

            #region Firmar comprobante
            //Firmar comprobante
            Firmar();

            #endregion

            // A TipoComprobanteEmitir other than CFD or CFDI is signed but neither stamped nor
            // stored.
            switch (_oComprobante.TipoComprobanteEmitir)
            {
                case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD:
                    // A CFD needs no stamp: AlmacenaXML with its default arguments takes the path
                    // that regenerates the XML from the comprobante.
                    AlmacenaXML();
                    break;
                case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI:
                    // For a CFDI the unstamped XML goes to the configured provider, and Timbrar
                    // returns the stamped document as bytes in CfdiTimbrado.
                    string xml = GenerarXMLPAC();
                    VelleLio.CFDI.Core.CFDIResultadoCertificacion result = new VelleLio.CFDI.Core.CFDIResultadoCertificacion();
                    try
                    {
                        result = Timbrar(xml);
                    }
                    catch (VelleLio.CFDI.Core.CFDIException cfdiEx)
                    {
                        throw cfdiEx;
                    }
                    System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                    // The stamped bytes are decoded as UTF-8; every later step reads this string,
                    // not the XML generated before stamping.
                    string strXMLTimbrado = encoding.GetString(result.CfdiTimbrado);

                    #region GenerarCBB
                    VelleLio.CFD.Generadores.GeneradorImagenCBB cbbGen = new VelleLio.CFD.Generadores.GeneradorImagenCBB();


                    #endregion


                    // The UUID has to be on the comprobante before AlmacenaXML runs, because the
                    // insert writes _oComprobante.UUID into the UUID column; a stamped document
                    // without a TimbreFiscalDigital node yields an empty UUID.
                    string uuid = ObtenerUUID(strXMLTimbrado);
                    _oComprobante.UUID = uuid;
                    // The original string of the stamp is computed from the stamped XML, kept in
                    // _oDatosExternos under "CadenaOriginalComplemento", and passed to AlmacenaXML
                    // for the cadenaOriginalTimbre column.
                    result.CadenaOriginal = GenerarCadenaOriginalTFD(strXMLTimbrado);


                    _oDatosExternos.Add("CadenaOriginalComplemento", result.CadenaOriginal);

                    // Passing the CFDI type with an empty strDoc sends AlmacenaXML down its third
                    // path, which loads strXMLTimbrado as it is and appends the addenda.
                    AlmacenaXML("", VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI, strXMLTimbrado, result.CadenaOriginal);
                    break;
            }
        }

        /// <summary>
        /// Builds the original string of the stamp. The TimbreFiscalDigital element is located by
        /// local names, so any namespace prefix matches, and its OuterXml is parsed as a document
        /// of its own before the TFD stylesheet is applied. If the element is missing,
        /// SelectSingleNode returns null and reading OuterXml throws NullReferenceException, which
        /// the catch below does not handle.
        /// </summary>
        private string GenerarCadenaOriginalTFD(string strXML)
        {
            try
            {
                string strCadenaOriginal = "";

                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(strXML);
                // The path is evaluated from the document node, so Comprobante must be the root
                // element for anything to match.
                strXML = doc.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']").OuterXml;

                System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                xdoc = VelleLio.CFD.Utils.Tools.StringToXMLParse(strXML);
                System.Xml.XPath.XPathNavigator nav = xdoc.CreateNavigator();

                CustomXmlResolver xmlResolver = new CustomXmlResolver();
                System.Xml.Xsl.XslCompiledTransform xslTransform = new System.Xml.Xsl.XslCompiledTransform();

                // The stylesheet is loaded by relative file name through CustomXmlResolver on
                // every call; a stylesheet that fails to compile becomes the CFDException in the
                // catch below.
                xslTransform.Load("cadenaoriginal_TFD_1_0.xslt", null, (System.Xml.XmlResolver)xmlResolver);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                xslTransform.Transform(nav, null, ms);
                xslTransform = null;

                // The transform leaves the stream positioned at its end, so it is rewound before
                // being read back as UTF-8 text.
                ms.Position = 0;
                System.IO.StreamReader sr = new System.IO.StreamReader(ms, System.Text.Encoding.UTF8);
                sr.BaseStream.Position = 0;
                ms = null;
                strCadenaOriginal = sr.ReadToEnd();
                // Removes a line break followed by four spaces, then one followed by two,
                // stripping the indentation the transform may emit. The order matters: "a\r\n
                // b" becomes "ab", whereas running the two-space replacement first would turn it
                // into "a  b".
                strCadenaOriginal = strCadenaOriginal.Replace("\r\n    ", "").Replace("\r\n  ", "");
                return strCadenaOriginal;

            }
            catch (System.Xml.Xsl.XsltCompileException)
            {
                // Only a stylesheet compile error is mapped to CFDException; other failures keep
                // their original type.
                throw new CFDException("Ha ocurrido un error al generar la Cadena Original del Comprobante Fiscal Digital por Internet, por favor intentelo de nuevo en unos segundos.");
            }
        }

        /// <summary>
        /// Builds the cancellation request from _oDatosExternos: provider user and decoded
        /// password, the CSD password, the certificate and key files read as bytes from "RutaCer"
        /// and "RutaKey", and one UUID taken from the XML. A CFDIException from these steps or from
        /// the provider is thrown again as a new CFDIException carrying only its message.
        /// </summary>
        private VelleLio.CFDI.Core.CFDIResultadoCancelacion Cancelar(string xml)
        {
            try
            {
                VelleLio.CFDI.Core.CFDITimbradoCancelar cfdi = new VelleLio.CFDI.Core.CFDITimbradoCancelar();
                VelleLio.CFDI.Core.CFDIResultadoCancelacion resultado = null;

                cfdi.Usuario = _oDatosExternos["usuarioPAC"].ToString();
                cfdi.Password = EncryptionHelper.Base64Decode(_oDatosExternos["passwordPAC"].ToString());
                cfdi.ContrasenaCSD = _oDatosExternos["ContrasenaCSD"].ToString();
                cfdi.DerCertCSD = VelleLio.CFD.Utils.Tools.FileToByte(_oDatosExternos["RutaCer"].ToString());
                cfdi.DerKeyCSD = VelleLio.CFD.Utils.Tools.FileToByte(_oDatosExternos["RutaKey"].ToString());
                // The list holds exactly one UUID; when the XML has no TimbreFiscalDigital node,
                // ObtenerUUID returns an empty string and that empty UUID is what gets sent.
                cfdi.Uuids = new List<string>() { ObtenerUUID(xml) };

                // The cancellation date is optional; when the entry holds a value, it must be a
                // boxed DateTime or the cast throws InvalidCastException.
                if (_oDatosExternos["fechaCancelacionCFDI"] != null)
                {
                    cfdi.FechaCancelacion = (DateTime)_oDatosExternos["fechaCancelacionCFDI"];
                }

                //Se crea el pac a partir del tipo especificado
                VelleLio.CFDI.Core.Interfaces.IPAC pac = null;
                switch (_oDatosExternos["PAC"].ToString())
                {
                    case "VelleLio.CFDI.PAC_SF":
                        pac = new VelleLio.CFDI.PAC_SF.PAC();
                        break;
                    case "VelleLio.CFDI.PAC_FD":
                        pac = new VelleLio.CFDI.PAC_FD.PAC();
                        break;
                    case "VelleLio.CFDI.PAC_ATEB":
                        pac = new VelleLio.CFDI.PAC_ATEB.PAC();
                        break;
                }
                //Se usar el rfc del usuario de timbrado, en principio se usar el del CSD
                cfdi.RfcEmisor = _oComprobante.Emisor.Rfc;
                // The request's RfcEmisor is taken from _oComprobante.Emisor just before this
                // call. As elsewhere, an unmatched "PAC" string leaves pac null, and the
                // NullReferenceException thrown here is not a CFDIException, so the catch below
                // does not rewrap it.
                resultado = pac.Cancelar(cfdi);
                return resultado;
            }
            catch (VelleLio.CFDI.Core.CFDIException cfdiEx)
            {
                throw new VelleLio.CFDI.Core.CFDIException(cfdiEx.Message);
            }
        }

        #region Metodos de timbrado ATEB
        /// <summary>
        /// Returns the UUID attribute of the TimbreFiscalDigital element, or an empty string when
        /// that element is absent. Unparseable XML and an element without a UUID attribute both
        /// land in the catch, which replaces every such failure with one fixed CFDIException
        /// message.
        /// </summary>
        private string ObtenerUUID(string strXml)
        {
            try
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.LoadXml(strXml);
                System.Xml.XmlNode nodo = xmlDoc.SelectSingleNode(
                    "*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='TimbreFiscalDigital']");

                if (nodo != null)
                {
                    return nodo.Attributes["UUID"].Value.ToString();
                }

                return "";
            }
            catch
            {
                throw new CFDIException("No se pudo obtener el UUID del CFDI.");
            }

        }

        /// <summary>
        /// Metodo que recibe el xml y lo timbra con el PAC configurado
        /// </summary>
        /// <param name="xml">Xml a timbrar</param>
        /// <returns>Datos del timbrado</returns>
        private VelleLio.CFDI.Core.CFDIResultadoCertificacion Timbrar(string xml)
        {
            // Sends the XML, converted to bytes by Tools.StringToByte, to the provider named by
            // "PAC" and returns its certification result unchanged; a CFDIException from the
            // provider passes through to PostGuardaDocumento.
            VelleLio.CFDI.Core.CFDITimbrado cfdi = new VelleLio.CFDI.Core.CFDITimbrado();
            VelleLio.CFDI.Core.CFDIResultadoCertificacion resultado = null;

            cfdi.Usuario = _oDatosExternos["usuarioPAC"].ToString();
            cfdi.Password = EncryptionHelper.Base64Decode(_oDatosExternos["passwordPAC"].ToString());
            cfdi.Cfdi = VelleLio.CFD.Utils.Tools.StringToByte(xml);
            cfdi.Zip = false;

            //Se crea el pac a partir del tipo especificado
            VelleLio.CFDI.Core.Interfaces.IPAC pac = null;
            switch (_oDatosExternos["PAC"].ToString())
            {
                case "VelleLio.CFDI.PAC_SF":
                    pac = new VelleLio.CFDI.PAC_SF.PAC();
                    break;
                case "VelleLio.CFDI.PAC_FD":
                    pac = new VelleLio.CFDI.PAC_FD.PAC();
                    break;
                case "VelleLio.CFDI.PAC_ATEB":
                    pac = new VelleLio.CFDI.PAC_ATEB.PAC();
                    break;
            }

            try
            {
                resultado = pac.Timbrar(cfdi);
                return resultado;
            }
            catch (VelleLio.CFDI.Core.CFDIException cfdiEx)
            {
                throw cfdiEx;
            }
        }

        /// <summary>
        /// Metodo que genera el xml que sera sellado con la firma del PAC
        /// </summary>
        /// <returns></returns>
        public string GenerarXMLPAC()
        {
            // Produces the unstamped XML handed to Timbrar. The generator writes into a memory
            // stream; the bytes are decoded as UTF-8 and trimmed, then the first remaining
            // character is cut off and the fixed UTF-8 declaration is put in front. Unlike Firmar,
            // this passes false as the generator's last argument. An empty generator output makes
            // Substring throw ArgumentOutOfRangeException.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            VelleLio.CFD.Generadores.GeneradorXML generador = new VelleLio.CFD.Generadores.GeneradorXML();
            string resultado = string.Empty;

            object objValidador = new object();
            generador.Generar(out objValidador, _oComprobante, ms, _oDatosExternos, "", false);
            resultado = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart();
            ms.Close();
            resultado = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + resultado.Substring(1, resultado.Length - 1);
            return resultado;
        }
        #endregion

        #region Metodos generales de firmado e validacion de XMLs
        /// <summary>
        /// Método que genera la cadena original a partir del xml del comprobante y el xslt respectivo
        /// </summary>
        /// <param name="strXML">Lectura del archivo XML sin timbre digital</param>
        /// <param name="strCadenaOriginal">Cadena Original</param>
        /// <param name="dtFecha">Fecha de emisión del comprobante fiscal</param>
        /// <returns>Cadena Original del comprobante</returns>
        public static void GenerarCadenaOriginal(string strXML, ref string strCadenaOriginal,
                                                ref System.Nullable<DateTime> dtFecha,
                                                VelleLio.CFD.Core.EnumTipoComprobanteEmitir tipoComprobante = VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD,
                                                bool isTFD = false)
        {
            // Turns an XML string into its original string with the stylesheet chosen by type:
            // cadenaoriginal_2_2 for a CFD, cadenaoriginal_3_2 for a CFDI, or the TFD stylesheet
            // when isTFD is set for a CFDI. It also reads the root "fecha" attribute into dtFecha,
            // which Firmar uses to pick the signing digest; when the attribute is absent, dtFecha
            // keeps the value it came in with.
            try
            {
                System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                xdoc = VelleLio.CFD.Utils.Tools.StringToXMLParse(strXML);
                System.Xml.XPath.XPathNavigator nav = xdoc.CreateNavigator();

                CustomXmlResolver xmlResolver = new CustomXmlResolver();
                System.Xml.Xsl.XslCompiledTransform xslTransform = new System.Xml.Xsl.XslCompiledTransform();

                // A type other than CFD or CFDI loads no stylesheet, so the Transform call below
                // throws InvalidOperationException, which the catch does not handle.
                switch (tipoComprobante)
                {
                    case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD:
                        xslTransform.Load("cadenaoriginal_2_2.xslt", null, (System.Xml.XmlResolver)xmlResolver);
                        break;
                    case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI:
                        if (isTFD)
                        {
                            xslTransform.Load("cadenaoriginal_TFD_1_0.xslt", null, (System.Xml.XmlResolver)xmlResolver);
                        }
                        else
                        {
                            xslTransform.Load("cadenaoriginal_3_2.xslt", null, (System.Xml.XmlResolver)xmlResolver);
                        }
                        break;
                }


                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                xslTransform.Transform(nav, null, ms);
                xslTransform = null;

                ms.Position = 0;
                System.IO.StreamReader sr = new System.IO.StreamReader(ms, System.Text.Encoding.UTF8);
                sr.BaseStream.Position = 0;
                ms = null;

                // The date is read from the parsed input document, not from the transform's
                // output. Convert.ToDateTime parses with the current culture and throws
                // FormatException on an unreadable value, which is not mapped to CFDException.
                System.Xml.XmlAttribute atrFechaXML = xdoc.DocumentElement.Attributes["fecha"];
                if (atrFechaXML != null)
                    dtFecha = Convert.ToDateTime(atrFechaXML.Value);

                strCadenaOriginal = sr.ReadToEnd();
                // Same cleanup as in GenerarCadenaOriginalTFD; the four-space break has to be
                // removed before the two-space one.
                strCadenaOriginal = strCadenaOriginal.Replace("\r\n    ", "").Replace("\r\n  ", "");
            }
            catch (System.Xml.Xsl.XsltCompileException)
            {
                // Only a stylesheet that fails to compile is mapped, with a message naming the
                // kind of document.
                switch (tipoComprobante)
                {
                    case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD:
                        throw new CFDException("Ha ocurrido un error al generar la Cadena Original del Comprobante Fiscal Digital, por favor intentelo de nuevo en unos segundos.");
                    case VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI:
                        throw new CFDException("Ha ocurrido un error al generar la Cadena Original del Comprobante Fiscal Digital por Internet, por favor intentelo de nuevo en unos segundos.");
                    default:
                        break;
                }
            }
        }

        private static string GenerarCadenaOriginalComplemento(string strXML, int tipo = 1)
        {
            try
            {
                System.Xml.XmlDocument xdoc = new System.Xml.XmlDocument();
                xdoc = VelleLio.CFD.Utils.Tools.StringToXMLParse(strXML);

                string nodoBuscarXML = "";
                switch (tipo)
                {
                    case 1:
                        nodoBuscarXML = "Donatarias";
                        break;

                }

                System.Xml.XmlNode nodo = xdoc.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Complemento']/*[local-name()='" + nodoBuscarXML + "']");

                if (nodo != null)
                {
                    switch (tipo)
                    {
                        case 1:
                            return string.Format("{0}|{1}|{2}|{3}",
                                nodo.Attributes["version"].Value.ToString(),
                                nodo.Attributes["noAutorizacion"].Value.ToString(),
                                nodo.Attributes["fechaAutorizacion"].Value.ToString(),
                                nodo.Attributes["leyenda"].Value.ToString());

                    }
                }

                return "";

            }
            catch (System.Xml.Xsl.XsltCompileException)
            {
                throw new CFDException("Ha ocurrido un error al generar la Cadena Original del Complemento.");
            }
        }

        private void QuitarAtributosCFDI()
        {
            string resultado = string.Empty;

            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            VelleLio.CFD.Generadores.GeneradorXML generador = new VelleLio.CFD.Generadores.GeneradorXML();

            object objValidador = new object();
            generador.Generar(out objValidador, _oComprobante, ms, _oDatosExternos, "", true);
            resultado = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart();


        }

        /// <summary>
        /// Metodo principal que se encarga del firmado del XML
        /// </summary>
        private void Firmar()
        {
            //Obtenemos la ruta de nuestra llave privada e incializamos las variables a usar en el firmado
            string strRutaLlavePrivada = _oDatosExternos["RutaLlavePrivada"].ToString();



            // The private key path, its password and the certificate path all come from
            // _oDatosExternos; the key is used only for signing, while the certificate serves the
            // check, the serial number and the base64 copy.
            string strContrasenaLlavePrivada = _oDatosExternos["ContrasenaLlavePrivada"].ToString();
            string strRutaCertificado = _oDatosExternos["RutaCertificado"].ToString();

            #region Generamos los nodos que se van a incluir en la cadena original

            // The XML is generated from the comprobante with the same arguments AlmacenaXML uses
            // for an emitted CFD, then decoded, trimmed, stripped of its first character and
            // prefixed with the fixed UTF-8 declaration, the same shaping GenerarXMLPAC applies.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            VelleLio.CFD.Generadores.GeneradorXML generador = new VelleLio.CFD.Generadores.GeneradorXML();

            object objValidador = new object();
            generador.Generar(out objValidador, _oComprobante, ms, _oDatosExternos, "", true);
            string strXML = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart();
            ms.Close();
            strXML = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + strXML.Substring(1, strXML.Length - 1);
            #endregion

            #region Generamos la cadena original
            //Generamos nuestra cadena original a partir del xslt
            string strCadenaOriginal = string.Empty;
            // dtFecha starts null and GenerarCadenaOriginal fills it from the XML's fecha
            // attribute. If it stays null, both CalculaFirma and ValidaFirma convert it to
            // DateTime.MinValue, whose year 1 selects MD5.
            System.Nullable<DateTime> dtFecha = null;
            // No isTFD argument is passed, so a CFDI is processed here with cadenaoriginal_3_2
            // over its unstamped document.
            GenerarCadenaOriginal(strXML, ref strCadenaOriginal, ref dtFecha, _oComprobante.TipoComprobanteEmitir);
            #endregion

            #region Calculamos el sello digital
            //Finalmente obtenemos el sello digital dependiendo de la versio del comprobante
            byte[] arrFirmaBytes = CalculaFirma(strCadenaOriginal, strRutaLlavePrivada, strContrasenaLlavePrivada, dtFecha);
            // The seal is the base64 text of the raw signature bytes.
            string strSelloBase64 = CalculaFirmaBase64(arrFirmaBytes);

            //Verificar si el sello es valido
            bool esValido = ValidaFirma(strSelloBase64, strRutaCertificado, strCadenaOriginal, dtFecha);

            //Condicion para verificar si el sello es valido
            if (!esValido)
            {
                throw new CFDException("El sello asignado al CFD se ha evaluado como NO válido. Revise información que la llave privada (.key) corresponda al certificado de sello digital (.cer).");
            }


            #endregion

            #region Asignamos los valores calculados en el comprobante
            //Establecemos el valor de los atributos sello,noCertificado,cadenaOriginal y certificado en nuestro comprobante
            _oComprobante.Sello = strSelloBase64;
            // ObtenerNoCertificado and ObtenerCertificadoBase64 each read the certificate file
            // again; NoCertificado is built from its serial number.
            _oComprobante.NoCertificado = ObtenerNoCertificado(strRutaCertificado);
            _oComprobante.CadenaOriginal = strCadenaOriginal;
            _oComprobante.Certificado = ObtenerCertificadoBase64(strRutaCertificado);
            #endregion

            // A DatosDocumento wrapping the comprobante is added to Contexto.Current only after
            // all four signing values are set on it.
            Contexto.Current.AgregarDocumento(new DatosDocumento(_oComprobante));
        }

        /// <summary>
        /// Metodo que almacena el XML generado con el comprobante
        /// </summary>
        protected void AlmacenaXML(string strDoc = "",
            VelleLio.CFD.Core.EnumTipoComprobanteEmitir tipoComprobante = VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD,
            string strXmlTimbre = "", string strCadenaOriginalTimbre = "")
        {
            // Writes a document's files and database rows along one of three paths. A CFD with an
            // empty strDoc is emitted: its XML is generated from _oComprobante and its fields come
            // from that object. A CFD with strDoc is received: every field is read from that XML
            // text and no PDF is made. Any other type, in practice a CFDI, takes its fields from
            // _oComprobante and its XML from strXmlTimbre with the addenda appended. All paths
            // then share folder creation, optional PDF output, the XML file and the inserts.
            try
            {
                VelleLio.CFD.Generadores.GeneradorXML generador = new VelleLio.CFD.Generadores.GeneradorXML();
                string strXML = string.Empty;
                string strCarpeta = string.Empty;
                string strCarpetaAnio = string.Empty;
                string strCarpetaMes = string.Empty;
                string strCarpetaDia = string.Empty;
                long idDocumento = 0;
                long noAprobacion = 0;
                long anoAprobacion = 0;
                // fechaRecepcion starts as today's date: the emitted CFD path clears it, the
                // received path sets the current date and time, and the CFDI path leaves it at
                // today's date, so that path does write a receipt date.
                DateTime? fechaRecepcion = DateTime.Today;

                DateTime fechaEmision = DateTime.Today;
                VelleLio.CFD.Core.TipoComprobante tipoDeComprobante = VelleLio.CFD.Core.TipoComprobante.ingreso;
                string serie = string.Empty;
                string folio = string.Empty;
                string metodoPago = string.Empty;
                string emisorNombre = string.Empty;
                string emisorRFC = string.Empty;
                string receptorNombre = string.Empty;
                string receptorRFC = string.Empty;
                decimal totalImporte = 0;
                decimal totalImporteIva = 0;
                decimal tipoCambio = 0;
                string strNoAduana = string.Empty,
                   strFechaAduana = string.Empty,
                   strAduana = string.Empty;

                bool esEmitido = true;
                System.IO.MemoryStream ms = new System.IO.MemoryStream();

                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();

                // Boxing both enum values and calling Equals compares their underlying values,
                // giving the same result as ==.
                if (((System.ValueType)tipoComprobante).Equals((System.ValueType)
                    VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD))
                {
                    if (strDoc.Equals(""))
                    {
                        object objValidador = new object();
                        generador.Generar(out objValidador, _oComprobante, ms, _oDatosExternos, "", true);

                        idDocumento = _oComprobante.IdDocumento;
                        noAprobacion = _oComprobante.NoAprobacion;
                        anoAprobacion = _oComprobante.AnoAprobacion;
                        fechaEmision = _oComprobante.Fecha;

                        tipoDeComprobante = _oComprobante.TipoDeComprobante;
                        serie = _oComprobante.Serie;
                        folio = _oComprobante.Folio;

                        metodoPago = _oComprobante.MetodoDePago;
                        emisorNombre = _oComprobante.Emisor.Nombre;
                        emisorRFC = _oComprobante.Emisor.Rfc;
                        receptorNombre = _oComprobante.Receptor.Nombre;
                        receptorRFC = _oComprobante.Receptor.Rfc;
                        totalImporte = _oComprobante.Total;
                        if (_oComprobante.Impuesto != null)
                            totalImporteIva = _oComprobante.Impuesto.ImporteTrasladoIva;
                        else
                            totalImporteIva = 0;

                        strNoAduana = String.Empty;
                        strFechaAduana = String.Empty;
                        strAduana = String.Empty;
                        // Customs data is gathered from every concept that has
                        // InformacionAduanera. On this path the number and customs office are
                        // appended only when non-empty, but the date is appended for each such
                        // concept, formatted yyyy-MM-dd. Example: two concepts with numbers "A1"
                        // and "B2" build "A1,B2,".
                        foreach (VelleLio.CFD.Core.Concepto oConceptoAduana in _oComprobante.Conceptos)
                        {
                            if (oConceptoAduana.InformacionAduanera != null)
                            {
                                strNoAduana += !string.IsNullOrEmpty(oConceptoAduana.InformacionAduanera.Numero) ? oConceptoAduana.InformacionAduanera.Numero + "," : "";
                                strFechaAduana += oConceptoAduana.InformacionAduanera.Fecha.ToString("yyyy'-'MM'-'dd") + ",";
                                strAduana += !string.IsNullOrEmpty(oConceptoAduana.InformacionAduanera.Aduana) ? oConceptoAduana.InformacionAduanera.Aduana + "," : "";

                            }
                        }

                        // Each list loses its trailing comma, so "A1,B2," becomes "A1,B2"; an
                        // empty list stays empty and its column is later left out of the insert.
                        strNoAduana = strNoAduana != null && !string.IsNullOrEmpty(strNoAduana) ? strNoAduana.Substring(strNoAduana.Length - 1, 1).Equals(",") ? strNoAduana.Substring(0, strNoAduana.Length - 1) : strNoAduana : "";
                        strFechaAduana = strFechaAduana != null && !string.IsNullOrEmpty(strFechaAduana) ? strFechaAduana.Substring(strFechaAduana.Length - 1, 1).Equals(",") ? strFechaAduana.Substring(0, strFechaAduana.Length - 1) : strFechaAduana : "";
                        strAduana = strAduana != null && !string.IsNullOrEmpty(strAduana) ? strAduana.Substring(strAduana.Length - 1, 1).Equals(",") ? strAduana.Substring(0, strAduana.Length - 1) : strAduana : "";

                        // XmlDocument.Load reads from the stream's current position, so the stream
                        // filled by the generator is rewound first; ToArray below returns the
                        // whole buffer whatever the position.
                        ms.Position = 0;

                        ms.Flush();
                        xml.Load(ms);
                        strXML = System.Text.Encoding.UTF8.GetString(ms.ToArray()).TrimStart();
                        // An emitted CFD stores no receipt date, so both the fechaRecepcion column
                        // and its parameter are omitted from the insert.
                        fechaRecepcion = null;
                        strCarpeta = "Emitidos\\";

                        esEmitido = true;
                    }
                    else
                    {
                        // Received document: every value comes from strDoc. noAprobacion,
                        // anoAprobacion, fecha, tipoDeComprobante, folio, total and the nombre and
                        // rfc of Emisor and Receptor are required; a missing one throws
                        // NullReferenceException, which the outer catch rewraps. serie and
                        // metodoDePago are optional and default to empty.
                        xml.LoadXml(strDoc);

                        idDocumento = 0;
                        // int.Parse and DateTime.Parse here, like decimal.Parse further down,
                        // follow the current culture.
                        noAprobacion = int.Parse(xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["noAprobacion"].Value);
                        anoAprobacion = int.Parse(xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["anoAprobacion"].Value);
                        fechaEmision = DateTime.Parse(xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["fecha"].Value);
                        // The text is mapped to the enum's underlying number: "ingreso" gives 1,
                        // "egreso" 2, "traslado" 3, and any other value 0, which is cast to
                        // TipoComprobante whether or not a member has that value. Example:
                        // "egreso" becomes (TipoComprobante)2.
                        int tipoComp = xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["tipoDeComprobante"].Value == "ingreso" ? 1 : xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["tipoDeComprobante"].Value == "egreso" ? 2 : xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["tipoDeComprobante"].Value == "traslado" ? 3 : 0;
                        tipoDeComprobante = (VelleLio.CFD.Core.TipoComprobante)tipoComp;
                        serie = xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"] != null ? xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"].Value : "";
                        folio = xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["folio"].Value;
                        metodoPago = xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["metodoDePago"] != null ?
                            xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["metodoDePago"].Value : "";

                        emisorNombre = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Emisor']").Attributes["nombre"].Value;
                        emisorRFC = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Emisor']").Attributes["rfc"].Value;
                        receptorNombre = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Receptor']").Attributes["nombre"].Value;
                        receptorRFC = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Receptor']").Attributes["rfc"].Value;
                        totalImporte = decimal.Parse(xml.SelectSingleNode("*[local-name()='Comprobante']").Attributes["total"].Value);
                        // Only the first Traslado whose impuesto attribute is exactly "IVA" is
                        // used; with no such node the IVA total stays 0 and its column is omitted.
                        totalImporteIva = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado'][@impuesto='IVA']") != null ? decimal.Parse(xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Impuestos']/*[local-name()='Traslados']/*[local-name()='Traslado'][@impuesto='IVA']").Attributes["importe"].Value) : 0;

                        System.Xml.XmlNodeList conceptoNodes = xml.SelectNodes("*[local-name()='Comprobante']/*[local-name()='Conceptos']/*[local-name()='Concepto']");

                        strNoAduana = "";
                        strFechaAduana = "";
                        strAduana = "";

                        foreach (System.Xml.XmlNode oConceptoNode in conceptoNodes)
                        {
                            System.Xml.XmlNode oAduanaNode = oConceptoNode.SelectSingleNode("*[local-name()='InformacionAduanera']");
                            if (oAduanaNode != null)
                            {
                                // On the received path every attribute, fecha included, is
                                // appended only when present and non-empty, so the three lists can
                                // differ in length.
                                if (!string.IsNullOrEmpty(oAduanaNode.Attributes["numero"] != null ? oAduanaNode.Attributes["numero"].Value : ""))
                                    strNoAduana += oAduanaNode.Attributes["numero"].Value + ",";
                                if (!string.IsNullOrEmpty(oAduanaNode.Attributes["fecha"] != null ? oAduanaNode.Attributes["fecha"].Value : ""))
                                    strFechaAduana += oAduanaNode.Attributes["fecha"].Value + ",";
                                if (!string.IsNullOrEmpty(oAduanaNode.Attributes["aduana"] != null ? oAduanaNode.Attributes["aduana"].Value : ""))
                                    strAduana += oAduanaNode.Attributes["aduana"].Value + ",";


                            }
                        }

                        if (!string.IsNullOrEmpty(strNoAduana))
                            strNoAduana = strNoAduana.Substring(strNoAduana.Length - 1, 1).Equals(",") ? strNoAduana.Substring(0, strNoAduana.Length - 1) : strNoAduana;
                        if (!string.IsNullOrEmpty(strFechaAduana))
                            strFechaAduana = strFechaAduana.Substring(strFechaAduana.Length - 1, 1).Equals(",") ? strFechaAduana.Substring(0, strFechaAduana.Length - 1) : strFechaAduana;
                        if (!string.IsNullOrEmpty(strAduana))
                            strAduana = strAduana.Substring(strAduana.Length - 1, 1).Equals(",") ? strAduana.Substring(0, strAduana.Length - 1) : strAduana;

                        //Tomar el doc en xml
                        strXML = strDoc;

                        //la fecha de recepcion es la actual
                        fechaRecepcion = DateTime.Now;

                        //La carpeta si es recibido va a cambiar
                        strCarpeta = "Recibidos\\";

                        esEmitido = false;
                    }
                }
                else
                {
                    // CFDI path: the same values as on the emitted CFD path are taken from
                    // _oComprobante, but the XML is not generated here; it comes from
                    // strXmlTimbre.
                    idDocumento = _oComprobante.IdDocumento;
                    noAprobacion = _oComprobante.NoAprobacion;
                    anoAprobacion = _oComprobante.AnoAprobacion;
                    fechaEmision = _oComprobante.Fecha;
                    tipoDeComprobante = _oComprobante.TipoDeComprobante;
                    serie = _oComprobante.Serie;
                    folio = _oComprobante.Folio;
                    metodoPago = _oComprobante.MetodoDePago;
                    emisorNombre = _oComprobante.Emisor.Nombre;
                    emisorRFC = _oComprobante.Emisor.Rfc;
                    receptorNombre = _oComprobante.Receptor.Nombre;
                    receptorRFC = _oComprobante.Receptor.Rfc;
                    totalImporte = _oComprobante.Total;
                    if (_oComprobante.Impuesto != null)
                        totalImporteIva = _oComprobante.Impuesto.ImporteTrasladoIva;
                    else
                        totalImporteIva = 0;

                    strNoAduana = "";
                    strFechaAduana = "";
                    strAduana = "";
                    foreach (VelleLio.CFD.Core.Concepto oConceptoAduana in _oComprobante.Conceptos)
                    {
                        if (oConceptoAduana.InformacionAduanera != null)
                        {
                            if (!string.IsNullOrEmpty(oConceptoAduana.InformacionAduanera.Numero))
                                strNoAduana += oConceptoAduana.InformacionAduanera.Numero + ",";
                            if (oConceptoAduana.InformacionAduanera.Fecha != null)
                                strFechaAduana += oConceptoAduana.InformacionAduanera.Fecha.ToString("yyyy'-'MM'-'dd") + ",";
                            if (!string.IsNullOrEmpty(oConceptoAduana.InformacionAduanera.Aduana))
                                strAduana += oConceptoAduana.InformacionAduanera.Aduana + ",";


                        }
                    }

                    if (!string.IsNullOrEmpty(strNoAduana))
                        strNoAduana = strNoAduana.Substring(strNoAduana.Length - 1, 1).Equals(",") ? strNoAduana.Substring(0, strNoAduana.Length - 1) : strNoAduana;
                    if (!string.IsNullOrEmpty(strFechaAduana))
                        strFechaAduana = strFechaAduana.Substring(strFechaAduana.Length - 1, 1).Equals(",") ? strFechaAduana.Substring(0, strFechaAduana.Length - 1) : strFechaAduana;
                    if (!string.IsNullOrEmpty(strAduana))
                        strAduana = strAduana.Substring(strAduana.Length - 1, 1).Equals(",") ? strAduana.Substring(0, strAduana.Length - 1) : strAduana;

                    //El xml no se va a modificar, solo se va a agregar un timbre al xml
                    strCarpeta = "Emitidos\\";

                    // strXmlTimbre must hold the complete stamped XML; an empty or malformed
                    // string makes LoadXml throw, and the outer catch rewraps it.
                    xml.LoadXml(strXmlTimbre);

                    // Inside this branch the type is anything but CFD, so this check limits the
                    // addenda to CFDI. EscribirAddendaPac needs the "Addenda" and "TipoAddenda"
                    // entries; it only appends the Addenda element and edits namespace text, and
                    // recalculates neither the seal nor any original string.
                    if (tipoComprobante == VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI)
                    {
                        //Agregar addenda a XML y recalcular sello cadena origina             
                        EscribirAddendaPac(ref xml);
                    }

                    // The document's InnerXml includes its XML declaration when there is one; that
                    // declaration is stripped just before the database insert.
                    strXML = xml.InnerXml;
                }


                //Necesitamos el tipo de cambio de la moneda y no de la empresa
                System.Xml.XmlNode xmlNodeMoneda = xml.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Addenda']/*[local-name()='InformacionAdicionalPuntoDeVenta']/*[local-name()='Moneda']");
                if (xmlNodeMoneda != null)
                {
                    tipoCambio = Convert.ToDecimal(xmlNodeMoneda.Attributes["tipoCambio"] != null &&
                        !string.IsNullOrEmpty(xmlNodeMoneda.Attributes["tipoCambio"].Value) ? xmlNodeMoneda.Attributes["tipoCambio"].Value : "0");
                }

                #region Obtenemos el nombre del documento
                //Generamos el nombre del archivo
                string strNombreCfd = emisorRFC + "_" + serie + folio + "_" + receptorRFC;
                #endregion

                #region Antes de generar el PDF verificamos si la ruta del archivo existe de lo contrario la creamos
                // The base file name is issuer RFC, "_", serie followed by folio, "_", receiver
                // RFC: issuer "E1", serie "A", folio "15" and receiver "R1" give "E1_A15_R1", and
                // Tools.ACI is applied to it when the files are written. RutaAlmacen is joined to
                // the folder names by plain concatenation, so it must end with a path separator.
                string strRuta = _oDatosExternos["RutaAlmacen"].ToString();
                if (!System.IO.Directory.Exists(strRuta + strCarpeta))
                {
                    System.IO.Directory.CreateDirectory(strRuta + strCarpeta);
                }

                // Year, month and day come from fechaEmision, padded to four and two digits, so
                // month 5 and day 9 give "05\" and "09\"; received documents are filed by their
                // emission date, not by the receipt date.
                strCarpetaAnio = fechaEmision.Year.ToString("0000") + "\\";

                if (!System.IO.Directory.Exists(strRuta + strCarpeta + strCarpetaAnio))
                {
                    System.IO.Directory.CreateDirectory(strRuta + strCarpeta + strCarpetaAnio);
                }

                strCarpetaMes = fechaEmision.Month.ToString("00") + "\\";

                if (!System.IO.Directory.Exists(strRuta + strCarpeta + strCarpetaAnio + strCarpetaMes))
                {
                    System.IO.Directory.CreateDirectory(strRuta + strCarpeta + strCarpetaAnio + strCarpetaMes);
                }

                strCarpetaDia = fechaEmision.Day.ToString("00") + "\\";

                if (!System.IO.Directory.Exists(strRuta + strCarpeta + strCarpetaAnio + strCarpetaMes + strCarpetaDia))
                {
                    System.IO.Directory.CreateDirectory(strRuta + strCarpeta + strCarpetaAnio + strCarpetaMes + strCarpetaDia);
                }

                // strRuta now names the full day folder, while rutaArchivo in the database keeps
                // only the part below RutaAlmacen.
                strRuta = strRuta + strCarpeta + strCarpetaAnio + strCarpetaMes + strCarpetaDia;
                #endregion

                #region Generamos el PDF

                // PDFs are made only for emitted documents; a received document gets its XML file
                // and database rows only.
                if (esEmitido)
                {
                    if (tipoComprobante == VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFDI)
                    {
                        // For a CFDI the "RutaCBB" entry is overwritten with "png" before the PDF
                        // generator runs.
                        _oDatosExternos["RutaCBB"] = "png";
                    }

                    //Generar el PDF y el CBB
                    bool NoGenerarPDF = _oDatosExternos["NoGenerarPDF"] != null
                        ? (bool)_oDatosExternos["NoGenerarPDF"] : false;

                    bool esVistaPrevia = _oDatosExternos["esVistaPrevia"] != null
                        ? (bool)_oDatosExternos["esVistaPrevia"] : false;
                    // NoGenerarPDF suppresses the PDF only outside preview: NoGenerarPDF false
                    // gives a PDF; true with preview false gives none; true with preview true
                    // gives a PDF. A null entry counts as false, and a set one must be a boxed
                    // bool.
                    if (!NoGenerarPDF || esVistaPrevia)
                    {
                        VelleLio.CFD.Generadores.GeneradorPDF genPdf = new VelleLio.CFD.Generadores.GeneradorPDF();
                        MemoryStream moPdf = new MemoryStream();

                        _oDatosExternos.Add("FolioNegrita", true);
                        // A preview appends horaVistaPrevia to the base name, so the preview PDF,
                        // the _RAZONADO PDF and the XML file all get a different file name.
                        if (esVistaPrevia)
                        {
                            if (_oDatosExternos["horaVistaPrevia"] != null)
                            {
                                strNombreCfd += _oDatosExternos["horaVistaPrevia"].ToString();
                            }
                        }
                        // The first helper saves the normal PDF and returns the report document it
                        // built; GenerarComprobanteRazonado then reuses that document's pages for
                        // the copies stamped with each reason.
                        object objPdf = GenerarPDFComprobante(tipoComprobante, strNombreCfd, strRuta, xml, genPdf, moPdf);
                        GenerarComprobanteRazonado(tipoComprobante, strNombreCfd, strRuta, xml, objPdf);
                    }
                }
                #endregion

                #region Generamos el XML
                // The XML file is written on every path, preview included. FileMode.Create
                // replaces an existing file of the same name, and FileShare.None keeps other
                // handles out while it is open.
                System.IO.Stream stream = System.IO.File.Open(strRuta + "\\" + Tools.ACI(strNombreCfd) + ".xml",
                                                           System.IO.FileMode.Create,
                                                           System.IO.FileAccess.ReadWrite,
                                                           System.IO.FileShare.None);

                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                // UTF8Encoding(false) writes the file without a byte-order mark.
                settings.Encoding = new System.Text.UTF8Encoding(false);
                System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(stream, settings);
                xml.Save(writer);
                stream.Close();
                stream.Dispose();
                #endregion

                #region Generamos el registro en la BDD

                // A preview stops after the files: no database rows are written for it.
                bool esVistaPrevia1 = false;
                if (_oDatosExternos["esVistaPrevia"] != null)
                {
                    esVistaPrevia1 = (bool)_oDatosExternos["esVistaPrevia"];
                }
                if (!esVistaPrevia1)
                {
                    string strIdDocumento = string.Empty;
                    string strIdDocumentoVal = string.Empty;
                    // Optional columns follow one pattern: the column name and its @ placeholder
                    // join their lists only when the value is present, and the parameter is added
                    // under the same condition further down. These three places must stay in step,
                    // or the insert names a column without a value or the reverse. Example: an
                    // empty serie adds neither "serie," nor "@serie," nor the parameter.
                    if (idDocumento > 0)
                    {
                        strIdDocumento = "idDocumento,";
                        strIdDocumentoVal = "@idDocumento,";
                    }

                    string strFechaRecepcion = string.Empty;
                    string strFechaRecepcionVal = string.Empty;
                    if (fechaRecepcion != null)
                    {
                        strFechaRecepcion = "fechaRecepcion,";
                        strFechaRecepcionVal = "@fechaRecepcion,";
                    }
                    string strSerie = string.Empty;
                    string strSerieVal = string.Empty;
                    if (!string.IsNullOrEmpty(serie))
                    {
                        strSerie = "serie,";
                        strSerieVal = "@serie,";
                    }
                    string strMetodoPago = string.Empty;
                    string strMetodoPagoVal = string.Empty;
                    if (!string.IsNullOrEmpty(metodoPago))
                    {
                        strMetodoPago = "metodoPago,";
                        strMetodoPagoVal = "@metodoPago,";
                    }
                    string strTotalImporteIva = string.Empty;
                    string strTotalImporteIvaVal = string.Empty;
                    // Equals(0) resolves to the decimal overload, so an IVA total of exactly zero
                    // leaves the column out.
                    if (!totalImporteIva.Equals(0))
                    {
                        strTotalImporteIva = "totalImporteIva,";
                        strTotalImporteIvaVal = "@totalImporteIva,";
                    }
                    string strNumeroAduana = string.Empty;
                    string strNumeroAduanaVal = string.Empty;
                    if (!string.IsNullOrEmpty(strNoAduana))
                    {
                        strNumeroAduana = "pedimento,";
                        strNumeroAduanaVal = "@pedimento,";
                    }
                    string strFechaAduana2 = string.Empty;
                    string strFechaAduanaVal = string.Empty;
                    if (!string.IsNullOrEmpty(strFechaAduana))
                    {
                        strFechaAduana2 = "fechaPedimento,";
                        strFechaAduanaVal = "@fechaPedimento,";
                    }
                    string strAduana2 = string.Empty;
                    string strAduanaVal = string.Empty;
                    if (!string.IsNullOrEmpty(strAduana))
                    {
                        strAduana2 = "aduana,";
                        strAduanaVal = "@aduana,";
                    }
                    string strCadenaOriginalTimbre2 = string.Empty;
                    string strCadenaOriginalTimbreVal = string.Empty;
                    if (!string.IsNullOrEmpty(strCadenaOriginalTimbre))
                    {
                        strCadenaOriginalTimbre2 = "cadenaOriginalTimbre,";
                        strCadenaOriginalTimbreVal = "@cadenaOriginalTimbre,";
                    }

                    // The XML text goes to a second database named after the connection's current
                    // one with "_XML" appended; for a database "Ventas" the target is
                    // [Ventas_XML].[dbo].[tblCFD_XML]. Both inserts run in one batch under
                    // _sqlTrans.
                    string strTiendaVirtual = _sqlTrans.Connection.Database.ToString() + "_XML";


                    // A received document (strDoc) comes with no comprobante: its columns below take a new one's values.
                    if (_oComprobante == null)
                        _oComprobante = new VelleLio.CFD.Core.Comprobante { Conceptos = new System.Collections.Generic.List<VelleLio.CFD.Core.Concepto>() };

                    // One batch inserts the tblCFD row, captures its identity with SCOPE_IDENTITY,
                    // inserts the XML row under that id and selects the id, which ExecuteScalar
                    // returns. The esquema value is fixed in the command text, while idEmpresa and
                    // idSucursal come from the comprobante.
                    SqlCommand cmd = new SqlCommand("declare @id_cfd bigint; " +
                        "Insert Into tblCFD (" + strIdDocumento + "fecha," + strFechaRecepcion + strSerie +
                        "folio,tipoComprobante," + strMetodoPago + "emisorNombre,emisorRFC,receptorNombre,receptorRFC,totalImporte,cfdEnviado,rutaArchivo,nombreArchivo,noAprobacion,anoAprobacion,cadenaOriginalValida,certificadoValido,contenidoBasicoValido,encabezadoValido,codificacionValida,estructuraValida,fechaCertificadoValida,serieFolioValido," + strTotalImporteIva + strNumeroAduana + strFechaAduana2 + strAduana2 + strCadenaOriginalTimbre2 + "tipoCambio,esquema,idEmpresa, idSucursal, subtotalImporte, descuentoImporte, UUID) " +
                        "Values (" + strIdDocumentoVal + "@fecha," + strFechaRecepcionVal + strSerieVal + "@folio,@tipoComprobante," + strMetodoPagoVal + "@emisorNombre,@emisorRFC,@receptorNombre,@receptorRFC,@totalImporte,@cfdEnviado,@rutaArchivo,@nombreArchivo,@noAprobacion,@anoAprobacion,@cadenaOriginalValida,@certificadoValido,@contenidoBasicoValido,@encabezadoValido,@codificacionValida,@estructuraValida,@fechaCertificadoValida,@serieFolioValido," + strTotalImporteIvaVal + strNumeroAduanaVal + strFechaAduanaVal + strAduanaVal + strCadenaOriginalTimbreVal + "@tipoCambio,60,@idEmpresa,@idSucursal,@subtotalImporte,@descuentoImporte,@UUID); " +
                        "set @id_cfd = (Select SCOPE_IDENTITY()); Insert Into [" + strTiendaVirtual + "].[dbo].[tblCFD_XML](idCFD,documento) values (@id_cfd,@documento); Select @id_cfd; ",
                        _sqlTrans.Connection, _sqlTrans);
                    cmd.CommandType = CommandType.Text;
                    if (idDocumento > 0)
                        cmd.Parameters.AddWithValue("@idDocumento", idDocumento);
                    cmd.Parameters.AddWithValue("@fecha", fechaEmision);
                    if (fechaRecepcion != null)
                        cmd.Parameters.AddWithValue("@fechaRecepcion", fechaRecepcion);
                    if (!string.IsNullOrEmpty(serie))
                    {
                        cmd.Parameters.AddWithValue("@serie", serie);
                    }
                    cmd.Parameters.AddWithValue("@folio", folio);
                    cmd.Parameters.AddWithValue("@idEmpresa", _oComprobante.IdEmpresa);
                    cmd.Parameters.AddWithValue("@idSucursal", _oComprobante.IdSucursal);
                    cmd.Parameters.AddWithValue("@tipoComprobante", tipoDeComprobante);
                    if (!string.IsNullOrEmpty(metodoPago))
                        cmd.Parameters.AddWithValue("@metodoPago", metodoPago);
                    cmd.Parameters.AddWithValue("@emisorNombre", emisorNombre);
                    cmd.Parameters.AddWithValue("@emisorRFC", emisorRFC);
                    cmd.Parameters.AddWithValue("@receptorNombre", receptorNombre);
                    cmd.Parameters.AddWithValue("@receptorRFC", receptorRFC);
                    cmd.Parameters.AddWithValue("@totalImporte", totalImporte);
                    cmd.Parameters.AddWithValue("@cfdEnviado", esEmitido);
                    cmd.Parameters.AddWithValue("@rutaArchivo", strCarpeta + strCarpetaAnio + strCarpetaMes + strCarpetaDia);
                    cmd.Parameters.AddWithValue("@nombreArchivo", Tools.ACI(strNombreCfd));
                    cmd.Parameters.AddWithValue("@noAprobacion", noAprobacion);
                    cmd.Parameters.AddWithValue("@anoAprobacion", anoAprobacion);
                    // The validation columns come from flags on _oDatosExternos, except
                    // contenidoBasicoValido, which is always stored as true.
                    cmd.Parameters.AddWithValue("@cadenaOriginalValida", _oDatosExternos.TieneCadenaOriginalValida);
                    cmd.Parameters.AddWithValue("@certificadoValido", _oDatosExternos.TieneCertificadoValido);
                    cmd.Parameters.AddWithValue("@contenidoBasicoValido", true);
                    cmd.Parameters.AddWithValue("@encabezadoValido", _oDatosExternos.TieneEncabezadoValido);
                    cmd.Parameters.AddWithValue("@codificacionValida", _oDatosExternos.TieneEstandarCodificacionValida);
                    cmd.Parameters.AddWithValue("@estructuraValida", _oDatosExternos.TieneEstructuraValida);
                    cmd.Parameters.AddWithValue("@fechaCertificadoValida", _oDatosExternos.TieneFechaCertificadoValida);
                    cmd.Parameters.AddWithValue("@serieFolioValido", _oDatosExternos.TieneSerieFolioValido);
                    cmd.Parameters.AddWithValue("@descuentoImporte", _oComprobante.Descuento);
                    // A null UUID is stored as an empty string; for a CFDI, PostGuardaDocumento
                    // set it before calling this method.
                    cmd.Parameters.AddWithValue("@UUID", (_oComprobante.UUID == null ? "" : _oComprobante.UUID));
                    cmd.Parameters.AddWithValue("@subtotalImporte", _oComprobante.SubTotal);
                    if (!totalImporteIva.Equals(0))
                        cmd.Parameters.AddWithValue("@totalImporteIva", totalImporteIva);
                    if (!string.IsNullOrEmpty(strNoAduana))
                        cmd.Parameters.AddWithValue("@pedimento", strNoAduana);
                    if (!string.IsNullOrEmpty(strFechaAduana))
                        cmd.Parameters.AddWithValue("@fechaPedimento", strFechaAduana);
                    if (!string.IsNullOrEmpty(strAduana))
                        cmd.Parameters.AddWithValue("@aduana", strAduana);
                    // The XML is stored without its declaration; only these three exact spellings
                    // are removed, so a declaration written with single quotes or a standalone
                    // attribute stays in the text.
                    strXML = strXML.Replace("<?xml version=\"1.0\" encoding=\"UTF-8\"?>", "")
                        .Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", "")
                        .Replace("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>", "")
                        .TrimStart();
                    cmd.Parameters.AddWithValue("@documento", strXML.ToString());
                    cmd.Parameters.AddWithValue("@tipoCambio", tipoCambio);

                    // This parameter is added even when its column was left out of the insert; the
                    // batch then simply carries a parameter it does not reference.
                    cmd.Parameters.AddWithValue("@cadenaOriginalTimbre", strCadenaOriginalTimbre);

                    ms.Close();

                    object obj = cmd.ExecuteScalar();
                    if (_oComprobante != null)
                    {
                        // The new tblCFD id is stored on the comprobante, which the block before
                        // the insert keeps from being null.
                        _oComprobante.Id = Convert.ToInt64(obj);
                    }
                    else
                    {
                        _oComprobante = new VelleLio.CFD.Core.Comprobante();
                        _oComprobante.Id = Convert.ToInt64(obj);
                    }
                    cmd.Dispose();

                    // One tblCFDDetalle row per concept, in the same transaction; a comprobante
                    // created by the block before the insert has an empty list and adds no detail
                    // rows. Null text fields are written as empty strings.
                    foreach (VelleLio.CFD.Core.Concepto oConcepto in _oComprobante.Conceptos)
                    {
                        SqlCommand comDetalle = _sqlTrans.Connection.CreateCommand();
                        comDetalle.Transaction = _sqlTrans;
                        comDetalle.CommandText = "insert into tblCFDDetalle(idCFD,noIdentificacion,unidad,descripcion,cantidad,valorUnitario,importe) " +
                            "values(@idCFD,@noIdentificacion,@unidad,@descripcion,@cantidad,@valorUnitario,@importe); ";
                        comDetalle.Parameters.AddWithValue("@idCFD", Convert.ToInt64(obj));
                        comDetalle.Parameters.AddWithValue("@noIdentificacion", (object)oConcepto.NoIdentificacion ?? string.Empty);
                        comDetalle.Parameters.AddWithValue("@unidad", (object)oConcepto.Unidad ?? string.Empty);
                        comDetalle.Parameters.AddWithValue("@descripcion", (object)oConcepto.Descripcion ?? string.Empty);
                        comDetalle.Parameters.AddWithValue("@cantidad", oConcepto.Cantidad);
                        comDetalle.Parameters.AddWithValue("@valorUnitario", oConcepto.ValorUnitario);
                        comDetalle.Parameters.AddWithValue("@importe", oConcepto.Importe);
                        comDetalle.ExecuteNonQuery();
                        comDetalle.Dispose();
                    }

                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Every failure in this method, including the CFDException and CFDIException
                // thrown by the PDF helpers, is rethrown as a new CFDException whose message is
                // the original message followed by the stack trace text; the original exception is
                // not attached as inner exception.
                System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(ex, true);
                throw new CFDException(ex.Message + "\n" + st.ToString());
            }
        }

        /// <summary>
        /// Draws the text in bold red 8-point Arial, centred horizontally and vertically inside one
        /// fixed rectangle, on every page from index inicia to the end, then sets each page's fore
        /// colour back to black. An empty text still runs the loop and leaves no visible mark.
        /// </summary>
        private void DibujarTextoRazonado(DataDynamics.ActiveReports.Document.PagesCollection paginas, string texto, int inicia)
        {
            System.Drawing.Font font = new System.Drawing.Font("Arial",
                8, System.Drawing.FontStyle.Bold);

            float x = 1;
            float y = 1;
            float width = 6.5f;
            float height = 9;
            System.Drawing.RectangleF rect = new System.Drawing.RectangleF(x, y, width, height);

            for (int i = inicia; i < paginas.Count; i++)
            {
                paginas[i].ForeColor = System.Drawing.Color.Red;
                paginas[i].Font = font;
                paginas[i].TextAlignment = DataDynamics.ActiveReports.TextAlignment.Center;
                paginas[i].TextAngle = 0;
                paginas[i].VerticalTextAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Middle;
                paginas[i].DrawText(texto, rect);
                paginas[i].ForeColor = System.Drawing.Color.Black;
            }
        }

        private void GenerarComprobanteRazonado(VelleLio.CFD.Core.EnumTipoComprobanteEmitir tipoComprobante,
                            string strNombreCfd, string strRuta, System.Xml.XmlDocument xml, object os)
        {
            // Builds the "_RAZONADO" PDF: one full copy of the document's pages for each non-blank
            // entry of the "Razones" string array, each copy stamped with its reason, and "."
            // gives a copy with an empty stamp. Example: two pages and reasons "Original", " " and
            // "Copia" give four pages, pages 0 and 1 stamped "Original" and pages 2 and 3 "Copia",
            // since inicia moves from 0 to 2.
            if (_oDatosExternos["Razones"] != null)
            {
                string[] listaRazon = (string[])_oDatosExternos["Razones"];
                IList<DataDynamics.ActiveReports.Document.Document> documentos = new List<DataDynamics.ActiveReports.Document.Document>();

                System.IO.MemoryStream moPdf = new System.IO.MemoryStream();
                // The pages are cloned before the document is cleared, so every copy starts from
                // the unstamped originals. GenerarPDFComprobante has already saved the normal PDF,
                // so clearing the pages does not change it.
                DataDynamics.ActiveReports.Document.PagesCollection oPagina = (DataDynamics.ActiveReports.Document.PagesCollection)((DataDynamics.ActiveReports.Document.Document)os).Pages.Clone();
                ((DataDynamics.ActiveReports.Document.Document)os).Pages.Clear();
                int inicia = 0;
                foreach (string razon in listaRazon)
                {
                    // A blank reason adds no pages and does not advance inicia.
                    if (razon.Trim() != "")
                    {
                        ((DataDynamics.ActiveReports.Document.Document)os).Pages.AddRange(
                            (DataDynamics.ActiveReports.Document.PagesCollection)oPagina.Clone());

                        // Passing inicia limits the stamp to the copy just appended, so earlier
                        // copies keep their own reason.
                        DibujarTextoRazonado(((DataDynamics.ActiveReports.Document.Document)os).Pages, razon == "." ? "" : razon, inicia);
                        // The same document object enters the list only once; all copies live in
                        // its single page collection.
                        if (documentos.Count == 0)
                        {
                            documentos.Add((DataDynamics.ActiveReports.Document.Document)os);
                        }
                        inicia += oPagina.Count;
                    }
                }

                // If every reason is blank, no file is written, although the document's pages have
                // already been cleared.
                if (documentos.Count > 0)
                {
                    Document document = JoinDocuments(documentos);
                    DataDynamics.ActiveReports.Export.Pdf.PdfExport pe = new DataDynamics.ActiveReports.Export.Pdf.PdfExport();
                    // JoinDocuments copies the pages into a new Document, and that document is
                    // what gets exported to the memory stream.
                    pe.Export(document, moPdf);
                    moPdf.Position = 0;

                    moPdf.Flush();
                    // Guardamos el PDF.
                    System.IO.Stream stream = System.IO.File.Open(strRuta + "\\" + Tools.ACI(strNombreCfd + "_RAZONADO") + ".pdf",
                                                           System.IO.FileMode.Create,
                                                           System.IO.FileAccess.ReadWrite,
                                                           System.IO.FileShare.None);

                    moPdf.WriteTo(stream);
                    moPdf.Close();
                    moPdf.Dispose();
                    stream.Close();
                    stream.Dispose();


                }
            }
        }

        /// <summary>
        /// Renders the comprobante to PDF, saves it under the base name with ".pdf" and returns the
        /// generated report object for GenerarComprobanteRazonado. A CFD is rendered from the
        /// comprobante alone, while a CFDI also passes the InnerXml of the stamped document with
        /// its addenda. Any failure while rendering or while saving is replaced by a fixed
        /// CFDIException message for that step.
        /// </summary>
        private object GenerarPDFComprobante(VelleLio.CFD.Core.EnumTipoComprobanteEmitir tipoComprobante,
                            string strNombreCfd, string strRuta, System.Xml.XmlDocument xml,
                            VelleLio.CFD.Generadores.GeneradorPDF genPdf, System.IO.MemoryStream moPdf)
        {
            object objPdf = new object();
            try
            {
                if (((System.ValueType)tipoComprobante).Equals(
                        (System.ValueType)VelleLio.CFD.Core.EnumTipoComprobanteEmitir.CFD))
                {
                    genPdf.Generar(out objPdf, _oComprobante, moPdf, _oDatosExternos, "", true);
                }
                else
                {
                    genPdf.Generar(out objPdf, _oComprobante, moPdf, _oDatosExternos, xml.InnerXml, true);
                }
            }
            catch
            {

                throw new CFDIException("Ocurrio un error en el Generar PDF");
            }
            try
            {
                moPdf.Position = 0;

                moPdf.Flush();
                // Guardamos el PDF.
                System.IO.Stream stream = System.IO.File.Open(strRuta + "\\" + Tools.ACI(strNombreCfd) + ".pdf",
                                                       System.IO.FileMode.Create,
                                                       System.IO.FileAccess.ReadWrite,
                                                       System.IO.FileShare.None);

                // WriteTo copies the entire buffer whatever Position is; moPdf is closed here, so
                // the caller's stream cannot be used after this call.
                moPdf.WriteTo(stream);
                moPdf.Close();
                moPdf.Dispose();
                stream.Close();
                stream.Dispose();
            }
            catch
            {
                throw new CFDIException("Ocurrio un error al guardar el archivo .PDF");
            }
            return objPdf;
        }



        /// <summary>
        /// Copies the pages of each document into a new Document in list order, so pages stay
        /// grouped document by document.
        /// </summary>
        private Document JoinDocuments(IList<Document> documents)
        {
            Document all = new Document();

            foreach (Document d in documents)
            {
                foreach (DataDynamics.ActiveReports.Document.Page p in d.Pages)
                {
                    all.Pages.Add(p);
                }
            }

            return all;
        }

        /// <summary>
        /// Metodo que escribira los datos de la addenda en XML (El string se cambiara a XML), dependiendo del tipo de addenda
        /// </summary>
        /// <param name="xml"></param>
        public void EscribirAddendaPac(ref System.Xml.XmlDocument xml)
        {
            #region Generar Addenda
            //Añadir Addenda
            string strAddenda = _oDatosExternos["Addenda"].ToString();
            // The "Addenda" text becomes the inner XML of a new Addenda element appended to the
            // root Comprobante, and "TipoAddenda" then selects text edits on the root's inner XML.
            // That entry is parsed without a null check further down, so it must be present and
            // numeric even though its first use tests for null.
            string strNodoBase = "*[local-name()='Comprobante']";

            // If the root element is not named Comprobante, nodoBase is null and AppendChild below
            // throws NullReferenceException.
            System.Xml.XmlNode nodoBase = xml.SelectSingleNode(strNodoBase);

            // The element is created with no namespace and no prefix; types 4 and 5 rename it to
            // cfdi:Addenda by text replacement below.
            System.Xml.XmlNode nuevoNodoAddenda = xml.CreateElement(null, "Addenda", null);
            bool remover = false;

            if (_oDatosExternos["TipoAddenda"] != null)
            {
                string xmlns = "";

                switch (int.Parse(_oDatosExternos["TipoAddenda"].ToString()))
                {
                    // Type 3 declares the ap prefix on both the root and the new Addenda so that
                    // addenda content using that prefix can be parsed when InnerXml is assigned.
                    // The copy inside the root's inner XML is removed again at the end, while the
                    // one on the root element stays, since a node's InnerXml never contains its
                    // own attributes.
                    case 3:
                        remover = true;
                        xmlns = "http://www.tiendasneto.com/ap";
                        System.Xml.XmlAttribute attr13 = xml.CreateAttribute("xmlns", "ap", "http://www.w3.org/2000/xmlns/");
                        attr13.Value = xmlns;
                        System.Xml.XmlAttribute attr14 = xml.CreateAttribute("xmlns", "ap", "http://www.w3.org/2000/xmlns/");
                        attr14.Value = xmlns;

                        xml.DocumentElement.SetAttributeNode(attr13);
                        nuevoNodoAddenda.Attributes.Append(attr14);
                        break;
                }
            }

            // The addenda text must be well-formed as element content; an undeclared prefix makes
            // this assignment throw XmlException.
            nuevoNodoAddenda.InnerXml = System.Text.Encoding.UTF8.GetString(Tools.StringToByte(strAddenda)).TrimStart();
            nodoBase.AppendChild(nuevoNodoAddenda);

            if (int.Parse(_oDatosExternos["TipoAddenda"].ToString()) == 5 ||
                int.Parse(_oDatosExternos["TipoAddenda"].ToString()) == 4)
            {
                // Assigning the root's InnerXml reparses all of its children, so the text edits
                // take effect and any node reference taken earlier becomes detached from the
                // document. The cfdi and xsi prefixes used by these edits must be declared on the
                // root for the reparse to succeed.
                nodoBase.InnerXml = nodoBase.InnerXml.Replace("<Addenda", "<cfdi:Addenda").Replace("</Addenda", "</cfdi:Addenda");
                nodoBase.InnerXml = nodoBase.InnerXml.Replace("xmlns:mte=\"http://www.fact.com.mx/schema/mte\"",
                    "xmlns:mte=\"http://www.fact.com.mx/schema/mte\" xsi:schemaLocation=\"http://www.fact.com.mx/schema/mte http://www.mysuitemex.com/fact/schema/mte.xsd\"");
            }

            // Type 8 only adds a schemaLocation next to an existing namespace declaration; the
            // replacement does nothing if the addenda text spells that declaration differently.
            if (int.Parse(_oDatosExternos["TipoAddenda"].ToString()) == 8)
            {
                nodoBase.InnerXml = nodoBase.InnerXml.Replace("xmlns:modelo=\"http://www.gmodelo.com.mx/CFD/Addenda/Receptor\"",
                    "xmlns:modelo=\"http://www.gmodelo.com.mx/CFD/Addenda/Receptor\" xsi:schemaLocation=\"http://www.gmodelo.com.mx/CFD/Addenda/Receptor http://femodelo.gmodelo.com/Addenda/ADDENDAMODELO.xsd\"");

            }
            if (remover)
            {
                // Removes every copy of the ap declaration from the root's children, leaving the
                // root's own declaration to cover them.
                nodoBase.InnerXml = nodoBase.InnerXml.Replace("xmlns:ap=\"http://www.tiendasneto.com/ap\"", "");
            }
            #endregion

        }

        /// <summary>
        /// Función que retorna la firma a guardar en el XML del Comprobante
        /// </summary>
        /// <param name="arrFirmaBytes">contiene la firma generada</param>
        /// <returns>Sello Base64 que almacenará el XML</returns>
        public static string CalculaFirmaBase64(byte[] arrFirmaBytes)
        {
            // Base64 of the raw signature bytes; Firmar stores this text as the seal.
            return System.Convert.ToBase64String(arrFirmaBytes);
        }

        /// <summary>
        /// Calcula la firma de la cadena original dado el path de la llave privada
        /// </summary>
        /// <param name="strCadenaOriginal">Cadena Original</param>
        /// <param name="strRutaLlavePrivada">Ruta de la llave privada</param>
        /// <param name="strContrasenaLlavePrivada">Contraseña de la llave privada</param>
        /// <returns>Firma calculada</returns>
        public static byte[] CalculaFirma(string strCadenaOriginal, string strRutaLlavePrivada,
                                        string strContrasenaLlavePrivada, System.Nullable<DateTime> dtFecha)
        {
            // Reads the ASN.1-encoded, password-protected PKCS#8 private key from the file,
            // decrypts it and signs the UTF-8 bytes of the original string. The digest depends on
            // the year of dtFecha: up to 2010 MD5 with RSA, from 2011 SHA-1 with RSA, and a null
            // date converts to DateTime.MinValue and so takes MD5. Example: a comprobante dated in
            // year 2011 is signed with SHA1WithRSAEncryption.
            try
            {
                char[] ContraseniaLlavePrivada = strContrasenaLlavePrivada.ToCharArray(); ;
                System.IO.FileStream fs = System.IO.File.OpenRead(strRutaLlavePrivada);
                Org.BouncyCastle.Asn1.Asn1Object asn1obj = Org.BouncyCastle.Asn1.Asn1Object.FromStream(fs);
                Org.BouncyCastle.Asn1.Pkcs.EncryptedPrivateKeyInfo ekey = Org.BouncyCastle.Asn1.Pkcs.EncryptedPrivateKeyInfo.GetInstance(asn1obj);
                Org.BouncyCastle.Asn1.Pkcs.PrivateKeyInfo pinfo =
                    Org.BouncyCastle.Pkcs.PrivateKeyInfoFactory.CreatePrivateKeyInfo(ContraseniaLlavePrivada, ekey);

                Org.BouncyCastle.Crypto.AsymmetricKeyParameter iParams = Org.BouncyCastle.Security.PrivateKeyFactory.CreateKey(pinfo);
                // The key must be RSA; any other key type fails this cast with
                // InvalidCastException, which is not mapped to CFDException.
                Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters pkey = (Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters)iParams;

                Org.BouncyCastle.Crypto.ISigner signer = null;
                if (Convert.ToDateTime(dtFecha).Year <= 2010)
                    signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("MD5WithRSAEncryption");
                else if (Convert.ToDateTime(dtFecha).Year >= 2011)
                    signer = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA1WithRSAEncryption");

                // Init(true, ...) prepares signing; ValidaFirma uses Init(false, ...) with the
                // public key and must keep the same year rule, or every seal fails verification.
                signer.Init(true, pkey);

                byte[] op = System.Text.Encoding.UTF8.GetBytes(strCadenaOriginal);

                signer.BlockUpdate(op, 0, op.Length);

                return signer.GenerateSignature();
            }
            catch (System.IO.FileNotFoundException)
            {
                // A missing key file and a wrong password are the only failures turned into
                // CFDException; other parsing errors keep their original type.
                throw new CFDException("No se pudo encontrar la llave privada de Certificado de Sello Digital.");
            }
            catch (Org.BouncyCastle.Crypto.InvalidCipherTextException)
            {
                throw new CFDException("La contraseña para abrir la llave privada de Certificado de Sello Digital no es válida.");
            }
        }

        public bool ValidaFirma(string strSelloBase64, string strPathCer, string strCadenaOriginal,
                                System.Nullable<DateTime> dtFecha)
        {
            try
            {
                // Checks a base64 seal against the original string with the RSA public key of the
                // certificate returned by LeerCertificado, using the same year-based digest choice
                // as CalculaFirma, and returns VerifySignature's result. Invalid base64 throws
                // FormatException; only a missing certificate file becomes CFDException.
                Org.BouncyCastle.X509.X509Certificate oCer = LeerCertificado(strPathCer);

                //validamos la clave publica del certificado
                Org.BouncyCastle.Crypto.AsymmetricKeyParameter PublicKeyParameters = oCer.GetPublicKey();
                // and cast to RsaKeyParameters
                Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters rsaKeyParameters = (Org.BouncyCastle.Crypto.Parameters.RsaKeyParameters)PublicKeyParameters;

                byte[] firma = Convert.FromBase64String(strSelloBase64);
                byte[] bytesCO = System.Text.Encoding.UTF8.GetBytes(strCadenaOriginal);

                Org.BouncyCastle.Crypto.ISigner senderRsa = null;
                if (Convert.ToDateTime(dtFecha).Year <= 2010)
                    senderRsa = Org.BouncyCastle.Security.SignerUtilities.GetSigner("MD5WithRSAEncryption");
                else if (Convert.ToDateTime(dtFecha).Year >= 2011)
                    senderRsa = Org.BouncyCastle.Security.SignerUtilities.GetSigner("SHA1WithRSAEncryption");

                senderRsa.Init(false, rsaKeyParameters);
                senderRsa.BlockUpdate(bytesCO, 0, bytesCO.Length);

                return senderRsa.VerifySignature(firma);
            }
            catch (System.IO.FileNotFoundException)
            {
                throw new CFDException("No se pudo encontrar la llave pública de Certificado de Sello Digital.");
            }
        }

        private void ValidaCertificado(Org.BouncyCastle.X509.X509Certificate oCer)
        {
            if (oCer.NotBefore > DateTime.Now || oCer.NotAfter < DateTime.Now)
            {
                throw new CFDException("El certificado " + oCer.SerialNumber + " no es " + "válido para esta fecha.");
            }
        }

        private bool ValidaFirmaCertificado(Org.BouncyCastle.X509.X509Certificate oCer)
        {
            return true;
        }

        private string ObtenerNoCertificado(string strPathCer)
        {
            Org.BouncyCastle.X509.X509Certificate oCer = LeerCertificado(strPathCer);
            // The certificate number is the serial number's bytes read one by one as ASCII, so
            // each byte becomes exactly one character of NoCertificado.
            return System.Text.Encoding.ASCII.GetString(oCer.SerialNumber.ToByteArray());
        }

        private string ObtenerCertificadoBase64(string strPathCer)
        {
            Org.BouncyCastle.X509.X509Certificate oCer = LeerCertificado(strPathCer);
            // The whole certificate, not only its key, is stored as base64 of its DER encoding.
            return Convert.ToBase64String(oCer.GetEncoded());
        }
        #endregion
    }
}
