using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using System.Web.Script.Serialization;
using VelleLio.Base.View;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>
    /// Answers an action with the JSON (or text) it builds through JsonDataResult; a server error is logged and answered
    /// {successServer:false}, which the client's AjaxRequest reads as an error.
    /// </summary>
    public abstract class ControladorBase : Controller
    {
        /// <summary>JSON of a value the services give that has no data contract (a DataTable goes as a list of its rows).</summary>
        protected static string ComoJson(object valor)
        {
            var tabla = valor as DataTable;
            if (tabla != null)
                valor = tabla.Rows.Cast<DataRow>().Select(r => tabla.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => r[c] == DBNull.Value ? null : r[c])).ToList();
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Serialize(valor);
        }

        /// <summary>An error outside the action (the filter that begins the database transaction, for example) answers the same way.</summary>
        protected override void OnException(ExceptionContext filterContext)
        {
            log4net.LogManager.GetLogger(GetType()).Error(filterContext.Exception);
            filterContext.Result = new JsonDataResult("{successServer:false}");
            filterContext.ExceptionHandled = true;
        }

        protected JsonDataResult Responder(Func<string> respuesta)
        {
            try
            {
                return new JsonDataResult(respuesta());
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(GetType()).Error(ex);
                Deshacer();
                return new JsonDataResult("{successServer:false}");
            }
        }

        /// <summary>What an action that failed undoes before it answers: nothing, but where the request holds a transaction.</summary>
        protected virtual void Deshacer() { }
    }
}
