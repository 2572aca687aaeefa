/*
 * An MVC result that exports an ActiveReports document to RTF and writes it straight into the
 * response stream as a download.
 */
using System.Data.SqlClient;
using System.Web;
using System.Web.Mvc;
using DataDynamics.ActiveReports.Export.Rtf;
using DataDynamics.ActiveReports.Document;

namespace VelleLio.Base.View {
    public class RtfExportDataResult : ActionResult {

        readonly Document document;
        
        public RtfExportDataResult(Document document) {
            this.document = document;
        }
        
        public override void ExecuteResult(ControllerContext context) {

            HttpResponseBase Response = context.HttpContext.Response;

            Response.Charset = "UTF-8";
            Response.ContentType = "application/octet-stream";
            // The attachment disposition makes the browser save the file as report.rtf instead of
            // showing it.
            Response.AddHeader("Content-Disposition", "attachment;filename=report.rtf");
            RtfExport rtf = new RtfExport();
            rtf.EnableShapes = false;
            rtf.Export(document, Response.OutputStream);
        }

    }

}
