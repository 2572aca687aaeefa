/*
 * Builds the monthly voucher report for one taxpayer. It loads electronic and pre-printed vouchers
 * for a calendar month, counts and totals the current and cancelled ones, and can compare those
 * figures with an uploaded backup text file. ObtenerComprobantesPreImpresos fills the customs
 * fields of pre-printed vouchers before they are counted. The totals method can pass its combined
 * list to InsertarComprobantesTablaReporteMensualCFD, which rebuilds tblCFDReporteMensual, and
 * ObtenerComprobantesTablaReporteMensualCFD queries that table with a filter built from optional
 * criteria. The three scheme-aware methods map the scheme value the same way, and text values
 * written into SQL pass through EscaparSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Text;
using System.Web;
using System.Security.Cryptography;
using System.Xml.XPath;
using VelleLio.Base.Utils;
using VelleLio.Base.Handlers;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using VelleLio.CFD.Core;
using VelleLio.CFD.Documentos;

namespace VelleLio.Infraestructure.Services
{
    public partial class ServiciosCFD : IServiciosCFD
    {
        /// <summary>
        /// Loads pre-printed vouchers from the data layer with the given filters. For each voucher
        /// it then reads the customs name, customs date and customs document number rows, and
        /// stores each set as one comma-separated string on the voucher. The voucher objects
        /// returned by the data layer are changed in place and returned. The default arguments
        /// ("-1" series, zero amounts, empty texts) go to the data layer unchanged.
        /// </summary>
        public IList<Comprobante> ObtenerComprobantesPreImpresos(string serie = "-1", int folio = 0, DateTime? fechaInicio = null, DateTime? fechaFin = null,
                                                                 string metodoPago = "", decimal montoOperacion = 0, decimal montoImpuesto = 0,
                                                                 string emisorRFC = "", string emisorNombre = "",
                                                                 string receptorRFC = "", string receptorNombre = "",
                                                                 bool emitidos = true, bool estado = true, long iIdDocto = 0)
        {
            var ltsComprobantes = _cfdDAO.ObtenerComprobantesPreImpresos(serie, folio, fechaInicio, fechaFin, metodoPago,
                montoOperacion, montoImpuesto, emisorRFC, emisorNombre, receptorRFC, receptorNombre, emitidos, estado, iIdDocto);

            int contador = 0;
            string stringInfoAduanera = string.Empty;
            // Each key is both the field type sent to ObtenerInfoAduanera and a label in the two
            // switches below, so a key without a case in both switches produces nothing.
            string[] arrCamposAduana = new string[] { "aduana", "aduanaFecha", "aduanaPedimento" };
            foreach (var cfdRecibido in ltsComprobantes)
            {
                foreach (var tipoCampoAduana in arrCamposAduana)
                {
                    stringInfoAduanera = "";
                    contador = 0;
                    // Runs one lookup per voucher and field, so a list of n vouchers costs 3n
                    // extra queries.
                    var dtDatosAduana = _cfdDAO.ObtenerInfoAduanera(cfdRecibido, tipoCampoAduana);
                    foreach (DataRow dr in dtDatosAduana.Rows)
                    {
                        // The counter is reset for each record and each customs field. Once 20
                        // rows have been read, the rest are skipped.
                        if (contador == 20)
                        {
                            break;
                        }
                        // Empty values add nothing to the string but still count toward the 20-row
                        // limit, because contador is incremented after this check.
                        if (dr["campo"].ToString() != "")
                        {
                            switch (tipoCampoAduana)
                            {
                                case "aduana":
                                    // Commas inside a value become spaces so they cannot be read
                                    // as the separator. The value is then cut to 14 characters and
                                    // upper-cased, so rows "a,b" and "c" give "A B,C".
                                    stringInfoAduanera += Tools.StringTruncate(dr["campo"].ToString().Replace(',', ' '), 14).ToUpper() + ",";
                                    break;
                                case "aduanaFecha":
                                    // Keeps only the first 10 characters of the stored text; a
                                    // value shorter than 10 characters makes Substring throw.
                                    stringInfoAduanera += Tools.StringTruncate(dr["campo"].ToString().Substring(0, 10).Replace(',', ' '), 14) + ",";
                                    break;
                                case "aduanaPedimento":
                                    // Values longer than 14 characters are kept whole, except that
                                    // commas are replaced.
                                    if (dr["campo"].ToString().Length > 14)
                                    {
                                        stringInfoAduanera += dr["campo"].ToString().Replace(',', ' ') + ",";
                                    }
                                    else
                                    {
                                        // Short customs numbers must be numeric and fit in a long.
                                        // They are zero-padded to 14 digits, so 1234 becomes
                                        // "00000000001234".
                                        stringInfoAduanera += long.Parse(dr["campo"].ToString()).ToString("00000000000000").Replace(',', ' ') + ",";
                                    }
                                    break;
                            }
                        }
                        contador++;
                    }

                    // Drops the trailing comma left by the last value. When no row had text, the
                    // string stays empty and the property is set to "".
                    if (stringInfoAduanera.Length>0)
                    {
                        stringInfoAduanera = stringInfoAduanera.Substring(0, stringInfoAduanera.Length - 1);
                    }

                    switch (tipoCampoAduana)
                    {
                        case "aduana":
                            cfdRecibido.Aduana = stringInfoAduanera;
                            break;
                        case "aduanaFecha":
                            cfdRecibido.FechaPedimento = stringInfoAduanera;
                            break;
                        case "aduanaPedimento":
                            cfdRecibido.Pedimento = stringInfoAduanera;
                            break;
                    }
                }
            }

            return ltsComprobantes;
        }

        /// <summary>
        /// Returns a pipe-separated summary of one emitter RFC's cancelled and current vouchers for
        /// a month. Through listaErrores it returns at most one warning, and through importeSinIVA
        /// the gap measured against an optional backup file. When insertarEnTabla is true, it also
        /// rebuilds the report table from the combined list.
        /// </summary>
        public string ObtenerTotalesReporteMensualCFD(string rfc, int anio, int mes, int esquema, out IList<string> listaErrores, out decimal importeSinIVA, bool insertarEnTabla = false, PostedFile archivoAnexar = null)
        {
            listaErrores = new List<string>();
            var contexto = Spring.Context.Support.ContextRegistry.GetContext();
            var blBaseDatos = contexto.GetObject("ServiciosBaseDatos") as IServiciosBaseDatos;
            var valores = string.Empty;
            importeSinIVA = 0;
            decimal totalImporteRespaldo = 0;
            var sbImportes = new StringBuilder();
            // The path settings are read even when no file is attached; in this method they only
            // build the save location.
            var configSectionPath = (PathSettings)ConfigurationManager.GetSection("pathSettings");

            // An empty RFC becomes "-1" before it reaches the voucher queries.
            if (rfc == "")
            {
                rfc = "-1";
            }

            IList<Comprobante> todosLosComprobantes = new List<Comprobante>();
            IList<Comprobante> todosLosComprobantesPreimpresos = new List<Comprobante>();

            int countCanceladosMes = 0;
            int countVigentesMes = 0;

            decimal totalCanceladosMes = 0;
            decimal totalImpuestosCanceladosMes = 0;
            decimal totalImpuestosAcanceladosMes = 0;

            // The range runs from day 1 at midnight to the last second of the month's last day;
            // for February in a leap year, the end is day 29 at 23:59:59.
            var fechaInicial = new DateTime(anio, mes, 1);
            var fechaFinal = new DateTime(anio, mes, DateTime.DaysInMonth(anio, mes));
            fechaFinal = fechaFinal.AddHours(23);
            fechaFinal = fechaFinal.AddMinutes(59);
            fechaFinal = fechaFinal.AddSeconds(59);
            var informacion = new StringBuilder();

            // Scheme 3 is treated as electronic and VMCEZ as pre-printed. The other two
            // scheme-aware methods repeat this mapping, so a change here must be made there too.
            if (esquema.Equals(3))
            {
                esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico;
            }
            else if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.VMCEZ))
            {
                esquema = (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso;
            }

            if (esquema == (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico)
            {
                todosLosComprobantes = ObtenerComprobantes("-1", "", fechaInicial, fechaFinal, default(VelleLio.CFD.Core.TipoComprobante), "", 0, rfc, "", "", "", true, EstatusDoc.Cancelado, 0, 0, 0, 0, 0, 0, TipoCFD.CFD, false, 60);
                todosLosComprobantesPreimpresos = ObtenerComprobantes("-1", "", fechaInicial, fechaFinal, default(VelleLio.CFD.Core.TipoComprobante), "", 0, rfc, "", "", "", true, EstatusDoc.Vigente, 0, 0, 0, 0, 0, 0, TipoCFD.CFD, false, 60);
            }
            else if (esquema == (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso)
            {
                // For pre-printed vouchers, estado false fills the cancelled-side list and estado
                // true the current-side list, matching the two electronic queries above.
                bool cancelado = false;

                todosLosComprobantes = ObtenerComprobantesPreImpresos(emisorRFC: rfc, fechaInicio: fechaInicial, fechaFin:fechaFinal, estado:cancelado);
                todosLosComprobantesPreimpresos = ObtenerComprobantesPreImpresos(emisorRFC: rfc, fechaInicio: fechaInicial, fechaFin: fechaFinal, estado:true);
            }
            else if (esquema == (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Ambos)
            {
                todosLosComprobantes = ObtenerComprobantes("-1", "", fechaInicial, fechaFinal, default(VelleLio.CFD.Core.TipoComprobante), "", 0, rfc, "", "", "", true, EstatusDoc.Cancelado, 0, 0, 0, 0, 0, 0, TipoCFD.CFD, false, 60);
                todosLosComprobantesPreimpresos = ObtenerComprobantes("-1", "", fechaInicial, fechaFinal, default(VelleLio.CFD.Core.TipoComprobante), "", 0, rfc, "", "", "", true, EstatusDoc.Vigente, 0, 0, 0, 0, 0, 0, TipoCFD.CFD, false, 60);

                // Union merges the electronic and pre-printed results and also removes vouchers
                // that Comprobante's equality treats as the same.
                todosLosComprobantes = todosLosComprobantes.Union(ObtenerComprobantesPreImpresos(emisorRFC: rfc, fechaInicio: fechaInicial, fechaFin: fechaFinal, estado: false)).Cast<Comprobante>().ToList<Comprobante>();
                todosLosComprobantesPreimpresos = todosLosComprobantesPreimpresos.Union(ObtenerComprobantesPreImpresos(emisorRFC: rfc, fechaInicio: fechaInicial, fechaFin: fechaFinal, estado: true)).Cast<Comprobante>().ToList<Comprobante>();
            }

            // Keeps only cancelled vouchers whose Fecha falls in the requested month and year; any
            // other returned voucher is dropped here.
            todosLosComprobantes = todosLosComprobantes.Where(movCanc => movCanc.Fecha.Month == mes && movCanc.Fecha.Year == anio).Cast<Comprobante>().ToList<Comprobante>();
            // Removes cancelled vouchers from the current list and then merges in the cancelled
            // list. Each voucher in the combined list is therefore summed in at most one of the
            // branches below.
            todosLosComprobantesPreimpresos = todosLosComprobantesPreimpresos.Where(movCanc => movCanc.Estatus != EstatusDoc.Cancelado).Cast<Comprobante>().ToList<Comprobante>();
            todosLosComprobantesPreimpresos = todosLosComprobantesPreimpresos.Union(todosLosComprobantes).Cast<Comprobante>().ToList<Comprobante>();

            //Resumen
            foreach (var movCanc in todosLosComprobantesPreimpresos)
            {
                // A receptor RFC that is neither 12 nor 13 characters long is overwritten with a
                // fixed placeholder on the voucher object itself. The placeholder is therefore
                // also what InsertarComprobantesTablaReporteMensualCFD stores.
                if (movCanc.Receptor.Rfc.Length != 13 && movCanc.Receptor.Rfc.Length != 12)
                {
                    movCanc.Receptor.Rfc = "XAXX010101000    *";
                }

                if (movCanc.Estatus.Equals(EstatusDoc.Vigente))
                {
                    if (movCanc.NoAprobacion.Equals(0L))
                    {
                        // The missing-approval warning is added only while the list is empty, so
                        // it appears once however many vouchers lack a number.
                        if (listaErrores.Count.Equals(0))
                        {
                            listaErrores.Add(
                                "Algunos CFI no tienen Numéro de Aprobación, agregarlos en <a href=\"#\" onclick=\"CommonVarsNameSpace.abrirCatalogoTab('Series y Folios de Documentos VENTAS')\">Series y Folios de Documentos VENTAS</a>");
                        }
                    }

                    countVigentesMes++;
                    // Each amount is taken as an absolute value, multiplied by TipoCambio when
                    // that is positive, and rounded to two decimals before it is added. For Total
                    // -50 and TipoCambio 18.5 this adds 925.00; with TipoCambio 0 it adds 50.00.
                    // Math.Round rounds midpoints to even, so 0.125 becomes 0.12. Despite its
                    // name, totalImpuestosAcanceladosMes collects the Total of current vouchers.
                    if (movCanc.TipoCambio > 0)
                    {
                        totalImpuestosAcanceladosMes += Math.Round(((movCanc.Total < 0) ? movCanc.Total * -1 : movCanc.Total) * movCanc.TipoCambio, 2);
                        // The tax feeds totalImporteRespaldo converted the same way, and the backup
                        // file is later reconciled against this total.
                        totalImporteRespaldo += Math.Round(((movCanc.TotalImporteIva < 0) ? movCanc.TotalImporteIva * -1 : movCanc.TotalImporteIva) * movCanc.TipoCambio, 2);
                    }
                    else
                    {
                        totalImpuestosAcanceladosMes += Math.Round((movCanc.Total < 0) ? movCanc.Total * -1 : movCanc.Total, 2);
                        totalImporteRespaldo += Math.Round((movCanc.TotalImporteIva < 0) ? movCanc.TotalImporteIva * -1 : movCanc.TotalImporteIva, 2);
                    }
                }
                else if (movCanc.Estatus.Equals(EstatusDoc.Cancelado))
                {
                    // Cancelled vouchers are counted only when their month matches. The list was
                    // already limited to this month and year, so this check repeats that filter.
                    if (movCanc.Fecha.Month == mes)
                    {
                        if (movCanc.NoAprobacion.Equals(0L))
                        {
                            if (listaErrores.Count.Equals(0))
                            {
                                listaErrores.Add(
                                    "Algunos CFI no tienen Numéro de Aprobación, agregarlos en <a href=\"#\" onclick=\"CommonVarsNameSpace.abrirCatalogoTab('Series y Folios de Documentos VENTAS')\">Series y Folios de Documentos VENTAS</a>");
                            }
                        }

                        countCanceladosMes++;
                        if (movCanc.TipoCambio > 0)
                        {
                            totalCanceladosMes += Math.Round(((movCanc.Total < 0) ? movCanc.Total * -1 : movCanc.Total) * movCanc.TipoCambio, 2);
                            totalImpuestosCanceladosMes += Math.Round(((movCanc.TotalImporteIva < 0) ? movCanc.TotalImporteIva * -1 : movCanc.TotalImporteIva) * movCanc.TipoCambio, 2);
                        }
                        else
                        {
                            totalCanceladosMes += Math.Round((movCanc.Total < 0) ? movCanc.Total * -1 : movCanc.Total, 2);
                            totalImpuestosCanceladosMes += Math.Round((movCanc.TotalImporteIva < 0) ? movCanc.TotalImporteIva * -1 : movCanc.TotalImporteIva, 2);
                        }
                    }
                }
            }

            // The six fields are, in order: cancelled count, cancelled total, cancelled tax,
            // current count, current total and current tax. The string is built before the backup
            // file is read, so file amounts change importeSinIVA but never this summary.
            informacion.Append(String.Format("{0}|{1}|{2}|{3}|{4}|{5}", countCanceladosMes, totalCanceladosMes,totalImpuestosCanceladosMes, countVigentesMes, totalImpuestosAcanceladosMes,totalImporteRespaldo));
            
            // Rebuilding deletes the table's previous rows first. It runs only when there is at
            // least one voucher, so an empty month leaves the table as it was.
            if (insertarEnTabla && todosLosComprobantesPreimpresos.Count > 0)
            {
                InsertarComprobantesTablaReporteMensualCFD(todosLosComprobantesPreimpresos, rfc, anio, mes, esquema);
            }

            if (archivoAnexar != null && !string.IsNullOrEmpty(archivoAnexar.FileName))
            {
                string systemUrl = configSectionPath.SystemUrl;
                string rutaBase = configSectionPath.RutaRaiz;
                // Only the last segment of the client-supplied name is kept, splitting on both
                // slash kinds. A name of "." or ".." is rejected with ArgumentException.
                string[] archivo = archivoAnexar.FileName.Split(new char[] {'\\', '/'});
                string nombreArchivo = archivo[archivo.Length - 1];
                if (nombreArchivo == "." || nombreArchivo == "..")
                {
                    throw new ArgumentException("Nombre de archivo no válido.", "archivoAnexar");
                }
                // The save path is SystemUrl, RutaRaiz and the file name joined as plain text, so
                // RutaRaiz needs its own trailing separator.
                var archivoGuardar = systemUrl + rutaBase + nombreArchivo;

                archivoAnexar.SaveAs(archivoGuardar);
                valores = blBaseDatos.LeerArchivo(archivoGuardar);

                sbImportes.Append(valores);
                // The file is read as '\n'-separated lines of '|' fields. Every non-empty line
                // needs at least nine fields or the indexing throws IndexOutOfRangeException, and
                // fields 6 and 7 must parse as decimals in the current culture.
                string[] lineas = valores.Split(new char[] {'\n'});

                for (int i = 0; i < lineas.Length; i++)
                {
                    if (lineas[i] != "")
                    {
                        if (lineas[i].Split(new char[] {'|'})[6] != "")
                        {
                            // When field 8 is "0", field 6 minus field 7 is added to
                            // totalImporteRespaldo; otherwise it goes to importeSinIVA. Each
                            // difference is rounded to two decimals, so
                            // "a|b|c|d|e|f|100.50|0.50|0" adds 100.00 to the backup total.
                            if (lineas[i].Split(new char[] {'|'})[8] == "0")
                            {
                                totalImporteRespaldo += Math.Round(decimal.Parse(lineas[i].Split(new char[] {'|'})[6].ToString()) - decimal.Parse(lineas[i].Split(new char[] {'|'})[7].ToString()), 2);
                            }
                            else
                            {
                                importeSinIVA += Math.Round(decimal.Parse(lineas[i].Split(new char[] {'|'})[6].ToString()) - decimal.Parse(lineas[i].Split(new char[] {'|'})[7].ToString()), 2);
                            }
                        }
                    }
                }

                // The result is the absolute gap between the two sums: importeSinIVA 300 and
                // totalImporteRespaldo 1000 give 700. Without a file, importeSinIVA stays 0.
                importeSinIVA = Math.Max(importeSinIVA,totalImporteRespaldo) - Math.Min(importeSinIVA, totalImporteRespaldo);
            }
            return informacion.ToString();
        }

        /// <summary>
        /// Builds a SELECT over tblCFDReporteMensual from optional criteria and returns the rows
        /// from the data layer. A value of -1 or "" means the criterion is not used, so an amount
        /// of exactly -1 cannot be filtered on. Each criterion that is used appends a clause ending
        /// in "and ", and the final "and " is trimmed.
        /// </summary>
        public DataTable ObtenerComprobantesTablaReporteMensualCFD(string rfcReceptor = "", string rfcEmisor = "", string serie = "", string folio = "",
                                                                   int anio = -1, int noAprobacion = -1, string fechaExpedicionInicio = "", string fechaExpedicionFin = "",
                                                                   string horaExpedicionInicio = "", string horaExpedicionFin = "",
                                                                   decimal montoTotalOperacionInicio = -1, decimal montoTotalOperacionFin = -1, decimal montoTotalIvaInicio = -1, decimal montoTotalIvaFin = -1, int tipoIva = -1,
                                                                   int estatusDoc = -1, string tipoDoc = "",
                                                                   int numeroPedAduanal = -1, string fechaPedAduaneroInicio = "", string fechaPedAduaneroFin = "", string nombreAduana = "",
                                                                   int ordenarPor = -1, int anioGenerado = -1, int mesGenerado = -1, int esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico)
        {
            StringBuilder filtro = new StringBuilder();
            string filtroQuery = string.Empty;

            bool removerAnd = false;

            if (rfcEmisor != "")
            {
                // RFC and customs-name filters use LIKE with wildcards on both sides, so a partial
                // value matches anywhere; serie and folio need an exact match.
                filtro.Append(String.Format(" emisorRFC like '%{0}%' and ", EscaparSql(rfcEmisor)));
            }
            if (rfcReceptor != "")
            {
                filtro.Append(String.Format(" receptorRFC like '%{0}%' and ", EscaparSql(rfcReceptor)));
            }
            if (serie != "")
            {
                filtro.Append(String.Format(" serie = '{0}' and ", EscaparSql(serie)));
            }
            if (folio != "")
            {
                filtro.Append(String.Format(" folioComprobanteFiscal = '{0}' and ", EscaparSql(folio)));
            }
            if (anio != -1)
            {
                filtro.Append(String.Format(" anioAprobacionFolios = {0} and ", anio));
            }
            if (noAprobacion != -1)
            {
                filtro.Append(String.Format(" noAprobacion = {0} and ", noAprobacion));
            }
            // When only a start value is given, the range becomes that single value. Hours,
            // amounts and customs dates below follow the same rule.
            if (fechaExpedicionInicio != "" && fechaExpedicionFin == "")
            {
                fechaExpedicionFin = fechaExpedicionInicio;
            }
            if (fechaExpedicionInicio != "" && fechaExpedicionFin != "")
            {
                // Dates arrive as day/month/year separated by '/', with parts 2, 1 and 0 giving
                // year, month and day. They are rewritten as yyyyMMdd to compare with SQL Server's
                // convert style 112; text without three numeric parts throws.
                filtro.Append(String.Format(" convert(varchar,fechaExpedicion,112) between '{0}' and '{1}' and ", new DateTime(int.Parse(fechaExpedicionInicio.Split('/')[2]), int.Parse(fechaExpedicionInicio.Split('/')[1]), int.Parse(fechaExpedicionInicio.Split('/')[0])).ToString("yyyyMMdd"),
                                                                                                      new DateTime(int.Parse(fechaExpedicionFin.Split('/')[2]), int.Parse(fechaExpedicionFin.Split('/')[1]), int.Parse(fechaExpedicionFin.Split('/')[0])).ToString("yyyyMMdd")));
            }
            if (horaExpedicionInicio != "" && horaExpedicionFin == "")
            {
                horaExpedicionFin = horaExpedicionInicio;
            }
            if (horaExpedicionInicio != "" && horaExpedicionFin != "")
            {
                // "14:30" becomes "143000", the same HHmmss form the insert stores in
                // horaExpedicion.
                horaExpedicionInicio = horaExpedicionInicio.Replace(":", "") + "00";
                horaExpedicionFin = horaExpedicionFin.Replace(":", "") + "00";
                filtro.Append(String.Format(" horaExpedicion between '{0}' and '{1}' and ", EscaparSql(horaExpedicionInicio), EscaparSql(horaExpedicionFin)));
            }
            if (montoTotalOperacionInicio != -1 && montoTotalOperacionFin == -1)
            {
                montoTotalOperacionFin = montoTotalOperacionInicio;
            }
            if (montoTotalOperacionInicio != -1 && montoTotalOperacionFin != -1)
            {
                // Numeric values are written unquoted through String.Format and are not passed
                // through EscaparSql.
                filtro.Append(String.Format(" montoOperacion between {0} and {1} and ", montoTotalOperacionInicio, montoTotalOperacionFin));
            }

            if (montoTotalIvaInicio != -1 && montoTotalIvaFin == -1)
            {
                montoTotalIvaFin = montoTotalIvaInicio;
            }
            if (montoTotalIvaInicio != -1 && montoTotalIvaFin != -1)
            {
                filtro.Append(String.Format(" montoImpuesto between {0} and {1} and ", montoTotalIvaInicio, montoTotalIvaFin));
            }
            if (tipoIva != -1)
            {
                filtro.Append(String.Format(" tipoIva = {0} and ", tipoIva));
            }
            if (estatusDoc != -1)
            {
                filtro.Append(String.Format(" estadoComprobante = {0} and ", estatusDoc));
            }
            if (tipoDoc != "" && tipoDoc != "Ninguno")
            {
                // tipoDoc must be a member name of TipoComprobante. "" and "Ninguno" skip this
                // filter; any other unknown name makes Enum.Parse throw.
                filtro.Append(String.Format(" tipoComprobante = {0} and ", (int)Enum.Parse(typeof(VelleLio.CFD.Core.TipoComprobante), tipoDoc)));
            }
            if (numeroPedAduanal != -1)
            {
                filtro.Append(String.Format(" pedimento = {0} and", numeroPedAduanal));
            }
            if (fechaPedAduaneroInicio != "" && fechaPedAduaneroFin == "")
            {
                fechaPedAduaneroFin = fechaPedAduaneroInicio;
            }
            if (fechaPedAduaneroInicio != "" && fechaPedAduaneroFin != "")
            {
                filtro.Append(String.Format(" convert(varchar,fechaPedimento,112) between '{0}' and '{1}' and ", new DateTime(int.Parse(fechaPedAduaneroInicio.Split('/')[2]), int.Parse(fechaPedAduaneroInicio.Split('/')[1]), int.Parse(fechaPedAduaneroInicio.Split('/')[0])).ToString("yyyyMMdd"),
                                                                                                      new DateTime(int.Parse(fechaPedAduaneroFin.Split('/')[2]), int.Parse(fechaPedAduaneroFin.Split('/')[1]), int.Parse(fechaPedAduaneroFin.Split('/')[0])).ToString("yyyyMMdd")));
            }
            if (nombreAduana != "")
            {
                filtro.Append(String.Format(" aduana like '%{0}%' and ", EscaparSql(nombreAduana)));
            }

            if (mesGenerado != -1)
            {
                filtro.Append(String.Format(" mesGenerado = {0} and ", mesGenerado));
            }

            if (anioGenerado != -1)
            {
                filtro.Append(String.Format(" anioGenerado = {0} and ", anioGenerado));
            }

            // Uses the same scheme mapping as the other methods. A scheme matching none of the
            // three branches adds no esquema clause, so rows of every scheme are returned.
            if (esquema.Equals(3))
            {
                esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico;
            }
            else if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.VMCEZ))
            {
                esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso;
            }

            if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico))
            {
                filtro.Append(" esquema = 1 and ");
            }
            else if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso))
            {
                filtro.Append(" esquema = 2 and ");
            }
            else if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Ambos))
            {
                filtro.Append(" esquema in(1,2) and ");
            }
            
            filtroQuery = filtro.ToString();

            // Strips the final "and " so the clause list ends on a complete condition.
            if (filtroQuery != "" && filtroQuery.Substring(filtroQuery.Length - 4, 4) == "and ")
            {
                removerAnd = true;
                filtroQuery = filtroQuery.Substring(0, filtroQuery.Length - 4);
            }

            if (filtroQuery != "")
            {
                if (removerAnd)
                {
                    filtroQuery = "select receptorRFC,emisorRFC,serie,folioComprobanteFiscal,anioAprobacionFolios,noAprobacion,fechaExpedicion,horaExpedicion,horaExpedicionFormato,montoOperacion,montoImpuesto,tipoIva,estadoComprobante,tipoComprobante,pedimento,fechaPedimento,aduana,esquema,anioGenerado,mesGenerado, nombreArchivo from tblCFDReporteMensual where " + filtroQuery;
                }
                else
                {
                    filtroQuery = "select receptorRFC,emisorRFC,serie,folioComprobanteFiscal,anioAprobacionFolios,noAprobacion,fechaExpedicion,horaExpedicion,horaExpedicionFormato,montoOperacion,montoImpuesto,tipoIva,estadoComprobante,tipoComprobante,pedimento,fechaPedimento,aduana,esquema,anioGenerado,mesGenerado, nombreArchivo from tblCFDReporteMensual " + filtroQuery;
                }
            }
            else
            {
                filtroQuery = "select receptorRFC,emisorRFC,serie,folioComprobanteFiscal,anioAprobacionFolios,noAprobacion,fechaExpedicion,horaExpedicion,horaExpedicionFormato,montoOperacion,montoImpuesto,tipoIva,estadoComprobante,tipoComprobante,pedimento,fechaPedimento,aduana,esquema,anioGenerado,mesGenerado,  nombreArchivo from tblCFDReporteMensual ";
            }

            // Grouping by every selected column merges rows that are identical in all columns into
            // one.
            filtroQuery += " group by emisorRFC,serie,tipoComprobante,estadoComprobante,receptorRFC,folioComprobanteFiscal,anioAprobacionFolios,noAprobacion,fechaExpedicion,horaExpedicion,horaExpedicionFormato,montoOperacion,montoImpuesto,tipoIva,pedimento,fechaPedimento,aduana,esquema,anioGenerado,mesGenerado, nombreArchivo ";
            

            // Only -1 adds an ORDER BY; other values return rows in whatever order the database
            // gives. The insert stores estadoComprobante as 1 for current and 0 for cancelled,
            // which the descending sort relies on.
            switch (ordenarPor)
            {
                case -1://Ordenamiento por serie y folio y cancelados al final
                    filtroQuery += " order by nombreArchivo asc, serie asc, folioComprobanteFiscal asc, estadoComprobante desc";
                    break;
            }
            return _cfdDAO.ObtenerComprobantesTablaReporteMensualCFD(filtroQuery);
        }

        /// <summary>
        /// Passes removal of the stored report rows for one RFC, year, month and scheme to the data
        /// layer.
        /// </summary>
        public void EliminarComprobantesReporteMensualCFD(string rfc, int anio, int mes, int esquema)
        {
            _cfdDAO.EliminarComprobantesReporteMensualCFD(rfc, anio, mes, esquema);
        }

        /// <summary>
        /// Writes one tblCFDReporteMensual row per voucher, sending one INSERT per call to the data
        /// layer. Each row's esquema column comes from whether the voucher has an XML file, not
        /// from the mapped parameter.
        /// </summary>
        public void InsertarComprobantesTablaReporteMensualCFD(IList<Comprobante> comprobantes, string rfc, int anio, int mes, int esquema)
        {
            StringBuilder sb = new StringBuilder();
            string rfcReceptor = string.Empty;
            decimal total = 0;
            decimal totalImpuestos = 0;
            int estadoComprobante = 0;

            if (esquema.Equals(3))
            {
                esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico;
            }
            else if (esquema.Equals((int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.VMCEZ))
            {
                esquema = (int)VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso;
            }

            // Deletes every row of the table before inserting, whatever rfc, anio and mes are.
            // After a complete run, the table holds only the vouchers passed in.
            _cfdDAO.ExecuteNonQuery("delete tblCfdReporteMensual", null);
            foreach (var movCanc in comprobantes)
            {
                total = movCanc.Total;
                totalImpuestos = movCanc.TotalImporteIva;

                // Unlike the totals method, amounts here keep their sign and are not rounded; they
                // are converted only when TipoCambio is positive.
                if (movCanc.TipoCambio > 0)
                {
                    total = movCanc.Total * movCanc.TipoCambio;
                    totalImpuestos = movCanc.TotalImporteIva * movCanc.TipoCambio;
                }

                rfcReceptor = movCanc.Receptor.Rfc;
                // Removes one leading space from the receptor RFC; an empty RFC makes Substring
                // throw.
                if (rfcReceptor.Substring(0, 1) == " ")
                {
                    rfcReceptor = rfcReceptor.Substring(1, rfcReceptor.Length - 1);
                }

                // The stored file name is 1 (voucher with an XML file) or 2 (without), then the
                // emitter RFC, the two-digit month and the four-digit year. A month-3 voucher with
                // XML gets "1", then the RFC, then "03", then its year.
                var archivoReceptor = string.Format("{0}{1}{2}{3}", movCanc.ArchivoXML == null ? 2 : 1, movCanc.Emisor.Rfc, movCanc.Fecha.Month.ToString("00"), movCanc.Fecha.Year, ".txt");

                // Cancelled vouchers are stored as 0 and all others as 1;
                // ObtenerComprobantesTablaReporteMensualCFD filters and sorts on these values.
                if (movCanc.Estatus == EstatusDoc.Cancelado)
                {
                    estadoComprobante = 0;
                }
                else
                {
                    estadoComprobante = 1;
                }

                sb.Append("Insert into tblCFDReporteMensual(receptorRFC, emisorRFC, serie, folioComprobanteFiscal,anioAprobacionFolios, noAprobacion, fechaExpedicion,horaExpedicion,horaExpedicionFormato, montoOperacion, ");
                sb.Append("montoImpuesto,tipoIva, estadoComprobante, tipoComprobante, pedimento, fechaPedimento, aduana, esquema, anioGenerado, mesGenerado, nombreArchivo)");
                // Folio is parsed as a long, so a non-numeric folio throws and stops the loop.
                // Rows already inserted stay, and the remaining vouchers are missing.
                sb.Append(String.Format(" values('{0}','{1}','{2}','{3}',{4},", EscaparSql(rfcReceptor), EscaparSql(movCanc.Emisor.Rfc), EscaparSql(movCanc.Serie), long.Parse(movCanc.Folio), movCanc.AnoAprobacion));
                // The date is stored as yyyyMMdd text and the time both as HHmmss and HH:mm:ss;
                // tipoIva is always written as 1.
                sb.Append(String.Format("{0}, convert(varchar,'{1}',112),'{2}','{3}',{4},{5},{6},", movCanc.NoAprobacion, movCanc.Fecha.ToString("yyyyMMdd"), movCanc.Fecha.ToString("HHmmss"), movCanc.Fecha.ToString("HH:mm:ss"), total, totalImpuestos, 1));
                // A voucher whose ArchivoXML is null is stored with the pre-printed scheme; any
                // other voucher gets the electronic scheme.
                sb.Append(String.Format("{0},{1}, convert(varchar,'{2}',112),'{3}','{4}',{5},{6},{7},'{8}')", estadoComprobante, (int) movCanc.TipoDeComprobante, EscaparSql(movCanc.Pedimento), EscaparSql(movCanc.FechaPedimento), EscaparSql(movCanc.Aduana), movCanc.ArchivoXML == null ? (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Preimpreso : (int) VelleLio.Infraestructure.Core.DataInterfaces.Esquemas.Electronico, movCanc.Fecha.Year, movCanc.Fecha.Month, EscaparSql(archivoReceptor)));

                _cfdDAO.InsertarComprobantesReporteMensualCFD(sb.ToString());

                // Clearing the builder keeps each INSERT separate; without it, every call would
                // resend all earlier statements.
                sb.Length = 0;
            }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal: a'b becomes
        /// a''b. Null stays null, which String.Format writes as nothing, giving ''.
        /// </summary>
        private static string EscaparSql(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }
    }
}
