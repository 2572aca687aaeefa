/*
 * A label control that shows text through the inner element txtEtiqueta and can act as a
 * hyperlink. Text lives in a dependency property, and most styling properties read and write
 * txtEtiqueta directly. When the label sits in a DataGridCell and PropiedadMapeo is set, Loaded
 * binds Text two-way to that mapped member. In hyperlink mode a left click first writes
 * TextoAyudaHypervinculo into a help text block. It then raises Hipervinculo_onClick after a 150
 * ms one-shot timer, unless a double click arrives first and raises Hipervinculo_onDblClick
 * instead; the shared esDblClick flag tells the timer to skip the single-click event.
 */
using VelleLio.Silverlight.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Data;

namespace VelleLio.Silverlight.Controls
{
    public partial class Etiqueta : ControlBase
    {
        #region "Variables"

        /// <summary>
        /// Backs EsHipervinculo; the click handler does nothing unless this is true.
        /// </summary>
        private bool _esHipervinculo;
        /// <summary>
        /// Copied into the help text block on every hyperlink click, even when Habilitar is false.
        /// </summary>
        private string _textoAyudaHypervinculo = string.Empty;
        /// <summary>
        /// Starts true, so a new label raises click events without Habilitar being set.
        /// </summary>
        private bool _habilitar = true;

        /// <summary>
        /// Raised only after the 150 ms wait when no double click came in. The click handler also
        /// needs a subscriber here before it handles anything, double clicks included.
        /// </summary>
        public event EventHandler Hipervinculo_onClick;
        public event EventHandler Hipervinculo_onDblClick;

        #endregion

        #region "Eventos"

        /// <summary>
        /// Set by the double-click branch and read then cleared by the pending single-click timer.
        /// This is how a double click cancels the click scheduled by its first press.
        /// </summary>
        private bool esDblClick = false;

        public Etiqueta()
        {
            InitializeComponent();

            // Going through the property setter also pushes Left into txtEtiqueta; the dependency
            // property default alone would not touch the inner element.
            TextAlignment = System.Windows.TextAlignment.Left;

            // The mapping binding waits for Loaded because Parent is only known once the label is
            // in the visual tree.
            Loaded += new RoutedEventHandler(Etiqueta_Loaded);
        }

        void Etiqueta_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped in the designer, where there is no data to bind.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.RootVisual) == false)
            {

                if (PropiedadMapeo != "")
                {
                    if (this.Parent != null)
                    {
                        if (this.Parent.GetType() == typeof(DataGridCell))
                        {
                            // The binding has no Source, so its path,
                            // Parent.DataContext.<PropiedadMapeo>, is resolved against this
                            // label's DataContext. TwoWay lets edits flow back to that member.
                            SetBinding(_texto, new System.Windows.Data.Binding("Parent.DataContext." + PropiedadMapeo) { Mode = BindingMode.TwoWay });
                        }
                    }
                }
            }
        }

        #region Propiedades

        [CategoryAttribute("Propiedades VELLELIO")]
        public string Text
        {
            set
            {
                string textoConvertido = value;

                SetValue(VelleLio.Silverlight.Controls.Etiqueta._texto, textoConvertido);
            }

            get
            {
                string valorPropiedad=string.Empty;

                valorPropiedad =(string)GetValue(VelleLio.Silverlight.Controls.Etiqueta._texto);
                // Null, for example after a binding pushes null, is read back as an empty string,
                // so callers never get null from Text.
                if (valorPropiedad == null)
                {
                    return "";
                }
                else
                {
                    return valorPropiedad;
                }
            }
        }

        /// <summary>
        /// Registered under the name "Text" with an empty-string default; every change, including
        /// binding updates, goes through Texto_PropertyChangedCallback.
        /// </summary>
        public static readonly DependencyProperty _texto = DependencyProperty.Register("Text", typeof(string), typeof(VelleLio.Silverlight.Controls.Etiqueta),
        new System.Windows.PropertyMetadata(
        "",new System.Windows.PropertyChangedCallback(Texto_PropertyChangedCallback)));

        /// <summary>
        /// Blanks a key of "0" when the label shows the Clave column inside a DataGridCell.
        /// </summary>
        private static void Texto_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            VelleLio.Silverlight.Controls.Etiqueta obj = (VelleLio.Silverlight.Controls.Etiqueta)d;

            if (obj.Parent != null)
            {
                if (obj.Parent.GetType() == typeof(DataGridCell))
                {
                    if (obj.PropiedadMapeo == "Clave")
                    {
                        if (e.NewValue != null && e.NewValue.ToString() == "0")
                        {
                            // Example: a row with Clave 0 shows an empty cell. Assigning ""
                            // re-enters this callback, and it stops there because "" is not "0".
                            obj.Text = "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like the other font, wrapping, foreground and decoration properties, this stores nothing
        /// here and forwards straight to txtEtiqueta.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public double FontSize
        {
            set
            {
                txtEtiqueta.FontSize = value;
            }

            get
            {
                return txtEtiqueta.FontSize;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public FontWeight FontWeight
        {
            set
            {
                txtEtiqueta.FontWeight = value;
            }

            get
            {
                return txtEtiqueta.FontWeight;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public string TextoAyudaHypervinculo
        {
            set
            {
                _textoAyudaHypervinculo = value;
            }

            get
            {
                return _textoAyudaHypervinculo;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public FontFamily FontFamily
        {
            set
            {
                txtEtiqueta.FontFamily = value;
            }

            get
            {
                return txtEtiqueta.FontFamily;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public TextWrapping TextWrapping
        {
            set
            {
                txtEtiqueta.TextWrapping = value;
            }

            get
            {
                return txtEtiqueta.TextWrapping;
            }
        }

        /// <summary>
        /// Only the cursor and opacity change here; clicks are still received, and the click
        /// handler checks this value before raising events.
        /// </summary>
        [CategoryAttribute("Propiedades VELLELIO")]
        public bool Habilitar
        {
            set
            {
                _habilitar = value;

                if (value)
                {
                    // Because EsHipervinculo also sets the cursor, whichever of the two properties
                    // is set last decides it.
                    txtEtiqueta.Cursor = Cursors.Hand;
                    txtEtiqueta.Opacity = 1;
                }
                else
                {
                    txtEtiqueta.Cursor = Cursors.Arrow;
                    txtEtiqueta.Opacity = 0.5;
                }
            }

            get
            {
                return _habilitar;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public TextAlignment TextAlignment
        {
            // The value is kept in the dependency property and copied to txtEtiqueta only in this
            // setter. The registered change callback takes no action.
            set
            {
                SetValue(VelleLio.Silverlight.Controls.Etiqueta._textAlignment, value);
                txtEtiqueta.TextAlignment = value;
            }

            get
            {
                return (TextAlignment)GetValue(VelleLio.Silverlight.Controls.Etiqueta._textAlignment);
            }
        }

        public static readonly DependencyProperty _textAlignment = DependencyProperty.Register("TextAlignment", typeof(TextAlignment), typeof(VelleLio.Silverlight.Controls.Etiqueta),
                                                                                new System.Windows.PropertyMetadata(System.Windows.TextAlignment.Left, new System.Windows.PropertyChangedCallback(TextAlignment_PropertyChangedCallback)));

        private static void TextAlignment_PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public Brush Foreground
        {
            set
            {
                txtEtiqueta.Foreground = value;
            }

            get
            {
                return txtEtiqueta.Foreground;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public TextDecorationCollection TextDecorations
        {
            set
            {
                txtEtiqueta.TextDecorations = value;
            }

            get
            {
                return txtEtiqueta.TextDecorations;
            }
        }

        [CategoryAttribute("Propiedades VELLELIO")]
        public bool EsHipervinculo
        {
            // Switching hyperlink mode overwrites Foreground, TextDecorations and Cursor on
            // txtEtiqueta. Set custom colors or decorations after this, or they are replaced by
            // blue and underline or by black and none.
            set
            {
                _esHipervinculo = value;

                if (_esHipervinculo)
                {
                    txtEtiqueta.Foreground = new SolidColorBrush(Colors.Blue);
                    txtEtiqueta.TextDecorations = System.Windows.TextDecorations.Underline;
                    txtEtiqueta.Cursor = Cursors.Hand;
                }
                else
                {
                    txtEtiqueta.TextDecorations = null;
                    txtEtiqueta.Foreground = new SolidColorBrush(Colors.Black);
                    txtEtiqueta.Cursor = Cursors.Arrow;

                }

            }

            get
            {
                return _esHipervinculo;
            }
        }


        #endregion

        #region Funciones y Procedimientos

        #endregion

        #endregion

        #region Eventos TxtEtiqueta

        /// <summary>
        /// Handles only hyperlink labels that have a click subscriber. It writes the help text
        /// first, then applies Habilitar to decide whether any event is raised.
        /// </summary>
        private void txtEtiqueta_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            #region Código para asignar texto de ayuda de hipervínculo

            if (Hipervinculo_onClick != null)
            {
                if (EsHipervinculo)
                {
                    // With Principal set, the help block named txtAyudaSuperADMINISTRADOR is
                    // looked up there and cast directly to ctrlBloqueTexto.
                    if (Principal != null)
                    {
                        ctrlBloqueTexto txtBloqueTexto = (ctrlBloqueTexto)Principal.FindName("txtAyudaSuperADMINISTRADOR");
                        txtBloqueTexto.Text = TextoAyudaHypervinculo;
                    }
                    else
                    {
                        // Without Principal, it searches up the tree for a DockPanel named dpPopup
                        // and writes to its txtAyudaPopup block if one exists.
                        object dp = AdministradorPersistencia.ObtenerPadre(typeof(DockPanel), this, "dpPopup");

                        if (dp != null)
                        {
                            DockPanel dpPadre = (DockPanel)dp;

                            if (dpPadre.FindName("txtAyudaPopup") != null)
                            {
                                ctrlBloqueTexto txtBloqueTexto = (ctrlBloqueTexto)dpPadre.FindName("txtAyudaPopup");
                                txtBloqueTexto.Text = TextoAyudaHypervinculo;
                            }
                        }
                    }

                    if (Habilitar)
                    {
                        // A first press starts the timer instead of raising the click at once, so
                        // a following double click can still cancel it.
                        if (!MouseButtonHelper.IsDoubleClick(sender, e))
                        {
                            int milesimas = 150;
                            EventHandler handle = (s, a) =>
                            {
                                if (!esDblClick)
                                {
                                    // Runs when the 150 ms timer fires. If a double click came in
                                    // the meantime, the flag suppresses the click. The flag is
                                    // then cleared either way, ready for the next gesture.
                                    Hipervinculo_onClick(this, new EventArgs());
                                }

                                esDblClick = false;

                            };

                            Tools.TimerUnaSolaVez(milesimas, handle);
                        }
                        else if (Hipervinculo_onDblClick != null)
                        {
                            esDblClick = true;

                            Hipervinculo_onDblClick(this, new EventArgs());
                        }
                    }
                }
            }

            #endregion
        }

        #endregion
    }
}
