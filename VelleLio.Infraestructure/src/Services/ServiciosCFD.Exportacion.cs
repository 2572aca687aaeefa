/*
 * Builds the monthly tax report text files for an issuer and hands them to Tools.EmpaquetarZIP,
 * and gathers stored voucher files into a temporary folder for download.
 * ExistenComprobantesInsertadosCFD and ExportarComprobantes both call
 * ObtenerComprobantesTablaReporteMensualCFD with the same placeholder filters.
 * ExportarComprobantes first totals an optional previously uploaded report held in session, then
 * writes one pipe-delimited line per queried voucher. It also collects validation messages, packs
 * the text files and deletes them. ObtenerRutaZipComprobantesFisicos reads the vouchers cached in
 * session, resolves their storage folders and copies their files through CopiarArchivosTemporal.
 * Both methods depend on the session manager fields in this.sm, the "pathSettings" configuration
 * section and the HTTP session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.Base;
using VelleLio.Base.Handlers;
using VelleLio.Base.Utils;
using System.Configuration;
using System.Collections;
using System.Data;
using System.IO;
using System.Web;
using System.Data.SqlClient;
using System.Xml.Schema;
using System.Xml.XPath;
using VelleLio.CFD.Core;
using VelleLio.Base.View;
using Ionic.Zip;
using VelleLio.CFD.Documentos;

namespace VelleLio.Infraestructure.Services
{
    public partial class ServiciosCFD : IServiciosCFD
    {
        /// <summary>
        /// Returns true when the monthly report query yields at least one row for the issuer, year,
        /// month and scheme; every other filter is passed as "" or -1.
        /// </summary>
        public bool ExistenComprobantesInsertadosCFD(string rfc, int anio, int mes, int esquema)
        {
            DataTable dtRows;
            string emisorRFC = rfc;
            int anioGenerado = anio;
            int mesGenerado = mes;
            int esquemaCFD = esquema;

            // Unlike ExportarComprobantes, the scheme is not remapped here (3 to 1, 7 to 2), so
            // the raw value reaches the query.
            dtRows = ObtenerComprobantesTablaReporteMensualCFD("", emisorRFC, "", "", -1, -1,
                    "", "", "", "", -1, -1, -1,
                    -1, -1, -1, "", -1, "", "", "", -1, anioGenerado, mesGenerado, esquemaCFD);

            if (dtRows.Rows.Count == 0)
                return false;
            
            return true;
        }

        /// <summary>
        /// The out values ending in Anterior or Ant come from the uploaded file, and the rest come
        /// from the queried rows. The returned list holds the validation messages followed by the
        /// zip name, or a single "" when the query has no rows.
        /// </summary>
        public IList<string> ExportarComprobantes(int anio, int mes, string rfcEmisor, int idEmpresa, int esquema, out int numRegistrosAnterior, out int numRegistrosAdicionado, out decimal importeAnterior, out decimal importeAdicionado, out decimal totalVigente, out decimal totalCancelado, out decimal totalImpuestoVigente, out decimal totalImpuestoCancelado
            , out int totalComVig, out int totalComCan, out int totalComCanAnt, out int totalComVigAnt, out decimal totalVigenteAnterior, out decimal totalCanceladoAnterior, out decimal totalImpuestoVigenteAnterior, out decimal totalImpuestoCanceladoAnterior,int numeroComplementaria)
        {
            PathSettings pathSettings = (PathSettings)ConfigurationManager.GetSection("pathSettings");

            // An idEmpresa of 0 means the company is taken from the session manager.
            if(idEmpresa.Equals(0)){
                idEmpresa = int.Parse(this.sm.idEmpresa.ToString());
            }
            
            string cadenaAnexar = string.Empty;
            // File names are appended directly to this path at the CreateText call, so the
            // RutaReporteMensual setting must end with a separator for the files to land inside
            // the folder.
            string rutaDestino = pathSettings.SystemUrl + pathSettings.RutaRaiz + this.sm.idBaseDatos.ToString() + "\\" + idEmpresa + "\\" + pathSettings.RutaReporteMensual;
            string nombreArchivo = string.Empty;
            string RFC = string.Empty;
            string folioFiscal = string.Empty;
            string version = string.Empty;
            decimal total = 0;
            string fechaEmision = string.Empty;
            string emisorRfc = string.Empty;
            string receptorRfc = string.Empty;
            string noCertificado = string.Empty;
            string aduanaEmisor = string.Empty;
            string patente = string.Empty;

            totalVigente = 0;
            totalCancelado = 0;
            totalImpuestoVigente = 0;
            totalImpuestoCancelado = 0;
            totalComCan = 0;
            totalComVig = 0;
            totalComCanAnt = 0;
            totalComVigAnt = 0;
            totalVigenteAnterior = 0;
            totalCanceladoAnterior = 0;
            totalImpuestoVigenteAnterior = 0;
            totalImpuestoCanceladoAnterior = 0;
            numRegistrosAnterior = 0;
            numRegistrosAdicionado = 0;
            importeAnterior = 0;
            importeAdicionado = 0;
            
            IList<string> LstResult = new List<string>();
            IList<string> LstArchivos = new List<string>();

            // int.MaxValue held in a long, so folio and approval numbers that parse as long but
            // exceed 2147483647 can still be compared and rejected.
            long Folio = int.MaxValue;
            // Upper limit for the operation and tax amounts; values above it are rejected.
            double MayorDos = 9999999999.99;
            bool imprimir = true;
            bool imprimirZIP = true;
            StringBuilder sbReporte = new StringBuilder();        
            StreamWriter swReporte = null;

            var Context = Spring.Context.Support.ContextRegistry.GetContext();
            IServiciosBaseDatos svcBaseDatos = Context.GetObject("ServiciosBaseDatos") as IServiciosBaseDatos;

            string lineasComplementariasAnexar = string.Empty;
            bool cancelado = false;

            // The previous report comes from the session key "file_anexar"; if it is null or has
            // no file name, all Anterior totals stay 0.
            PostedFile filePosted = (PostedFile)HttpContext.Current.Session["file_anexar"];
            string rutaArchivoZIP;

            string[] arrLineas;
            decimal importe = 0;
            decimal impuesto = 0;

            if (filePosted != null && !string.IsNullOrEmpty(filePosted.FileName))
            {
                // Only the last backslash segment of the client-supplied name is kept, so
                // "C:\dir\r.txt" is saved as RutaRaiz plus "r.txt".
                rutaArchivoZIP = pathSettings.SystemUrl + pathSettings.RutaRaiz + Path.GetFileName(filePosted.FileName.Split('\\')[filePosted.FileName.Split('\\').Length - 1]);

                filePosted.SaveAs(rutaArchivoZIP);

                // This saved copy, read through LeerArchivo, is the text that is parsed below and
                // later copied into each new report file.
                lineasComplementariasAnexar = svcBaseDatos.LeerArchivo(rutaArchivoZIP);

                StreamReader reader = new StreamReader(filePosted.FileFisic);
                cadenaAnexar = reader.ReadToEnd();

                if (cadenaAnexar.Replace("\r\n", "") != "")
                {
                    if (cadenaAnexar.Substring(cadenaAnexar.Length - 2, 2) == "\r\n")
                        sbReporte.Append(lineasComplementariasAnexar);
                    else
                        sbReporte.Append(lineasComplementariasAnexar + "\r\n");
                }

                reader.Close();
                // Empties the builder so the first voucher line built in the loop starts clean.
                sbReporte.Length = 0;

                // Splitting on '\n' leaves a trailing '\r' on each line; that is stripped when the
                // lines are rewritten into the new files.
                arrLineas = lineasComplementariasAnexar.Split('\n');

                foreach (string str in arrLineas)
                {
                    if (str != "")
                    {
                        importe = 0;
                        impuesto = 0;
                        cancelado = false;

                        // Fields follow the layout written below: 0 is empty, then 1 receptor, 2
                        // series, 3 folio, 4 certificate, 5 issue date, 6 amount, 7 tax and 8
                        // status. Lines with an empty field 5 are ignored, and a line with fewer
                        // than six fields throws. For example, status "0" with amount 100 adds 100
                        // to totalCanceladoAnterior and 1 to totalComCanAnt.
                        if(str.Split('|')[5]!="")
                        {
                            importe = decimal.Parse(str.Split('|')[6].ToString());

                            // importeAnterior sums the amounts of valid and cancelled lines alike.
                            importeAnterior += decimal.Parse(str.Split('|')[6].ToString());
                            impuesto = decimal.Parse(str.Split('|')[7].ToString());
                            cancelado = str.Split('|')[8].ToString() == "0" ? true : false;

                            if (!cancelado)
                            {
                                totalComVigAnt++;
                                totalVigenteAnterior += importe;
                                totalImpuestoVigenteAnterior += impuesto;
                            }
                            else
                            {
                                totalComCanAnt++;
                                totalCanceladoAnterior += importe;
                                totalImpuestoCanceladoAnterior += impuesto;
                            }
                        }                            
                    }
                }
                // Counts only the invoice lines read above.
                numRegistrosAnterior = totalComVigAnt + totalComCanAnt;
            }

            // Schemes 3 and 7 are folded into 1 and 2 before querying, and the later scheme checks
            // and messages use the folded value.
            if(esquema.Equals(3))
                esquema = 1;
            else if(esquema.Equals(7))
                esquema = 2;

            int anioGenerado = anio;
            int mesGenerado = mes;
            string emisorRFC = rfcEmisor;
            int esquemaCFD = esquema;

            DataTable dtRows = ObtenerComprobantesTablaReporteMensualCFD("", emisorRFC, "", "", -1, -1,
                    "", "", "", "", -1, -1, -1,
                    -1, -1, -1, "", -1, "", "", "", -1, anioGenerado, mesGenerado, esquemaCFD);            
            
            // With no rows, no files are created, but the Anterior totals from the uploaded file
            // are still returned through the out parameters.
            if (dtRows.Rows.Count == 0)
            {
                LstResult.Add("");
                return LstResult;
            }

            // The company's report folder is made on its first report.
            Directory.CreateDirectory(rutaDestino);

            // The name carries no folder, so it is resolved against the process's current
            // directory rather than rutaDestino.
            if (File.Exists(mes.ToString("00") + anio.ToString() + ".zip"))
            {
                File.Delete(mes.ToString("00") + anio.ToString() + ".zip");
            }
            
            // Rows are handled in query order, and a new text file is opened whenever the issuer
            // RFC or scheme differs from the previous row's.
            foreach (DataRow row in dtRows.Rows)
            {
                #region Crear Archivos

                if (row["emisorRFC"].ToString() != emisorRfc || row["esquema"].ToString() != aduanaEmisor)
                {
                    if (swReporte != null)
                        swReporte.Close();

                    // Name is scheme + RFC + two-digit month + year; scheme 1, RFC "AAA010101AAA",
                    // month 3, year 2020 gives "1AAA010101AAA032020", and complementary number 2
                    // appends "2".
                    nombreArchivo = row["esquema"].ToString() + row["emisorRFC"].ToString() + int.Parse(row["mesGenerado"].ToString()).ToString("00") + row["anioGenerado"].ToString();
                    
                    if (numeroComplementaria > 0)
                        nombreArchivo += numeroComplementaria.ToString();

                    // Remembered so the next row can tell whether it still belongs to this file.
                    emisorRfc = row["emisorRFC"].ToString();
                    aduanaEmisor = row["esquema"].ToString();

                    swReporte = File.CreateText(rutaDestino + nombreArchivo + ".txt");
                    // Every created path is listed so the files can be packed and deleted at the
                    // end.
                    LstArchivos.Add(rutaDestino + nombreArchivo + ".txt");

                    //se anexan las lineas para completar el txt
                    if (filePosted != null && !string.IsNullOrEmpty(filePosted.FileName))
                    {
                        // Each new file starts with the uploaded report's lines, with '\r' removed
                        // and dateless lines skipped.
                        string [] arrLinesSplit = lineasComplementariasAnexar.Split('\n');

                        foreach (string strLine in arrLinesSplit)
                        {
                            if (strLine != "" && strLine.Split('|')[5] != "" && !string.IsNullOrEmpty(strLine.ToString()))
                                swReporte.WriteLine(strLine.ToString().Replace("\r", ""));
                        }                            
                    }
                }

                // The receptor RFC is truncated to 13 characters and one leading space is dropped;
                // an empty value becomes the generic RFC "XAXX010101000".
                receptorRfc = Tools.StringTruncate(row["receptorRFC"].ToString(), 13);

                if (receptorRfc.Length > 0)
                {
                    if (receptorRfc.Substring(0, 1) == " ")
                        receptorRfc = receptorRfc.Substring(1, receptorRfc.Length - 1);
                }
                else 
                    receptorRfc = "XAXX010101000";
                
                // Scheme 1 uses the approval year plus approval number (14 characters) and the
                // recorded time. Other schemes use the approval number (10 characters) and a fixed
                // 00:00:00 time.
                if (int.Parse(row["esquema"].ToString()).Equals(1))
                {
                    noCertificado = Tools.StringTruncate(row["anioAprobacionFolios"].ToString() + row["noAprobacion"].ToString(), 14);
                    fechaEmision = DateTime.Parse(row["fechaExpedicion"].ToString()).ToString("dd/MM/yyyy") + " " + row["horaExpedicionFormato"].ToString();
                }
                else
                {
                    noCertificado = Tools.StringTruncate(row["noAprobacion"].ToString(), 10);
                    fechaEmision = DateTime.Parse(row["fechaExpedicion"].ToString()).ToString("dd/MM/yyyy") + " 00:00:00";
                }
                
                // Type 1, 2 or 3 gives I, E or T; any other value leaves the letter from the
                // previous row, because version is not reset per row.
                switch (int.Parse(row["tipoComprobante"].ToString()))
                {
                    case 1:
                        version = "I";
                        break;
                    case 2:
                        version = "E";
                        break;
                    case 3:
                        version = "T";
                        break;
                }
                
                patente = string.Empty;
                // Each comma-separated pedimento is cut to 14 characters and rejoined;
                // "1234567890123456,12" becomes "12345678901234,12" once the trailing comma is
                // removed.
                for (int i = 0; i < row["pedimento"].ToString().Split(',').Length; i++)
                {
                    patente += Tools.StringTruncate(row["pedimento"].ToString().Split(',')[i], 14) + ",";
                }

                if (patente.Length > 0)
                    patente = Tools.StringTruncate(patente, patente.Length - 1);

                patente = Tools.StringTruncate(patente, 300);

                // folioFiscal holds the tax amount here and RFC holds the series; a null tax
                // becomes "||" in the line and counts as zero in the totals.
                decimal montoImpuesto = 0;
                if (row["montoImpuesto"] == DBNull.Value)
                    folioFiscal = "||";
                else
                {
                    montoImpuesto = Math.Round(decimal.Parse(row["montoImpuesto"].ToString()), 2);
                    folioFiscal = montoImpuesto.ToString();
                }
                
                if (row["serie"] == DBNull.Value)
                    RFC = "||";
                else
                    RFC = Tools.StringTruncate(row["serie"].ToString(), 10);

                // Rounded to two decimals; a negative amount is made positive only for a cancelled
                // voucher (estadoComprobante false).
                total = Math.Round(decimal.Parse(row["montoOperacion"].ToString()), 2);

                if (total < 0 && !bool.Parse(row["estadoComprobante"].ToString()))
                {
                    total = total * -1;
                }
                //si el impuesto es < 0 se hace positivo
                if (montoImpuesto < 0)
                {
                    montoImpuesto = montoImpuesto * -1;
                    folioFiscal = montoImpuesto.ToString();
                }
                // When the tax or series is null, its value "||" puts one extra empty field into
                // that line, shifting the later fields by one.
                sbReporte.Append("|" + receptorRfc + "|" + RFC + "|" + row["folioComprobanteFiscal"].ToString() + "|"
                + noCertificado + "|" + fechaEmision + "|" + total + "|" + folioFiscal + "|"
                + (bool.Parse(row["estadoComprobante"].ToString()) ? "1" : "0") + "|" + version + "|"
                + Tools.StringTruncate(patente, 300) + "|" + Tools.StringTruncate(row["fechaPedimento"].ToString(), 350)
                + "|" + Tools.StringTruncate(row["aduana"].ToString(), 600) + "|");

                // long.Parse throws on a non-numeric folio; a folio of 0 or above 2147483647 marks
                // the row as not printable and adds a message.
                if (long.Parse(row["folioComprobanteFiscal"].ToString()) > Folio || long.Parse(row["folioComprobanteFiscal"].ToString()).Equals(0))
                {
                    imprimir = false;
                    LstResult.Add((esquema == 1 ? "Comprobante Fiscal Digital: " : "Comprobante Fiscal Impreso: ") + RFC + row["folioComprobanteFiscal"].ToString() + " (El Folio es igual a 0 ó mayor a 2147483647).");
                }

                // The approval number is checked only for scheme 1, after the remap.
                if (esquema.Equals(1))
                {
                    if (long.Parse(row["noAprobacion"].ToString()) > Folio || long.Parse(row["noAprobacion"].ToString()).Equals(0))
                    {
                        imprimir = false;
                        LstResult.Add((esquema == 1 ? "Comprobante Fiscal Digital: " : "Comprobante Fiscal Impreso: ") + RFC + row["folioComprobanteFiscal"].ToString() + " (El Número de Aprobación es igual a 0 ó mayor a 2147483647).");
                    }
                }

                // Amounts above 9999999999.99 are rejected. A null tax value is not compared.
                if (double.Parse(row["montoOperacion"].ToString()) > MayorDos || (row["montoImpuesto"] != DBNull.Value && double.Parse(row["montoImpuesto"].ToString()) > MayorDos))
                {
                    imprimir = false;
                    LstResult.Add("Comprobante Fiscal Digital: " + RFC + row["folioComprobanteFiscal"].ToString() + " El Monto de Operación o el Monto del Impuesto es mayor a 9999999999.99");
                }

                // A row with a negative operation amount is written and counted even when a check
                // above rejected it.
                if (imprimir || double.Parse(row["montoOperacion"].ToString()) < 0)
                {
                    numRegistrosAdicionado = numRegistrosAdicionado + 1;
                        importeAdicionado += total;
                    
                    // Valid vouchers add to the Vigente totals and cancelled ones to the Cancelado
                    // totals; the tax used is the rounded, positive value.
                    if (bool.Parse(row["estadoComprobante"].ToString()))
                    {
                        totalVigente += total;
                        totalComVig = totalComVig + 1;
                        totalImpuestoVigente += montoImpuesto;
                    }
                    else
                    {
                        totalComCan = totalComCan + 1;
                        totalCancelado += total;
                        totalImpuestoCancelado += montoImpuesto;
                    }
                    
                    // The line is written only when printed; the builder is cleared afterwards
                    // either way.
                    swReporte.WriteLine(sbReporte.ToString());
                }
                #endregion

                // Resets the printable flag for the next row.
                imprimir = true;
                sbReporte.Length = 0;
            }

            // Closes the writer of the last group; earlier writers are closed when the group
            // changes.
            if (swReporte != null)
                swReporte.Close();

            // The zip lands in rutaDestino and is named after the last file created, so it takes
            // the name of the last issuer/scheme group.
            Tools.EmpaquetarZIP(LstArchivos, rutaDestino, nombreArchivo + "NoConservar.zip");
                        
            // imprimirZIP is still true here, so the zip name is always added as the last entry of
            // the result.
            if (imprimirZIP)
            {
                LstResult.Add(nombreArchivo + "NoConservar.zip");
                imprimirZIP = false;
            }
            
            // Only the zip remains afterwards; the text files are removed.
            foreach (string archivo in LstArchivos)
            {
                File.Delete(archivo);
            }

            return LstResult;
        }
        
        /// obtiene la ruta de los archivos a descargar 
        public IList<string> ObtenerRutaZipComprobantesFisicos(string[] strIds, EnumTipoBusquedaComprobante tipoBusqueda,
            EnumTipoArchivo tipoArchivo, string FisicPath, SqlTransaction trans = null, bool esDescarga = false, bool imprimir24horas = false)
        {
            // Returns the paths filled by CopiarArchivosTemporal for the chosen vouchers and file
            // type, taking the vouchers from the session list stored under the search type's name.
            var Context = Spring.Context.Support.ContextRegistry.GetContext();
            IServiciosBaseDatos svcBaseDatos = Context.GetObject("ServiciosBaseDatos") as IServiciosBaseDatos;
            PathSettings pathSettings = (PathSettings)ConfigurationManager.GetSection("pathSettings");

            IList<Comprobante> comprobantesTemp = (IList<Comprobante>)HttpContext.Current.Session[tipoBusqueda.ToString()];
            IList<Comprobante> comprobantes = new List<Comprobante>();
            IList<string> rutasComprobantes = new List<string>();
            IList<string> rutaTemporalDeComprobantes = new List<string>();
            int[] arrEmpresaSucursal = new int[0];
            bool esImportado = false;
            string rutaSistemaTemporalCliente = string.Empty;

            // Ids are matched against each cached voucher's Id as text.
            comprobantes = comprobantesTemp.Where(f => strIds.Contains(f.Id.ToString())).ToList();

            // If nothing in the session matches, only the first id is loaded through
            // ObtenerComprobantes, and the first result is used.
            if (comprobantes.Count == 0)
                comprobantes.Add(ObtenerComprobantes("-1", "", null, null, 0, "", 0, "", "", "", "", true, 0, 0, 0,
                    long.Parse(strIds[0]), 0L, 0, 0L, 0, false, 0)[0]);

            // An IdDocumento of 0 marks an imported voucher. Its company and branch come from
            // ObtenerDatosXMLComprobanteInterfaz, falling back to the voucher's own ids and then
            // the session's when the lookup returns 0.
            if (comprobantes[0].IdDocumento.Equals(0))
            {
                esImportado = true;
                int idEmpresa = 0, idSucursal = 0, idPais = 0;
                svcBaseDatos.ObtenerDatosXMLComprobanteInterfaz(1, this.sm.cadenaConexion.ToString(),
                    comprobantes[0].Id, comprobantes[0].Serie, comprobantes[0].NoAprobacion, comprobantes[0].AnoAprobacion,
                    comprobantes[0].Emisor.Rfc, out idEmpresa, out idSucursal, out idPais, trans);

                if (idEmpresa == 0)
                {
                    if (comprobantes.Count > 0)
                        idEmpresa = comprobantes[0].IdEmpresa == 0 ? Convert.ToInt32(this.sm.idEmpresa.ToString()) : comprobantes[0].IdEmpresa;
                    else
                        idEmpresa = Convert.ToInt32(this.sm.idEmpresa.ToString());

                }

                if (idSucursal == 0)
                {
                    if (comprobantes.Count > 0)
                        idSucursal = comprobantes[0].IdSucursal == 0 ? Convert.ToInt32(this.sm.idSucursal.ToString()) : comprobantes[0].IdSucursal;
                    else
                        idSucursal = Convert.ToInt32(this.sm.idSucursal.ToString());
                }
                // Relative folder; SystemUrl and RutaAlmacen are added when it becomes FisicPath.
                rutaSistemaTemporalCliente = pathSettings.RutaRaiz + this.sm.idBaseDatos.ToString() + "\\" + idEmpresa + "\\" + idSucursal + "\\";
            }

            string carpetaFecha = Tools.ObtenerNombreArchivoHoy();

            // Folders are resolved only when FisicPath is empty or missing. Imported vouchers
            // share one folder, while others get one entry each, built from element 0 (company)
            // and element 1 (branch) in the same order as comprobantes. If FisicPath exists,
            // rutasComprobantes stays empty.
            if (FisicPath == "" || !Directory.Exists(FisicPath))
            {
                if (esImportado)
                    FisicPath = pathSettings.SystemUrl + rutaSistemaTemporalCliente + pathSettings.RutaAlmacen;
                else
                {
                    foreach (Comprobante comprobante in comprobantes)
                    {
                        arrEmpresaSucursal = svcBaseDatos.ObtenerEmpresaSucursalPorIdDocumento(this.sm.cadenaConexion.ToString(), comprobante.IdDocumento, null);

                        rutasComprobantes.Add(pathSettings.SystemUrl + pathSettings.RutaRaiz + this.sm.idBaseDatos.ToString() + "\\" +
                            arrEmpresaSucursal.GetValue(0) + "\\" + arrEmpresaSucursal.GetValue(1) + "\\" +
                            pathSettings.RutaAlmacen);
                    }
                }
            }

            // The dated subfolder from Tools.ObtenerNombreArchivoHoy is created first, and
            // LimpiarCarpeta is then run on the base temp folder.
            string rutaBase = pathSettings.SystemUrl + "CFD\\Temp\\";
            string carpetaTemporalCliente = rutaBase + carpetaFecha + "\\";

            Directory.CreateDirectory(carpetaTemporalCliente);
            LimpiarCarpeta(rutaBase);

            // PDF_XML copies the XML files and then the PDF files into the same folder and list,
            // and only the PDF pass receives imprimir24horas. The single-type call passes neither
            // esDescarga nor imprimir24horas.
            if (tipoArchivo == EnumTipoArchivo.PDF_XML)
            {
                CopiarArchivosTemporal(comprobantes, rutasComprobantes, FisicPath, carpetaTemporalCliente, EnumTipoArchivo.XML, rutaTemporalDeComprobantes, esDescarga);
                CopiarArchivosTemporal(comprobantes, rutasComprobantes, FisicPath, carpetaTemporalCliente, EnumTipoArchivo.PDF, rutaTemporalDeComprobantes, esDescarga, imprimir24horas);
            }
            else
                CopiarArchivosTemporal(comprobantes, rutasComprobantes, FisicPath, carpetaTemporalCliente, tipoArchivo, rutaTemporalDeComprobantes);
            
            return rutaTemporalDeComprobantes;
        }
    }
}
