using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using VelleLio.Silverlight.Controls;
using System.Net;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Xml.Linq;
using VelleLio.Silverlight.Controls.Servicios;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Reflection;
using System.ComponentModel;
using System.Threading;
using System.Windows.Browser;
using System.Windows.Automation;
using System.Runtime.InteropServices.Automation;
using System.Windows.Threading;
using VelleLio.Silverlight.Base.Core;

namespace VelleLio.Silverlight.Base
{
    public static class Tools
    {
        #region WebTools

        /// <summary>
        /// Método que retorna la dirección del servidor
        /// </summary>
        /// <returns>Ruta del Servidor Web</returns>
        public static string ServerUri()
        {
            var uriSlExtensions = Application.Current.Host.Source.AbsoluteUri.Split('/');
            var dir = "";
            for (int i = uriSlExtensions.Length-3; i > -1; i--)
            {
                dir = uriSlExtensions[i] + "/" + dir;
            }
            return dir;
        }

        /// <summary>
        /// Método que detecta si el navegador bloquea las ventanas emergentes y en tal caso ofrece la guía para desbloquearlas
        /// </summary>
        /// <returns>Devuelve si las ventanas emergentes están bloqueadas</returns>
        public static bool PopupBloqueados()
        {
            bool bloqueado = (bool)HtmlPage.Window.Invoke("DetectarBloqueador");
            if (bloqueado)
            {
                string textoGuia = " Ver Guía ";
                string textoCerrar = " Cerrar ";
                CajaAlerta.Mostrar("Se detectó el bloqueo de Popup en el Navegador de Internet, para desbloquear de clic en \"Ver Guía\" y siga los pasos indicados según su Navegador de Internet.", enumTipoAlerta.info, enumTipoSecuenciaBotones.SiNo, (s, a) =>
                {
                    if (((enumTipoBotonAlerta)s).Equals(enumTipoBotonAlerta.Si))
                    {
                        ctrlPopupAyuda.Mostrar("http://guias.example/Pop_Ups.pdf", null, null, true, (UserControlContainer)Application.Current.RootVisual, null, "Guía para configurar elementos emergentes", true);
                    }
                }, "", "_Aceptar", textoGuia, textoCerrar, "_Cancelar", 270d, null);
            }
            return bloqueado;
        }
        #endregion

        #region Dates
        /// <summary>
        /// Convierte una fecha en un objeto de tipo DateTime
        /// </summary>
        /// <param name="fecha">Fecha con el siguiente formato dd/MM/yyyy</param>
        /// <returns>Objeto de tipo DateTime en base al parametro</returns>
        public static DateTime ObtenerFecha(string fecha)
        {
            var parts = fecha.Split('/');
            return new DateTime(int.Parse(parts[2]), int.Parse(parts[1]), int.Parse(parts[0]));
        }

        /// <summary>
        /// Devuelve la fecha sin la parte de la hora
        /// </summary>
        /// <param name="fecha">Fecha a convertir</param>
        /// <returns>Fecha con la hora en cero</returns>
        public static DateTime ConvertirFechaSinHora(DateTime fecha)
        {
            return new DateTime(fecha.Year, fecha.Month, fecha.Day);
        }

        /// <summary>
        /// Obtiene el nombre del mes
        /// </summary>
        /// <param name="mes">Número del mes (1 a 12)</param>
        /// <param name="mayuscula">Si el nombre se devuelve en mayúsculas</param>
        /// <returns>Nombre del mes</returns>
        public static string ObtenerMesNombre(int mes, bool mayuscula = true)
        {
            string nombre = "";
            switch (mes)
            {
                case 1:
                    nombre = "Enero";
                    break;
                case 2:
                    nombre = "Febrero";
                    break;
                case 3:
                    nombre = "Marzo";
                    break;
                case 4:
                    nombre = "Abril";
                    break;
                case 5:
                    nombre = "Mayo";
                    break;
                case 6:
                    nombre = "Junio";
                    break;
                case 7:
                    nombre = "Julio";
                    break;
                case 8:
                    nombre = "Agosto";
                    break;
                case 9:
                    nombre = "Septiembre";
                    break;
                case 10:
                    nombre = "Octubre";
                    break;
                case 11:
                    nombre = "Noviembre";
                    break;
                case 12:
                    nombre = "Diciembre";
                    break;
            }
            if (mayuscula)
            {
                nombre = nombre.ToUpper();
            }
            return nombre;
        }
        #endregion

        #region Arrays Based

        /// <summary>
        /// Metodo que convierte un Array de Strings en un 
        /// string separado por "|" siendo el mismo el separador del array
        /// </summary>
        /// <param name="array">Array de Strings</param>
        /// <returns>Arreglo convertido a String</returns>
        public static string ConvertirArregloAString(string[] array)
        {
            var sb = new System.Text.StringBuilder();
            foreach (string str in array)
            {
                if(str!=null)
                sb.Append(String.Format("{0}|", str));
            }
            if (sb.ToString().Length > 0)
                return sb.ToString().Substring(0, sb.ToString().Length - 1);
            else return sb.ToString();
        }

        #endregion

        #region ImageBased

        /// <summary>
        /// Método que convierte las propiedades de un archivo leido en binario en un arreglo de bytes
        /// </summary>
        /// <param name="file">Archivo en formato binario (FileInfo)</param>
        /// <returns>Arreglo de Bytes</returns>
        public static byte[] ConvertitImagenEnBytes(FileInfo file)
        {
            return File.ReadAllBytes(file.Name);
        }

        /// <summary>
        /// Metodo que convierte un arreglo en bytes en un objeto BitmapImage
        /// </summary>
        /// <param name="bytes">Imagen almacenada anteriormente en un arreglo en bytes</param>
        /// <returns>Imagen convertida en BitmapImage</returns>
        public static BitmapImage CrearImagenDesdeBytes(byte[] bytes)
        {
            var fr = new MemoryStream(bytes);
            var image = new BitmapImage();
            image.SetSource(fr);
            return image;
        }
        #endregion

        #region ColorBased
        
        /// <summary>
        /// Metodo que obtiene un color RGB a partir de hexadecimales
        /// </summary>
        /// <param name="color">Color a convertir con el siguiente formato "#25557A"</param>
        /// <returns>Color RGB Convertido</returns>
        public static Color ObtenerColorPorHexa(string color)
        {
            byte a = Convert.ToByte("FF", 16);
            byte r = Convert.ToByte(color.Substring(1, 2), 16);
            byte g = Convert.ToByte(color.Substring(3, 2), 16);
            byte b = Convert.ToByte(color.Substring(5, 2), 16);
            Color rgb = Color.FromArgb(a, r, g, b);

            return rgb;
        }
        #endregion

        #region Strings Based

        /// <summary>
        /// Metodo que filtra en base a la propiedad y el filtro los datos almacenados
        /// </summary>
        /// <param name="propiedad">Propiedad en el DataSource</param>
        /// <param name="filtrar">Filtro realizado (Puede contener un Rango con el caracter '-' y Varios Objetos con ',' ejemplo: 1,3-5,1)</param>
        /// <returns>Devuelve el Filtro</returns>
        public static string ObtenerFiltro(string propiedad, string filtrar)
        {
            string resultado = "";
            if (!string.IsNullOrEmpty(filtrar))
            {
                resultado += " (";
                foreach (var parte in filtrar.Split(','))
                {
                    if (parte.IndexOf('-') == -1)
                    {
                        resultado += string.Format(" " + propiedad + " = {0} or", parte);
                    }
                    else
                    {
                        resultado += string.Format(" " + propiedad + " between {0} and {1} or", parte.Split('-')[0], parte.Split('-')[1]);
                    }
                }
                resultado = resultado.Substring(0, resultado.Length - 2);
                resultado += ") ";
            }
            return resultado;
        }

        /// <summary>
        /// Metodo que reemplaza las vocales acentuadas y el caracter '&amp;' por claves de texto
        /// </summary>
        /// <param name="dato">Texto a convertir</param>
        /// <returns>Texto con los caracteres reemplazados</returns>
        public static string ReemplazarCaracteres(string dato)
        {
            if (!string.IsNullOrEmpty(dato))
            {
                return dato.Replace("á", "_a_").Replace("é", "_e_").Replace("í", "_i_").Replace("ó", "_o_").Replace("ú", "_u_").Replace("Á", "_A_").Replace("É", "_E_").Replace("Í", "_I_").Replace("Ó", "_O_").Replace("Ú", "_U_").Replace("&", "_amp_");
            }
            else return "";
        }

        /// <summary>
        /// Metodo que determina si un RFC corresponde a una persona física
        /// </summary>
        /// <param name="rfc">RFC a validar</param>
        /// <returns>Devuelve si el cuarto caracter del RFC no es numérico</returns>
        public static bool EsPersonaFisica(string rfc)
        {
            if (!string.IsNullOrEmpty(rfc) && rfc.Length >= 4)
            {
                if (IsNumeric(rfc.Substring(3, 1)))
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Metodo que determina si un valor es numérico
        /// </summary>
        /// <param name="Expression">Valor a evaluar</param>
        /// <returns>Devuelve si el valor puede convertirse a número</returns>
        public static bool IsNumeric(object Expression)
        {
            double numero;
            bool esNumero = double.TryParse(Convert.ToString(Expression), NumberStyles.Any, NumberFormatInfo.InvariantInfo, out numero);
            return esNumero;
        }

        #endregion

        #region Validaciones

        /// <summary>
        /// Metodo que valida que los controles obligatorios del contenido tengan valor, mostrando el mensaje del primero que no lo tenga
        /// </summary>
        /// <param name="busy">Contenedor cuyo contenido se valida</param>
        /// <returns>Devuelve si todos los controles obligatorios tienen valor</returns>
        public static bool ValidarControles(object busy)
        {
            dynamic contenido = ((dynamic)busy).Content;
            if (contenido != null)
            {
                List<object> controles = Navegacion.BuscarHijos(contenido, new List<object>());
                foreach (var item in controles)
                {
                    if (item.GetType().GetProperty("EsObligatorio") != null)
                    {
                        if ((bool)item.GetType().GetProperty("EsObligatorio").GetValue(item, null))
                        {
                            string mensaje = item.GetType().GetProperty("TextoObligatorio").GetValue(item, null).ToString();
                            switch (item.GetType().Name)
                            {
                                case "CajaTextoContraseña":
                                    var txtContra = (CajaTextoContraseña)item;
                                    if (string.IsNullOrEmpty(txtContra.Text))
                                    {
                                        CajaAlerta.Mostrar(mensaje, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => { txtContra.Foco(0); }, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270d, null);
                                        return false;
                                    }
                                    break;
                                case "CajaTexto":
                                    var txt = (CajaTexto)item;
                                    if (string.IsNullOrEmpty(txt.Text))
                                    {
                                        CajaAlerta.Mostrar(mensaje, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => { txt.Foco(0); }, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270d, null);
                                        return false;
                                    }
                                    break;
                                case "ctrlFecha":
                                    var fecha = (ctrlFecha)item;
                                    if (fecha.Fecha == DateTime.MinValue || !fecha.Fecha.HasValue)
                                    {
                                        CajaAlerta.Mostrar(mensaje, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => { fecha.Foco(0); }, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270d, null);
                                        return false;
                                    }
                                    break;
                                case "ComboText":
                                    var cbo = (ComboText)item;
                                    if (cbo.ModoEscritura)
                                    {
                                        if (cbo.Text == "" && !cbo.EsClave)
                                        {
                                            CajaAlerta.Mostrar(mensaje, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => { cbo.Foco(0); }, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270d, null);
                                            return false;
                                        }
                                    }
                                    else if (cbo.Text == "" && !cbo.EsClave && cbo.SelectedId == 0)
                                    {
                                        CajaAlerta.Mostrar(mensaje, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, (s, a) => { cbo.Foco(0); }, "", "_Aceptar", "_Si", "_No", "_Cancelar", 270d, null);
                                        return false;
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            return true;
        }

        #endregion

        #region TimerBased

        /// <summary>
        /// Metodo para iniciar un temporizador que ejecutara un evento una sola vez
        /// </summary>
        /// <param name="milisegundos">Tiempo hasta que se ejecuta el evento</param>
        /// <param name="callback">El evento a ejecutar en cuanto se termine el tiempo indicado</param>
        public static void TimerUnaSolaVez(int milisegundos, EventHandler callback)
        {
            var timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, 0, milisegundos);
            timer.Tick += (s, a) =>
                {
                    ((DispatcherTimer)s).Stop();
                    if (callback != null)
                        callback(s, a);
                };
            timer.Start();
        }

        /// <summary>
        /// Metodo para iniciar un temporizador que ejecutara un evento continuamente
        /// </summary>
        /// <param name="segundos">Tiempo hasta que se ejecuta el evento</param>
        /// <param name="callback">El evento a ejecutar en cuanto se termine el tiempo indicado</param>
        public static void Timer(int segundos, EventHandler callback)
        {
            var timer = new DispatcherTimer();
            timer.Interval = new TimeSpan(0, 0, 0, segundos, 0);
            timer.Tick += (s, a) =>
            {
                if (callback != null)
                    callback(s, a);
            };
            timer.Start();
        }

        #endregion

        #region Reportes

        /// <summary>
        /// Método que abre la Ventana modal de Visualizar reportes de cristal reporte (UrlReportes)
        /// </summary>
        public static void AbrirVisualizadorReporte(bool abrirVentana = true)
        {
            if (abrirVentana)
            {
                PropertyInfo pi = Application.Current.GetType().GetProperty("ImprimirInterno");
                if (pi != null)
                {
                    if ((bool)pi.GetValue(Application.Current, null))
                        ctrlPopupAyuda.Mostrar(Tools.ServerUri() + "Reportes/Visualizador", null, null, true, (UserControlContainer)Application.Current.RootVisual, null, "Impresión", false);
                    else if (!Tools.PopupBloqueados())
                        HtmlPage.Window.Navigate(new Uri(Tools.ServerUri() + "Reportes/Visualizador"), "_blank", "toolbar=no,location=no,status=no,menubar=no,resizable=yes");
                }
                else if (!Tools.PopupBloqueados())
                    HtmlPage.Window.Navigate(new Uri(Tools.ServerUri() + "Reportes/Visualizador"), "_blank", "toolbar=no,location=no,status=no,menubar=no,resizable=yes");
            }
            else
            {
                var r = new AjaxRequest() { Uri = "Reportes/Visualizador" };
                r.Request(null, null);
            }
        }

        #endregion

        #region Binding Tools

        /// <summary>
        /// Método que retorna una lista de objetos dinámicos, uno por cada arreglo de valores recibido,
        /// segun el arreglo de POSICION objetos enviado en el parametro del mismo
        /// </summary>
        /// <param name="Props">Propiedades del Objeto a mostrar en el DataGrid en el Formato:
        /// propiedad,Título
        /// y para la Plantilla...
        /// propiedad,Título,FormatterType
        /// Donde FormatterType es el tipo de dato a mostrar en un determinado dato</param>
        /// <param name="objetos">Objetos Adjuntos a la Capa Logica</param>
        public static IList<object> GetDynamicObjects(string[] Props, object[] objetos)
        {
            var items = new List<object>();
            foreach (object[] objeto in objetos)
            {
                items.Add(GetDynamicObject(Props, objeto));
            }
            return items;
        }

        /// <summary>
        /// Método que retorna un objeto dinámico con una propiedad por cada elemento de Props
        /// segun el arreglo de POSICION objetos enviado en el parametro del mismo
        /// </summary>
        /// <param name="Props">Propiedades del Objeto a mostrar en el DataGrid en el Formato:
        /// propiedad,Título
        /// y para la Plantilla...
        /// propiedad,Título,FormatterType
        /// Donde FormatterType es el tipo de dato a mostrar en un determinado dato</param>
        /// <param name="objetos">Objetos Adjuntos a la Capa Logica</param>
        public static object GetDynamicObject(string[] Props, object[] objetos)
        {
            dynamic item = new ExpandoObject();
            ((INotifyPropertyChanged)item).PropertyChanged += (ss, aa) =>
            {
                string property = aa.PropertyName;
            };
            for (int i = 0; i < Props.Length; i++)
            {
                ((IDictionary<String, Object>)item).Add(((object)Props[i]).ToString().Split(',')[0].ToString().Replace(".", ""), objetos[i]);
            }
            return item;
        }

        #endregion

        #region ObjectCloneBased

        /// <summary>
        /// Metodo para clonar un objeto de Silverlight, buscando todas sus propiedades y hijos
        /// </summary>
        public static T Clonar<T>(T source)
        {
            T objeto = (T)Activator.CreateInstance(source.GetType());
            foreach (PropertyInfo prop in source.GetType().GetProperties())
            {
                if (prop.GetGetMethod() != null && prop.GetSetMethod() != null)
                {
                    object value;
                    if (prop.Name != "Item")
                    {
                        value = prop.GetGetMethod().Invoke(source, new object[] { });
                        if (value != null)
                            if (value is DependencyObject)
                            {
                                value = Tools.Clonar((DependencyObject)value);
                            }
                        prop.GetSetMethod().Invoke(objeto, new[] { value });
                    }
                    else
                    {
                        int count = (int)prop.ReflectedType.GetProperty("Count").GetGetMethod().Invoke(source, new object[] { });
                        for (int i = 0; i < count; i++)
                        {
                            value = prop.GetGetMethod().Invoke(source, new object[] { i });
                            if (value != null)
                                if (value is DependencyObject)
                                {
                                    value = Tools.Clonar((DependencyObject)value);
                                }
                            prop.ReflectedType.GetMethod("Add").Invoke(objeto, new[] { value });
                        }
                    }
                }
            }
            return objeto;
        }

        #endregion

        #region GraficoBased

        /// <summary>
        /// Método que obtiene la cantidad de días que tiene un mes de un año en especifico
        /// </summary>
        /// <param name="anio">Año a Consulta</param>
        /// <param name="mes">Mes a Consultar</param>
        /// <returns>Cantidad de Días del Mes en el Año</returns>
        public static int DiasXMes(int anio, int mes)
        {
            return DateTime.DaysInMonth(anio, mes);
        }
        #endregion
        #region AyudaControles

        /// <summary>
        /// Metodo to obtenga la ayuda de los controles de la pantalla.
        /// </summary>
        /// <param name="callback">Evento opcional.</param>
        public static void ObtenerAyudaControles(this BusyIndicator obj, EventHandler callback = null, IList<object> ctrlsPantalla = null)
        {
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                AjaxRequest Req = new AjaxRequest();
                Req.Uri = "Config/ObtenerAyudaPantallaSL";
                Req.Params = new System.Collections.Generic.Dictionary<string, object>() { { "pantalla", obj.Name } };
                Req.AjaxResponse = (s, a) =>
                {
                    string xmlResult = string.Format("<Controles>{0}</Controles>", a.Result);

                    byte[] byteArray = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(xmlResult);

                    MemoryStream stream = new MemoryStream(byteArray);

                    XElement xml = XElement.Load(stream);

                    foreach (XElement elem in xml.Elements())
                    {
                        var pos1 = ((XElement)elem.FirstNode).Value;
                        var pos2 = ((XElement)elem.LastNode).Value;

                        var ctrl = obj.FindName(pos1);
                        if (ctrl != null)
                            if (ctrl.GetType().GetProperty("TextoAyuda") != null)
                                ctrl.GetType().GetProperty("TextoAyuda").SetValue(ctrl, pos2, null);
                    }
                    if (callback != null)
                    {
                        callback(xml, new EventArgs());
                    }
                };
                Req.Request(null, null);
            }
        }
        #endregion

        #region Posiciones Control

        /// <summary>
        /// Obtiene las Cordenadas de un control
        /// </summary>
        /// <param name="control">Control al cual se le obtendran las cordenadas</param>
        public static Point ObtenerPosicionControl(object control)
        {
            try
            {
                GeneralTransform pos = ((FrameworkElement)control).TransformToVisual(null);
                var p = pos.Transform(new Point());
                return p;
            }
            catch { return new Point(); }
        }

        /// <summary>
        /// Metodo para obtener el alto del Navegador
        /// </summary>
        /// <returns>Devuelve el alto del Navegador</returns>
        public static double ObtenerAltoExplorador()
        {
            return (double)((ScriptObject)HtmlPage.Document.Body).GetProperty("clientHeight");
        }

        #endregion

        #region Comparar Objetos

        /// <summary>
        /// Metodo para comparar dos objetos o entidades.
        /// </summary>
        /// <typeparam name="T">El tipo que utilizará el metodo</typeparam>
        /// <param name="objetoBase">El objeto principal a comparar</param>
        /// <param name="objetoCompara">El objeto secundario a comparar</param>
        /// <param name="ignorar">Las propiedades ha ignorar</param>
        /// <returns>Devuelve sí los objetos son iguales</returns>
        public static bool CompararObjetos<T>(T objetoBase, T objetoCompara, string[] ignorar = null) where T : class
        {
            if (objetoBase != null && objetoCompara != null)
            {
                Type type = typeof(T);
                List<string> _ignorar = new List<string>();
                if (ignorar != null)
                {
                    _ignorar = new List<string>(ignorar);
                }
                foreach (var propiedad in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!_ignorar.Contains(propiedad.Name))
                    {
                        var objBase = type.GetProperty(propiedad.Name).GetValue(objetoBase, null);
                        var objCompara = type.GetProperty(propiedad.Name).GetValue(objetoCompara, null);
                        if ((objBase != objCompara) && (objBase == null || !objBase.Equals(objCompara)))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
            else return objetoBase == objetoCompara;
        }

        public static bool CompararObjetos(Type type, object objetoBase, object objetoCompara, string[] ignorar = null)
        {
            if (objetoBase != null && objetoCompara != null)
            {
                List<string> _ignorar = new List<string>();
                if (ignorar != null)
                {
                    _ignorar = new List<string>(ignorar);
                }
                foreach (var propiedad in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!_ignorar.Contains(propiedad.Name))
                    {
                        var objBase = type.GetProperty(propiedad.Name).GetValue(objetoBase, null);
                        var objCompara = type.GetProperty(propiedad.Name).GetValue(objetoCompara, null);
                        var tipo = propiedad.PropertyType;
                        
                        if (tipo.Namespace == "SuperADMINISTRADOR.UI.Core")
                        {
                            //ignorar con conflicto
                        }
                        else
                            if ((objBase != objCompara) && (objBase == null || !objBase.Equals(objCompara)))
                            {
                                return false;
                            }
                    }
                }
                return true;
            }
            else return objetoBase == objetoCompara;
        }
        #endregion

        #region Navegacion

        /// <summary>
        /// Verifica si las teclas presionadas son de navegacion Siguiente
        /// </summary>
        public static bool teclaNavegacionSiguiente(KeyEventArgs e)
        {
            bool AvanzarFoco = false;
            switch (e.Key)
            {
                case Key.Enter:
                case Key.Down:
                    AvanzarFoco = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.None)
                    {
                        AvanzarFoco = true;
                        e.Handled = true;
                    }
                    break;
            }
            return AvanzarFoco;
        }

        public static bool teclaNavegacionAnterior(KeyEventArgs e)
        {
            bool AvanzarFoco = false;
            switch (e.Key)
            {
                case Key.Escape:
                case Key.Up:
                    AvanzarFoco = true;
                    e.Handled = true;
                    break;
                case Key.Tab:
                    if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        AvanzarFoco = true;
                        e.Handled = true;
                    }
                    break;
            }
            return AvanzarFoco;
        }
        #endregion

        #region [Dependency Objects]

        /// <summary>
        /// Se obtiene los hijos del DependencyObject
        /// </summary>
        public static IEnumerable<DependencyObject> ObtenerHijos(DependencyObject root, bool rootParent = true)
        {
            List<DependencyObject> inner = new List<DependencyObject>();
            inner.Add(root);
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(root); ++i)
                inner.AddRange(ObtenerHijos(VisualTreeHelper.GetChild(root, i), false));
            if (rootParent)
            {
                foreach (System.Windows.Controls.Primitives.Popup p in VisualTreeHelper.GetOpenPopups())
                {
                    inner.AddRange(ObtenerHijos(p.Child, false));
                }     
            }
            return inner;
        }

        #endregion

        #region [Fechas - Anios]

        /// <summary>
        /// Metodo para obtener la zona horaria
        /// </summary>
        public static string ObtenerZonaHoraria()
        {
            string cadenaST = System.TimeZoneInfo.Local.BaseUtcOffset.ToString();
            if (cadenaST.IndexOf("-") == -1)//si no es menos
                cadenaST = "+";//definimos cadena como mas
            else
                cadenaST = "-";//definimos cadena como menos
            cadenaST += System.TimeZoneInfo.Local.BaseUtcOffset.ToString("hhmm");
            return cadenaST;
        }

        /// <summary>
        /// Metodo para determinar si un año es bisiesto.
        /// </summary>
        public static bool EsBisiesto(int anio)
        {
            return ((((anio % 4) == 0) && ((anio % 100) != 0)) || ((anio % 400) == 0));
        }
        #endregion

        #region [Obtener Valor de una propiedad]
        /// <summary>
        /// Metodo para obtener el valor de una propiedad aunque sea del primer nivel (entidad.Medico) o del segundo nivel (entidad.Medico.ValidarMedico)
        /// </summary>
        public static object ObtenerValorPropiedad(string propiedad, object fuente, bool noNulo = false)
        {
            object resultado = null;
            if (fuente == null)
            {
                return string.Empty;
            }
            propiedad = propiedad.Replace("entidad.", "");

            if (propiedad.IndexOf('.') != -1)
            {
                for (int i = 0; i < propiedad.Split('.').Length; i++)
                {
                    resultado = ObtenerValorPropiedad(propiedad.Split('.')[i], fuente, noNulo);
                    if (i < propiedad.Split('.').Length)
                    {
                        string r = ConcatenarArreglo(propiedad.Split('.'), i + 1);
                        resultado = ObtenerValorPropiedad(r, resultado, noNulo);
                        if (r.Split('.').Length <= 2)
                        {
                            return resultado;
                        }
                    }
                }
            }
            else
            {
                if (fuente.GetType().GetProperty(propiedad) != null)
                {
                    resultado = fuente.GetType().GetProperty(propiedad).GetValue(fuente, null);
                }
                else
                {
                    if (fuente.GetType().ToString() == "System.Dynamic.ExpandoObject")
                    {
                        var dictionary = (IDictionary<string, Object>)fuente;

                        foreach (var x in dictionary)
                            if (x.Key == propiedad)
                            { resultado = x.Value; break; }
                    }
                    else
                    {
                        resultado = string.Empty;
                    }
                }
            }
            if (noNulo)
            {
                if (resultado == null)
                {
                    return "";
                }
            }
            return resultado;
        }

        private static string ConcatenarArreglo(string[] arreglo, int pos)
        {
            string concatenado = string.Empty;
            int i = 0;
            foreach (string cadena in arreglo)
            {
                if (i >= pos)
                {
                    concatenado = concatenado + cadena + ".";
                }
                i++;
            }
            if (!string.IsNullOrEmpty(concatenado))
            {
                concatenado = concatenado.Substring(0, concatenado.Length - 1);
            }
            return concatenado;
        }
        #endregion

        #region [Setear Valor Propiedad]

        /// <summary>
        /// Metodo para asignarle a una propiedad un valor, aunque la propiedad sea del primer nivel (entidad.Medico) o del segundo nivel (entidad.Medico.ValidarMedico)
        /// </summary>
        /// <param name="fuente">Origen de la Propiedad</param>
        public static void SetearValorPropiedad(string propiedad, object fuente, string valor = null)
        {
            object hijo;
            var _hijo = null as object;
            if (propiedad.IndexOf('.') != -1)
            {
                hijo = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                if (hijo == null)
                {
                    fuente.GetType().GetProperty(propiedad.Split('.')[0]).SetValue(fuente, Activator.CreateInstance(fuente.GetType().GetProperty(propiedad.Split('.')[0]).PropertyType), null);
                    hijo = fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null);
                }
                SetearValorPropiedad(propiedad.Split('.')[1], hijo, valor);
            }
            else
            {
                _hijo = null;
                var _Prop = fuente.GetType().GetProperty(propiedad);//Obtine tipo de dato
                switch (_Prop.PropertyType.Name)//Dependiendo el tipo de dato insertar su información en blanco
                {
                    case "int":
                    case "Int":
                    case "Int16":
                        break;
                    case "Int32":
                        _hijo = int.Parse(!string.IsNullOrEmpty(valor) ? valor : "0");
                        break;
                    case "Int64":
                        _hijo = long.Parse(!string.IsNullOrEmpty(valor) ? valor : "0");
                        break;
                    case "long":
                        _hijo = long.Parse(!string.IsNullOrEmpty(valor) ? valor : "0");
                        break;
                    case "decimal":
                        _hijo = decimal.Parse(!string.IsNullOrEmpty(valor) ? valor : "0");
                        break;
                    case "Decimal":
                        _hijo = decimal.Parse(!string.IsNullOrEmpty(valor) ? valor : "0");
                        break;
                    case "String":
                        _hijo = valor;
                        break;
                    case "DateTime":
                        _hijo = DateTime.Parse(valor);
                        break;
                    default:
                        break;
                }
                fuente.GetType().GetProperty(propiedad).SetValue(fuente, _hijo, null);//Seteaa su valor 
            }
        }

        #endregion

        #region Documentos
        /// <summary>
        /// Metodo para descargar un documento e imprimirlo silenciosamente
        /// </summary>
        /// <param name="urlDocumento">Url del servidor.</param>
        /// <param name="tipo">Tipo de documento.</param>
        /// <param name="urlConsole">Ruta completa del ejecutable, aplica sólo en Escritorio</param>
        public static void ImpresionSileciosaDocumento(string urlDocumento, enumTiposDocumentos tipo, string urlConsole)
        {
            try
            {
                string UnidadDisco = System.Environment.CurrentDirectory.Split('\\')[0];
                string UnidadDiscoTemp = UnidadDisco + @"\APLICACION\TEMP\";
                string ulrConsoleTemp = UnidadDiscoTemp + "KillAcroRd32.exe";
                if (!System.IO.Directory.Exists(UnidadDisco + @"\APLICACION"))
                    System.IO.Directory.CreateDirectory(UnidadDisco + @"\APLICACION");
                if (!System.IO.Directory.Exists(UnidadDiscoTemp))
                    System.IO.Directory.CreateDirectory(UnidadDiscoTemp);

                if (System.IO.File.Exists(ulrConsoleTemp))
                    descargaImpresionDocumento(urlDocumento, tipo, ulrConsoleTemp);
                else
                {
                    WebClient wc = new WebClient();
                    wc.OpenReadAsync(new Uri(urlConsole));
                    wc.OpenReadCompleted += (ss, aa) =>
                    {
                        Stream response = aa.Result;
                        SaveStreamToFile(ulrConsoleTemp, response);
                        descargaImpresionDocumento(urlDocumento, tipo, ulrConsoleTemp);
                    };
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        private static void descargaImpresionDocumento(string urlDocumento, enumTiposDocumentos tipo, string ulrConsoleTemp)
        {
            WebClient wc = new WebClient();
            wc.OpenReadAsync(new Uri(urlDocumento));
            wc.OpenReadCompleted += (ss, aa) =>
            {
                Stream response = aa.Result;
                DateTime d = DateTime.Now;
                string UnidadDisco = System.Environment.CurrentDirectory.Split('\\')[0];
                string nombreString = string.Format("{0}{1}{2}_{3}{4}{5}", d.Year, d.Month.ToString("0#"), d.Day.ToString("0#"), d.Hour.ToString("0#"), d.Minute.ToString("0#"), d.Second.ToString("0#"));
                string UnidadDiscoTemp = UnidadDisco + @"\APLICACION\TEMP\";
                switch (tipo)
                {
                    case enumTiposDocumentos.PDF:
                        nombreString += ".pdf";
                        break;
                    case enumTiposDocumentos.Word:
                        nombreString += ".doc";
                        break;
                    case enumTiposDocumentos.Texto:
                        nombreString += ".txt";
                        break;
                    case enumTiposDocumentos.Excel:
                        nombreString += ".xls";
                        break;
                }
                SaveStreamToFile(UnidadDiscoTemp + nombreString, response);
                dynamic autoShell = AutomationFactory.CreateObject("Shell.Application");
                autoShell.ShellExecute(UnidadDiscoTemp + nombreString, "", "", "print", 0);
                Thread.Sleep(7000);
                try
                {
                    autoShell.ShellExecute(ulrConsoleTemp);
                    File.Delete(UnidadDiscoTemp + nombreString);
                }
                catch { } //Indica que el archivo se está usando es decir se esta imprimiendo
            };
        }
        /// <summary>
        /// Metodo que Descarga un los archivos FILESTREAM y los guarda en el fileFullPath
        /// </summary>
        public static void SaveStreamToFile(string fileFullPath, Stream stream)
        {
            if (stream.Length == 0) return;
            // Create a FileStream object to write a stream to a file
            using (FileStream fileStream = File.Create(fileFullPath, (int)stream.Length))
            {
                // Fill the bytes[] array with the stream data
                byte[] bytesInStream = new byte[stream.Length];
                stream.Read(bytesInStream, 0, (int)bytesInStream.Length);
                // Use FileStream object to write to the specified file
                fileStream.Write(bytesInStream, 0, bytesInStream.Length);
            }
        }
        #endregion
    }
}
