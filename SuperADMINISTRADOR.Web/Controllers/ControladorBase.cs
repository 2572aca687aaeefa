using System;
using System.Web.Mvc;
using VelleLio.Base.View;

namespace SuperADMINISTRADOR.Web.Controllers
{
    /// <summary>
    /// Answers an action with the JSON (or text) it builds through JsonDataResult; a server error is logged and answered
    /// {successServer:false}, which the client's AjaxRequest reads as an error.
    /// </summary>
    public abstract class ControladorBase : Controller
    {
        protected JsonDataResult Responder(Func<string> respuesta)
        {
            try
            {
                return new JsonDataResult(respuesta());
            }
            catch (Exception ex)
            {
                log4net.LogManager.GetLogger(GetType()).Error(ex);
                return new JsonDataResult("{successServer:false}");
            }
        }
    }
}
