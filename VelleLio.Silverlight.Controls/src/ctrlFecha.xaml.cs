/*
 * A Silverlight date field that keeps a nullable date in the bindable Fecha property, entered
 * either through a masked dd/mm/yyyy text box or through a popup calendar. GotFocus saves the text
 * as ValorAnterior and shows the mask. TextChanged checks each edit by caret position and inserts
 * the slashes, while KeyDown keeps the mask intact on Back and Delete, handles F9 and, on the
 * forward navigation key, completes partial entries from today before storing Fecha. LostFocus
 * rolls malformed or out-of-range text back to ValorAnterior. Code that rewrites the box clears
 * _textChanged so TextChanged skips validating that write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Text.RegularExpressions;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Servicios;
using System.ComponentModel;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlFecha : ControlBase
    {
        #region DECLARACIONES VARIABLES
        bool _esRojo = false;
        bool _cargado = false;
        /// <summary>
        /// Gate for txtValor_TextChanged. A pass that starts with it false skips all checks and
        /// ends by setting it back to true, and a pass whose checks reject the edit ends with it
        /// false. Code that rewrites the box itself (mask, rollback, normalised date) sets it false
        /// first so the rewrite is not validated as if it were typing.
        /// </summary>
        bool _textChanged = true;
        /// <summary>
        /// Set while the calendar holds focus, and cleared when the calendar loses focus or a date
        /// is picked from it.
        /// </summary>
        private bool _mouseClickCalendar = false;
        /// <summary>
        /// Placeholder for an empty field. Its ten characters match the default _longitud, and the
        /// Back, Delete and slash logic in KeyDown and TextChanged assumes this exact layout, with
        /// slashes at indexes 2 and 5.
        /// </summary>
        private string _mask;
        /// <summary>
        /// Raised by AplicarSeleccion after each selection made with the calendar, F9 or the
        /// forward navigation key, including clearing the date, before focus moves to the next
        /// control.
        /// </summary>
        public event EventHandler FechaSeleccionada;
        /// <summary>
        /// Receives each key that reaches txtValor_KeyDown after all internal handling, so
        /// subscribers see e.Handled already set when the control rejected the key.
        /// </summary>
        public event EventHandler<KeyEventArgs> ctrlFecha_KeyDown;
        
        /// <summary>
        /// Evento que se dispara al cambiar la fecha
        /// </summary>
        public event EventHandler CambioSeleccion;

        #endregion

        /// <summary>
        /// Wraps txtValor and tracks insert mode. TeclaInsert is switched on at every focus and
        /// lets the length checks accept one extra character while the caret is inside the text.
        /// AplicaInsert is switched off when TextChanged rejects an edit.
        /// </summary>
        private Textbox_Insert _servicioInsert; 


        /// <summary>
        /// Sets the defaults and wires the handlers. The date limits are computed once, from the
        /// clock at construction. With a current year Y, FechaMinima is that moment minus 100 years
        /// and FechaMaxima is a fixed constant. The plain warning range runs from 1 January of Y-1
        /// to 31 December of Y+1, and the red warning range from 1 January of Y-9 to 31 December of
        /// Y+9.
        /// </summary>
        public ctrlFecha()
        {
            InitializeComponent();
            // Ten characters fit dd/mm/yyyy. The Etiqueta setter appends the separator to the
            // caption, but assigning the field directly here does not touch the current caption.
            _longitud = 10; _separador = ":";
            _habilitarCaptura = false;
            _esHipervinculo = false;
            _textoAyudaHypervinculo = "Ayuda.";
            _elementName = "LayoutRoot_Fuente";
            _rutaMapeo = "DataContext";
            _textChanged = true;
            _mouseClickCalendar = false;
            _fechaMinima = System.DateTime.Now.AddYears(-100);
            _fechaMaxima = new DateTime(2079, 06, 06);
            _fechaMinimaMensaje = new DateTime(System.DateTime.Now.AddYears(-1).Year, 01, 01);
            _fechaMaximaMensaje = new DateTime(System.DateTime.Now.AddYears(1).Year, 12, 31);
            _fechaMinimaMensajeRojo = new DateTime(System.DateTime.Now.AddYears(-9).Year, 01, 01);
            _fechaMaximaMensajeRojo = new DateTime(System.DateTime.Now.AddYears(9).Year, 12, 31);
            _mensajeFoco = "";
            _mask = "__/__/____";

            // The focus handlers frame each edit: GotFocus saves ValorAnterior and shows the mask,
            // and LostFocus validates the text and may roll it back.
            GotFocus += new RoutedEventHandler(ctrlFecha_GotFocus);
            LostFocus += new RoutedEventHandler(ctrlFecha_LostFocus);

            //PERMITIR HACER SELECCION DEL CONTROLS NO EL TEXTO QUE CONTIENE
            Loaded += new RoutedEventHandler(ctrlFecha_Loaded);
            // Right-button presses are marked handled here, so they stop bubbling past this
            // control.
            MouseRightButtonDown += (s, a) => { a.Handled = true; };
            MouseRightButtonUp += (s, a) => { a.Handled = true; };

            // Only the button-up handler does anything; the button-down handler is empty.
            imgTrigger.MouseLeftButtonUp += new MouseButtonEventHandler(imgTrigger_MouseLeftButtonUp);
            imgTrigger.MouseLeftButtonDown += new MouseButtonEventHandler(imgTrigger_MouseLeftButtonDown);

            //DETECTAR CUANDO EL CAMPO TEXTO HA SIDO MODIFICADO
            txtValor.TextChanged += new TextChangedEventHandler(txtValor_TextChanged);

            //DETECTA SI SE HA PULSADO ALGUNA TECLA
            txtValor.ctrlTexto_OnKeydown += new KeyEventHandler(txtValor_KeyDown);

            //DETECTAR CUANDO SE SELECCIONA O NO UNA FECHA DEL CALENDARIO
            Calendario.SelectedDatesChanged += new EventHandler<SelectionChangedEventArgs>(Calendario_SelectedDatesChanged);
            // Leaving the calendar closes its popup. Moving focus back to the text box, as
            // Calendario_KeyDown and an out-of-range pick do, therefore also dismisses it.
            Calendario.GotFocus += (s, a) => 
            {
                _mouseClickCalendar = true;
            };
            Calendario.LostFocus += (s, a) => 
            {
                PopupCalendario.IsOpen = false;
                _mouseClickCalendar = false; 
            };

            //DETECTAR CUANDO SE UTILIZA EL BOTON ESCAPE
            Calendario.KeyDown += new KeyEventHandler(Calendario_KeyDown);

            // Created after InitializeComponent because it needs the txtValor instance built from
            // the XAML.
            _servicioInsert = new Textbox_Insert(txtValor); 
        }

        /// <summary>
// si el estado de carga del control es falso
// si no es del tipo EditDesigner, en cuyo caso esta abierto en el designer y no debería asociar el dataContext
// si la propiedad mapeo tiene valor
// si el tipo del padre del control es DataGridCell o si el nombre del elemento fuente es blanco
// quiere decir que estoy dentro de un datagrid, por lo tanto debo mapear respecto del datacontext del padre (nivel -1)
// escondo el label(etiqueta), la caja de fecha y el ícono
// si no estoy dentro de un datagrid, mapeo el datacontext normal
// marco el estado de cargado como verdadero
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ctrlFecha_Loaded(object sender, RoutedEventArgs e)
        {
            // Delegates to the public Funcion_Loaded, which can also be called directly; the
            // _cargado flag turns any second call into a no-op.
            Funcion_Loaded();
        }

        /// <summary>
        /// Binds Fecha two-way once. Example: with PropiedadMapeo 'Alta' and the defaults, outside
        /// a grid the path is 'DataContext.Alta' on the element named 'LayoutRoot_Fuente'. Inside a
        /// DataGridCell the path is 'Parent.DataContext.Alta' with no ElementName, so it resolves
        /// against the control's own data context.
        /// </summary>
        public void Funcion_Loaded()
        {
            if (!_cargado)
            {
                if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
                {
                    // An empty PropiedadMapeo leaves Fecha unbound, and it also makes
                    // Fecha_PropertyChangedCallback skip its work.
                    if (this.PropiedadMapeo != "")
                    {
                        if (this.Parent.GetType() == typeof(DataGridCell))
                        {
                            this.SetBinding(ctrlFecha._fecha, new Binding("Parent.DataContext." + this.PropiedadMapeo) { Mode = BindingMode.TwoWay });

                            // Column 1 is the label width that WidthEtiqueta sets and column 0 is
                            // the gap before it. Inside a grid cell both collapse to zero width,
                            // together with columns 2 and 5.
                            LayoutRoot.ColumnDefinitions[0].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[2].Width = new GridLength(0);
                            LayoutRoot.ColumnDefinitions[5].Width = new GridLength(0);
                        }
                        else
                        {
                            this.SetBinding(ctrlFecha._fecha, new Binding(this._rutaMapeo + "." + this.PropiedadMapeo) { ElementName = this._elementName, Mode = BindingMode.TwoWay });
                        }
                    }
                }
            }
            // Set outside the checks, so design mode, a missing mapping or an earlier call all end
            // further binding attempts. Changing PropiedadMapeo, ElementName or RutaMapeo after
            // this point has no effect.
            _cargado = true;
        }

        /// <summary>
        /// Commits typed text. The box is first trimmed to the allowed length, then its shape and
        /// value are checked. A malformed or impossible date, or one outside
        /// FechaMinima–FechaMaxima, restores ValorAnterior. A valid changed date is stored in Fecha
        /// and the save bar is flagged. Unchanged text only repeats the range warnings. Afterwards
        /// the focus message is cleared and any leftover mask is emptied.
        /// </summary>
        private void ctrlFecha_LostFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(false);
                    
            //SI LA CANTIDAD DE CARACTERES ES AMAYOR QUE LO PERMITIDO, OBTENGO LOS PERMITIDOS
            LongitudPermitida();

            if (txtValor.Text.Length > 0)
            {
                // The pattern is anchored only at the start, so it tests the layout of the first
                // ten characters. Any underscore left over from the mask, as in '12/__/____',
                // makes it fail.
                string Expresion = @"^[0-9]{2}/[0-9]{2}/[0-9]{4}";
                Match StringMatch = Regex.Match(txtValor.Text, Expresion);

                // A failed shape check discards the edit. When ValorAnterior was empty the mask is
                // written instead, and the last step of this handler turns that mask back into an
                // empty field.
                if (!StringMatch.Success)
                {
                    //25/10/2013 SE DEJA EL VALOR ANTERIOR DEJANDO SIN ACTUALIZAR EL VALOR ANTERIOR
                    txtValor.Text = ValorAnterior.ToString(); if (txtValor.Text == "") { txtValor.Text = _mask; }
                }
                else
                {
                    //SI EL MOVIMIENTO DEL CONTROL NO PROVOCO UN BORRADO O ADICIÓN DE CARACTERES
                    if (txtValor.Text != ValorAnterior.ToString())
                    {
                        // Splitting 'dd/mm/yyyy' yields day, month and year in that order. The
                        // DateTime constructor throws for impossible combinations such as day 31
                        // in a 30-day month, and the catch then restores the previous text.
                        try
                        {
                            //SI EL VALOR SE SELECCIONO DEL CALENDARIO
                            string[] sFecha = txtValor.Text.Split('/');
                            DateTime dttFecha = new DateTime(Convert.ToInt32(sFecha[2]), Convert.ToInt32(sFecha[1]), Convert.ToInt32(sFecha[0]));
                            if (!ValidaRangoFecha(dttFecha))
                            {
                                // ValidaRangoFecha has already turned the box red and queued a
                                // return to the focus colour after 100 ms. This 150 ms timer runs
                                // after that one and leaves the box white, because focus has gone.
                                int milisegundos = 150;
                                Tools.TimerUnaSolaVez(milisegundos, new EventHandler((s, a) =>
                                {
                                    AplicarColorFondo(false);
                                }));
                                txtValor.Text = ValorAnterior.ToString(); //25/10/2013 SE DEJA EL VALOR ANTERIOR - SIEMPRE QUE TOMABA DEL CALENDARIO NO DEJABA SER VALIDA LA FECHA
                            }
                            else
                            {
                                //25/10/2013 SE ASIGNA EL VALOR CON EL CALENDARIO SOLO NECESITA ASIGNARSE EN ESTE PUNTO
                                Fecha = dttFecha;
                                //MODIFICO BARRA DE BOTONES
                                if (this.PaginaBase != null && this.ModificaRegistro == true)
                                    this.PaginaBase.barraBotones1.ModificarBarra(true);
                                else if(PopupBase !=null)
                                {
                                    // Reached when there is no page or ModificaRegistro is off.
                                    // The popup's bar is flagged here without testing
                                    // ModificaRegistro.
                                    if (PopupBase.ObtenerBarraBotones() != null)
                                        PopupBase.ObtenerBarraBotones().ModificarBarra(true);
                                }
                            }
                        }
                        catch
                        {
                            //SE DEJA EL VALOR ANTERIOR
                            txtValor.Text = ValorAnterior.ToString(); if (txtValor.Text == "") { txtValor.Text = _mask; }
                        }
                    }
                    else //validar que la fecha que se selecciono del calendario esta en el rango de la fecha mínima y máxima del campo.
                    {
                        // Text equal to ValorAnterior needs no store. The range check runs only
                        // for its side effects, the red flash and the years-of-difference message,
                        // and its result is ignored.
                        string[] sFecha = txtValor.Text.Split('/');
                        DateTime dttFecha = new DateTime(Convert.ToInt32(sFecha[2]), Convert.ToInt32(sFecha[1]), Convert.ToInt32(sFecha[0]));
                        ValidaRangoFecha(dttFecha);
                    }
                }
            }
            //SI EXISTE ALGUN VALOR EN LOS PARENT, SE MODIFICAN ELLOS Y DEMAS DEL MISMO TIPO
            if (ValorAnterior.ToString() != this.Text && ModificaRegistro == true)
            {
                // Compares the focus-time text with the Text property, which the Fecha setter
                // fills, rather than with the box. ModificaBarraBotones then flags whichever save
                // bar it finds.
                ModificaBarraBotones();
            }


            // Messages belong to the focused edit, so leaving the control clears both the message
            // text and the displayed message.
            MensajeFoco = "";
            OcultarMensajeFoco();
            // An untouched mask is not a value. Removing it keeps unfocused empty fields blank,
            // and GotFocus writes the mask back when Fecha is empty.
            if (txtValor.Text == _mask)
                txtValor.Text = "";
        }

        /// <summary>
        /// Prepares an edit. It highlights the box, saves the text for rollback, shows help in the
        /// page's or popup's help block and selects all text. It then shows any pending message
        /// again, writes the mask when Fecha is empty and switches insert mode on.
        /// </summary>
        private void ctrlFecha_GotFocus(object sender, RoutedEventArgs e)
        {
            AplicarColorFondo(true);
            // Saved before the mask is written, so an empty field rolls back to empty rather than
            // to the mask.
            ValorAnterior = txtValor.Text;

            int DiaActual = System.DateTime.Now.Day;
            int MesActual = System.DateTime.Now.Month;
            int AñoActual = System.DateTime.Now.Year;

            // Help suffix built from today. {0} is the two-digit day, {1} the two-digit month, {2}
            // the four-digit year and {3} the year's last two digits, so the examples show today
            // in each accepted typing form.
            string sHoy = string.Format(@" Formato: dd, ddmm, ddmmaa, ddmmaaaa, Tecla F9=hoy, o ícono Calendario. Ejemplos: {0}, {0}{1}, {0}{1}{3}, {0}{1}{2}.", DiaActual.ToString("0#"), MesActual.ToString("0#"), AñoActual, AñoActual.ToString().Substring(2, 2));
                
            //MOSTRAR AYUDA EN SUPER ADMINISTRADOR O EN POPUP
            if (Principal != null)
            {
                ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = TextoAyuda + sHoy;
            }
            else
            {
                // Without a main page, help goes to the 'txtAyudaPopup' block of a DockPanel
                // ancestor named 'dpPopup', found by AdministradorPersistencia.ObtenerPadre. A
                // missing panel or block is skipped without error.
                DockPanel LayoutRootPopup = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                if (LayoutRootPopup != null)
                {
                    if (LayoutRootPopup.FindName("txtAyudaPopup") != null)
                    {
                        ((ctrlBloqueTexto)LayoutRootPopup.FindName("txtAyudaPopup")).Text = TextoAyuda + sHoy;
                    }
                }
            }

            //SE SELECCIONA EL TEXTO EN EL CAMPO TEXTO
            txtValor.SelectionStart = 0;
            // When the field holds a full date, this whole-text selection is what KeyDown
            // recognises as SelectionLength 10. The first digit typed then restarts the mask, and
            // Back or Delete resets it.
            txtValor.SelectionLength = txtValor.Text.Length;

            // A message left from an earlier edit is shown again, in the colour of the last
            // message control, or Amarillo when none exists yet.
            if (MensajeFoco != "")
            {
                MostrarMensajeFoco(ControlMensajeFoco != null ? ControlMensajeFoco.ColorFondo : enumColorMensajeFoco.Amarillo); ;
            }

            // With no stored date the field starts as the mask, with the caret at 0. TextChanged
            // ignores the mask text itself, and _textChanged is also cleared here.
            if (!Fecha.HasValue)
            {
                txtValor.Text = _mask;
                txtValor.SelectionStart = 0;
                _textChanged = false;
            }
                
            // Insert mode is switched back on at each focus, whatever its state was when focus
            // left.
            _servicioInsert.TeclaInsert = true;
        }

        #region propiedades

        /// <summary>
        /// Exposes the inner box, so callers can reach txtValor directly, outside the checks in
        /// this class.
        /// </summary>
        public ctrlTexto TxtValor { get { return txtValor; } }

        bool _esSubClave = false, _esHipervinculo = false;

        /// <summary>
        /// Setting this to true also switches ModificaRegistro off, so LostFocus skips its page-bar
        /// and ModificaBarraBotones calls, which test that flag. Setting it to false leaves
        /// ModificaRegistro as it was.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsSubClave
        {
            get { return _esSubClave; }
            set
            {
                _esSubClave = value;
                if (_esSubClave == true)
                {
                    ModificaRegistro = false;
                }
            }
        }

        bool _mostrarMensajeDiferencia = true;
        /// <summary>
        /// Gates only the years-of-difference message in ValidaRangoFecha. Dates outside the hard
        /// range are still rejected and flashed red.
        /// </summary>
        public bool MostrarMensajeDiferencia
        {
            get { return _mostrarMensajeDiferencia; }
            set { _mostrarMensajeDiferencia = value; }
        }

        bool _esSoloLectura = false;
        /// <summary>
        /// Read-only blocks typing through txtValor.IsReadOnly and also makes the calendar icon
        /// ignore clicks.
        /// </summary>
        public bool EsSoloLectura
        {
            set 
            { 
                _esSoloLectura = value;
                txtValor.IsReadOnly = value;
            }
            get
            {
                return _esSoloLectura;
            }
        }

        //Propiedades del control Hypervínculo
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsHipervinculo
        {
            // Delegates to the label. txtEtiqueta_Hipervinculo_onClick checks this value before
            // raising Hipervinculo_onClick.
            get { return txtEtiqueta.EsHipervinculo; }
            set { txtEtiqueta.EsHipervinculo = value; }
        }

        /// <summary>
        /// Help text that replaces TextoAyuda once the label's hyperlink has been clicked.
        /// </summary>
        string _textoAyudaHypervinculo;
        [CategoryAttribute("Propiedades VELLELIO")]
        public string TextoAyudaHypervinculo
        {
            get { return _textoAyudaHypervinculo; }
            set { _textoAyudaHypervinculo = value; }
        }

        /// <summary>
        /// Runs only when Hipervinculo_onClick has a subscriber and EsHipervinculo is on. After the
        /// subscriber returns, the hyperlink help goes to the same help targets that GotFocus uses.
        /// </summary>
        private void txtEtiqueta_Hipervinculo_onClick(object sender, EventArgs e)
        {
            if (Hipervinculo_onClick != null && EsHipervinculo == true)
            {
                Hipervinculo_onClick(sender, e);

                //SE MUESTRA LA AYUDA DEL HIPERVINCULO
                if (Principal != null)
                {
                    ((ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR")).Text = TextoAyudaHypervinculo;
                }
                else
                {
                    DockPanel LayoutRootPopup = (DockPanel)AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");
                    if (LayoutRootPopup != null)
                    {
                        if (LayoutRootPopup.FindName("txtAyudaPopup") != null)
                        {
                            ((ctrlBloqueTexto)LayoutRootPopup.FindName("txtAyudaPopup")).Text = TextoAyudaHypervinculo;
                        }
                    }
                }
            }
        }

        public event EventHandler Hipervinculo_onClick;

        /// <summary>
        /// Maximum text length. Text truncates values to it, and LongitudPermitida trims the box to
        /// it, with one character of slack in insert mode.
        /// </summary>
        int _longitud;
        /// <summary>
        /// cantidad de caracteres permitodos
        /// </summary>
        
       [CategoryAttribute("Propiedades VELLELIO")]
       public int Longitud
        {
            get { return _longitud; }

          set { _longitud = value; }
        }

        /// <summary>
        /// Valor del objeto
        /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public new string Text
        {
            // A null stored value reads as an empty string, so callers can compare Text without
            // null checks.
            get
            {
                string sTexto = string.Empty;
                sTexto = (string)GetValue(_texto);
                if (sTexto == null)
                    return "";
                else
                    return sTexto;
            }
            // Values longer than Longitud are cut. For example, with Longitud 10, 'abcdefghijkl'
            // is stored as 'abcdefghij'.
            set
            {
                string sTexto = value;
                if (sTexto.Length > this.Longitud)
                {
                    sTexto = sTexto.Substring(0, this.Longitud);
                }
                SetValue(_texto, sTexto);
            }
        }

       private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
       {

       }
       /// <summary>
       /// Backing property registered as 'Text' with default ''. Its change callback does nothing,
       /// so setting Text never touches Fecha.
       /// </summary>
       public static readonly DependencyProperty _texto =
        DependencyProperty.Register("Text", typeof(string),
          typeof(ctrlFecha), new PropertyMetadata("", Texto_PropertyChangedCallback));

       /// <summary>
       /// Valor para el datetime.now
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public DateTime? Fecha
       {
           get
           {
               return (DateTime?)GetValue(_fecha);
           }
           // Writes the dependency property first, which runs Fecha_PropertyChangedCallback, and
           // that callback may call this setter again with the same value. Text is then formatted
           // with the day and month padded to two digits and the year unpadded.
           set
           {
               DateTime? dttFecha = value;
               SetValue(_fecha, dttFecha);

               // Clearing the date empties Text and hides any message that is showing.
               if (dttFecha == null)
               {
                   Text = "";
                   OcultarMensajeFoco();
               }
               else
                   Text = string.Format("{0}/{1}/{2}", 
                        dttFecha.Value.Day.ToString("0#"), dttFecha.Value.Month.ToString("0#"), dttFecha.Value.Year);
               
           }
       }

       /// <summary>
       /// Runs on every change of the property, including binding updates and the setter's own
       /// SetValue. When a mapping exists it pushes the new value through the setter so Text
       /// follows the bound value, then raises CambioSeleccion with a null sender. With an empty
       /// PropiedadMapeo nothing happens here.
       /// </summary>
       private static void Fecha_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
       {
           //SE EJECUTA PRIMERO LA ACTUALIZACIÓN DE LA VARIABLE
           ctrlFecha miControl = (ctrlFecha)d;
           if (e.NewValue != e.OldValue && miControl.PropiedadMapeo != "")
           {   
               //SE ACTUALIZA LA PROPIEDAD TEXT
               miControl.Fecha = (DateTime?)e.NewValue;

               //DESDE LOS REPEATER NO SE DISPARA EL EVENTO CAMBIO SELECCION, DE MANERA
               //DIFERENTE A LOS DATAGRID
               if (miControl.CambioSeleccion != null)
               {
                  miControl.CambioSeleccion(null, new EventArgs());
               }
           }
       }

       /// <summary>
       /// Registered as 'Fecha' with default null, so an unbound control starts with no date.
       /// </summary>
       public static readonly DependencyProperty _fecha =
        DependencyProperty.Register("Fecha", typeof(DateTime?),
          typeof(ctrlFecha), new PropertyMetadata(null, Fecha_PropertyChangedCallback));

        bool _habilitarCaptura;
       [CategoryAttribute("Propiedades VELLELIO")]
       public bool HabilitarCaptura
       {
           get { return _habilitarCaptura; }
           set { _habilitarCaptura = value; }
       }

       /// <summary>
       /// The caption stores the separator at its end, and the getter removes every occurrence of
       /// it, so a separator that also appears inside the caption disappears from the result as
       /// well. For example, with ':' as separator, setting 'Alta' shows 'Alta:' and reads back as
       /// 'Alta'.
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public string Etiqueta
        {
            get
            {
                string texto = txtEtiqueta.Text;
                if (_separador != "")
                {
                    texto = texto.Replace(_separador, "");
                }
                return texto;
            }
            set
            {
                txtEtiqueta.Text = value + _separador;
            }
        }
       /// <summary>
       /// Column 1 holds the label and column 0 the gap before it. A non-zero width gives a 5-pixel
       /// gap, and zero collapses both columns. The getter maps NaN to 0.
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public double WidthEtiqueta
       {
           get
           {
               double dAncho = LayoutRoot.ColumnDefinitions[1].Width.Value;
               if (double.IsNaN(dAncho))
               {
                   dAncho = 0;
               }
               return dAncho;
           }
           set
           {
               LayoutRoot.ColumnDefinitions[1].Width = new GridLength(value);
               if (value == 0)
               {
                   LayoutRoot.ColumnDefinitions[0].Width = new GridLength(value);
               }
               else
               {
                   LayoutRoot.ColumnDefinitions[0].Width = new GridLength(5);
               }
           }
       }
       /// <summary>
       /// An unset height (NaN) reads as 0.
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public double HeightEtiqueta
        {
            get
            {
                double dAlto = txtEtiqueta.Height;
                if (Double.IsNaN(dAlto))
                {
                    dAlto = 0;
                }
                return dAlto;
            }
            set
            {
                txtEtiqueta.Height = value;
            }
        }

       string _separador;
       [CategoryAttribute("Propiedades VELLELIO")]
       public string Separador
        {
            get
            {
                return _separador;
            }
            // Strips the old separator from the caption before storing the new one, then reassigns
            // the caption through Etiqueta, which appends the new separator. For example, 'Alta:'
            // with a new separator ' -' becomes 'Alta -'.
            set
            {
                string texto = txtEtiqueta.Text;
                if (_separador != "")
                {
                    texto = texto.Replace(_separador, "");
                }
                _separador = value;
                this.Etiqueta = texto;
            }
        }

       /// <summary>
       /// Unlike IsEnabled, this only enables the inner box and sets its background: white, or a
       /// colour parsed by Tools.ObtenerColorPorHexa when disabled. The control itself, including
       /// the calendar icon, stays enabled.
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public bool Habilitar
       {
           get { return txtValor.IsEnabled; }
           set
           {
               txtValor.IsEnabled = value;
               if (txtValor.IsEnabled == true)
               {
                   txtValor.Background = new SolidColorBrush(Colors.White);
               }
               else
               {
                   Color color = Tools.ObtenerColorPorHexa("#D4CFCF");
                   txtValor.Background = new SolidColorBrush(color);
               }

           }

       }

       /// <summary>
       /// Hides the base property. It disables the whole control and the inner box, with the same
       /// backgrounds as Habilitar. Setting IsEnabled through a base-class reference bypasses this
       /// code.
       /// </summary>
       [CategoryAttribute("Propiedades VELLELIO")]
       public new bool IsEnabled
       {
           get { return base.IsEnabled; }
           set { 

               base.IsEnabled = value; 
               txtValor.IsEnabled = value;
               if (value == true)
               {
                   txtValor.Background = new SolidColorBrush(Colors.White);
               }
               else
               {
                   Color color = Tools.ObtenerColorPorHexa("#D4CFCF");
                   txtValor.Background = new SolidColorBrush(color);
               }
           }
       }

       /// <summary>
       /// Read only by Funcion_Loaded, so it must be set before the first load, together with
       /// RutaMapeo.
       /// </summary>
       string _elementName;
       [CategoryAttribute("Propiedades VELLELIO")]
       public string ElementName
       {
           get { return _elementName; }
           set { _elementName = value; }
       }

       string _rutaMapeo;
       [CategoryAttribute("Propiedades VELLELIO")]
       public string RutaMapeo
       {
           get { return _rutaMapeo; }
           set { _rutaMapeo = value; }
       }

       /// <summary>
       /// Hard lower limit: ValidaRangoFecha rejects any date before it.
       /// </summary>
       private DateTime _fechaMinima;
       public DateTime FechaMinima 
        { 
            get { return _fechaMinima; }
            set { _fechaMinima = value; }
        }
       /// <summary>
       /// Hard upper limit: ValidaRangoFecha rejects any date after it.
       /// </summary>
       private DateTime _fechaMaxima;
       public DateTime FechaMaxima
       {
           get { return _fechaMaxima; }
           set { _fechaMaxima = value; }
       }
       
       /// <summary>
       /// Inside the hard range, dates before FechaMinimaMensaje or after FechaMaximaMensaje only
       /// produce the years-of-difference message.
       /// </summary>
       private DateTime _fechaMinimaMensaje;
       public DateTime FechaMinimaMensaje
       {
           get { return _fechaMinimaMensaje; }
           set { _fechaMinimaMensaje = value; }
       }
       private DateTime _fechaMaximaMensaje;
       public DateTime FechaMaximaMensaje
       {
           get { return _fechaMaximaMensaje; }
           set { _fechaMaximaMensaje = value; }
       }

       /// <summary>
       /// Beyond this wider pair of limits, that message is shown in Rojo instead of Amarillo.
       /// </summary>
       private DateTime _fechaMinimaMensajeRojo;
       public DateTime FechaMinimaMensajeRojo
       {
           get { return _fechaMinimaMensajeRojo; }
           set { _fechaMinimaMensajeRojo = value; }
       }
       private DateTime _fechaMaximaMensajeRojo;
       public DateTime FechaMaximaMensajeRojo
       {
           get { return _fechaMaximaMensajeRojo; }
           set { _fechaMaximaMensajeRojo = value; }
       }
        /// <summary>
        /// Text that MostrarMensajeFoco shows. Callers set it just before showing a message, and
        /// LostFocus and TextChanged clear it.
        /// </summary>
        string _mensajeFoco;
        [CategoryAttribute("Propiedades VELLELIO")]
       public string MensajeFoco
       {
           get { return _mensajeFoco; }
           set { _mensajeFoco = value; }
       }


        /// <summary>
        /// The message control currently or last shown. MostrarMensajeFoco closes it before
        /// creating the next one, and OcultarMensajeFoco closes it but keeps the reference, so
        /// GotFocus can reuse its ColorFondo.
        /// </summary>
        private ctrlMensajeFoco _controlMensajeFoco;
       public ctrlMensajeFoco ControlMensajeFoco
       {
           get { return _controlMensajeFoco; }
           set { _controlMensajeFoco = value; }
       }
        #endregion

        /// <summary>
        /// metodo publico para salir de alerta de validación, envía el foco a la caja de texto
        /// </summary>
        public void Foco(int milisegundos = 0)
        {
            // Zero means the default of 500 ms, so Foco() focuses after 500 ms and Foco(50) after
            // 50 ms. The focus call always runs on a one-shot timer, never immediately.
            Tools.TimerUnaSolaVez(milisegundos == 0 ? 500 : milisegundos, (s, a) =>
            {
                txtValor.Focus();
            });
        }

        /// <summary>
        /// METODO QUE CAMBIA EL COLOR DEL FONDO DEL CAMPO TEXTO, SE INVOCA AL HACER FOCUS Y LOSTFOCUS
        /// </summary>
        /// <param name="focus"></param>
        private void AplicarColorFondo(bool focus)
        {
            // True gives the focus colour, built from three hex bytes, and false gives white. Each
            // red flash elsewhere ends with a timer that calls this with true.
            if (focus == true) //ASIGNAR COLOR AMARILLO
            {
                byte Rojo = Convert.ToByte("FB", 16);
                byte Verde = Convert.ToByte("FB", 16);
                byte Azul = Convert.ToByte("BF", 16);
                Color Amarillo = Color.FromArgb(Rojo, Rojo, Verde, Azul);

                txtValor.Background = new SolidColorBrush(Amarillo);
            }
            else //ASIGNAR COLOR BLANCO
            {
                txtValor.Background = new SolidColorBrush(Colors.White);
            }
        }

        #region Mostrar Calendario

       
        /// <summary>
        /// Evento para Mostrar/Ocultar el calendario
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void imgTrigger_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Read-only fields never open the calendar.
            if (EsSoloLectura)
                return;

            //SI EL POPUP ESTA ABIERTO LO OCULTO
            if (PopupCalendario.IsOpen == true)
            {
                PopupCalendario.IsOpen = false;
            }
            else
            {                
                // Opening shows the month of the stored date, or the current month with no
                // selection when Fecha is empty.
                PopupCalendario.IsOpen = true;
                if (Fecha != null)
                {
                    Calendario.DisplayDate = (DateTime)Fecha;
                }
                else
                {
                    Calendario.SelectedDate = null;
                    Calendario.DisplayDate = System.DateTime.Now;
                }
                // Focus moves to the calendar 100 ms later on a one-shot timer, and the calendar's
                // GotFocus then sets _mouseClickCalendar.
                Tools.TimerUnaSolaVez(100, (s, a) =>
                {
                    Calendario.Focus();
                });
            }
        }

        private void imgTrigger_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// METODO QUE VALIDA QUE SOLO SE ESCRIBAN LOS CARACTERES PERMITIDOS
        /// </summary>
        private void LongitudPermitida()
        {
            if (txtValor.Text.Length > this._longitud)
            { 
                 int SelectionStart = txtValor.SelectionStart;
                 // Trims the box and puts the caret at the end, except when the text is exactly
                 // one character over, insert mode is on and the caret is inside the text. For
                 // example, 11 characters with the caret at 3 stay as they are; with the caret at
                 // 11 they are cut to 10 and the caret moves to 10.
                 if ((txtValor.Text.Length == this.Longitud+1 && _servicioInsert.TeclaInsert == true && SelectionStart < txtValor.Text.Length) == false)
                 {
                     txtValor.Text = txtValor.Text.Substring(0, this._longitud);
                     txtValor.SelectionStart = txtValor.Text.Length;
                 }
            }
        }

        #endregion

        #region Calendario

        /// <summary>
        /// Range-checks the picked date first. An out-of-range pick leaves Fecha unchanged and
        /// sends focus back to the box, which closes the popup once the calendar loses focus. A
        /// valid pick, or a cleared selection, is stored and applied, and the save bar is flagged.
        /// </summary>
        private void Calendario_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            //VALIDAR RANGO MAXIMO Y MINIMO FECHA
            bool datoValido = true;
            // A cleared selection (null) skips the check and stores an empty Fecha.
            if (Calendario.SelectedDate.HasValue) { datoValido = ValidaRangoFecha((DateTime)Calendario.SelectedDate); }
            
            if (!datoValido)
            {
                txtValor.Focus();
                return;
            }


            //ASIGNO LA FECHA QUE SE HA SELECCIONADO
            Fecha = Calendario.SelectedDate;
            AplicarSeleccion();
            // Called without testing ModificaRegistro, unlike the call in LostFocus.
            ModificaBarraBotones();

            _mouseClickCalendar = false;
        }

        /// <summary>
        /// Método que aplica los eventos correspondientes al seleccionar una fecha
        /// </summary>
        private void AplicarSeleccion()
        {
            // Shared finish for calendar, F9 and navigation-key selections. It closes the popup,
            // runs the range check again (repeating its red flash or message) and raises
            // FechaSeleccionada. It then moves focus to ControlSiguiente only if navigation was
            // not cancelled and the date is in range or empty. The cancel flag is read after
            // FechaSeleccionada fires, so a subscriber can still stop the move, and it is reset on
            // every call.
            bool datoValido = true;

            //OCULTO EL POPUP DEL CALENDARIO
            PopupCalendario.IsOpen = false;

            if (Fecha != null) { datoValido = ValidaRangoFecha((DateTime)Fecha); }

            //SI EXISTE LA FUNCIÓN DE SELECCIÓN LO DISPARO
            if (FechaSeleccionada != null)
            {
                FechaSeleccionada(this, new EventArgs());
            }

            //SI ES NECESARIO CANCELAR LA NAVEGACION 
            if (CancelarNavegacion == false)
            {
                if (datoValido == true) 
                    //SI EL COMPONENTE TIENE DEFINIDO UN COMPONENTE SIGUIENTE, LO ENVÍO
                    EnviarSiguiente(this.ControlSiguiente);
            }

            //SIEMPRE SE PONE LA PROPIEDAD DE CANELAR NAVEGACION EN FALSO, GRACIAS A XAML.CS
            CancelarNavegacion = false;
        }

        /// <summary>
        /// METODO PARA VALIDAR QUE EL RANGO DE LA FECHA SEA EL CORRECTO
        /// </summary>
        /// <param name="fechaValidar"></param>
        /// <returns></returns>
        private bool ValidaRangoFecha(DateTime fechaValidar)
        {
            // Works in two tiers. Outside FechaMinima–FechaMaxima the result is false, the box
            // flashes red and returns to the focus colour after 100 ms. Inside that range the
            // result is true. A date outside the plain warning range also schedules, 150 ms later,
            // the message 'N años de diferencia.' in Amarillo, or in Rojo beyond the wider range.
            // With current year Y, a date in Y-3 gives '-3 años de diferencia.' in Amarillo; a
            // date in Y+12 below FechaMaxima gives '12 años de diferencia.' in Rojo.
            bool datoValido = true;
            if (fechaValidar < FechaMinima || fechaValidar > FechaMaxima)
            {
                datoValido = false;

                //ME COLOCO EN ROJO
                PonerFondoRojo();

                //DESPUES DE 100 MILISEGUNDOS REGRESO AL COLOR DE FOCO
                int milisegundos = 100;
                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                {
                    AplicarColorFondo(true);
                });
                
            }
            else
            {
                //VALIDAR MENSAJE CUANDO SELECCIONA DIFERENCIA DE AÑOS
                if (fechaValidar < FechaMinimaMensaje || fechaValidar > FechaMaximaMensaje)
                {
                    // Both branches compute the same signed value: the date's year minus the
                    // current year, negative for past dates.
                    int dif = fechaValidar < FechaMinimaMensaje ? fechaValidar.Year - System.DateTime.Now.Year : (fechaValidar.Year - System.DateTime.Now.Year);

                    if (MostrarMensajeDiferencia)
                    {
                        int milisegundos = 150;

                        // The message is built when the timer fires, so when this check runs from
                        // LostFocus the message still appears after that handler has cleared
                        // MensajeFoco.
                        Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                        {
                            MensajeFoco = string.Format("{0} años de diferencia.", dif);
                            enumColorMensajeFoco backColor = enumColorMensajeFoco.Amarillo;
                            if (fechaValidar < FechaMinimaMensajeRojo || fechaValidar > FechaMaximaMensajeRojo)
                            {
                                backColor = enumColorMensajeFoco.Rojo;
                            }
                            MostrarMensajeFoco(backColor);
                        });
                    }
                }
            }

            return datoValido;
        }

        /// <summary>
        /// METODO QUE CAMBIA EL COLOR DEL FONDO DEL CAMPO A ROJO
        /// </summary>
        private void PonerFondoRojo()
        {
            // Sets the red background and _esRojo; each caller schedules the return to the focus
            // colour itself.
            txtValor.Background = new SolidColorBrush(Colors.Red);
            _esRojo = true;
        }

        /// <summary>
        /// METODO PARA VALIDAR DETECTAR QUE SE HAYAN PRESIONADO TECLAS ESPECIALES
        /// </summary>
        /// <param name="e"></param>
        private void txtValor_KeyDown(object sender, KeyEventArgs e)
        {
            // Runs in stages on every key. First come the blocking rules (Alt, Ctrl+V, an extra
            // slash, a partial selection, a full box), then F9, the mask restart and
            // mask-preserving Back and Delete. On the forward navigation key the date is parsed
            // and completed, after which subscribers are called and focus moves back or forward.
            // Dia, Mes and Año start as today's values and are overwritten by parsing, and the
            // final Fecha is built from whatever they hold at the end.
            int SelectionStart = txtValor.SelectionStart;
            int Dia = System.DateTime.Now.Day;
            int Mes = System.DateTime.Now.Month;
            int Año = System.DateTime.Now.Year;
            bool datoValido = true;

            //NO SE PERMITE LA TECLA ALT
            if (Keyboard.Modifiers == ModifierKeys.Alt)
            {
                // Any key pressed with Alt held is swallowed. Alt combined with another modifier
                // is not equal to ModifierKeys.Alt, so it passes.
                e.Handled = true;
            }

            //NO SE PERMITE PEGAR CON CTRL+V
            if (e.Key == Key.V)
            {
                if (Keyboard.Modifiers == ModifierKeys.Control)
                {
                    e.Handled = true;
                }
            }

            //SOLO SE PERMITEN DOS DIAGONALES
            if (e.Key == Key.Divide && CountsCharinString('/', txtValor.Text) > 1)
            {
                // The keypad divide key is swallowed once the text holds two slashes. The mask
                // already contains two, so while the mask is shown this key never gets through.
                e.Handled = true;
            }

            //SI HAY UNA SELECCION PARCIAL, SE QUITA Y SE AVANZA EL CURSOR
            if (txtValor.SelectionLength < 10 && txtValor.SelectionLength > 0)
            {
                // A selection shorter than the whole text is dropped, the caret moves one past its
                // start and the key is swallowed. Later stages still act on the same key, because
                // they test e.Key; only the mask restart checks e.Handled.
                e.Handled = true;
                txtValor.SelectionLength = 0;
                txtValor.SelectionStart += 1;
            }

            //SI YA NO CABEN CARACTERES, SE BLOQUEA LA TECLA
            if (!TeclasPermitidas(e))
            {
                // When the box is full and nothing is selected, keys outside TeclasPermitidas,
                // such as digits, are refused with a red flash. The exception is text exactly
                // Longitud long, with insert mode on and the caret before the end. For example, a
                // full box with the caret at 10 refuses a digit, while the caret at 3 in insert
                // mode lets it through.
                if (txtValor.Text.Length >= Longitud && txtValor.SelectionLength == 0)
                {
                    // Read again because the partial-selection step above may have moved the
                    // caret.
                    SelectionStart = txtValor.SelectionStart;
                    if (txtValor.Text.Length != Longitud || !_servicioInsert.TeclaInsert || SelectionStart >= txtValor.Text.Length)
                    {
                        e.Handled = true;

                        //Poner Color Rojo
                        PonerFondoRojo();

                        int milisegundos = 100;
                        Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                        {
                            AplicarColorFondo(true);
                        });
                    }
                }
            }

            //SI ES F9, ASIGNO FECHA DE HOY
            if (e.Key == Key.F9)
            {
                // F9 writes today into both the box and Fecha, then runs AplicarSeleccion, which
                // may move focus on. The key is not marked handled.
                txtValor.Text = string.Format("{0}/{1}/{2}", Dia.ToString("0#"), Mes.ToString("0#"), Año);
                Fecha = new DateTime(Año, Mes, Dia);
                AplicarSeleccion();
            }

            //SI ESTA TODO SELECCIONADO Y SE ESCRIBE UN NUMERO, SE EMPIEZA CON LA MASCARA
            if (!e.Handled && txtValor.SelectionLength == 10 && esNumero(e))
            {
                // With all ten characters selected, a digit restarts the field: typing 2 gives
                // '2_/__/____' with the caret at 1.
                e.Handled = true;
                txtValor.Text = ConvertKeyToString(e) + "_/__/____";
                txtValor.SelectionStart = 1;
            }

            //NO SE ESCRIBEN NUMEROS SOBRE LAS DIAGONALES
            if (SelectionStart == 2 || SelectionStart == 5)
            {
                // Indexes 2 and 5 hold the slashes, so digits typed with the caret there are
                // swallowed. The caret value used is the one read at entry or at the full-box
                // check.
                if (esNumero(e))
                {
                    e.Handled = true;
                }
            }

            //BORRAR HACIA ATRAS, CONSERVANDO LA MASCARA
            if (e.Key == Key.Back)
            {
                // Back never deletes natively. Each case puts '_' in the slot before the caret,
                // which keeps the length at 10 and the slashes in place, and a caret just after a
                // slash blanks the digit before that slash. For example, '12/34/5678' with the
                // caret at 4 becomes '12/_4/5678' with the caret at 3. With the caret at 3 it
                // becomes '1_/34/5678' with the caret at 1. A caret at 0 changes nothing.
                e.Handled = true;

                //SI HABIA SELECCIONADO TODO, VUELVO A PONER LA MASCARA POR DEFAULT
                if (txtValor.SelectionLength == 10) { txtValor.Text = _mask; }

                // A fully selected box is reset to the mask first, so the switch then blanks a
                // slot of the mask.
                switch (SelectionStart)
                {
                    case 1:
                        txtValor.Text = "_" + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                        txtValor.SelectionStart = SelectionStart - 1;
                        break;
                    case 2:
                    case 3:
                        txtValor.Text = txtValor.Text.Substring(0, 1) + "_/" + txtValor.Text.Substring(3, txtValor.Text.Length - 3);
                        txtValor.SelectionStart = 1;
                        break;
                    case 4:
                        txtValor.Text = txtValor.Text.Substring(0, 2) + "/_" + txtValor.Text.Substring(4, txtValor.Text.Length - 4);
                        txtValor.SelectionStart = 3;
                        break;
                    case 5:
                    case 6:
                        txtValor.Text = txtValor.Text.Substring(0, 4) + "_/" + txtValor.Text.Substring(6, txtValor.Text.Length - 6);
                        txtValor.SelectionStart = 4;
                        break;
                    case 7:
                    case 8:
                    case 9:
                        txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + "_" + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                        txtValor.SelectionStart = SelectionStart - 1;
                        break;
                    case 10:
                        txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + "_";
                        txtValor.SelectionStart = SelectionStart - 1;
                        break;
                }
            }

            //BORRAR HACIA ADELANTE, CONSERVANDO LA MASCARA
            if (e.Key == Key.Delete)
            {
                e.Handled = true;

                //SI HABIA SELECCIONADO TODO, VUELVO A PONER LA MASCARA POR DEFAULT
                if (txtValor.SelectionLength == 10) { txtValor.Text = _mask; }

                // Delete blanks the character under the caret and leaves the caret in place. A
                // caret at 2 or 5 (the slashes) or at 10 (the end) changes nothing. For example,
                // '12/34/5678' with the caret at 4 becomes '12/3_/5678'.
                switch (SelectionStart)
                {
                    case 0:
                        txtValor.Text = "_" + txtValor.Text.Substring(SelectionStart + 1, txtValor.Text.Length - (SelectionStart + 1));
                        txtValor.SelectionStart = SelectionStart;
                        break;
                    case 1:
                    case 3:
                    case 4:
                    case 6:
                    case 7:
                    case 8:
                        txtValor.Text = txtValor.Text.Substring(0, SelectionStart) + "_" + txtValor.Text.Substring(SelectionStart + 1, txtValor.Text.Length - (SelectionStart + 1));
                        txtValor.SelectionStart = SelectionStart;
                        break;
                    case 9:
                        txtValor.Text = txtValor.Text.Substring(0, SelectionStart) + "_";
                        txtValor.SelectionStart = SelectionStart;
                        break;
                }
            }

            //VALIDACION AL AVANZAR AL SIGUIENTE CONTROL
            if (Tools.teclaNavegacionSiguiente(e))
            {
                // Leaving with the bare mask counts as leaving empty, and clearing the flag keeps
                // the resulting TextChanged pass from validating.
                if (txtValor.Text == _mask)
                {
                    txtValor.Text = "";
                    _textChanged = false;
                }

                //SI ES OBLIGATORIO Y ESTA VACIO, SE AVISA Y SE REGRESA EL FOCO
                if (txtValor.Text == "" && EsObligatorio)
                {
                    // Cancels the move that AplicarSeleccion would make and shows a warning whose
                    // close handler refocuses this control 100 ms later. Processing continues, so
                    // the empty field still clears Fecha further down.
                    CancelarNavegacion = true;
                    CajaAlerta.Mostrar(TextoObligatorio, enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar, new EventHandler((s, a) =>
                    {
                        Tools.TimerUnaSolaVez(100, new EventHandler((ss, aa) =>
                        {
                            Focus();
                        }));
                    }), "", "_Aceptar", "_Si", "_No", "_Cancelar", 270, null);
                }

                if (txtValor.Text.Length > 0)
                {
                    DateTime? fechaCapturada = null;
                    string[] sFecha = txtValor.Text.Split('/');
                    // With fewer than three parts the text is padded with empty ones: '1503'
                    // becomes '1503//' and splits into '1503', '' and ''.
                    if (sFecha.Length < 3)
                        sFecha = (txtValor.Text + "//").Split('/');

                    if (datoValido)
                    {
                        //SE INTERPRETA EL DIA CAPTURADO
                        if (int.TryParse(sFecha[0], out Dia))
                        {
                            int AñoReferencia = System.DateTime.Now.Year;

                            //AÑO CAPTURADO CON DOS DIGITOS
                            if (!string.IsNullOrEmpty(sFecha[2]))
                            {
                                // Reads the first two year characters, so '31__' gives 31 and '__'
                                // fails, leaving Año at 0. Mes still holds the current month here,
                                // so the comparison succeeds only when the typed month equals it.
                                // In that case the reference year becomes the current year's first
                                // two digits followed by these two.
                                if (int.TryParse(sFecha[2].Substring(0, 2), out Año))
                                {
                                    if (txtValor.Text == string.Format("{0}/{1}/{2}__", Dia.ToString("0#"), Mes.ToString("0#"), Año.ToString("0#")))
                                    {
                                        AñoReferencia = Convert.ToInt32(System.DateTime.Now.Year.ToString().Substring(0, 2) + Año.ToString("0#"));
                                    }
                                }
                            }

                            //AÑO CAPTURADO COMPLETO
                            if (int.TryParse(sFecha[2], out Año))
                            {
                                if (txtValor.Text == string.Format("{0}/{1}/{2}", Dia.ToString("0#"), Mes.ToString("0#"), Año.ToString()))
                                {
                                    try
                                    {
                                        fechaCapturada = new DateTime(Año, Mes, Dia);
                                        AñoReferencia = Año;
                                    }
                                    catch
                                    {
                                    }
                                }
                            }

                            // A year that has not been typed yet falls back to the reference year,
                            // which is the current year unless the two-digit step above changed
                            // it.
                            if (Año == 0)
                            {
                                Año = AñoReferencia;
                            }

                            if (Dia < 1 && Dia > Tools.DiasXMes(AñoReferencia, Mes))
                            {
                                MensajeFoco = "Día no valido para el Mes. Rango Valido: 1-" + Tools.DiasXMes(AñoReferencia, Mes) + ".";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                            else
                            {
                                //SOLO SE CAPTURO EL DIA
                                if (txtValor.Text == Dia.ToString("0#") + "/__/____")
                                {
                                    // Day only, e.g. '15/__/____': the date uses the current month
                                    // and the reference year. A day that the month lacks makes the
                                    // constructor throw, and the catch flashes red, swallows the
                                    // key and shows 'Fecha No Valida.'.
                                    try
                                    {
                                        fechaCapturada = new DateTime(Año, Mes, Dia);
                                    }
                                    catch
                                    {
                                        fechaCapturada = null;
                                        datoValido = false;
                                        PonerFondoRojo();
                                        e.Handled = true;

                                        int milisegundos = 100;
                                        Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                        {
                                            AplicarColorFondo(true);
                                        });
                                        MensajeFoco = "Fecha No Valida.";
                                        MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                    }
                                }
                            }
                        }

                        //SE INTERPRETA EL MES CAPTURADO
                        if (int.TryParse(sFecha[1], out Mes) && fechaCapturada.HasValue)
                        {
                            // int.TryParse runs before the HasValue test, so Mes always takes the
                            // typed month, or 0 for '__', even when this block is skipped. The
                            // day-and-month and year branches below rely on that value.
                            if (Mes < 1 && Mes > 12)
                            {
                                MensajeFoco = "Mes no valido. Permitidos del 1-12.";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                            else
                            {
                                if (txtValor.Text == Dia.ToString("0#") + "/" + Mes.ToString("0#") + "/____")
                                {
                                    try
                                    {
                                        fechaCapturada = new DateTime(Año, Mes, Dia);
                                    }
                                    catch
                                    {
                                        fechaCapturada = null;
                                        datoValido = false;
                                        PonerFondoRojo();
                                        e.Handled = true;

                                        int milisegundos = 100;
                                        Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                        {
                                            AplicarColorFondo(true);
                                        });
                                        MensajeFoco = "Fecha No Valida.";
                                        MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                    }
                                }
                            }
                        }

                        //SOLO SE CAPTURO EL DIA Y EL MES
                        if (txtValor.Text == Dia.ToString("0#") + "/" + Mes.ToString("0#") + "/____")
                        {
                            // Day and month, e.g. '15/06/____': the year is the reference year. An
                            // impossible pair, such as 31 with a 30-day month, is caught and
                            // flagged as above.
                            try
                            {
                                fechaCapturada = new DateTime(Año, Mes, Dia);
                            }
                            catch
                            {
                                fechaCapturada = null;
                                datoValido = false;
                                PonerFondoRojo();
                                e.Handled = true;

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                MensajeFoco = "Fecha No Valida.";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                        }

                        //AÑO CON DOS DIGITOS, SE COMPLETA CON EL SIGLO ACTUAL
                        if (sFecha[2].Length >= 2 && int.TryParse(sFecha[2].Substring(0, 2), out Año))
                        {
                            // Two-digit year, e.g. '15/06/07__': the current year's first two
                            // digits are put in front, giving year 07 of the current century, and
                            // Año is replaced by that full year.
                            if (txtValor.Text == string.Format("{0}/{1}/{2}__", Dia.ToString("0#"), Mes.ToString("0#"), Año.ToString("0#")))
                            {
                                Año = Convert.ToInt32(System.DateTime.Now.Year.ToString().Substring(0, 2) + Año.ToString("0#"));
                                try
                                {
                                    fechaCapturada = new DateTime(Año, Mes, Dia);
                                }
                                catch
                                {
                                    fechaCapturada = null;
                                    datoValido = false;
                                    PonerFondoRojo();
                                    e.Handled = true;

                                    int milisegundos = 100;
                                    Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                    {
                                        AplicarColorFondo(true);
                                    });
                                    MensajeFoco = "Fecha No Valida.";
                                    MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                }
                            }
                        }

                        //FECHA COMPLETA
                        if (int.TryParse(sFecha[2], out Año))
                        {
                            // Four-digit year. The text must equal the re-formatted date, and
                            // Año.ToString() has no padding, so a year typed with leading zeros
                            // never matches here.
                            if (txtValor.Text == string.Format("{0}/{1}/{2}", Dia.ToString("0#"), Mes.ToString("0#"), Año.ToString()))
                            {
                                try
                                {
                                    fechaCapturada = new DateTime(Año, Mes, Dia);
                                }
                                catch
                                {
                                    fechaCapturada = null;
                                    datoValido = false;
                                    PonerFondoRojo();
                                    e.Handled = true;

                                    int milisegundos = 100;
                                    Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                    {
                                        AplicarColorFondo(true);
                                    });
                                    MensajeFoco = "Fecha No Valida.";
                                    MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                }
                            }
                        }

                        // None of the patterns matched, or every match threw. The key is swallowed
                        // and the box flagged, and datoValido false also blocks the Fecha
                        // assignment and the navigation below.
                        if (!fechaCapturada.HasValue)
                        {
                            datoValido = false;
                            PonerFondoRojo();
                            e.Handled = true;

                            int milisegundos = 100;
                            Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                            {
                                AplicarColorFondo(true);
                            });
                            MensajeFoco = "Fecha No Valida.";
                            MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                        }
                        else
                        {
                            // Normalises the box to the full dd/mm/yyyy form; for example,
                            // '15/06/____' gains the reference year.
                            Dia = fechaCapturada.Value.Day;
                            Mes = fechaCapturada.Value.Month;
                            Año = fechaCapturada.Value.Year;
                            txtValor.Text = string.Format("{0}/{1}/{2}", Dia.ToString("0#"), Mes.ToString("0#"), Año);
                        }
                    }

                    //VALIDAR EL RANGO DE LA FECHA CAPTURADA
                    if (datoValido)
                    {
                        if (fechaCapturada.HasValue)
                        {
                            // An out-of-range date keeps focus here, and ValidaRangoFecha has
                            // already flashed the box red.
                            if (!ValidaRangoFecha(fechaCapturada.Value))
                            {
                                datoValido = false;
                                e.Handled = true;
                            }
                        }
                    }
                }
            }

            //SI EXISTE UNA FUNCIÓN ASIGNADA AL KEYDOWN DEL CONTROL
            if (ctrlFecha_KeyDown != null)
            {
                // For mandatory fields, Fecha is assigned before the subscribers run, so they read
                // the new date.
                if (Tools.teclaNavegacionSiguiente(e) && datoValido)
                {
                    if (EsObligatorio)
                    {
                        Fecha = new DateTime(Año, Mes, Dia);
                    }
                }
                ctrlFecha_KeyDown(this, e);
            }

            //REGRESAR AL CONTROL ANTERIOR
            if (Tools.teclaNavegacionAnterior(e))
            {
                // Backward navigation copies the box text into Text without parsing it and closes
                // the popup before moving focus. An emptied box gets the mask back, with
                // validation suppressed.
                Text = txtValor.Text;
                PopupCalendario.IsOpen = false;
                //SI EXISTE UN CONTROL ASIGNADO, EN LA PROPIEDAD ANTERIOR
                //AHORA ENVIO EL FODO HACIA ESE COMPONENTE
                EnviarAnterior(this.ControlAnterior);

                if (txtValor.Text == "")
                {
                    txtValor.Text = _mask;
                    _textChanged = false;
                }
            }

            //ASIGNAR LA FECHA Y AVANZAR AL SIGUIENTE CONTROL
            if (Tools.teclaNavegacionSiguiente(e))
            {
                if (datoValido)
                {
                    // An empty box clears Fecha. AplicarSeleccion still runs, so FechaSeleccionada
                    // fires for the clearing too.
                    if (txtValor.Text == "")
                    {
                        //SI TODO ESTA VACIO SE QUITA LA FECHA
                        Fecha = null;
                        AplicarSeleccion();
                    }
                    else
                    {
                        try
                        {
                            // Built from the parsed parts. A combination the constructor rejects
                            // is caught, flagged red and keeps focus in the field.
                            Fecha = new DateTime(Año, Mes, Dia);
                            AplicarSeleccion();
                        }
                        catch (Exception)
                        {
                            datoValido = false;

                            //Poner Color Rojo
                            PonerFondoRojo();
                            e.Handled = true;

                            int milisegundos = 100;
                            Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                            {
                                AplicarColorFondo(true);
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// METODO QUE VALIDA QUE SOLO SE ESCRIBAN NUMEROS
        /// </summary>
        private void txtValor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Validates the edit just made, based on the caret position after it. Disallowed
            // characters are stripped first, and the checks stop at the first rejection. A first
            // day digit outside 0–3 resets the field to the mask. A month digit typed straight
            // after the day cuts the text back to the day. Most other rejections remove the
            // character before the caret and step the caret back. Finally, a caret at 2 or 5 gets
            // a slash written there and moves past it.
            int SelectionStart = txtValor.SelectionStart;

            int Dia;
            int Mes;
            int Año;
            string Expresion;
            Dia = Mes = Año = 0;
            bool datoValido = true;


            //ASIGNO LA VARIABLE DE CAMBIOS
            if (_textChanged == true)
            {
                // Neither the mask itself nor an empty box is validated.
                if (txtValor.Text.Length > 0 && txtValor.Text != _mask)
                {
                    _textChanged = true;
                    MensajeFoco = "";
                    OcultarMensajeFoco();
                    //SI LA CANTIDAD DE CARACTERES ES MAYOR QUE LO PERMITIDO, OBTENGO LOS PERMITIDOS
                    LongitudPermitida();
                    if (txtValor.Text.Length > 0)
                    {
                        Expresion = @"[^_\d\/]";
                        // Keeps only digits, underscores and slashes. Stripping a character also
                        // ends this pass's checks, because ValidarExpresion clears _textChanged.
                        ValidarExpresion(Expresion);
                    }
                    //VALIDAR QUE EL DIA SEA ENTRE 0 (00) Y 3 (31)  NO SON POSIBLES LOS DÍAS 5
                    if (_textChanged == true)
                    {
                        // A caret at 1 means the first day digit was just typed; for example, '4'
                        // turns the whole field back into the mask.
                        if (SelectionStart == 1 && int.TryParse(txtValor.Text.Substring(0, 1), out Dia) == true)
                        {
                            if (Dia < 0 || Dia > 3)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                txtValor.Text = _mask;
                                MensajeFoco = "Solo se acepta días que comiencen con 0, 1, 2 o 3";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                        }
                    }
                    //VALIDAR UN DIA COMPLETO < 31 Y >= 1
                    if (_textChanged == true)
                    {
                        // A caret at 2 means both day digits are present. For example,
                        // '35/__/____' loses the character at index 1 and becomes '3/__/____' with
                        // the caret at 1.
                        if (SelectionStart == 2 && int.TryParse(txtValor.Text.Substring(0, 2), out Dia) == true)
                        {
                            if (Dia < 1 || Dia > 31)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                txtValor.SelectionStart = SelectionStart - 1;
                                MensajeFoco = "Solo se acepta días del 01-31";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                        }
                    }
                    // VALIDAR MES DEL PRIMER CARACTER
                    if (_textChanged == true)
                    {
                        // Caret at 3, exactly three characters and no slash, i.e. a month digit
                        // typed straight after the day: any digit above 1 cuts the text back to
                        // the two day digits.
                        if (SelectionStart == 3 && int.TryParse(txtValor.Text.Substring(2, 1), out Mes) == true && int.TryParse(txtValor.Text.Substring(0, 2), out Dia) == true
                            && txtValor.Text.Substring(2, 1) != "/" && txtValor.Text.Length == SelectionStart)
                        {
                            if (Mes < 0 || Mes > 1)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                /*primero se asigna el dia, de una cadena de 10, se me toman los 2 días y se asigna un mes inválido*/
                                txtValor.Text = txtValor.Text.Substring(0, 2);
                                txtValor.SelectionStart = 3;
                                MensajeFoco = "Solo se acepta Meses que comiencen con 0 y 1";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                        }
                    }
                    if (_textChanged == true)
                    {
                        // Caret at 4 after a slash: the first month digit must be 0 or 1. For
                        // example, '15/2_/____' becomes '15/_/____' with the caret at 3.
                        if (SelectionStart == 4 && int.TryParse(txtValor.Text.Substring(3, 1), out Mes) == true && int.TryParse(txtValor.Text.Substring(0, 2), out Dia) == true
                            && txtValor.Text.Substring(2, 1) == "/")
                        {
                            if (Mes < 0 || Mes > 1)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                /*primero se asigna el dia, de una cadena de 10, se me toman los 2 días y se asigna un mes inválido*/
                                txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                txtValor.SelectionStart = SelectionStart - 1;
                                MensajeFoco = "Solo se acepta Meses que comiencen con 0 y 1";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                        }
                    }
                    // VALIDAR MES LOS 2 CARACTERES
                    if (_textChanged == true)
                    {
                        // Caret at 4 with no slash, as in '1513': the month is read from indexes
                        // 2–3 and must be 1–12, and the day must exist in that month of the
                        // current year.
                        if (SelectionStart == 4 && int.TryParse(txtValor.Text.Substring(2, 2), out Mes) == true && int.TryParse(txtValor.Text.Substring(0, 2), out Dia) == true
                            && txtValor.Text.Substring(2, 1) != "/")
                        {
                            if (Mes < 1 || Mes > 12)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                /*primero se asigna el dia, de una cadena de 10, se me toman los 2 días y se asigna un mes inválido*/
                                txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                txtValor.SelectionStart = SelectionStart - 1;
                                MensajeFoco = "Solo se acepta Meses del 01- 12";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                            else
                            {
                                /*VALIDAR QUE EL MES Y EL DIA SEAN VALIDOS EN EL MES  Septiembre 31 = No válido*/
                                Dia = Convert.ToInt32(txtValor.Text.Substring(0, 2));
                                Mes = Convert.ToInt32(txtValor.Text.Substring(2, 2));
                                // Days are checked against the current year, so day 29 of month 2
                                // depends on whether the current year is a leap year. The typed
                                // year is checked only when the date is built on navigation or
                                // focus loss.
                                if (Dia < 0 || Dia > Tools.DiasXMes(System.DateTime.Now.Year, Mes))
                                {
                                    _textChanged = false;
                                    //Poner Color Rojo
                                    PonerFondoRojo();

                                    int milisegundos = 100;
                                    Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                    {
                                        AplicarColorFondo(true);
                                    });
                                    txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                    txtValor.SelectionStart = SelectionStart - 1;
                                    MensajeFoco = "El día " + Dia + " no es valido para el mes " + Mes + ".";
                                    MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                }
                            }
                        }
                    }
                    // VALIDAR MES LOS 2 CARACTERES, NOS FALTAN LOS ULTIMOS 4 DÍGITOS. // HACIA ATRAS &&
                    if (_textChanged == true)
                    {
                        // Caret at 5 with a slash at index 2: the month is read from indexes 3–4.
                        // For example, '31/04/____' fails the days-per-month check and becomes
                        // '31/0/____' with the caret at 4 and the message 'El día 31 no es valido
                        // para el mes 4.'.
                        if (SelectionStart == 5 && int.TryParse(txtValor.Text.Substring(3, 2), out Mes) == true && int.TryParse(txtValor.Text.Substring(0, 2), out Dia) == true
                            && txtValor.Text.Substring(2, 1) == "/")
                        {
                            if (Mes < 1 || Mes > 12)
                            {
                                _textChanged = false;
                                //Poner Color Rojo
                                PonerFondoRojo();

                                int milisegundos = 100;
                                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                {
                                    AplicarColorFondo(true);
                                });
                                /*primero se asigna el dia, de una cadena de 10, se me toman los 2 días y se asigna un mes inválido*/
                                txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                txtValor.SelectionStart = SelectionStart - 1;
                                MensajeFoco = "Solo se acepta Meses del 01- 12";
                                MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                            }
                            else
                            {
                                /*VALIDAR QUE EL MES Y EL DIA SEAN VALIDOS EN EL MES  Septiembre 31 = No válido*/
                                Dia = Convert.ToInt32(txtValor.Text.Substring(0, 2));
                                Mes = Convert.ToInt32(txtValor.Text.Substring(3, 2));
                                if (Dia < 0 || Dia > Tools.DiasXMes(System.DateTime.Now.Year, Mes))
                                {
                                    _textChanged = false;
                                    //Poner Color Rojo
                                    PonerFondoRojo();

                                    int milisegundos = 100;
                                    Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                                    {
                                        AplicarColorFondo(true);
                                    });
                                    txtValor.Text = txtValor.Text.Substring(0, SelectionStart - 1) + txtValor.Text.Substring(SelectionStart, txtValor.Text.Length - SelectionStart);
                                    txtValor.SelectionStart = SelectionStart - 1;
                                    MensajeFoco = "El día " + Dia + " no es valido para el mes " + Mes + ".";
                                    MostrarMensajeFoco(enumColorMensajeFoco.Amarillo);
                                }
                            }
                        }
                    }
                    //SE AGREGA BARRERA PARA EL "/"
                    if (_textChanged == true)
                    {
                        if (SelectionStart == 2)
                        {
                            // Whatever sits at index 2 is replaced by '/', and the caret moves to
                            // 3, past the slash.
                            txtValor.Text = txtValor.Text.Substring(0, 2) + "/" + txtValor.Text.Substring(3, txtValor.Text.Length - 3);
                            txtValor.SelectionStart = 3;
                        }
                    }
                    if (_textChanged == true)
                    {
                        if (SelectionStart == 5)
                        {
                            // Same rule for the second slash: index 5 becomes '/' and the caret
                            // moves to 6.
                            txtValor.Text = txtValor.Text.Substring(0, 5) + "/" + txtValor.Text.Substring(6, txtValor.Text.Length - 6);
                            txtValor.SelectionStart = 6;
                        }
                    }
                    // Records whether every check passed; when one failed, the insert helper's
                    // AplicaInsert is switched off.
                    datoValido = _textChanged;
                    if (datoValido == false)
                    {
                        _servicioInsert.AplicaInsert = datoValido;
                    }


                }
            }

            //YA CON EL TEXTO FORMATEADO ME VUELVO A CARGAR EN EL BOOLEANO PARA QUE QUEDE INSERVIBLE CUANDO SE HAGAN LOS CAMBIOS
            _textChanged = datoValido;
        }

        /// <summary>
        /// METODO PARA SELECCIONAR UNA FECHA DEL CALENDARIO CON EL ENTER
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Calendario_KeyDown(object sender, KeyEventArgs e)
        {
            // The forward navigation key takes the calendar's DisplayDate, not SelectedDate, and
            // writes it into the box with unpadded day and month. It then stores the date in Fecha
            // and applies it, and the range check in AplicarSeleccion only decides whether focus
            // moves on. Any other key sends focus to the box and is swallowed, which closes the
            // popup through the calendar's LostFocus.
            if (Tools.teclaNavegacionSiguiente(e))
            {
                txtValor.Text = string.Format(@"{0}/{1}/{2}", Calendario.DisplayDate.Day, Calendario.DisplayDate.Month, Calendario.DisplayDate.Year);
                Fecha = Calendario.DisplayDate;
                AplicarSeleccion();
            }
            else
            {
                txtValor.Focus();
                e.Handled = true;
            }
        }
        #endregion

        #region Funciones para Validaciones

        /// <summary>
        /// METODO QUE VALIDA LA EXPRESIÓN REGULAR DE LA CAJA DE TEXTO, MANTIENE LA POSICIÓN DEL CURSOR
        /// </summary>
        /// <param name="Expresion"></param>
        private void ValidarExpresion(string Expresion)
        {
            // Removes every match of the pattern instead of replacing it, so the text gets
            // shorter. When anything was removed, the rewrite runs with _textChanged cleared, an
            // emptied box becomes the mask, the caret steps back one and the box flashes red. For
            // example, '1a' with the caret at 2 becomes '1' with the caret at 1.
            int posicion = txtValor.SelectionStart;
            string textoQuitar = System.Text.RegularExpressions.Regex.Replace(txtValor.Text, Expresion, "");

            //EL MÉTODO REPLACE DEVUELVE UN STRING CONVERTIDO, SI ALGÚN CARACTER SE VA A REMOVER EN LUGAR De EL
            // DEVOLVIÓ EL SIGNO _, CON ESTO COMPRUEBO QUE SEA MENOR O DIFERENTE EN EL BUSCADOR Y EN EL RESULTADO
            //SI ES DIFERENTE LA LONGITUD PUEDO ASUMIR QUE SE ESTA DETECTANDO LA INCLUSIÓN DE UN CARACTER NO PERMITIDO

            if (!(textoQuitar.Length == txtValor.Text.Length))
            {
                _textChanged = false;
                txtValor.Text = textoQuitar;
                if (txtValor.Text == "")
                {
                    txtValor.Text = _mask; 
                } 
                txtValor.SelectionStart = posicion - 1;

                //Poner Color Rojo
                PonerFondoRojo();

                int milisegundos = 100;
                Tools.TimerUnaSolaVez(milisegundos, (s, a) =>
                {
                    AplicarColorFondo(true);
                });
            }
        }

        /// <summary>
        /// METODO QUE VALIDA CUANDO SE ESTE ESCRIBIENDO UN NUMERO
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool esNumero(KeyEventArgs e)
        {
            // True for the twenty digit keys, top row and numeric keypad; modifiers are not
            // inspected, so Shift with a digit key still counts.
            bool esNumero = false;
            List<Key> numerosPermitidos = new List<Key>
            {
                Key.NumPad1, Key.NumPad2, Key.NumPad3, Key.NumPad4, Key.NumPad5,
                Key.NumPad6, Key.NumPad7, Key.NumPad8, Key.NumPad9, Key.NumPad0,
                Key.D1, Key.D2, Key.D3, Key.D4, Key.D5,
                Key.D6, Key.D7, Key.D8, Key.D9, Key.D0
            };
            // The list has no repeats, so a matching key yields exactly one element.
            var lstNumeros = from num in numerosPermitidos where num == e.Key select num;
            if (lstNumeros.ToList().Count == 1)
            {
                esNumero = true;
                return esNumero;
            }
            return esNumero;
        }

        /// <summary>
        /// METODO QUE CONVIERTE UN KEY DEL TECLADO EN UNA VARIABLE DE TIPO STRING
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private string ConvertKeyToString(KeyEventArgs e)
        {
            // Maps the same digit keys as esNumero to their character; any other key gives an
            // empty string.
            string sKey = "";
            switch (e.Key)
            {
                case Key.NumPad1:
                case Key.D1: sKey = "1"; break;
                case Key.NumPad2:
                case Key.D2: sKey = "2"; break;
                case Key.NumPad3:
                case Key.D3: sKey = "3"; break;
                case Key.NumPad4:
                case Key.D4: sKey = "4"; break;
                case Key.NumPad5:
                case Key.D5: sKey = "5"; break;
                case Key.NumPad6:
                case Key.D6: sKey = "6"; break;
                case Key.NumPad7:
                case Key.D7: sKey = "7"; break;
                case Key.NumPad8:
                case Key.D8: sKey = "8"; break;
                case Key.NumPad9:
                case Key.D9: sKey = "9"; break;
                case Key.NumPad0:
                case Key.D0: sKey = "0"; break;
            }
            return sKey;
        }

        #endregion

        /// <summary>
        /// Muestra un mensaje que le indica al usuario el error de validación
        /// </summary>
        private void MostrarMensajeFoco(enumColorMensajeFoco backColor=enumColorMensajeFoco.Amarillo)
        {
            // Places the message 20 units above the box, offset by the widths of columns 0–2 so
            // that it starts where the box does. For example, with WidthEtiqueta 100 and column 2
            // at zero width, the left margin is 105. The previous message is closed first, so this
            // method never leaves two messages open for one control.
            double dAncho = LayoutRoot.ColumnDefinitions[0].Width.Value + LayoutRoot.ColumnDefinitions[1].Width.Value + LayoutRoot.ColumnDefinitions[2].Width.Value;

            //SI HAY OTRO MENSAJE EN PANTALLA, LO OCULTO
            if (ControlMensajeFoco != null) {
                ControlMensajeFoco.Cerrar();
            }
            
            ControlMensajeFoco = ctrlMensajeFoco.Mostrar(MensajeFoco, LayoutRoot, new Thickness(dAncho, 0 - 20, 0, 0),backColor);
        }

        /// <summary>
        /// Oculta el mensaje del MensajeFoco
        /// </summary>
        private void OcultarMensajeFoco()
        {
            // Closes the message but keeps the reference, so GotFocus can still read its
            // ColorFondo.
            if (ControlMensajeFoco != null)
            {
                ControlMensajeFoco.Cerrar();
            }
        }

        /// <summary>
        /// METODO QUE VALIDA SI LAS TECLAS PRESIONADAS SON PERMITIDAS
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool TeclasPermitidas(KeyEventArgs e)
        {
            // Lists the editing and navigation keys that the full-box rule in KeyDown never
            // blocks. Digits and letters are absent, so for that rule they count as input that
            // needs room.
            bool oteclasPermitidas = false;

            switch (e.Key)
            {
                case Key.Back:
                case Key.Tab:
                case Key.Enter:
                case Key.LeftShift: case Key.RightShift:
                case Key.LeftCtrl: case Key.RightCtrl:
                case Key.LeftAlt: case Key.RightAlt:
                case Key.CapsLock:
                case Key.Escape:
                case Key.Space:
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                case Key.Insert:
                case Key.Delete:
                case Key.Add:
                case Key.Divide:
                    oteclasPermitidas = true;
                    break;
            }

            return oteclasPermitidas;
        }

        /// <summary>
        /// Finds the save bar: the page's bar when the control is on a page, otherwise the last
        /// BarraBotones returned by Navegacion.BuscarHijos for the popup content. The bar is
        /// flagged only when it has a btnGuardar.
        /// </summary>
        private void ModificaBarraBotones()
        {
            BarraBotones objBarra = null;
            if (PaginaBase != null)
            {
                objBarra = PaginaBase.barraBotones1;
            }
            else if (PopupBase != null)
            {
                List<object> lstHijitos = new List<object>();
                lstHijitos = Navegacion.BuscarHijos(PopupBase.Content, lstHijitos);

                foreach (var item in lstHijitos)
                {
                    if (item.GetType() == typeof(BarraBotones))
                    {
                        objBarra = (BarraBotones)item;
                    }
                }
            }

            if (objBarra != null)
            {
                if (objBarra.btnGuardar != null)
                {
                    objBarra.ModificarBarra(true);
                }                
            }
        }

        /// <summary>
        /// Counts the occurrences of one character; KeyDown uses the count to cap the number of
        /// slashes at two.
        /// </summary>
        private int CountsCharinString(char caracter, string texto)
        {
            int ocurrencias = 0;
            char[] textoSeparadoPorCaracteres = texto.ToCharArray();
            foreach (char caracterAVerificar in textoSeparadoPorCaracteres)
            {
                if (caracterAVerificar == caracter)
                {
                    ocurrencias++;
                }
            }
            return ocurrencias;
        }
    }
}
