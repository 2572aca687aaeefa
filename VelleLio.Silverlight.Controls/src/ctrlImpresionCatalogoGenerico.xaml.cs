/*
 * A print dialog for a catalog: it turns the dialog's inputs into a query string over the entity
 * named by TipoEntidad. The constructor sets up the button bar and handlers. Loaded fills the
 * title, loads the sort options and can hide the filter fields. Imprimir puts together an optional
 * Select prefix, the key list or ranges, a name match, Filtro, AgruparPor and an order-by chosen
 * by entity and sort option. It then sends these with other report settings to
 * Reportes/GrabarParametrosReporte and, on reply, opens Reportes/VisualizadorSL in a new browser
 * window. Closing the dialog returns focus to the optional control passed in.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using VelleLio.Silverlight.Base;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Windows.Printing;
using System.Windows.Browser;
using System.ComponentModel;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlImpresionCatalogoGenerico : Popup
    {
        #region "Variables"

        /// <summary>
        /// Its Name is used both in the from clause and as the entity parameter, and it picks the
        /// special ordering for TipoCambio and CorreccionPoliza.
        /// </summary>
        private Type _tipoEntidad;
        private string _etiquetaClave;
        private string _etiquetaTotales;
        private string _tituloReporte;
        private string _filtro;
        /// <summary>
        /// Consulted only when the sort combo has no text.
        /// </summary>
        private bool ordenarPorClave = true;

        /// <summary>
        /// Gets focus back when the dialog closes; null means focus is left alone.
        /// </summary>
        CajaTexto _controlFoco = null;

        /// <summary>
        /// Decides whether CargarOrdenado offers the numeric (Id 1) option.
        /// </summary>
        private bool _colocarOrdenadoNumerico = true;

        public bool ColocarOrdenadoNumerico
        {
            get { return _colocarOrdenadoNumerico; }
            set { _colocarOrdenadoNumerico = value; }
        }

        /// <summary>
        /// Read only in the Loaded handler, so changing it after the dialog has loaded has no
        /// effect.
        /// </summary>
        private bool _mostrarFiltroDatos = true;

        public bool MostrarFiltroDatos
        {
            get { return _mostrarFiltroDatos; }
            set { _mostrarFiltroDatos = value; }
        }

        /// <summary>
        /// Prepended with a space before the "from" clause, letting the caller choose the selected
        /// columns.
        /// </summary>
        private string _select = string.Empty;

        [CategoryAttribute("Propiedades VELLELIO")]
        public string Select
        {
            get { return _select; }
            set { _select = value; }
        }

        /// <summary>
        /// Appended to the query exactly as given, with no space or keyword added, so it must carry
        /// its own leading space and grouping clause.
        /// </summary>
        private string _agruparPor = string.Empty;

        [CategoryAttribute("Propiedades VELLELIO")]
        public string AgruparPor
        {
            get { return _agruparPor; }
            set { _agruparPor = value; }
        }

        #endregion

        [CategoryAttribute("Propiedades VELLELIO")]
        public Type TipoEntidad
        {
            get
            {
                return _tipoEntidad;
            }
            set
            {
                // Reads Name at once, so assigning null throws here. For Disponible the key box is
                // hidden, and an empty key adds no condition.
                _tipoEntidad = value;

                //Ocultar control de capturar la clave
                if (_tipoEntidad.Name.Equals("Disponible"))
                {
                    txtClave.Visibility = Visibility.Collapsed;
                }
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string EtiquetaClave
        {
            get
            {
                return _etiquetaClave;
            }
            set
            {
                _etiquetaClave = value;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string EtiquetaTotales
        {
            get
            {
                return _etiquetaTotales;
            }
            set
            {
                _etiquetaTotales = value;
            }
        }

        /// <summary>
        /// Inserted after the other conditions as " and &lt;Filtro&gt; ", so it must be a valid
        /// condition that can use the alias ent.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public string Filtro
        {
            get
            {
                return _filtro;
            }
            set
            {
                _filtro = value;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool OrdenarPorClave
        {
            get
            {
                return ordenarPorClave;
            }
            set
            {
                ordenarPorClave = value;
            }
        }

        #region "Eventos"

        void ctrlImpresionCatalogoGenerico_Loaded(object sender, RoutedEventArgs e)
        {
            txtNombreReporte.Text = _tituloReporte;

            txtNombreReporte.Foco(1000);

            // The sort options must be loaded before printing, because Imprimir reads
            // cboOrdenado.SelectedId to pick the ordering.
            CargarOrdenado();

            //ocultarlos si es que así se le indica
            if (!MostrarFiltroDatos)
            {
                fsFiltroDatos.Visibility = Visibility.Collapsed;
                txtClave.Visibility = Visibility.Collapsed;
                txtNombre.Visibility =  Visibility.Collapsed ;
                // With the filter fields hidden, the sort combo is marked as the last control. The
                // dialog is shrunk to fixed smaller heights and relaid out.
                cboOrdenado.EsUltimoControl = true;
                LayoutRoot.Height = 89;
                busyIndicator.Height = 100;
                this.Height = 150;
               LayoutRoot.UpdateLayout();
                busyIndicator.UpdateLayout();
               this.UpdateLayout();

            }
        }

        /// <summary>
        /// Only the report title is stored for Loaded; the window title is applied at once. Print
        /// and exit handlers are attached here, and Print gets the initial button focus.
        /// </summary>
        public ctrlImpresionCatalogoGenerico(string tituloReporte, string tituloVentana, CajaTexto controlFoco=null)
        {
            InitializeComponent();

            Titulo = tituloVentana;
            
            _controlFoco = controlFoco;

            barra.MostrarBoton(enumTipoBoton.Ninguno, false);
            barra.MostrarBoton(enumTipoBoton.Imprimir, true);
            barra.MostrarBoton(enumTipoBoton.Ayuda, true);
            barra.MostrarBoton(enumTipoBoton.Salir, true);

            barra.FocoBoton = enumTipoBoton.Imprimir;


            barra.btnSalir_onClick += new EventHandler(barra_btnSalir_onClick);
            barra.btnImprimir_onClick += new EventHandler(barra_btnImprimir_onClick);

            _tituloReporte = tituloReporte;

            Loaded += new RoutedEventHandler(ctrlImpresionCatalogoGenerico_Loaded);

            this.Closed += new EventHandler(ctrlImpresionCatalogoGenerico_Closed);
        }

        void ctrlImpresionCatalogoGenerico_Closed(object sender, EventArgs e)
        {
            if (_controlFoco != null)
            {
                // Sends focus back to the control that opened the dialog.
                _controlFoco.Foco(500);
            }
        }

        void barra_btnImprimir_onClick(object sender, EventArgs e)
        {
            Imprimir();
        }

        void barra_btnSalir_onClick(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region "Procedimientos y funciones"

        /// <summary>
        /// Turns one key value into a query literal. Text that parses as a long is trimmed and left
        /// unquoted (" 12 " becomes 12, since long.TryParse accepts surrounding spaces). Anything
        /// else is wrapped in single quotes with inner quotes doubled (A'B becomes 'A''B').
        /// </summary>
        private static string ValorLiteral(string valor)
        {
            long numero;
            if (long.TryParse(valor, out numero))
            {
                return valor.Trim();
            }
            return "'" + valor.Replace("'", "''") + "'";
        }

        /// <summary>
        /// With numeric sorting allowed it offers Numérico (Id 1) and Alfabético (Id 2) and selects
        /// 1; otherwise it offers only Alfabético and selects 2. Imprimir maps Id 1 to key order.
        /// The optional callback runs after the selection is set.
        /// </summary>
        private void CargarOrdenado(EventHandler callback = null)
        {
            if (!ColocarOrdenadoNumerico)
            {
                cboOrdenado.ItemsSource = new ListaConsultaGenerica()
                {
                    new ConsultaGenerica{Id=2,Nombre="Alfabético",ClaveNombre="Alfabético"},
                };

                cboOrdenado.SelectedId = 2;
            }
            else
            {
                cboOrdenado.ItemsSource = new ListaConsultaGenerica()
                        {
                            new ConsultaGenerica{Id=1,Nombre="Numérico",ClaveNombre="Numérico"},
                            new ConsultaGenerica{Id=2,Nombre="Alfabético",ClaveNombre="Alfabético"},
                        };

                cboOrdenado.SelectedId = 1;
            }

            if (callback != null)
            {
                callback(this, new EventArgs());
            }
        }

        private void Imprimir()
        {

            // The text boxes are read once at the start; the whole query is then built as one
            // string, starting from "from <entity> ent where 1=1" so that every later condition
            // can begin with "and".
            string _clave = txtClave.Text;
            string _nombre = txtNombre.Text;

            //Armar where principal

            string _whereBase = string.Format("from {0} ent where 1=1 ", TipoEntidad.Name);
            string whereAuxiliar = string.Empty;

            if (!string.IsNullOrEmpty(Select))
            {
                _whereBase = Select + " " + _whereBase;
            }

            //Verificar si se ha capturado la clave ó nombre del usuario

            if (_clave != "")
            {
                // The key box takes comma-separated items, each a single key or a low-high range.
                // Example: "1,3-5,8" adds "and ( ent.Clave = 1 or  ent.Clave between 3 and 5 or
                // ent.Clave = 8)".
                _whereBase += " and (";

                string[] valoresBuscar = _clave.Split(',');

                for (int indice = 0; indice < valoresBuscar.Length; indice++)
                {
                    string valorBuscar = valoresBuscar[indice];

                    //Buscar rangos

                    string[] arrClaveRango;

                    // Every '-' splits, and only the first two parts are used, so "5-10-20"
                    // becomes between 5 and 10.
                    arrClaveRango = valorBuscar.Split('-');

                    if (arrClaveRango.Length > 1)
                    {
                        whereAuxiliar += " ent." + "Clave" + " " + "between" + " " + ValorLiteral(arrClaveRango[0]) + " and " + ValorLiteral(arrClaveRango[1]);
                    }
                    else
                    {
                        whereAuxiliar += " ent." + "Clave" + " = " + ValorLiteral(arrClaveRango[0]);
                    }

                    // An "or" goes between items but not after the last one; with a single item
                    // the loop adds no "or".
                    if (valoresBuscar.Length > 1 && indice < valoresBuscar.Length - 1)
                    {
                        whereAuxiliar += " or ";
                    }
                }

                _whereBase += whereAuxiliar + ")";
            }

            if (!string.IsNullOrEmpty(_nombre))
            {
                // The name is matched anywhere in Nombre with like '%…%', with single quotes
                // doubled.
                _whereBase += " and " + "ent." + "Nombre" + " " + "like" + " " + "'%" + _nombre.Replace("'", "''") + "%'";
            }

            if (!string.IsNullOrEmpty(Filtro))
            {
                _whereBase += string.Format(" and {0} ", Filtro);
            }

            if (!string.IsNullOrEmpty(AgruparPor))
            {
                _whereBase += AgruparPor;
            }

            // With no sort text, order by key only if OrdenarPorClave. Otherwise TipoCambio is
            // ordered by currency key then date, and other entities get no order-by.
            if (string.IsNullOrEmpty(cboOrdenado.Text))
            {
                if (OrdenarPorClave)
                {
                    _whereBase += (" " + "order by" + " " + "ent" + ".Clave" + " " + "asc");
                }
                else if (TipoEntidad.Name.Equals("TipoCambio"))
                {
                    _whereBase += (" " + "order by" + " " + "ent.Moneda.Clave, ent.Fecha" + " " + "asc");
                }
            }
            else
            {
                
                // TipoCambio sorts by currency key or currency name and then date.
                // CorreccionPoliza always sorts by CodigoContableEntrada. Other entities use Clave
                // for Id 1 and Nombre for any other selection.
                if (TipoEntidad.Name.Equals("TipoCambio"))
                {
                    if (cboOrdenado.SelectedId == 1)
                    {
                        _whereBase += (" " + "order by" + " " + "ent.Moneda.Clave, ent.Fecha" + " " + "asc");
                    }
                    else
                    {
                        _whereBase += (" " + "order by" + " " + "ent.Moneda.Nombre, ent.Fecha" + " " + "asc");
                    }
                }
                else if (TipoEntidad.Name.Equals("CorreccionPoliza"))
                {
                    _whereBase += (" " + "order by" + " " + "ent.CodigoContableEntrada" + " " + "asc");
                }
                else
                {
                    if (cboOrdenado.SelectedId == 1)
                    {
                        _whereBase += (" " + "order by" + " " + "ent.Clave" + " " + "asc");
                    }
                    else
                    {
                        _whereBase += (" " + "order by" + " " + "ent.Nombre" + " " + "asc");
                    }
                }
            }

            // The title is sent in upper case. The entity name, query, title, labels and other
            // text fields go through EncryptionHelper.Base64Encode before being posted to
            // GrabarParametrosReporte.
            string titulo = txtNombreReporte.Text.ToUpper();

            //Pedir que mande llamar la función que manda a imprimir

            AjaxRequest solicitud = new AjaxRequest
            {
                Uri = "Reportes/GrabarParametrosReporte",
                Params = new Dictionary<string, object>
                    {
                        {"tipoContenido",1}//ImpreseoraMatricial
                        ,{"entidad",VelleLio.Base.Security.EncryptionHelper.Base64Encode(TipoEntidad.Name)}
                        ,{"hql",VelleLio.Base.Security.EncryptionHelper.Base64Encode(_whereBase)}
                        ,{"titulo",VelleLio.Base.Security.EncryptionHelper.Base64Encode(titulo)}
                        ,{"tipoReporte",false}//No es impreso en excel
                        ,{"nombrePantalla",VelleLio.Base.Security.EncryptionHelper.Base64Encode("nombre de la pantalla")}
                        ,{"numeroCeros",3}
                        ,{"isTotalesDetalles",VelleLio.Base.Security.EncryptionHelper.Base64Encode("total")}
                        ,{"reporte",""}//Filtrar por nombre de la pantalla
                        ,{"seleccion",""}//mandar seleccion vacio
                        ,{"rango",""}//Mandar rango vacio
                        ,{"extraParams",""}//Parámetros extra
                        ,{"etiquetaClave",VelleLio.Base.Security.EncryptionHelper.Base64Encode(EtiquetaClave)}
                        ,{"etiquetaTotales",VelleLio.Base.Security.EncryptionHelper.Base64Encode(EtiquetaTotales)}
                        ,{"whereRPX",""}
                        ,{"ocultarEncabezado",false}
                    }
            };

            // The viewer is opened only after the parameters request replies, so it can find the
            // saved report settings.
            solicitud.AjaxResponse += (s, a) =>
            {
                HtmlPage.Window.Navigate(new Uri(Tools.ServerUri() + "Reportes/VisualizadorSL"), "_blank","toolbar=no,location=no,status=no,menubar=no,resizable=yes");
            };

            solicitud.Request();
        }

        #endregion
    }
}
