/*
 * Turns an ActiveReports layout file plus a data source into a PDF file on disk. CargarReporte
 * loads the layout from XML, binds the data, wires the section and data-initialize handlers, runs
 * the report, exports its document to an in-memory PDF and copies that to the target path. The
 * data-initialize handler hides the cheque header's fields unless the first data item is a
 * preview. ExisteControlAR looks up controls by name through a per-instance list filled on first
 * use.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Pdf;
using VelleLio.Base.Excepciones;

namespace VelleLio.Base.Utils
{
	public class Reporteador
	{

		/// <summary>
		/// The layout must exist or a VelleLioException is thrown; the output file is created or
		/// overwritten and held with FileShare.None while it is written.
		/// </summary>
		public static void CargarReporte(string strRutaRpx, object dataSource, string strRutaNombreGrabarReporte)
		{
            if (File.Exists(strRutaRpx))
            {
                var xr = System.Xml.XmlReader.Create(strRutaRpx);
                var ar = new ActiveReport();
                ar.LoadLayout(xr);
                // DataSource is set before Run, so ar_DataInitialize, raised during the run, can
                // read it.
                ar.DataSource = dataSource;

                // The BeforePrint handler is attached only when the layout has a GroupHeader1
                // section.
                if (ar.Sections["GroupHeader1"] != null)
                {
                    ar.Sections["GroupHeader1"].BeforePrint += Reporteador_BeforePrintCheque;
                }

                ar.DataInitialize += ar_DataInitialize;

                // The report must run before export, because ar.Document is what PdfExport writes.
                ar.Run(false);

                #region Exportación a PDF

                // The PDF is built fully in memory first, so the output file is opened only after
                // the export call has returned.
                var pdfExport = new PdfExport();
                var sd = new MemoryStream();
                pdfExport.Export(ar.Document, sd);
                sd.Flush();
                sd.Position = 0;

                // FileMode.Create truncates any existing file at that path.
                Stream inputStream = File.Open(strRutaNombreGrabarReporte, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
                sd.WriteTo(inputStream);
                sd.Close();
                sd.Dispose();

                inputStream.Close();
                inputStream.Dispose();
                #endregion
            }
            else
            {
                throw new VelleLioException("No existe la plantilla.", 0);
            }
		}


		public Reporteador()
		{
		}

		/// <summary>
		/// Filled from the first report passed to ExisteControlAR; later calls search this list and
		/// do not re-read rpt.
		/// </summary>
		private List<ARControl> controles = new List<ARControl>();

		private ARControl ExisteControlAR(ActiveReport rpt, string control)
		{
			if (controles.Count == 0)
			{
				foreach (Section section in rpt.Sections)
				{
					foreach (ARControl art in section.Controls)
					{
						controles.Add(art);
					}
				}
			}
			// Returns the first control whose Name matches exactly (ordinal, case-sensitive), or
			// null when none matches.
			foreach (ARControl ac in controles)
			{
				if (ac.Name == control)
				{
					return ac;
				}
			}
			return null;
		}


		private static void ar_DataInitialize(object sender, EventArgs e)
		{
			// Late-bound: the data source must be indexable, and its element 0 must expose a
			// boolean EsVistaPrevia, otherwise the runtime binder throws; an empty source fails at
			// ds[0].
			dynamic ds = ((ActiveReport)sender).DataSource;

            if (ds != null)
            {
                // For a non-preview run, the GroupHeaderCheque section is set to white and each
                // listed control is hidden; every one of these names must exist in that section.
                if (!ds[0].EsVistaPrevia)
                {
                    // Ponemos invisible el encabezado
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].BackColor = Color.White;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["txtNombreEmpresa"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["txtRFC"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["Logo"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblLogo"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblFecha"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lineaFecha"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["txtCuenta"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblCuenta"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["txtNumCheque"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblNumCheque"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblFirma"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lineaFirma"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["LineaCantidad"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblPeso"].Visible = false;

                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblBeneficiario"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lblMoneda"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["lineaBeneficiario"].Visible = false;
                    ((ActiveReport)sender).Sections["GroupHeaderCheque"].Controls["linea2Beneficiario"].Visible = false;
                }
            }
		}
		private static void Reporteador_BeforePrintCheque(object sender, EventArgs e)
		{
		}
	}
}
