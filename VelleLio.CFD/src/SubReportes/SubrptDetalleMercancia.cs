/*
 * Designer-built ActiveReports subreport that prints one line per goods item: code, description,
 * quantity, unit, weight and marks bound from data fields, plus a fixed "NO SE DECLARA VALOR"
 * column; header and footer have zero height.
 */
using System.Collections.Generic;
using System.Text;

namespace VelleLio.CFD.SubReportes
{
	/// <summary>
	/// Summary description for SubrptDetalleMercancia.
	/// </summary>
	public class SubrptDetalleMercancia : DataDynamics.ActiveReports.ActiveReport
	{
		private DataDynamics.ActiveReports.PageHeader pageHeader;
		private DataDynamics.ActiveReports.Detail detail;
		private DataDynamics.ActiveReports.PageFooter pageFooter;
		private DataDynamics.ActiveReports.TextBox txt_no_identificacion;
		private DataDynamics.ActiveReports.TextBox textBox3;
		private DataDynamics.ActiveReports.TextBox textBox4;
		private DataDynamics.ActiveReports.TextBox textBox5;
		private DataDynamics.ActiveReports.TextBox textBox6;
		private DataDynamics.ActiveReports.TextBox textBox7;
		private DataDynamics.ActiveReports.TextBox textBox8;
	
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
			}
			base.Dispose(disposing);
		}
	
		#region ActiveReports Designer generated code

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SubrptDetalleMercancia));
			this.pageHeader = new DataDynamics.ActiveReports.PageHeader();
			this.detail = new DataDynamics.ActiveReports.Detail();
			this.txt_no_identificacion = new DataDynamics.ActiveReports.TextBox();
			this.textBox3 = new DataDynamics.ActiveReports.TextBox();
			this.textBox4 = new DataDynamics.ActiveReports.TextBox();
			this.textBox5 = new DataDynamics.ActiveReports.TextBox();
			this.textBox6 = new DataDynamics.ActiveReports.TextBox();
			this.textBox7 = new DataDynamics.ActiveReports.TextBox();
			this.textBox8 = new DataDynamics.ActiveReports.TextBox();
			this.pageFooter = new DataDynamics.ActiveReports.PageFooter();
			((System.ComponentModel.ISupportInitialize)(this.txt_no_identificacion)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox4)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox5)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox7)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox8)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			// 
			// pageHeader
			// 
			this.pageHeader.Height = 0F;
			this.pageHeader.Name = "pageHeader";
			// 
			// detail
			// 
			this.detail.ColumnSpacing = 0F;
			this.detail.Controls.AddRange(new DataDynamics.ActiveReports.ARControl[] {
																						  this.txt_no_identificacion,
																						  this.textBox3,
																						  this.textBox4,
																						  this.textBox5,
																						  this.textBox6,
																						  this.textBox7,
																						  this.textBox8});
			this.detail.Height = 0.15625F;
			this.detail.Name = "detail";
			// 
			// txt_no_identificacion
			// 
			this.txt_no_identificacion.DataField = "Codigo";
			this.txt_no_identificacion.Height = 0.12F;
			this.txt_no_identificacion.Left = 0.06F;
			this.txt_no_identificacion.Name = "txt_no_identificacion";
			this.txt_no_identificacion.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: left; text" +
				"-decoration: none; vertical-align: middle";
			this.txt_no_identificacion.Text = null;
			this.txt_no_identificacion.Top = 0F;
			this.txt_no_identificacion.Width = 0.936F;
			// 
			// textBox3
			// 
			this.textBox3.DataField = "Descripcion";
			this.textBox3.Height = 0.12F;
			this.textBox3.Left = 1.05F;
			this.textBox3.Name = "textBox3";
			this.textBox3.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: left; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox3.Text = null;
			this.textBox3.Top = 0F;
			this.textBox3.Width = 1.939F;
			// 
			// textBox4
			// 
			this.textBox4.DataField = "Cantidad";
			this.textBox4.Height = 0.12F;
			this.textBox4.Left = 3.009F;
			this.textBox4.Name = "textBox4";
			this.textBox4.OutputFormat = resources.GetString("textBox4.OutputFormat");
			this.textBox4.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: right; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox4.Text = null;
			this.textBox4.Top = 0F;
			this.textBox4.Width = 0.7510004F;
			// 
			// textBox5
			// 
			this.textBox5.DataField = "Unidad";
			this.textBox5.Height = 0.12F;
			this.textBox5.Left = 3.832F;
			this.textBox5.Name = "textBox5";
			this.textBox5.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: center; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox5.Text = null;
			this.textBox5.Top = 0F;
			this.textBox5.Width = 0.6699999F;
			// 
			// textBox6
			// 
			this.textBox6.DataField = "Peso";
			this.textBox6.Height = 0.12F;
			this.textBox6.Left = 4.522001F;
			this.textBox6.Name = "textBox6";
			this.textBox6.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: center; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox6.Text = null;
			this.textBox6.Top = 0F;
			this.textBox6.Width = 0.8749994F;
			// 
			// textBox7
			// 
			this.textBox7.DataField = "MarcaSigno";
			this.textBox7.Height = 0.12F;
			this.textBox7.Left = 5.417F;
			this.textBox7.Name = "textBox7";
			this.textBox7.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: center; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox7.Text = null;
			this.textBox7.Top = 0F;
			this.textBox7.Width = 0.8800001F;
			// 
			// textBox8
			// 
			this.textBox8.Height = 0.12F;
			this.textBox8.Left = 6.317F;
			this.textBox8.Name = "textBox8";
			this.textBox8.Style = "font-family: Cambria; font-size: 8pt; font-weight: normal; text-align: center; text" +
				"-decoration: none; vertical-align: middle";
			this.textBox8.Text = "NO SE DECLARA VALOR";
			this.textBox8.Top = 0F;
			this.textBox8.Width = 1.326F;
			// 
			// pageFooter
			// 
			this.pageFooter.Height = 0F;
			this.pageFooter.Name = "pageFooter";
			// 
			// SubrptDetalleMercancia
			// 
			this.MasterReport = false;
			this.PageSettings.PaperHeight = 11F;
			this.PageSettings.PaperWidth = 8.5F;
			this.PrintWidth = 7.865F;
			this.Sections.Add(this.pageHeader);
			this.Sections.Add(this.detail);
			this.Sections.Add(this.pageFooter);
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: Arial; font-style: normal; text-decoration: none; font-weight: normal; " +
				"font-size: 10pt; color: Black", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-size: 16pt; font-weight: bold", "Heading1", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-family: Times New Roman; font-size: 14pt; font-weight: bold; font-style: ita" +
				"lic", "Heading2", "Normal"));
			this.StyleSheet.Add(new DDCssLib.StyleSheetRule("font-size: 13pt; font-weight: bold", "Heading3", "Normal"));
			((System.ComponentModel.ISupportInitialize)(this.txt_no_identificacion)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox4)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox5)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox7)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textBox8)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
		public SubrptDetalleMercancia()
		{
			// Builds the sections and controls; the quantity format string comes from the class's
			// resource file.
			InitializeComponent();
		}
	}
}
