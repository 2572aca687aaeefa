/*
 * An ASP.NET HTTP module that handles unhandled request errors. It sets the response status, sends
 * non-AJAX requests to an error page, logs the exception through log4net and clears the error so
 * ASP.NET does not render its own error page. Init subscribes only OnError and OnBeginRequest, and
 * OnBeginRequest is empty, as are the other handlers, which are not subscribed at all. The
 * Credential property and the Update method, which posts a status message to a fixed URL, are not
 * used by the error path.
 */
using System;
using System.Web;
using System.Net;
using VelleLio.Base;
using VelleLio.Base.View;
using VelleLio.Base.Data;
using VelleLio.Base.Excepciones;
using log4net;

namespace VelleLio.Base.Modules
{
    public class GlobalErrorModule : IHttpModule
    {
        public void Init(HttpApplication app)
        {
            app.Error += OnError;
            app.BeginRequest += OnBeginRequest;
        }

        public void OnAuthenticateRequest(object source, EventArgs e){}

        public void OnAuthorizeRequest(object source, EventArgs e){}

        public void OnPreRequestHandlerExecute(object source, EventArgs e){}

        public void OnBeginRequest(object source, EventArgs e){}

        public void OnEndRequest(object source, EventArgs e){}

        public void OnError(object source, EventArgs e)
        {
            var application = (HttpApplication)source;

            var context = application.Context;

            var exception = context.Server.GetLastError();

            var httpException = exception as HttpException;

            if (httpException != null)
            {
                // Every HttpException takes this branch whatever code it carries, so a 403 or 500
                // HttpException also goes to the Error404 page; AJAX callers get only the status
                // code.
                context.Response.StatusCode = httpException.GetHttpCode();
                if (!IsAjaxRequest(context.Request))
                {
                    context.Response.Redirect("~/Home/Error404/");
                }
            }
            else
            {
                // Any other exception is reported as 500 and non-AJAX requests go to the ErrorSL
                // page.
                context.Response.StatusCode = 500;
                if (!IsAjaxRequest(context.Request))
                {
                    context.Response.Redirect("~/Home/ErrorSL/");
                }
            }
            // Asks IIS not to replace the response with its own custom error page for the status
            // code set above.
            context.Response.TrySkipIisCustomErrors = true;
            // The logger is named after the full request URL, so each distinct URL logs under its
            // own logger name.
            ILog log = log4net.LogManager.GetLogger(context.Request.Url.ToString());
			log.Error(exception);
            // Marks the error as handled, so ASP.NET does not go on to its default error
            // processing.
            context.ClearError();
        }
        SessionManager sm = new SessionManager();

        /// <summary>
        /// The request indexer searches query string, form, cookies and server variables, and the
        /// headers are then checked directly; either source holding XMLHttpRequest marks the
        /// request as AJAX. A null request throws ArgumentNullException.
        /// </summary>
        private static bool IsAjaxRequest(HttpRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException("request");
            }

            return request["X-Requested-With"] == "XMLHttpRequest" 
                || ((request.Headers != null) && (request.Headers["X-Requested-With"] == "XMLHttpRequest"));
        }

        /// <summary>
        /// Builds a new NetworkCredential from fixed values on every read; Update attaches it to
        /// its request.
        /// </summary>
        public NetworkCredential Credential 
        {
            get 
            {
                return new NetworkCredential("USERNAME_PLACEHOLDER", "PASSWORD_PLACEHOLDER");
            }
        }

        /// <summary>
        /// Sends the status escaped into the query string of an empty-body POST, with null treated
        /// as an empty string. GetResponse throws WebException for error status codes, and Update
        /// does not catch it.
        /// </summary>
        public void Update(string status)
        {
            string url = @"http://twitter.com/statuses/update.xml?status={0}";

            System.Net.WebRequest req = System.Net.WebRequest.Create(string.Format(url, Uri.EscapeDataString(status ?? string.Empty)));

            req.ContentLength = 0;

            req.ContentType = "application/x-www-form-urlencoded";

            req.Credentials = this.Credential;

            req.Method = "POST";

            System.Net.HttpWebResponse resp = (System.Net.HttpWebResponse)req.GetResponse();
        }

        public void Dispose()
        {

		}
	}
}
