/*
 * Turns a TextBox into read-only, wrapped, borderless text whose only interaction is a right-click
 * menu with one copy entry. The menu is created on the first right click and reused afterwards. A
 * left click or loss of focus hides it, and choosing the entry copies through ClipBoard.Copiar.
 * OnApplyTemplate strips the template's borders and background, and it relies on a specific
 * template layout.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;
using VelleLio.Silverlight.Controls.Core;
using VelleLio.Silverlight.Base;

namespace VelleLio.Silverlight.Controls
{
    public partial class ctrlBloqueTexto : TextBox
    {
        private Border _mouseOverBorder;
        private Border _readOnlyBorder;

        public ctrlBloqueTexto()
        {
            InitializeComponent();
            this.MouseRightButtonDown += new MouseButtonEventHandler(ctrlBloqueTexto_MouseRightButtonDown);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(ctrlBloqueTexto_MouseLeftButtonDown);
            this.LostFocus += new RoutedEventHandler(ctrlBloqueTexto_LostFocus);
        }

        /// <summary>
        /// Stays null until the first right click, so the other handlers must check it before use.
        /// </summary>
        private MenuClickDerecho _menu;

        /// <summary>
        /// Collapses the menu and closes its popup, so the menu does not stay open after the text
        /// loses focus.
        /// </summary>
        private void ctrlBloqueTexto_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_menu != null)
            {
                _menu.Visibility = System.Windows.Visibility.Collapsed;
                _menu.popUpMenu.IsOpen = false;
            }
        }

        private void ctrlBloqueTexto_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops it from reaching parent elements, even when no menu
            // exists yet.
            e.Handled = true;
            if (_menu != null)
            {
                _menu.Mostrar(false);
            }
        }

        /// <summary>
        /// Positions use GetPosition(null), which is relative to the application root rather than
        /// to this control.
        /// </summary>
        private void ctrlBloqueTexto_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            if (_menu == null)
            {
                _menu = new MenuClickDerecho();
                _menu.FocoItem = null;
                _menu.Fondo = null;
                // Only one item exists, the copy entry with an icon loaded from a relative path.
                _menu.Items = new ListaClickDerechoItem()
                {
                    new ClickDerechoItem(){ Habilitado = true,Nombre="Copiar", Texto="Copiar", Icono = new Image(){ Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("../Content/Imagenes/copiar.png", UriKind.RelativeOrAbsolute))}}
                };
                _menu.ClickMenu += new EventHandler(m_ClickMenu);
            }

            // A control with this specific Name gets its menu 15 pixels higher; every other
            // control places it at the pointer.
            if (this.Name.Equals("txtAyudaSuperADMINISTRADOR"))
            {
                _menu.PosicionarXY(e.GetPosition(null).X, e.GetPosition(null).Y - 15);
            }
            else
            {
                _menu.PosicionarXY(e.GetPosition(null).X, e.GetPosition(null).Y);
            }
            
            _menu.Mostrar(true);
        }

        /// <summary>
        /// Does not check which item was clicked; any ClickMenu event copies this control's text.
        /// </summary>
        private void m_ClickMenu(object sender, EventArgs e)
        {
            ClipBoard.Copiar(this);   
        }

        /// <summary>
        /// Assumes the template has a ScrollViewer named ContentElement inside a Border, whose
        /// parent Grid holds another Border as its first child. If the template differs, a cast
        /// yields null and the next member access throws.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Obtener border azul
            _mouseOverBorder = ((this.GetTemplateChild("ContentElement") as ScrollViewer).Parent as Border);

            // Obtener borde amarillo
            _readOnlyBorder = (((_mouseOverBorder.Parent as Grid).Children[0]) as Border);
            _readOnlyBorder.Background = new SolidColorBrush(Colors.Transparent);
            _readOnlyBorder.BorderThickness = new Thickness(0);

            // Quitar borde aro cuando hay foco en Control
            Background = new SolidColorBrush(Colors.Transparent);
            // Applied here rather than in the constructor, so these values are set each time the
            // template is applied.
            BorderThickness = new Thickness(0);
            Padding = new Thickness(0);
            TextWrapping = TextWrapping.Wrap;
            // Forced to read-only on every template application, so setting IsReadOnly false
            // beforehand does not last.
            IsReadOnly = true;
        }
    }
}
