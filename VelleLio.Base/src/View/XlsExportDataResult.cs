/*
 * MVC result that streams an ActiveReports document to the browser as a downloadable Excel file
 * named report.xls, on a single sheet with merged cells and grid lines.
 */
using System.Web.Mvc;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Xls;

namespace VelleLio.Base.View
{
	public class XlsExportDataResult : ActionResult
	{
		private readonly DataDynamics.ActiveReports.Document.Document document;

		public XlsExportDataResult(DataDynamics.ActiveReports.Document.Document document)
		{
			this.document = document;
		}

		public override void ExecuteResult(ControllerContext context)
		{
			var response = context.HttpContext.Response;

			response.Charset = "UTF-8";
			response.ContentType = "application/octet-stream";
			// With "attachment", browsers offer the bytes as a download instead of displaying
			// them.
			response.AddHeader("Content-Disposition", "attachment;filename=report.xls");
			var options = new XlsExport
			{
				MinRowHeight = 0.1f,
				MultiSheet = false,
				RemoveVerticalSpace = false,
				UseCellMerging = true,
				MinColumnWidth = 0.25f,
				AutoRowHeight = true,
				DisplayGridLines = true
			};

			// Writes straight into the output stream, so the headers have to be set before this
			// call.
			options.Export(document, response.OutputStream);
		}
	}
}
