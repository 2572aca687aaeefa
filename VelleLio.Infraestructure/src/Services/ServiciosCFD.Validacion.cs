/*
 * Validates, receives, deletes and queries CFD documents, using the "pathSettings" configuration
 * section to turn stored records into file paths. ValidarComprobante looks up records by id, zips
 * the XML files found on disk and sends the archive to the document type configured as "Externo",
 * then approves or rejects each record from the returned results. RecibirValidarCFD turns an XML
 * string into a stream, reads the Comprobante root, checks for an already registered match and
 * stores it through the same document type, answering with "Key:Si/No" lines that
 * TextoValidacionParse can turn into descriptions. Both Eliminar overloads delete a record, a
 * matching Rechazado record and its files. The query methods pack their filters into parallel
 * name/value arrays for _cfdDAO, with the shared _sqlTrans always first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Xml;
using System.Web;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Infraestructure.Data;
using VelleLio.Base.View;
using VelleLio.Base.Handlers;
using VelleLio.CFD.Core;
using System.Data.SqlClient;
using Spring.Context;
using Spring.Context.Support;
using Spring.Objects.Factory;
using VelleLio.CFD.Documentos;
using VelleLio.CFD;
using VelleLio.CFD.Handlers;
using VelleLio.Base.Excepciones;
using VelleLio.Base.Utils;
using Ionic.Zip;





namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// Clase de servicios para el manejo de los CFD
    /// </summary>
    public partial class ServiciosCFD : IServiciosCFD
    {
        #region Parte de Validacion .ZIP
        /// <summary>
        /// validacion del comprobante fiscal digital
        /// </summary>
        /// <returns>CFDResultadoValidacion</returns>
        public IList<CFDResultadoValidacion> ValidarComprobante(System.Array ids)
        {
            // Only CFDException is caught, and it is rethrown as VelleLioException with the same
            // message; any other exception, such as a FormatException from Int64.Parse, leaves the
            // method unchanged.
            try
            {
                
                // listResultadoValidacion collects the records found for the ids, and result
                // collects one validation entry per file, both for missing files and for files the
                // validator reports on.
                IList<Comprobante> listResultadoValidacion = new List<Comprobante>();
                IList<CFDResultadoValidacion> result = new List<CFDResultadoValidacion>();
                // The archive is filled in the second loop and written to disk only if at least
                // one XML file was found.
                ZipFile zip = new ZipFile();
                string filePath = string.Empty;
                string zipPath = string.Empty;
                bool tieneArchivo = false;
                PathSettings atribPath = (PathSettings)ConfigurationManager.GetSection("pathSettings");
                // Storage root for the files being validated; each record's RutaFisica and
                // NombreArchivo are appended to it with ".xml".
                string sistemHuri = atribPath.SystemUrl + atribPath.RutaRaizEmpresaSucursal + atribPath.RutaAlmacen;

                // The foreach casts each element of ids to string, so the array must hold strings;
                // a non-numeric id throws in Int64.Parse.
                foreach (string id in ids)
                {
                    long idEntero = Int64.Parse(id);
                    bool emitido = false; 
                    // The first lookup searches received documents (emitidos = false) by id alone;
                    // every other positional argument is the neutral filter value, and only the
                    // first match is kept.
                    Comprobante resultadoEncontradoPrimera = ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", emitido, 0, 0, 0, idEntero, 0, 0, 0,0,false,0).FirstOrDefault();
                    if (resultadoEncontradoPrimera != null)
                    {
                        listResultadoValidacion.Add(resultadoEncontradoPrimera);
                    }
                    else 
                    {
                        // When no received document has this id, the same id is searched among
                        // issued documents (emitidos = true); an id found in neither is skipped
                        // and yields no result entry.
                        long idEnteroSegundo = Int64.Parse(id);
                        bool emitidoSegundo = true; 
                        Comprobante resultadoEncontradoSegunda = ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", emitidoSegundo, 0, 0, 0, idEnteroSegundo, 0, 0, 0,0,false,0).FirstOrDefault();
                        if (resultadoEncontradoSegunda != null)
                        {
                            listResultadoValidacion.Add(resultadoEncontradoSegunda);
                        }
                    }
                }

                // Each record either contributes its XML file to the archive or gets a "NO" result
                // at once, with a single failing detail saying the file is not on the server.
                foreach (Comprobante item in listResultadoValidacion)
                {
                    if (item != null)
                    {
                        // Example: root "C:\\site\\Almacen\\", RutaFisica "2024\\" and
                        // NombreArchivo "F001" give "C:\\site\\Almacen\\2024\\F001.xml".
                        filePath = sistemHuri + item.RutaFisica + item.NombreArchivo + ".xml";
                        if (File.Exists(filePath))
                        {
                            tieneArchivo = true;
                            // An empty directory inside the archive puts the file at the root of
                            // the zip, so the validator's results name files by file name alone,
                            // which is what the matching below relies on.
                            zip.AddFile(filePath,"");
                        }
                        else {
                            // The entry reads Emisor.Rfc, so the record's Emisor must be set here.
                            CFDResultadoValidacion spinguer = new CFDResultadoValidacion()
                            {
                                NombreXml = item.NombreArchivo + ".xml",
                                Status = "NO",
                                RfcEmisor = item.Emisor.Rfc,
                                DetalleValidacion = new List<CFDDetalleValidacion>()
                            };
                            spinguer.DetalleValidacion.Add(new CFDDetalleValidacion()
                            {
                                Status = false,
                                Mensaje = "El XML no Existe en el Servidor."
                            });
                            result.Add(spinguer);

                        }
                    }
                }

                // The validator is called only when at least one file was zipped; otherwise result
                // holds only the missing-file entries.
                if (tieneArchivo) 
                {
                    // The temporary name joins sm.idEmpresa and sm.idSucursal as text, e.g. 3 and
                    // 12 give "312TempValidacion.zip"; an older file with this name is deleted
                    // first so Save writes a fresh archive.
                    zipPath = atribPath.SystemUrl + "CFD\\Temp\\" + sm.idEmpresa.ToString() + sm.idSucursal.ToString() +  "TempValidacion.zip";
                    if (File.Exists(zipPath)) {
                        File.Delete(zipPath);
                    }
                    zip.Save(zipPath);

                    // The saved archive is read back as bytes and passed, with the user and
                    // password from the appSettings keys CFD.Validacion.Usuario and
                    // CFD.Validacion.Contrasena, to a document created from the "Externo"
                    // configuration.
                    byte[] bytesFile = Tools.FileToByte(zipPath);
                    DocumentoConfig documentoConfig = DocumentoConfig.ObtenerDocumento("Externo");
                    DocumentoBase doc = documentoConfig.CrearInstancia();

                    DatosExternos datosExternos = new DatosExternos();

                    datosExternos.Add("Zip", bytesFile);
                    datosExternos.Add("Usuario", ConfigurationManager.AppSettings["CFD.Validacion.Usuario"]);
                    datosExternos.Add("Contrasena", ConfigurationManager.AppSettings["CFD.Validacion.Contrasena"]);
                    IList<CFDResultadoValidacion> resultadoValidador;
                    // The validator fills resultadoValidador through the out parameter; its
                    // entries are added after the missing-file entries.
                    doc.ValidarComprobante(datosExternos,out resultadoValidador);
                    foreach (CFDResultadoValidacion resVal in resultadoValidador)
                    {
                        result.Add(resVal);
                    }
                }

                // Each result is matched to a record by name: NombreXml is lowercased and stripped
                // of ".xml" and ".pdf", e.g. "F001.XML" becomes "f001" and matches NombreArchivo
                // "F001".
                foreach (CFDResultadoValidacion res in result)
                {
                    Comprobante comprobanteResult = listResultadoValidacion.Where(p => p.NombreArchivo.ToLower() == res.NombreXml.ToLower().Replace(".xml", "").Replace(".pdf","")).FirstOrDefault();
                    // A result that matches no record, or a record with Id 0 or less, changes
                    // nothing in the database but stays in the returned list.
                    if (comprobanteResult != null && comprobanteResult.Id > 0)
                    {
                        // A result with Status "OK" marks the record Aprobado.
                        if (res.Status == "OK")
                        {
                            CambiarEstatus(comprobanteResult.Id, EstatusDoc.Aprobado, "Comprobante valido, ha sido validado por SuperADMINISTRADOR.");
                        }
                        else {
                            // sinProblemas counts the details whose Status is false.
                            int sinProblemas = 0;
                            foreach (CFDDetalleValidacion det in res.DetalleValidacion) {
                                if (!det.Status) {
                                    sinProblemas++;
                                }
                            }
                            // A non-OK result is still approved when the emisor RFC has 13
                            // characters and exactly two details failed, and its Status is
                            // rewritten to "OK" for the caller; a 13-character RFC with 1 or 3
                            // failures, or a 12-character RFC with 2, is Rechazado. A missing-file
                            // entry has one failing detail, so a matched one is rejected.
                            if (res.RfcEmisor.Length == 13 && sinProblemas==2)
                            {
                                res.Status = "OK";
                                CambiarEstatus(comprobanteResult.Id, EstatusDoc.Aprobado, "Comprobante valido, ha sido validado por SuperADMINISTRADOR.");
                            }else {
                                CambiarEstatus(comprobanteResult.Id, EstatusDoc.Rechazado, "Comprobante invalido, ha sido validado por SuperADMINISTRADOR.");
                            }

                        }
                    }
                }

                // The list holds missing-file entries and validator entries, with any rewritten
                // Status values.
                return result;
            }
            catch (CFDException ex)
            {
                throw new VelleLioException(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Servicio para recibir y procesar un XML de CFD a insertar en la BD
        /// </summary>
        /// <param name="strXml">El CFD en formato XML a procesar</param>
        /// <param name="strRutaAlmacen">Ruta base de almacen de archivos del emisor</param>
        /// <returns>Resultado con el resultado de la operación</returns>
        public string RecibirValidarCFD(string strXml, string strRutaAlmacen)
        {
            // The public entry only delegates to the string overload and maps CFDException to
            // VelleLioException after logging it.
            try
            {
                string strResultado = this.RecibirValidarCFDExterno(strXml, strRutaAlmacen);
                return strResultado;
            }
            catch (CFDException ex)
            {
                // The logger is named after HttpContext.Current's request URL, so this path needs
                // a current HTTP request.
                log4net.LogManager.GetLogger(HttpContext.Current.Request.Url.ToString()).Error(ex);
                throw new VelleLioException(ex.Message);
            }
        }

        /// <summary>
        /// Procesamiento del CFD recibido en formato XML
        /// </summary>
        /// <param name="strXML">El CFD en formato XML a procesar</param>
        /// <param name="strRutaAlmacen">Ruta base de almacen de archivos del emisor</param>
        /// <returns>Resultado con el resultado de la operación</returns>
        private string RecibirValidarCFDExterno(string strXML, string strRutaAlmacen)
        {
            // The XML text is encoded as UTF-8 into a MemoryStream and rewound to position 0 so
            // the stream overload reads it from the start.
            string strStatus = String.Empty;
            MemoryStream moXML = new MemoryStream();
            byte[] bytes = Encoding.UTF8.GetBytes(strXML);
            moXML.Write(bytes, 0, bytes.Length);
            moXML.Position = 0;

            // The stream overload already closes moXML on its normal and error paths; closing a
            // MemoryStream again is allowed.
            strStatus = this.RecibirValidarCFDExterno(moXML, strRutaAlmacen);
            try
            {
                moXML.Close();
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(HttpContext.Current.Request.Url.ToString()).Error(ex);
                // Any exception while closing replaces the whole processing result with a generic
                // failure message.
                strStatus = "No se pudo recibir el Comprobante Fiscal Digital";
            }
            return strStatus;
        }

        /// <summary>
        /// Procesamiento del CFD recibido en un MemoryStream
        /// </summary>
        /// <param name="moXML">Flujo de datos que contiene el XML del cfd</param>
        /// <param name="strRutaAlmacen">Ruta base de almacen de archivos del emisor</param>
        /// <returns>Resultado con el resultado de la operación</returns>
        private string RecibirValidarCFDExterno(MemoryStream moXML, string strRutaAlmacen)
        {
            // The outer try turns any exception outside the inner try, for example while reading
            // the stream, into a logged error and the text "No se pudo procesar el archivo."
            // rather than a thrown exception.
            try
            {
                string strCFD = string.Empty;
                StringBuilder sbResultado = new StringBuilder("");
                StreamReader st = null;
                XmlTextReader sr = null;
                int iCFDCounter = 0;

                // The full text is read once first; the position is reset before the XmlTextReader
                // reads the same bytes again. st is not disposed, since that would close moXML
                // before the second read.
                moXML.Position = 0;
                st = new StreamReader(moXML);
                string strBodyCFD = st.ReadToEnd().ToString();

                moXML.Position = 0;
                sr = new XmlTextReader(moXML);
                // With no resolver the reader does not fetch external resources such as DTDs or
                // entities.
                sr.XmlResolver = null;
                // MoveToContent skips the declaration, comments and whitespace and stops on the
                // root element.
                sr.MoveToContent();

                try
                {
                    if (sr.EOF == false)
                    {
                        // Only a root whose local name is "Comprobante", in any namespace, is
                        // processed; any other root leaves strCFD empty, and the method returns
                        // just two newlines.
                        if (sr.LocalName.Equals("Comprobante"))
                            strCFD = sr.ReadOuterXml();
                        else
                            strCFD = "";
                    }
                    if (!String.IsNullOrEmpty(strCFD))
                    {
                        // A single root element is read, so the counter only ever reaches 1.
                        iCFDCounter++;
                        sbResultado.Append("Posicion de CFD en archivo: " + iCFDCounter + Environment.NewLine);
                        // From here strBodyCFD holds only the Comprobante element's outer XML,
                        // without any XML declaration, and this text is what gets stored.
                        strBodyCFD = strCFD;

                        // The resolver is cleared on this XmlDocument as well, for the same reason
                        // as on the reader.
                        XmlDocument xmlCFD = new XmlDocument();
                        xmlCFD.XmlResolver = null;
                        xmlCFD.LoadXml(strBodyCFD);

                        DocumentoConfig documentoConfig = DocumentoConfig.ObtenerDocumento("Externo");
                        
                        // local-name() matches the elements whatever their namespace prefix. A
                        // missing Emisor or Receptor node or rfc attribute, an unparsable fecha,
                        // or a missing folio, anoAprobacion or noAprobacion attribute throws and
                        // ends in the generic catch below; only serie is optional and defaults to
                        // "".
                        string rfcEmisor = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Emisor']").Attributes["rfc"].Value;
                        string rfcReceptor = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']/*[local-name()='Receptor']").Attributes["rfc"].Value;
                        DateTime fecha = DateTime.Parse(xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["fecha"].Value);
                        string folio = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["folio"].Value;
                        string anoAprobacion = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["anoAprobacion"].Value;
                        string noAprobacion = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["noAprobacion"].Value;
                        string serie = xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"] != null ? xmlCFD.SelectSingleNode("*[local-name()='Comprobante']").Attributes["serie"].Value : "";

                        xmlCFD = null;

                        // Duplicate lookup among received documents of any status, by serie,
                        // folio, emisor RFC, noAprobacion and anoAprobacion. Int32.Parse throws on
                        // non-numeric approval values, which the generic catch reports.
                        IList<Comprobante> listCFD = ObtenerComprobantes(serie, folio, null, null, 0, "", 0, rfcEmisor, "", "", "", false, EstatusDoc.Todos, 0, 0, 0, Int32.Parse(noAprobacion), Int32.Parse(anoAprobacion),0, 0,false,0);

                        long IdComprobante = 0;
                        // Only a single match counts as already registered; zero matches, or two
                        // or more, leave IdComprobante at 0, which leads to storing.
                        if (listCFD.Count > 0 && listCFD.Count <= 1)
                        {
                            IdComprobante = listCFD[0].Id;
                        }

                        if (IdComprobante.Equals(0)) //segundo candado para no almacenar un mismo comprobante
                        {
                            // The "Externo" document receives the storage path and the XML text
                            // through the DatosExternos entries "RutaAlmacen" and "XMLRecibido".
                            DocumentoBase doc = documentoConfig.CrearInstancia();
                            DatosExternos datosExternos = new DatosExternos();


                            datosExternos.Add("RutaAlmacen", strRutaAlmacen);
                            datosExternos.Add("XMLRecibido", strBodyCFD);

                            // GuardarCFD works inside the shared _sqlTrans and reports validity
                            // through flags on datosExternos, which are read right after the call.
                            doc.GuardarCFD(_sqlTrans, datosExternos);

                            // When EsCFDValido is true all five keys print "Si"; otherwise each
                            // flag prints on its own, e.g. a bad certificate gives
                            // "CertificadoValido:No" with the other lines as their flags say.
                            // These keys match the cases handled by TextoValidacionParse.
                            if (datosExternos.EsCFDValido())
                            {
                                sbResultado.Append("EstructuraValida:Si" + Environment.NewLine);
                                sbResultado.Append("SerieFolioValido:Si" + Environment.NewLine);
                                sbResultado.Append("FechaCertificadoValida:Si" + Environment.NewLine);
                                sbResultado.Append("CertificadoValido:Si" + Environment.NewLine);
                                sbResultado.Append("CadenaOriginalValida:Si");
                            }
                            else
                            {
                                string strResult = "";
                                strResult = datosExternos.TieneEstructuraValida ? "Si" : "No";
                                sbResultado.Append("EstructuraValida:" + strResult + Environment.NewLine);
                                strResult = datosExternos.TieneSerieFolioValido ? "Si" : "No";
                                sbResultado.Append("SerieFolioValido:" + strResult + Environment.NewLine);
                                strResult = datosExternos.TieneFechaCertificadoValida ? "Si" : "No";
                                sbResultado.Append("FechaCertificadoValida:" + strResult + Environment.NewLine);
                                strResult = datosExternos.TieneCertificadoValido ? "Si" : "No";
                                sbResultado.Append("CertificadoValido:" + strResult + Environment.NewLine);
                                strResult = datosExternos.TieneCadenaOriginalValida ? "Si" : "No";
                                sbResultado.Append("CadenaOriginalValida:" + strResult);
                            }
                        }
                        else
                        {
                            // A record that is already registered is neither saved nor validated
                            // again.
                            sbResultado.Append("Resultado de procesamiento: Ya se habia registrado el CFD anteriormente.");
                        }
                    }
                }
                catch (XmlException ex)
                {
                    // An XmlException from ReadOuterXml or LoadXml puts its own message in the
                    // result; any other exception adds a generic message. Both are logged and the
                    // method still returns text.
                    log4net.LogManager.GetLogger(HttpContext.Current.Request.Url.ToString()).Error(ex);
                    sbResultado.Append("Resultado de procesamiento: " + ex.Message);
                }
                catch (Exception ex2)
                {
                    log4net.LogManager.GetLogger(HttpContext.Current.Request.Url.ToString()).Error(ex2);
                    sbResultado.Append("Resultado de procesamiento: Ocurrió un error al procesar el CFD.");
                }

                // The stream and reader are closed here; the string overload closes moXML again
                // afterwards.
                moXML.Close();
                sr.Close();
                sr = null;
                // Two trailing newlines close each result block.
                return sbResultado.ToString() + Environment.NewLine + Environment.NewLine;
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(HttpContext.Current.Request.Url.ToString()).Error(ex);
                // moXML is a parameter, so it is closed here too when the outer catch runs.
                if (moXML != null)
                {
                    moXML.Close();
                }
                return "No se pudo procesar el archivo.";
            }
        }

        // Metodo para traducir la clave de validacion a un texto descriptivo
        public string TextoValidacionParse(string strTipoVal, string strVal)
        {
            
            // For the five known keys the positive text is chosen only when strVal equals "Si"
            // exactly, case-sensitive; any other value gives the negative text, and a null strVal
            // throws.
            switch (strTipoVal)
            {
                case "EstructuraValida":
                    strTipoVal = (strVal.Equals("Si")) ? "El CFD cumple con la estructura definida en el esquema XSD del SAT." : "El CFD no cumple con la estructura definida en el esquema XSD del SAT.";
                    break;
                case "SerieFolioValido":
                    strTipoVal = (strVal.Equals("Si")) ? "El folio y la serie del CFD fueron autorizados por el SAT para el emisor del CFD." : "El folio y la serie del CFD no fueron autorizados por el SAT para el emisor del CFD.";
                    break;
                case "FechaCertificadoValida":
                    strTipoVal = (strVal.Equals("Si")) ? "La fecha del CFD se encuentra dentro del rango de fechas de validez del certificado del emisor del CFD, al encontrarse en el listado de certificados publicado por el SAT." : "La fecha del CFD se encuentra fuera del rango de fechas de validez del certificado del emisor del CFD, al no encontrarse en el listado de certificados publicado por el SAT.";
                    break;
                case "CertificadoValido":
                    strTipoVal = (strVal.Equals("Si")) ? "El certificado fue emitido por SAT." : "El certificado no fue emitido por SAT, esta revocado o no esta vigente.";
                    break;
                case "CadenaOriginalValida":
                    
                    strTipoVal = (strVal.Equals("Si")) ? "Se puede extraer una cadena original del contenido del CFD, la cual se usa para generar el sello digital." : "No se pudo extraer la cadena original, la cual se usa para generar el sello digital.";
                    break;
                // These two keys, and any unknown key, return strTipoVal unchanged, so the caller
                // receives the key itself.
                case "EstandarCodificacionValida":
                    break;
                case "EncabezadoValido":
                    break;
                default:
                    break;
            }
            return strTipoVal;
        }

        /// <summary>
        /// Funcion que elimina un CFD de la base
        /// </summary>
        /// <param name="iId">Identificador del comprobante</param>
        public void Eliminar(SqlTransaction sqlTrans, long iId, string strRutaArchivo = "", string strNombreArchivo = "")
        {
            // This overload takes the transaction first and deletes a matching Rechazado record
            // only when that transaction is null.
            PathSettings atribPath = (PathSettings)ConfigurationManager.GetSection("pathSettings");
            string emisorRFCComprobante;
            string serieComprobante;
            string folioComprobante;
            long noAprobacionComprobante;
            int anoAprobacionComprobante;
            string sistemaBD = string.Empty;
            int[] datosEmpresaSucursal = new int[0];
            IApplicationContext _ctx = ContextRegistry.GetContext();
            IServiciosBaseDatos serBD = _ctx.GetObject("ServiciosBaseDatos") as IServiciosBaseDatos;

            // The record is looked up by id among issued documents only (emitidos = true).
            Comprobante comprobanteEncontradoPrimeraVez = ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", true, 0, 0, 0, iId, 0, 0, 0,0,false,0).FirstOrDefault();
            Int64 idDocumento = comprobanteEncontradoPrimeraVez != null ? comprobanteEncontradoPrimeraVez.IdDocumento : 0;
            // With no record, or IdDocumento 0, the storage root is RutaRaizEmpresaSucursal from
            // configuration.
            if (idDocumento.Equals(0))
            {
                sistemaBD = atribPath.RutaRaizEmpresaSucursal;
            }
            else {
                // This overload passes no transaction to the lookup. The returned array must have
                // at least two values.
                datosEmpresaSucursal = serBD.ObtenerEmpresaSucursalPorIdDocumento(sm.cadenaConexion.ToString(), comprobanteEncontradoPrimeraVez.IdDocumento, null);
                // Example: RutaRaiz "Empresas\\", sm.idBaseDatos 5 and values 2 and 7 give
                // "Empresas\\5\\2\\7\\".
                sistemaBD = atribPath.RutaRaiz + sm.idBaseDatos.ToString() + "\\" + datosEmpresaSucursal.GetValue(0) + "\\" + datosEmpresaSucursal.GetValue(1) + "\\";
            }
            // The identifying fields are copied before deleting so a second, Rechazado record with
            // the same identity can be found afterwards; with no record they fall back to empty
            // strings and zeros.
            if (comprobanteEncontradoPrimeraVez != null)
            {
                emisorRFCComprobante = comprobanteEncontradoPrimeraVez.Emisor.Rfc;
                folioComprobante = comprobanteEncontradoPrimeraVez.Folio;
                serieComprobante = comprobanteEncontradoPrimeraVez.Serie;
                noAprobacionComprobante = comprobanteEncontradoPrimeraVez.NoAprobacion;
                anoAprobacionComprobante = comprobanteEncontradoPrimeraVez.AnoAprobacion;
            }
            else {
                emisorRFCComprobante = string.Empty;
                folioComprobante = string.Empty;
                serieComprobante = string.Empty;
                noAprobacionComprobante = 0;
                anoAprobacionComprobante = 0;
            }
            // The record is deleted by Id alone through the DAO, inside sqlTrans.
            _cfdDAO.MakeTransient(new Comprobante { Id = iId }, sqlTrans);
            // The second lookup searches for a Rechazado record with the same emisor RFC, folio,
            // noAprobacion, serie and anoAprobacion.
            Comprobante comprobanteEncontradoSegundaVez = ConsultarCFD(emisorRFCComprobante, folioComprobante, noAprobacionComprobante, serieComprobante, anoAprobacionComprobante, EstatusDoc.Rechazado);
            if (comprobanteEncontradoSegundaVez != null && sqlTrans == null) //por ahora para cuando se cancele el servicio de recibir paquete.
            {
                _cfdDAO.MakeTransient(new Comprobante { Id =comprobanteEncontradoSegundaVez.Id}, sqlTrans);
            }
            // Folder = SystemUrl + sistemaBD + RutaAlmacen + strRutaArchivo. With the default
            // empty strNombreArchivo the targets become ".xml" and ".pdf" inside that folder.
            string rutaEncontrada = atribPath.SystemUrl + sistemaBD + atribPath.RutaAlmacen + strRutaArchivo;
            if (Directory.Exists(rutaEncontrada))
            {
                string xmlAEliminar = rutaEncontrada + strNombreArchivo + ".xml";
                string pdfAEliminar = rutaEncontrada + strNombreArchivo + ".pdf";
                string[] archivosDescargarAEliminar = { xmlAEliminar, pdfAEliminar };
                // Each file is deleted only if it exists, so missing files are skipped quietly.
                foreach (string s in archivosDescargarAEliminar)
                {
                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }
                }
            }
        }

        /// <summary>
        /// Funcion que elimina un CFD de la base
        /// </summary>
        /// <param name="iId">Identificador del comprobante</param>
        public void Eliminar(long iId, string strRutaArchivo = "", string strNombreArchivo = "", Boolean emitido = true, SqlTransaction sqlTrans = null)
        {
            
            // This overload takes the transaction last and uses it for every step when one is
            // given.
            PathSettings atribPath = (PathSettings)ConfigurationManager.GetSection("pathSettings");
            string emisorRFCComprobante;
            string serieComprobante;
            string folioComprobante;
            long noAprobacionComprobante;
            int anoAprobacionComprobante;
            string sistemaBD = string.Empty;
            int[] datosEmpresaSucursal = new int[0];
            IApplicationContext _ctx = ContextRegistry.GetContext();
            IServiciosBaseDatos serBD = _ctx.GetObject("ServiciosBaseDatos") as IServiciosBaseDatos;

            // emitido chooses whether the id is searched among issued (default) or received
            // documents.
            Comprobante comprobanteEncontradoPrimeraVez = ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", emitido, 0, 0, 0, iId, 0, 0, 0,0,false,0).FirstOrDefault();
            Int64 idDocumento = comprobanteEncontradoPrimeraVez != null ? comprobanteEncontradoPrimeraVez.IdDocumento : 0;
            if (idDocumento.Equals(0))
            {
                sistemaBD = atribPath.RutaRaizEmpresaSucursal;
            }
            else
            {
                // The transaction, possibly null, is passed on to the empresa/sucursal lookup; the
                // result must hold at least two values.
                datosEmpresaSucursal = serBD.ObtenerEmpresaSucursalPorIdDocumento(sm.cadenaConexion.ToString(), comprobanteEncontradoPrimeraVez.IdDocumento, sqlTrans);
                sistemaBD = atribPath.RutaRaiz + sm.idBaseDatos.ToString() + "\\" + datosEmpresaSucursal.GetValue(0) + "\\" + datosEmpresaSucursal.GetValue(1) + "\\";
            }
            if (comprobanteEncontradoPrimeraVez != null)
            {
                emisorRFCComprobante = comprobanteEncontradoPrimeraVez.Emisor.Rfc;
                folioComprobante = comprobanteEncontradoPrimeraVez.Folio;
                serieComprobante = comprobanteEncontradoPrimeraVez.Serie;
                noAprobacionComprobante = comprobanteEncontradoPrimeraVez.NoAprobacion;
                anoAprobacionComprobante = comprobanteEncontradoPrimeraVez.AnoAprobacion;
            }
            else
            {
                emisorRFCComprobante = string.Empty;
                folioComprobante = string.Empty;
                serieComprobante = string.Empty;
                noAprobacionComprobante = 0;
                anoAprobacionComprobante = 0;
            }
            // Without a transaction the DAO overload that takes none is called.
            if (sqlTrans != null)
            {
                _cfdDAO.MakeTransient(new Comprobante { Id = iId }, sqlTrans);
            }
            else {
                 _cfdDAO.MakeTransient(new Comprobante { Id = iId });
            }

            // Same second lookup by identity; here the Rechazado match is deleted whether or not a
            // transaction was given.
            Comprobante comprobanteEncontradoSegundaVez = ConsultarCFD(emisorRFCComprobante, folioComprobante, noAprobacionComprobante, serieComprobante, anoAprobacionComprobante, EstatusDoc.Rechazado);
            if (comprobanteEncontradoSegundaVez != null) //por ahora para cuando se cancele el servicio de recibir paquete.
            {
                if (sqlTrans != null)
                {
                    _cfdDAO.MakeTransient(new Comprobante { Id = comprobanteEncontradoSegundaVez.Id }, sqlTrans);
                }
                else
                {
                    _cfdDAO.MakeTransient(new Comprobante { Id = comprobanteEncontradoSegundaVez.Id});
                }
            }
            // The folder is built in the same way as in the other overload.
            string rutaEncontrada = atribPath.SystemUrl + sistemaBD + atribPath.RutaAlmacen + strRutaArchivo;
            if (Directory.Exists(rutaEncontrada))
            {
                string xmlAEliminar = rutaEncontrada + strNombreArchivo + ".xml";
                string pdfAEliminar = rutaEncontrada + strNombreArchivo + ".pdf";
                // Besides the XML and PDF, a "_C.pdf" file with the same base name is deleted.
                string xmlCartaAEliminar = rutaEncontrada + strNombreArchivo + "_C.pdf";
                string[] archivosDescargarAEliminar = { xmlAEliminar, pdfAEliminar, xmlCartaAEliminar };
                foreach (string s in archivosDescargarAEliminar)
                {
                    if (File.Exists(s))
                    {
                        File.Delete(s);
                    }
                }
            }
        }


        /// <summary>
        /// Funcion que regresa el numero de CFD para filtrados por estatus 
        /// </summary>
        /// <param name="estatus">El estatus del documento</param>
        /// <param name="pageIndex">Página actual del grid</param>
        /// <param name="pageSize">Tamaño de la página</param>
        /// <param name="totalCount">Número total de registros</param>
        public IList<Comprobante> CFDConsultaRecibidos(string estatus, int pageIndex, int pageSize, out int totalCount)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for an unknown name;
            // numeric text is accepted too.
            EstatusDoc sEstatus = (EstatusDoc)Enum.Parse(typeof(EstatusDoc), estatus);
            // The total comes from running the query with page index and size 0 and counting the
            // list, and a second query fetches the requested page; both search received documents
            // only.
            totalCount = this.ObtenerComprobantes("-1","",null,null,0,"",0,"","","","",false,sEstatus).Count;
            return this.ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", false, sEstatus, pageIndex, pageSize);

        }

      /// <summary>
        /// Método para obtener la información incompleta de un comprobante
        /// </summary>
        /// <param name="sqlTrans">Transacción usada.</param>
        /// <param name="idDocumento">Id del comprobante</param>
        /// <returns>IList de Results</returns>
        public IList<Comprobante> ObtenerComprobanteEliminar(SqlTransaction sqlTrans, long idDocumento)
        {
            // Passes the call straight through to the DAO with the caller's transaction.
            return _cfdDAO.ObtenerComprobanteEliminar(sqlTrans, idDocumento);
        }


        /// <summary>
        /// Función de búsqueda de CFDs a participar en el reportes  
        /// </summary>
        /// <param name="serie">Serie del comprobante</param>
        /// <param name="folio">Folio de inicio del comprobante</param>
        /// <param name="fechaInicio">Fecha de inicio.</param>
        /// <param name="fechaFin">Fecha de fin.</param>
        /// <param name="tipoComprobante">Tipo del comprobante </param>
        /// <param name="metodoPago">Método de pago del comprobante</param>
        /// <param name="importe">Importe del comprobante</param>
        /// <param name="emisorRFC">RFC del Emisor</param>
        /// <param name="emisorNombre">Nombre del emisor</param>
        /// <param name="receptorRFC">RFC del receptor</param>
        /// <param name="receptorNombre">Nombre del receptor</param>
        /// <param name="estatusDocumento">Estatus del comprobante</param>
        /// <param name="iPageIndex">Indice de la página a visualizar</param> 
        /// <param name="iPageSize">Size de la página a visualizar</param>  
        /// <param name="tipoCFD">Tipo del CFD</param>
        /// <param name="sinSerie">Bandera de comprobantes con serie vacia</param>
        /// <returns>IList de Results</returns>
        public IList<Comprobante> ObtenerComprobantes(
            string serie = "-1", string folio = "", DateTime? fechaInicio = null, DateTime? fechaFin = null, TipoComprobante tipoComprobante = 0, string metodoPago = "", decimal importe=0,
            string emisorRFC="", string emisorNombre = "", string receptorRFC="", string receptorNombre = "", bool emitidos = true, EstatusDoc estatusDocumento = EstatusDoc.Todos, int iPageIndex = 0, int iPageSize = 0,
            long iId = 0, long iNoAprobacion = 0, int iAnoAprobacion = 0, long iIdDocto = 0, TipoCFD tipoCFD = 0, bool sinSerie = false, int iEsquema=0)
        {
            
            // The empty list is replaced by the DAO result, so the returned list is the one from
            // FindAllByProperties.
            IList<Comprobante> lresult = new List<Comprobante>();
            // The names and values are matched by position, so both arrays must keep the same
            // order and length, 23 entries each; sqlTrans is always first and takes _sqlTrans.
            string[] propiedades = new string[] { "sqlTrans","strSerie", "iFolio", "dtFechaInicio", "dtFechaFin", "tipoComprobante", "strMetodoPago", "dImporte", "strEmisorRfc", "strEmisorNombre", 
                "strReceptorRfc", "strReceptorNombre", "bEmitido", "iEstatus", "iPageIndex", "iPageSize", "iId","iNoAprobacion","iAnoAprobacion","iIdDocto","tipoCFD","sinSerie","iEsquema"};
            // folio is sent under "iFolio" as the caller's string, and sinSerie is sent as the
            // lowercase text "true" or "false" rather than as a bool.
            object[] valores = new object[] { this._sqlTrans,serie, folio, fechaInicio, fechaFin, tipoComprobante, metodoPago, importe, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, estatusDocumento, 
                iPageIndex,iPageSize,iId,iNoAprobacion,iAnoAprobacion,iIdDocto,tipoCFD,sinSerie.ToString().ToLower(),iEsquema };
            lresult = _cfdDAO.FindAllByProperties(propiedades, valores);
            return lresult;
            
        }


        /// <summary>
        /// Función de búsqueda del Total de CFDs a participar 
        /// </summary>
        /// <param name="serie">Serie del comprobante</param>
        /// <param name="folio">Folio de inicio del comprobante</param>
        /// <param name="fechaInicio">Fecha de inicio.</param>
        /// <param name="fechaFin">Fecha de fin.</param>
        /// <param name="tipoComprobante">Tipo del comprobante </param>
        /// <param name="metodoPago">Método de pago del comprobante</param>
        /// <param name="importe">Importe del comprobante</param>
        /// <param name="emisorRFC">RFC del Emisor</param>
        /// <param name="emisorNombre">Nombre del emisor</param>
        /// <param name="receptorRFC">RFC del receptor</param>
        /// <param name="receptorNombre">Nombre del receptor</param>
        /// <param name="estatusDocumento">Estatus del comprobante</param>
        /// <param name="iPageIndex">Indice de la página a visualizar</param> 
        /// <param name="iPageSize">Size de la página a visualizar</param> 
        /// <param name="tipoCFD">Tipo del comprobante</param>
        /// <param name="sinSerie">Bandera de comprobantes con serie vacia</param>
        /// <returns>IList de Results</returns>
        public long ObtenerTotalComprobantes(
            string serie = "-1", long folio = 0, DateTime? fechaInicio = null, DateTime? fechaFin = null, TipoComprobante tipoComprobante = 0, string metodoPago = "", decimal importe = 0,
            string emisorRFC = "", string emisorNombre = "", string receptorRFC = "", string receptorNombre = "", bool emitidos = true, EstatusDoc estatusDocumento = EstatusDoc.Todos, int iPageIndex = 0, int iPageSize = 0,
            long iId = 0, int iNoAprobacion = 0, int iAnoAprobacion = 0, long iIdDocto = 0, TipoCFD tipoCFD = 0, bool sinSerie = false)
        {

            // The same name/value scheme is used with 22 entries and no "iEsquema"; here folio is
            // a long, and noAprobacion is an int.
            string[] propiedades = new string[] { "sqlTrans","strSerie", "iFolio", "dtFechaInicio", "dtFechaFin", "tipoComprobante", "strMetodoPago", "dImporte", "strEmisorRfc", "strEmisorNombre", 
                "strReceptorRfc", "strReceptorNombre", "bEmitido", "iEstatus", "iPageIndex", "iPageSize", "iId","iNoAprobacion","iAnoAprobacion","iIdDocto","tipoCFD","sinSerie" };
            object[] valores = new object[] { this._sqlTrans,serie, folio, fechaInicio, fechaFin, tipoComprobante, metodoPago, importe, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, estatusDocumento, 
                iPageIndex,iPageSize,iId,iNoAprobacion,iAnoAprobacion,iIdDocto,tipoCFD,sinSerie.ToString().ToLower() };
            // The count comes from the DAO's own total query rather than from counting a list.
            return _cfdDAO.ObtenerTotalComprobantes(propiedades, valores);

        }
    }
}
