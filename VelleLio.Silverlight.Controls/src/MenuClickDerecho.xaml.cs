/*
 * Builds a popup context menu from a list of item definitions and raises ClickMenu with the chosen
 * item's name. ConstruirMenu runs once, on Loaded or on the first Mostrar call. It creates an
 * outer bordered panel holding one Border per item, and each Border wraps a MenuContenedor with an
 * icon and a TextBlock. Each MenuContenedor is stored in _elementosMenu so HabilitarMenu can reach
 * it by index. Enabled state is not kept as a flag: the hover handler, the click handler and
 * HabilitarMenu all read or write the TextBlock's foreground, where LightGray means disabled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.Generic;
using System.Windows.Media.Effects;
using VelleLio.Silverlight.Base;
using System.ComponentModel;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class MenuClickDerecho : StackPanel
    {
        /// <summary>
        /// Contiene la lista de elementos del menu
        /// </summary>
        private ListaClickDerechoItem _items = new ListaClickDerechoItem();

        /// <summary>
        /// Controla la seleccion del elemento
        /// </summary>
        public event EventHandler ClickMenu;

        /// <summary>
        /// Encapsula el foco de los items
        /// </summary>
        private Brush _focoItem;
        /// <summary>
        /// Background given to an item while the mouse is over it. If it is still null when the
        /// menu is built, ConstruirMenu replaces it with a default two-stop gradient.
        /// </summary>
        public Brush FocoItem
        {
            get { return _focoItem; }
            set { _focoItem = value; }
        }

        /// <summary>
        /// Bordo del item cuando queda sobre el
        /// </summary>
        Brush _bordoItem;
        /// <summary>
        /// Border brush given to a hovered item. ConstruirMenu supplies no default for it, so
        /// whatever value it holds is assigned as is in bItem_MouseEnter.
        /// </summary>
        public Brush BordoItem
        {
            get { return _bordoItem; }
            set { _bordoItem = value; }
        }

        Brush _fondo = null;

        /// <summary>
        /// Background of the outer menu border. It is read only during the one-time build, so
        /// assigning a new brush afterwards does not change a menu that is already built.
        /// </summary>
        public Brush Fondo
        {
            get { return _fondo; }
            set { _fondo = value; }
        }

        /// <summary>
        /// Encapsula la lista de los elemento del menu
        /// </summary>
        public ListaClickDerechoItem Items
        {
            // The list is read only by ConstruirMenu's loop, so items added after the build never
            // appear.
            get
            {   return _items; }
            // Replacing the list after the build has no visible effect, because the build does not
            // run again once _contenidoConstruido is true.
            set
            { _items = value; }
        }

        /// <summary>
        /// Indica si ya construyo el menu
        /// </summary>
        bool _contenidoConstruido = false;

        /// <summary>
        /// Almacena los elementos de los menus
        /// </summary>
        IList<MenuContenedor> _elementosMenu = new List<MenuContenedor>();

                   /// <summary>
        /// Constructor del usuario control
        /// </summary>
        public MenuClickDerecho()
        {
            this.InitializeComponent();            
            // Building is deferred to Loaded so that Items and the brushes, which are set after
            // the constructor, are available when the menu is built.
            this.Loaded += new RoutedEventHandler(MenuClickDerecho_Loaded);
        }

        #region Eventos de usuario
        /// <summary>
        /// Construye el menu cuando ya esta cargado el ctrl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void MenuClickDerecho_Loaded(object sender, RoutedEventArgs e)
        {
            ConstruirMenu();
            // Right-button presses on the control are marked handled so they do not bubble to
            // parent elements.
            this.MouseRightButtonDown += (s, a) => { a.Handled = true; };

        }

        /// <summary>
        /// Chequea si se debe realizar la accion
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bool accionar = true;
            // The enabled state is recovered from the TextBlock at Children[1] of the
            // MenuContenedor. The cast chain assumes that sender is a Border created by
            // ConstruirMenu and that the foreground is a SolidColorBrush.
            SolidColorBrush colorFon = (SolidColorBrush)((TextBlock)((MenuContenedor)((Border)sender).Child).Children[1]).Foreground;
            // Colours are compared as strings, so only an exact LightGray counts as disabled and
            // any other foreground counts as enabled.
            if (colorFon.Color.ToString() == System.Windows.Media.Colors.LightGray.ToString())
            {
                accionar = false;
            }
            if (accionar) {
                if (ClickMenu != null)
                {
                    // The name carries the prefix added in ConstruirMenu, so an item whose Nombre
                    // is "Copiar" arrives as "itemMenuCopiar".
                    string nombreAccionado = ((MenuContenedor)((Border)sender).Child).Nombre;
                    // The item name string is passed as the sender argument, not the Border.
                    ClickMenu(nombreAccionado, new EventArgs());
                }
                // Hiding the menu and resetting the hover brushes happen even when no handler is
                // attached, so the item does not reappear highlighted when the menu is reopened.
                this.Visibility = Visibility.Collapsed;
                popUpMenu.IsOpen = false;
                ((Border)sender).BorderBrush = new SolidColorBrush(Colors.Transparent);
                ((Border)sender).Background = new SolidColorBrush(Colors.Transparent);
            }
        }

        /// <summary>
        /// Marca el evento como manejado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Handling the press keeps it from reaching elements under the menu. The action itself
            // runs on release in bItem_MouseLeftButtonUp.
            e.Handled = true;
        }

        /// <summary>
        /// Quita el foco del border cuando sale el mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bItem_MouseLeave(object sender, MouseEventArgs e)
        {
            ((Border)sender).BorderBrush = new SolidColorBrush(Colors.Transparent);
            ((Border)sender).Background = new SolidColorBrush(Colors.Transparent);
        }

        /// <summary>
        /// Indica con que estado se situo el mouse sobre el border
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bItem_MouseEnter(object sender, MouseEventArgs e)
        {
            bool accionar = true;
            SolidColorBrush colorFon = (SolidColorBrush)((TextBlock)((MenuContenedor)((Border)sender).Child).Children[1]).Foreground;
            // Same LightGray test as on click. Disabled items get no highlight, but
            // bItem_MouseLeave still resets them to transparent.
            if (colorFon.Color.ToString() == System.Windows.Media.Colors.LightGray.ToString())
            {
                accionar = false;
            }
            if (accionar)
            {
                ((Border)sender).BorderBrush = BordoItem;
                ((Border)sender).Background = FocoItem;
            }
            
        }

        #endregion

        #region Metodos internos

        /// <summary>
        /// Construye el menu segun los items configurados
        /// </summary>
        private void ConstruirMenu()
        {
            // Any exception is swallowed by the empty catch. _contenidoConstruido is set only at
            // the end of the try block, so it stays false and a later Mostrar call attempts the
            // build again.
            try
            {
                // This guard makes the build one-shot even though both the Loaded handler and
                // Mostrar call this method.
                if (!_contenidoConstruido)
                {
                    if (Fondo == null)
                    {
                        GradientStop grad1 = new GradientStop();

                        GradientStop grad2 = new GradientStop();

                        LinearGradientBrush linearGradient = new LinearGradientBrush();


                        grad1.Color = Tools.ObtenerColorPorHexa("#EEEEEE");

                        grad1.Offset = 1;
                        grad2.Color = Colors.White;
                        grad2.Offset = 0;


                        // StartPoint (0,1) to EndPoint (0,0) runs the gradient from bottom to top.
                        // grad2 at offset 0 sits at the bottom edge and grad1 at offset 1 sits at
                        // the top.
                        linearGradient.StartPoint = new Point(0, 1);
                        linearGradient.EndPoint = new Point(0, 0);
                        linearGradient.GradientStops = new GradientStopCollection();
                        linearGradient.GradientStops.Add(grad1);
                        linearGradient.GradientStops.Add(grad2);

                        Fondo = linearGradient;
                    }
                    if (FocoItem == null)
                    {

                        GradientStop grad1 = new GradientStop();

                        GradientStop grad2 = new GradientStop();

                        LinearGradientBrush linearGradient = new LinearGradientBrush();


                        grad1.Color = Tools.ObtenerColorPorHexa("#D9E8FB");

                        // With stops at 0.5 and 1, the lower half of the item is a solid grad1
                        // colour, and from the middle up it blends into grad2 at the top edge.
                        grad1.Offset = 0.5;
                        grad2.Color = Tools.ObtenerColorPorHexa("#F8FDFF");
                        grad2.Offset = 1;


                        linearGradient.StartPoint = new Point(0, 1);
                        linearGradient.EndPoint = new Point(0, 0);
                        linearGradient.GradientStops = new GradientStopCollection();
                        linearGradient.GradientStops.Add(grad1);
                        linearGradient.GradientStops.Add(grad2);

                        FocoItem = linearGradient;
                    }
                    //Contenedor
                    Border brdContenedor = new Border() { BorderThickness = new Thickness(1),
                        BorderBrush = new SolidColorBrush(Colors.LightGray),
                        Background = Fondo,
                        Child = new StackPanel()
                        {
                            Orientation = System.Windows.Controls.Orientation.Vertical
                        }
                    };
                    //Controles de usuario
                    stkContenido.Children.Add(brdContenedor);

                    // Right clicks on the content panel and on the container are also consumed,
                    // matching the handler on the control itself.
                    stkContenido.MouseRightButtonDown += (s, a) => { a.Handled = true; };
                    brdContenedor.MouseRightButtonDown += (s, a) => { a.Handled = true; };

                    // Items are added in list order, and _elementosMenu is filled in the same
                    // order, so an index passed to HabilitarMenu matches a position in Items. With
                    // an empty list the container is still added, but no shadow is set, because
                    // that assignment is inside the loop.
                    foreach (ClickDerechoItem item in Items)
                    {
                       
                        //Creo el border
                        Border bItem = new Border();
                        bItem.MouseEnter += new MouseEventHandler(bItem_MouseEnter);
                        bItem.MouseLeave += new MouseEventHandler(bItem_MouseLeave);
                        bItem.MouseLeftButtonDown += new MouseButtonEventHandler(bItem_MouseLeftButtonDown);
                        bItem.MouseLeftButtonUp += new MouseButtonEventHandler(bItem_MouseLeftButtonUp);
                        bItem.BorderThickness = new Thickness(1);
                        // Disabled items get an arrow cursor and enabled ones a hand cursor. The
                        // same choice is repeated on the inner MenuContenedor.
                        if (item.Habilitado == false)
                        {
                            bItem.Cursor = Cursors.Arrow;
                        }
                        else
                        {
                            bItem.Cursor = Cursors.Hand;
                        }
                        Image imgContenido = new Image() { Margin = new Thickness(2) };
                        if (item.Icono != null)
                        {
                            // Only the image source is copied into a new Image, so the Image
                            // object held by the item is never placed in this menu's tree.
                            imgContenido.Source = item.Icono.Source;
                        }

                        //Image border
                        Border bImagen = new Border() { Child = imgContenido, BorderThickness = new Thickness(0, 0, 1, 0), BorderBrush = new SolidColorBrush(Colors.LightGray) };


                        //Contenedor de imagen y descripcion en el mismo border que contiene todo el item
                        bItem.Child = new MenuContenedor()
                        {
                            Cursor = item.Habilitado == false ? Cursors.Arrow : Cursors.Hand,
                            Height = 20,
                            Nombre = string.Format("itemMenu{0}", item.Nombre),
                            Orientation = System.Windows.Controls.Orientation.Horizontal,
                            Children = {
                                    bImagen,
                                    new TextBlock {
                                        Foreground = item.Habilitado ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.LightGray),
                                        Text = item.Texto,
                                        VerticalAlignment = System.Windows.VerticalAlignment.Center,
                                        Margin = new Thickness(8,0, 0, 0)
                                    }
                            }
                        };
                        //Contiene el elmento en sus respectivos border para mostrar el efecto de sombra
                        _elementosMenu.Add((MenuContenedor)((StackPanel)((Border)bItem).Child));

                        // The shadow is reassigned on every pass with identical settings, so the
                        // menu ends up with the last one created.
                        stkContenido.Effect = new System.Windows.Media.Effects.DropShadowEffect()
                        {
                            Color = Colors.Black,
                            Opacity = .6,
                            BlurRadius = 10,
                            Direction = 320,
                            ShadowDepth = 7
                        };
                        //Agrega el item al menu
                        ((StackPanel)brdContenedor.Child).Children.Add(bItem);
                        // In design mode the popup is opened so the built menu can be seen in the
                        // designer.
                        if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(System.Windows.Application.Current.RootVisual))
                        {
                            popUpMenu.IsOpen = true;

                        }
                    }/* foreach*/
                    // This flag is reached only when every item was added without an exception.
                    _contenidoConstruido = true;
                }
            }
            catch { }
        }/*ConstruirMenu*/


        #endregion

        #region Metodos publicos

        /// <summary>
        /// Setea la visibilidad del menu
        /// </summary>
        /// <param name="mostrar"></param>
        public void Mostrar(bool mostrar)
        {
            // This covers a call made before Loaded has fired, so the menu has content the first
            // time it is shown.
            if (!_contenidoConstruido)
            {
                ConstruirMenu();
            }
            // Showing restores Visible, which undoes the Collapsed set by a click. Hiding only
            // closes the popup and leaves Visibility unchanged.
            if (mostrar)
            {
                this.Visibility = Visibility.Visible;
            }
            popUpMenu.IsOpen = mostrar;
        }


        /// <summary>
        /// Habilita o deshabilita el mentu según el indice
        /// </summary>
        /// <param name="indice"></param>
        public void HabilitarMenu(int indice, bool habilitar)
        {
            // Indices outside the list are ignored without error. For example, index 2 refers to
            // the third entry of Items.
            if (indice >= 0 && indice < _elementosMenu.Count)
            {
                ((TextBlock)((StackPanel)_elementosMenu[indice]).Children[1]).Foreground = habilitar ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.LightGray);
                // Changing the foreground is what actually disables the item, because the hover
                // and click handlers test it. The cursor is updated on both the container and its
                // parent Border to match what ConstruirMenu set.
                _elementosMenu[indice].Cursor = habilitar == false ? Cursors.Arrow : Cursors.Hand;
                ((Border)_elementosMenu[indice].Parent).Cursor = habilitar == false ? Cursors.Arrow : Cursors.Hand;
            }
        }

        /// <summary>
        /// Posiciona el popup en las coordenadas indicada
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void PosicionarXY(double x, double y)
        {
            // The position is applied as the popup's margin: x becomes the left margin, y the top
            // margin, and the right and bottom margins are zero.
            popUpMenu.Margin = new Thickness(x, y, 0, 0);
        }
        #endregion

    }

}
