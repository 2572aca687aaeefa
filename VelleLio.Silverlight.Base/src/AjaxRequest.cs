/*
 * Sends a form-encoded POST to the server with WebClient, but first refreshes the server's session
 * variables. Request hands the real work to VerificarVariablesSession as a callback, so the main
 * post only starts after the session post completes, or at once when the root visual has no
 * connection object. The callback builds the full address, wires the completion handlers, encodes
 * Params into key=value pairs and posts them. client_UploadStringCompleted then either raises
 * AjaxResponseError and shows a message, or forwards the result to the AjaxResponse delegate. An
 * optional BusyIndicator and RequestManager track the pending request.
 */
using System;
using System.Net;
using System.Text;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;

namespace VelleLio.Silverlight.Base
{

    public class AjaxRequest
    {

        private string _uri;
        private UploadStringCompletedEventHandler _ajaxResponse;
        private Dictionary<string, object> _params;
        private BusyIndicator _busy;
        /// <summary>
        /// Set to true by the completion handler and read by the delayed timer, so a response that
        /// arrives first keeps the busy indicator hidden.
        /// </summary>
        private bool _peticionContestada;
        #region Eventos

        /// <summary>
        /// Private backing event behind AjaxResponseError; it is raised only from
        /// client_UploadStringCompleted.
        /// </summary>
        event EventHandler _ajaxResponseError;

        public event EventHandler AjaxResponseError
        {

            add
            {
                _ajaxResponseError += value;
            }
            remove
            {
                _ajaxResponseError -= value;
            }
        }

        #endregion Eventos

        #region Propiedades

        public string Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        public UploadStringCompletedEventHandler AjaxResponse
        {
            get { return _ajaxResponse; }
            set { _ajaxResponse = value; }
        }

        public Dictionary<string, object> Params
        {
            get { return _params; }
            set { _params = value; }
        }
        #endregion Propiedades

        public void Request(BusyIndicator busy = null, RequestManager requestManager = null)
        {
            // The callback's sender (true or false) is not checked, so the main request goes ahead
            // whether or not the session update succeeded.
            VerificarVariablesSession((s, a) =>
            {
                try
                {
                    if (string.IsNullOrEmpty(Uri))
                    {
                        throw new Exception("Debe inidicar la URI");
                    }

                    // Prefixes the server base address, e.g. "Home/Guardar" becomes
                    // Tools.ServerUri() followed by "Home/Guardar".
                    Uri = string.Format("{0}{1}", Tools.ServerUri(), Uri);
                    _busy = busy;
                    _peticionContestada = false;

                    WebClient client = new WebClient();

                    //Agregamos el encabezado para indicar que se trata de información con codificación
                    client.Headers["Content-type"] = "application/x-www-form-urlencoded";

                    // The busy indicator, the counters and the result handler are wired only when
                    // AjaxResponse is set; without it the post is still sent but its completion is
                    // not observed.
                    if (AjaxResponse != null)
                    {

                        if (_busy != null)
                        {

                            // The delay is in milliseconds, so a request answered within 3 seconds
                            // never shows the indicator.
                            var fuc = 3000; // 1000 = 1 segundo

                            Tools.TimerUnaSolaVez(fuc, (ss, aa) =>
                            {
                                if (_busy != null)
                                {
                                    // Fills in the default busy text only when no content has been
                                    // set.
                                    if (_busy.BusyContent == "")
                                    {
                                        _busy.BusyContent = Etiquetas.TextoBusy;
                                    }

                                    if (!_peticionContestada)
                                    {
                                        if (!_busy.IsBusy)
                                        {
                                            _busy.IsBusy = true;
                                        }
                                    }
                                }
                            });
                        }

                        // Handlers run in subscription order, so the busy indicator is hidden and
                        // Respuestas is incremented before AjaxResponse runs. FormComplete is
                        // queued through the dispatcher, so it follows the response handler.
                        client.UploadStringCompleted += (ss, aa) =>
                        {
                            _peticionContestada = true;
                            if (_busy != null)
                            {
                                _busy.IsBusy = false;
                            }
                            if (requestManager != null)
                            {
                                requestManager.Respuestas += 1;
                            }
                        };

                        // Counted before the post is sent, so the manager already expects this
                        // response before it can arrive.
                        if (requestManager != null)
                        {
                            requestManager.Peticiones += 1;
                        }

                        client.UploadStringCompleted += new UploadStringCompletedEventHandler(client_UploadStringCompleted);
                    }

                    // The trailing "?" carries no query; parameters travel in the POST body.
                    var uriTmp = new Uri(string.Format("{0}?", Uri));

                    string PaqueteParams = "";

                    if (Params != null)
                    {
                        string tmp = "";
                        try
                        {
                            foreach (KeyValuePair<string, object> item in Params)
                            {

                                object Valor = null;
                                Valor = item.Value;

                                if (Valor != null)
                                {
                                    // String arrays go through Tools.ConvertirArregloAString,
                                    // other values through ToString, and null becomes empty. For
                                    // {"id"=5, "nombre"=null} the loop builds "id=5&nombre=&".
                                    if (item.Value.GetType().Name == "String[]")
                                    {
                                        tmp = Tools.ConvertirArregloAString((String[])item.Value);
                                    }
                                    else
                                    {
                                        tmp = item.Value.ToString();
                                    }
                                }
                                else
                                {
                                    tmp = string.Empty;
                                }

                                //parametros
                                PaqueteParams += string.Format("{0}={1}&", Codificar(item.Key), Codificar(tmp));
                            }

                        }
                        catch
                        {
                            // If collecting the parameters fails, a message is shown and the post
                            // is not sent.
                            MessageBox.Show("No se pudo completar la recolección de parametros.");
                            return;
                        }
                    }
                    //Quitamos el ultimo & 
                    if (!string.IsNullOrEmpty(PaqueteParams))
                    {
                        // Drops the trailing "&", so "id=5&nombre=&" becomes "id=5&nombre=".
                        PaqueteParams = PaqueteParams.Substring(0, PaqueteParams.Length - 1);
                    }

                    //ejecutamos el proceso.
                    client.UploadStringAsync(uriTmp, "POST", PaqueteParams);

                }
                catch (Exception e)
                {
                    throw e;
                }
            });
        }

        private void client_UploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            // Treated as failure either on a transport error or when the body is exactly the
            // literal "{successServer:false}". Because || short-circuits, Result is read only when
            // Error is null.
            if (e.Error != null || e.Result == "{successServer:false}")//Error Devulo desde el servidor
            {
                if (_ajaxResponseError != null)
                {
                    _ajaxResponseError(null, new EventArgs());
                }

                MessageBox.Show("ERROR EN EL SERVIDOR");

            }
            else
            {
                // Passes the original sender and event args through unchanged.
                AjaxResponse(sender, e);
            }

        }

        /// <summary>
        /// Null gives an empty string; anything else is converted with ToString and URL-encoded,
        /// e.g. "a&amp;b" becomes "a%26b".
        /// </summary>
        private static string Codificar(object valor)
        {
            return valor == null ? string.Empty : HttpUtility.UrlEncode(valor.ToString());
        }

        private void VerificarVariablesSession(EventHandler _callback)
        {
            try
            {
                // ObjConexion is resolved at run time. If the root visual lacks it, the exception
                // is caught below and the callback never runs, so no request is sent.
                dynamic obj = Application.Current.RootVisual;
                if (obj.ObjConexion != null)
                {
                    Core.DatosConexion objConexion = obj.ObjConexion;

                    var client = new WebClient();
                    client.Headers["Content-type"] = "application/x-www-form-urlencoded";

                    StringBuilder PaqueteParams = new StringBuilder();

                    // Sends the connection fields as one form body so the server can refresh its
                    // session before the main request.
                    PaqueteParams.Append("usuarioDB=" + Codificar(objConexion.usuarioDB));
                    PaqueteParams.Append("&contrasenaDB=" + Codificar(objConexion.contrasenaDB));
                    PaqueteParams.Append("&servidorDB=" + Codificar(objConexion.servidorDB));
                    PaqueteParams.Append("&baseDatos=" + Codificar(objConexion.baseDatos));
                    PaqueteParams.Append("&usuarioSA=" + Codificar(objConexion.usuarioSA));
                    PaqueteParams.Append("&AppComputerID=" + Codificar(objConexion.AppComputerID));
                    PaqueteParams.Append("&idEmpresa=" + Codificar(objConexion.idEmpresa));
                    PaqueteParams.Append("&idSucursal=" + Codificar(objConexion.idSucursal));

                    var uriTmp = new Uri(Tools.ServerUri() + "Home/ActualizarVariablesSesion?");
                    client.UploadStringAsync(uriTmp, "POST", PaqueteParams.ToString());

                    client.UploadStringCompleted += (s, a) =>
                    {
                        // The callback receives a boolean success flag as its sender.
                        if (a.Error == null) // Sin errores
                        {
                            if (_callback != null)
                            {
                                _callback(true, new EventArgs());
                            }
                        }
                        else
                        {
                            if (_callback != null)
                            {
                                _callback(false, new EventArgs());
                            }
                        }
                    };
                }
                else
                {
                    // With no connection data, Request continues immediately without contacting
                    // the server first.
                    _callback(true, new EventArgs());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
