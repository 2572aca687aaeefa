/*
 * Builds a Silverlight drop-down menu bar from a tree of MenuItem objects. Each top-level item
 * becomes a clickable row in a wrap panel, and each top-level item and each nested item with
 * children gets a Popup holding a vertical list; these are built recursively, so deeper levels sit
 * one menu width further right. Setting the MenuItem dependency property triggers DrawMenu, which
 * clears the panel, detaches old popups, rebuilds everything and registers items by Name in
 * menuDictionary, so the mouse handlers can find an item's popup from a row's Tag. The handlers
 * rely on the fixed order in which child elements are added to each row, reading highlights, texts
 * and images by index. A static selectedMenuLevel switches between click-to-open and
 * hover-to-switch behavior, and a click elsewhere in the parent closes all popups.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace VelleLio.ToolBar
{
    /// <summary>
    /// Grid subclass that hosts the top-level strip (stackPanel) and, as further children, one
    /// Popup per item that owns a dropdown; all visuals are created in code rather than from a
    /// template.
    /// </summary>
    public class Menu : Grid
    {
        #region properties

        /// <summary>
        /// Instance-level copies of the static registrations below, assigned in the constructor so
        /// callers can reach each DependencyProperty through a Menu instance; every instance points
        /// to the same registrations.
        /// </summary>
        public readonly DependencyProperty MenuItemProperty;
        public readonly DependencyProperty ImagesPathProperty;
        public readonly DependencyProperty CommandProperty;
        public readonly DependencyProperty BorderBrushProperty;
        public readonly DependencyProperty TopPanelBrushProperty;
        public readonly DependencyProperty ImageBackgroundBrushProperty;
        public readonly DependencyProperty FocusBrushProperty;
        public readonly DependencyProperty FocusBorderBrushProperty;
        public readonly DependencyProperty ForegroundProperty;
        public readonly DependencyProperty SubMenuForegroundProperty;
        public readonly DependencyProperty SubMenuBrushProperty;
        public readonly DependencyProperty SubMenuFocusBrushProperty;
        public readonly DependencyProperty BackgroundProperty;

        /// <summary>
        /// Each property-changed callback casts the target back to Menu and forwards to an instance
        /// handler that copies the new value into a private field; drawing reads those fields, so a
        /// change affects only rows drawn afterwards.
        /// </summary>
        private static readonly DependencyProperty menuItemPropertyShared = DependencyProperty.Register("MenuItem", typeof(MenuItem), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnMenuItemChanged(d, e)));
        private static readonly DependencyProperty imagesPathPropertyShared = DependencyProperty.Register("ImagesPath", typeof(string), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnImagesPathChanged(d, e)));
        private static readonly DependencyProperty commandPropertyShared = DependencyProperty.Register("Command", typeof(ICommand), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnCommandChanged(d, e)));
        private static readonly DependencyProperty borderBrushPropertyShared = DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnBorderBrushChanged(d, e)));
        private static readonly DependencyProperty topPanelBrushPropertyShared = DependencyProperty.Register("TopPanelBrush", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnTopPanelBrushChanged(d, e)));
        private static readonly DependencyProperty imageBackgroundBrushPropertyShared = DependencyProperty.Register("ImageBackgroundBrush", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnImageBackgroundBrushChanged(d, e)));
        private static readonly DependencyProperty focusBrushPropertyShared = DependencyProperty.Register("FocusBrush", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnFocusBrushChanged(d, e)));
        private static readonly DependencyProperty focusBorderBrushPropertyShared = DependencyProperty.Register("FocusBorderBrush", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnFocusBorderBrushChanged(d, e)));
        private static readonly DependencyProperty foregroundPropertyShared = DependencyProperty.Register("Foreground", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnForegroundChanged(d, e)));
        private static readonly DependencyProperty subMenuForegroundPropertyShared = DependencyProperty.Register("SubMenuForegroundProperty ", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnForegroundChanged(d, e)));
        private static readonly DependencyProperty subMenuBrushPropertyShared = DependencyProperty.Register("SubMenuBrushProperty ", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnForegroundChanged(d, e)));
        private static readonly DependencyProperty subMenuFocusBrushPropertyShared = DependencyProperty.Register("SubMenuFocusBrushProperty ", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnForegroundChanged(d, e)));
        private static readonly DependencyProperty backgroundPropertyShared = DependencyProperty.Register("Background", typeof(Brush), typeof(Menu), new PropertyMetadata(null, (d, e) => ((Menu)d).OnBackgroundChanged(d, e)));

        /// <summary>
        /// MouseOverMenu passes the normalized tooltip string as sender; MenuItemClicked passes the
        /// clicked MenuItem as sender; both use empty EventArgs.
        /// </summary>
        public event EventHandler MouseOverMenu;
        public event EventHandler MenuItemClicked;

        /// <summary>
        /// Static, so shared by every Menu; DrawMenu overwrites it for each top-level item with
        /// that item's Width (0 becomes 200), and CreateVerticalGrid reads it for the width of that
        /// item's dropdown and of every nested dropdown built in the same pass.
        /// </summary>
        private static double verticalMenuWidth = 200;
        /// <summary>
        /// Static mode flag shared by all Menu instances. At 0, hovering a top-level row only
        /// highlights it. At 1, set when a top-level row is clicked, hovering another top-level row
        /// closes every popup and opens that row's dropdown.
        /// </summary>
        private static int selectedMenuLevel = 0;
        private double _widthSum = 0;
        /// <summary>
        /// The top-level strip, stacked vertically; its width is set through CambiarAncho.
        /// </summary>
        private WrapPanel stackPanel = new WrapPanel();
        /// <summary>
        /// These fields hold the current look; DrawMenu and CreateVerticalGrid read foreground,
        /// focusBorderBrush and imagesPath at build time, so changing them later does not restyle
        /// rows that already exist.
        /// </summary>
        private Brush borderBrush = new SolidColorBrush(Color.FromArgb(255, 158, 169, 189));
        private Brush topPanelBrush;
        private Brush imageBackgroundBrush = new SolidColorBrush(Color.FromArgb(255, 216, 225, 240));
        private Brush focusBrush;
        private Brush focusBorderBrush = new SolidColorBrush(Color.FromArgb(255, 245, 195, 101));
        private Brush foreground = new SolidColorBrush(Colors.Black);
        private Brush background = new SolidColorBrush(Color.FromArgb(255, 200, 209, 224));
        /// <summary>
        /// Relative base folder for icon URIs; each icon path is this prefix plus a file name, so
        /// it needs its trailing slash.
        /// </summary>
        private string imagesPath = "Content/css/iconos/menu/";
        /// <summary>
        /// Set through the Command property and executed by clicks on enabled dropdown rows.
        /// </summary>
        private ICommand command;

        #endregion

        #region attributes

        /// <summary>
        /// Updated by MouseEnter and MouseLeave on this grid, so the parent's click handler can
        /// tell a click on the menu from one outside it.
        /// </summary>
        private bool isOverMenu = false;
        /// <summary>
        /// Maps item Name to item for every item placed in a dropdown and every item that owns one.
        /// Strip rows keep the Name in Tag and handlers use this map to find popups and to close
        /// them all.
        /// </summary>
        private Dictionary<string, MenuItem> menuDictionary = new Dictionary<string, MenuItem>();

        private IList<object[]> pops = new List<object[]>();

        #endregion

        #region constructor

        public Menu()
        {
            // Places the menu above its siblings when the parent is a Canvas.
            SetValue(Canvas.ZIndexProperty, 1000);

            MenuItemProperty = menuItemPropertyShared;
            ImagesPathProperty = imagesPathPropertyShared;
            CommandProperty = commandPropertyShared;
            BorderBrushProperty = borderBrushPropertyShared;
            TopPanelBrushProperty = topPanelBrushPropertyShared;
            ImageBackgroundBrushProperty = imageBackgroundBrushPropertyShared;
            FocusBrushProperty = focusBrushPropertyShared;
            FocusBorderBrushProperty = focusBorderBrushPropertyShared;
            ForegroundProperty = foregroundPropertyShared;
            SubMenuForegroundProperty = subMenuForegroundPropertyShared;
            SubMenuBrushProperty = subMenuBrushPropertyShared;
            SubMenuFocusBrushProperty = subMenuFocusBrushPropertyShared;
            BackgroundProperty = backgroundPropertyShared;

            // Default vertical gradient for the strip, top to bottom; it is replaced when
            // TopPanelBrush is set.
            topPanelBrush = new LinearGradientBrush()
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1),
                GradientStops = { new GradientStop { Offset = 0, Color = Color.FromArgb(255, 200, 209, 224) }, new GradientStop { Offset = 1, Color = Color.FromArgb(255, 158, 169, 189) } }
            };

            focusBrush = new LinearGradientBrush()
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(0, 1),
                GradientStops = { new GradientStop { Offset = 0, Color = Color.FromArgb(255, 255, 251, 241) }, new GradientStop { Offset = 1, Color = Color.FromArgb(255, 255, 220, 165) } }
            };

            stackPanel.Orientation = Orientation.Vertical;
            stackPanel.Background = topPanelBrush;
            stackPanel.VerticalAlignment = VerticalAlignment.Top;
            // Negative ZIndex keeps the strip beneath the popups, which are added later as further
            // children of this grid.
            stackPanel.SetValue(Canvas.ZIndexProperty, -5000);

            Children.Add(stackPanel);

            this.MouseEnter += (s1, e1) => { isOverMenu = true; };
            this.MouseLeave += (s2, e2) => { isOverMenu = false; };

            // The subscription waits for Loaded because Parent is set only once the control is in
            // the tree; the cast requires a FrameworkElement parent, and a null parent throws
            // here.
            this.Loaded += (s3, e3) =>
                                {
                                    FrameworkElement docElement = (FrameworkElement)Parent;
                                    docElement.MouseLeftButtonUp += (s4, e4) =>
                                    {
                                        // A left click anywhere in the parent while the pointer is
                                        // not over the menu closes every popup and returns to
                                        // hover-only mode.
                                        if (!isOverMenu)
                                        {
                                            foreach (KeyValuePair<string, MenuItem> temp in menuDictionary)
                                                if (temp.Value.MenuGrid != null) temp.Value.MenuGrid.IsOpen = false;
                                            selectedMenuLevel = 0;
                                        }
                                    };
                                };
        }

        #endregion

        /// <summary>
        /// Sets the strip width and forces a synchronous layout pass, so the height read by
        /// ObtenerAltoMenu reflects the new width without waiting for the next render.
        /// </summary>
        public void CambiarAncho(double ancho)
        {
            stackPanel.Width= ancho;
            stackPanel.UpdateLayout();
           
        }

        /// <summary>
        /// Returns the laid-out height of the strip, which stays 0 until the first layout pass.
        /// </summary>
        public double ObtenerAltoMenu()
        {
          return  stackPanel.ActualHeight;
        }

        #region methods

        /// <summary>
        /// Walks the tree depth-first and detaches each item's popup by clearing its Tag and the
        /// MenuGrid reference, so stale popups from an earlier drawing are no longer reached
        /// through the items. Items without a popup are skipped. The recursion follows MenuItems,
        /// which must not be null.
        /// </summary>
        public void ClearReferences(MenuItem menuItem)
        {
            foreach (MenuItem subMenuItem in menuItem.MenuItems)
                ClearReferences(subMenuItem);
            if (menuItem.MenuGrid != null)
            {
                menuItem.MenuGrid.Tag = null;
                menuItem.MenuGrid = null;
            }
        }

        /// <summary>
        /// Appends child to the item registered under "mnuRecentFiles", throwing
        /// KeyNotFoundException if no item has that name. It then rebuilds the whole menu from the
        /// MenuItem property, because dropdowns are built once and nothing here watches the
        /// collection.
        /// </summary>
        public void AddMenuItem(MenuItem parent, MenuItem child)
        {
            menuDictionary["mnuRecentFiles"].MenuItems.Add(child);
            stackPanel.Children.Clear();
            ClearReferences(MenuItem);
            menuDictionary.Clear();
            DrawMenu(this, MenuItem);
        }

        /// <summary>
        /// Rebuilds the top strip from menuItem's children. For each child it creates a row with
        /// icons, text and focus rectangles, then builds that child's dropdown through
        /// CreateVerticalGrid. A null menuItem returns before anything is cleared, leaving the
        /// previous drawing in place.
        /// </summary>
        private void DrawMenu(Menu menu, MenuItem menuItem)
        {
            if (menuItem == null) return;
            stackPanel.Children.Clear();
            ClearReferences(menuItem);
            menuDictionary.Clear();
            // Left offset passed to each dropdown and advanced after each row; the click and hover
            // handlers overwrite the popup margin when it opens.
            double currentWidth = 0;
            foreach (MenuItem subMenuItem in menuItem.MenuItems)
            {
                // ParentName lets HideSiblings find the parent later, and Level feeds the Level <
                // 2 check and the ZIndex in CreateVerticalGrid, so the root's own Level sets the
                // base for both.
                subMenuItem.ParentName = menuItem.Name;
                subMenuItem.Level = menuItem.Level + 1;
                double currentHeight = 0;

                // The 22-pixel left margin leaves room for the icon in front of the text.
                TextBlock txt = new TextBlock() { Text = subMenuItem.Text, Margin = new Thickness(22, 4, 4, 4), VerticalAlignment = System.Windows.VerticalAlignment.Center, Foreground = foreground };

                LinearGradientBrush linearGradientBrushFocus = new LinearGradientBrush
                {
                    StartPoint = new Point(0, 1),
                    EndPoint = new Point(1, 0),
                    GradientStops = { new GradientStop { Color = ObtenerColorPorHexa("#D9E8FB"), Offset = .5 }, new GradientStop { Color = ObtenerColorPorHexa("#F8FDFF"), Offset = 1 } }
                };

                Rectangle borderInsideFocus = new Rectangle()
                {
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    StrokeDashArray = new DoubleCollection()
                                          {
                                             10, 2
                                          },
                    Visibility = System.Windows.Visibility.Collapsed,
                    Margin = new Thickness(22, 2, 2, 2),
                    RadiusX = 2,
                    RadiusY = 2
                };

                Rectangle borderFocus = new Rectangle()
                {
                    Stroke = focusBorderBrush,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch,
                    VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                    Visibility = System.Windows.Visibility.Collapsed,
                    Margin = new Thickness(22, 2, 2, 2),
                    RadiusX = 2,
                    RadiusY = 2
                };

                // Child order matters: grid_MouseEnter and grid_MouseLeave address children by
                // index (0 submenu image, 1 icon, 2 focus border), so inserting or reordering the
                // Add calls below changes what they toggle.
                Grid gridLevel1 = new Grid();

                Image imgSubSubMenu = new Image() { Width = 16, Height = 16, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(4, 0, 0, 0) };
                imgSubSubMenu.SetValue(Grid.ColumnProperty, 0);
                Image imgSubMenu = new Image() { Width = 16, Height = 16, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(0, 0, 0, 0), Visibility = subMenuItem.MenuItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed };
                imgSubMenu.SetValue(Grid.ColumnProperty, 3);

                // Without an explicit path the icon defaults to imagesPath + Name + ".png"; for
                // example, Name "mnuFile" with the default folder gives
                // "Content/css/iconos/menu/mnuFile.png". The path is written back to the item, so
                // later redraws reuse it even if ImagesPath changes.
                if (subMenuItem.ImagePath == null)
                    subMenuItem.ImagePath = string.Format("{0}{1}.png", imagesPath, subMenuItem.Name);

                if (subMenuItem.ImagePath != null)
                {
                    imgSubSubMenu.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(subMenuItem.ImagePath, UriKind.Relative));
                }

                Image arrowImage = new Image()
                {
                    Width = 16,
                    Height = 16,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(txt.ActualWidth + 32, 0, -6, 0),
                };

                arrowImage.SetValue(Grid.ColumnProperty, 3);

                txt.Cursor = System.Windows.Input.Cursors.Hand;
                borderFocus.Cursor = System.Windows.Input.Cursors.Hand;
                borderInsideFocus.Cursor = System.Windows.Input.Cursors.Hand;

                // The tooltip goes on the text and on both focus rectangles, so it appears
                // wherever the pointer lands on the row.
                if (!string.IsNullOrEmpty(subMenuItem.ToolTip))
                {
                    ToolTipService.SetToolTip(txt, subMenuItem.ToolTip);
                    ToolTipService.SetToolTip(borderFocus, subMenuItem.ToolTip);
                    ToolTipService.SetToolTip(borderInsideFocus, subMenuItem.ToolTip);
                }

                gridLevel1.Children.Add(imgSubMenu);
                gridLevel1.Children.Add(imgSubSubMenu);
                gridLevel1.Children.Add(borderFocus);
                gridLevel1.Children.Add(txt);
                gridLevel1.Children.Add(borderInsideFocus);
                gridLevel1.Children.Add(arrowImage);
                // Tag holds the item's Name, which gridLevel1_MouseLeftButtonUp and
                // grid_MouseEnter look up in menuDictionary; CreateVerticalGrid below registers it
                // for every row.
                gridLevel1.Tag = subMenuItem.Name;

                gridLevel1.MouseEnter += new MouseEventHandler(grid_MouseEnter);
                gridLevel1.MouseLeave += new MouseEventHandler(grid_MouseLeave);
                gridLevel1.MouseLeftButtonUp += new MouseButtonEventHandler(gridLevel1_MouseLeftButtonUp);
                // Marking right-button-down handled stops it bubbling to the parent and suppresses
                // Silverlight's default right-click menu over the row.
                gridLevel1.MouseRightButtonDown += (s, a) => { a.Handled = true; };

                menu.stackPanel.Children.Add(gridLevel1);

                TextBlock txt2 = new TextBlock() { Text = subMenuItem.Text, Margin = new Thickness(1, 1, 4, 4), VerticalAlignment = System.Windows.VerticalAlignment.Center, Foreground = foreground };

                Grid grdHorizontal = null;
                // A Width of 0 on the item means the 200-pixel default. The static is set before
                // CreateVerticalGrid, so the dropdown and all its nested levels use this width.
                verticalMenuWidth = subMenuItem.Width;
                if (verticalMenuWidth.Equals(0))
                {
                    verticalMenuWidth = 200;
                }
                grdHorizontal = CreateVerticalGrid(menu, currentWidth, currentHeight, subMenuItem, txt2, grdHorizontal);

                // For example, a text 60 pixels wide moves the next dropdown's left offset by 102.
                currentWidth += txt.ActualWidth + 42;
            }
        }

        /// <summary>
        /// Parses "#RRGGBB" into an opaque Color by reading characters 1–2, 3–4 and 5–6 as hex
        /// bytes; "#D9E8FB" gives R=217, G=232, B=251 with alpha 255. A string shorter than seven
        /// characters makes Substring throw ArgumentOutOfRangeException, and non-hex digits make
        /// Convert.ToByte throw FormatException.
        /// </summary>
        public static System.Windows.Media.Color ObtenerColorPorHexa(string color)
        {
            byte alpha = Convert.ToByte("FF", 16);
            byte red = Convert.ToByte(color.Substring(1, 2), 16);
            byte green = Convert.ToByte(color.Substring(3, 2), 16);
            byte blue = Convert.ToByte(color.Substring(5, 2), 16);
            System.Windows.Media.Color myColor = System.Windows.Media.Color.FromArgb(alpha, red, green, blue);
            return myColor;
        }

        /// <summary>
        /// Builds the dropdown for parentMenuItem as a Popup added to parentGrid and stores it in
        /// parentMenuItem.MenuGrid. It recurses for every child that has children of its own,
        /// shifting the nested dropdown right by verticalMenuWidth and down to that child's row
        /// offset. The grdVertical argument is replaced at once and the new grid is returned. Each
        /// call registers parentMenuItem with Dictionary.Add, so a Name already present throws
        /// ArgumentException.
        /// </summary>
        public Grid CreateVerticalGrid(Grid parentGrid, double currentLeftMargin, double currentTopMargin, MenuItem parentMenuItem, TextBlock txt, Grid grdVertical)
        {
            // Holds one row per item. It is painted with SubMenuBrush, read straight from the
            // dependency property; a null brush leaves the list transparent.
            Grid contentGrid = new Grid()
                                   {
                                       Width = verticalMenuWidth,
                                       HorizontalAlignment = HorizontalAlignment.Left,
                                       VerticalAlignment = VerticalAlignment.Top,
                                       Background = SubMenuBrush
                                   };

            // Outer layout: row 0 is an empty 22-pixel band and row 1 holds the bordered list,
            // growing by 22 per item. With three items the rows are 22 and 88, and
            // ObtenerTotalAlto returns 110.
            grdVertical = new Grid()
            {
                Margin = new Thickness(currentLeftMargin, currentTopMargin, 0, 0),
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
            };

            grdVertical.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(22) });
            grdVertical.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(22) });

            // Every layer of the dropdown marks right-button-down handled, as the strip rows do.
            grdVertical.MouseRightButtonDown += (s, a) => { a.Handled = true; };

            Popup popup = new Popup();

            popup.MouseRightButtonDown += (s, a) => { a.Handled = true; };

            // The popup is reachable only through the item; the handlers open and close it through
            // MenuGrid.IsOpen and move it through Popup.Margin.
            parentMenuItem.MenuGrid = popup;

            // Popups at every depth become direct children of the Menu passed in from DrawMenu,
            // because the recursion passes the same parentGrid.
            parentGrid.Children.Add(popup);

            parentGrid.MouseRightButtonDown += (s, a) => { a.Handled = true; };

            Border borderGrid = new Border()
                               {
                                   CornerRadius = new CornerRadius(2),
                                   BorderBrush = new SolidColorBrush(Colors.Gray),
                                   BorderThickness = new Thickness(1),
                                   HorizontalAlignment = HorizontalAlignment.Left,
                                   VerticalAlignment = VerticalAlignment.Top,
                                   Child = contentGrid,
                                   RenderTransform = new TranslateTransform() { Y = 0 }
                               };

            // Row 1 places the list below the 22-pixel band.
            borderGrid.SetValue(Grid.RowProperty, 1);

            grdVertical.Children.Add(borderGrid);
            popup.Child = grdVertical;

            Rectangle rect = new Rectangle() { Margin = new Thickness(0, 0, 0, 0), HorizontalAlignment = HorizontalAlignment.Stretch, Stroke = new SolidColorBrush(Colors.Transparent), VerticalAlignment = System.Windows.VerticalAlignment.Top, Height = 1 };
            rect.SetValue(Grid.RowProperty, 1);

            Rectangle rectYellow = new Rectangle() { Margin = new Thickness(0, 5, 0, 0), Fill = new SolidColorBrush(Colors.Transparent), VerticalAlignment = System.Windows.VerticalAlignment.Top, HorizontalAlignment = System.Windows.HorizontalAlignment.Left, Width = 1, Height = 22 };
            rectYellow.SetValue(Grid.RowProperty, 0);
            rectYellow.SetValue(Grid.RowSpanProperty, 2);

            // Only dropdowns owned by items with Level below 2 get the two transparent rectangles;
            // with a root at Level 0 these are the top-level dropdowns.
            if (parentMenuItem.Level < 2)
            {
                grdVertical.Children.Add(rect);
                grdVertical.Children.Add(rectYellow);
            }

            // Row index inside contentGrid; every item, separators and headings included, takes
            // one row.
            int rows = 0;
            foreach (MenuItem subMenuItem in parentMenuItem.MenuItems)
            {
                subMenuItem.ParentName = parentMenuItem.Name;
                subMenuItem.Level = parentMenuItem.Level + 1;

                Rectangle bodyFocus = new Rectangle() { Fill = SubMenuFocusBrush, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Stretch, Visibility = System.Windows.Visibility.Collapsed, Margin = new Thickness(1, 0, 10, 0), RadiusX = 2, RadiusY = 2 };
                Rectangle borderFocus = new Rectangle() { Stroke = focusBorderBrush, HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Stretch, Visibility = System.Windows.Visibility.Collapsed, Margin = new Thickness(1, 0, 10, 0), RadiusX = 2, RadiusY = 2 };
                Rectangle rect2 = new Rectangle() { Height = 1, Fill = new SolidColorBrush(Color.FromArgb(255, 160, 160, 160)), HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0) };
                rect2.SetValue(Grid.ColumnProperty, 1);
                rect2.SetValue(Grid.ColumnSpanProperty, 2);
                Border bodyBorder = new Border()
                {
                    Width = 24,
                    Height = 22,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    BorderThickness = new Thickness(0, 0, 1, 0),
                    BorderBrush = new SolidColorBrush(Colors.LightGray),
                };
                // Disabled items draw icon, arrow and text at half opacity, and the handlers skip
                // highlighting, MenuItemClicked and the command for them.
                Image imgLead = new Image()
                {
                    Width = 16,
                    Height = 16,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(4, 0, 0, 0),
                    Opacity = subMenuItem.IsEnabled ? 1 : .5
                };

                imgLead.SetValue(Grid.ColumnProperty, 0);

                Image imgTrail = new Image()
                {
                    Width = 16,
                    Height = 16,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(4, 0, 0, 0),
                    Opacity = subMenuItem.IsEnabled ? 1 : .5
                };

                imgTrail.SetValue(Grid.ColumnProperty, 3);

                Image arrowImage = new Image()
                {
                    Width = 16,
                    Height = 16,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Margin = new Thickness(0, 0, 0, 0),
                    Opacity = subMenuItem.IsEnabled ? 1 : .5
                };

                arrowImage.SetValue(Grid.ColumnProperty, 2);
                // The arrow is loaded from imagesPath + "Arrow.png" and shown only when the item
                // has children.
                arrowImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("{0}Arrow.png", imagesPath), UriKind.Relative));
                arrowImage.Visibility = subMenuItem.MenuItems.Count > 0 ? Visibility.Visible : Visibility.Collapsed;

                // Checkable items replace any icon: checked ones get "Checked.png" from imagesPath
                // and unchecked ones get none. Other items keep an explicit ImagePath or default
                // to imagesPath + Name + ".png". The result is written back to the item.
                if (subMenuItem.IsCheckable)
                {
                    if (subMenuItem.IsChecked)
                        subMenuItem.ImagePath = string.Format("{0}Checked.png", imagesPath);
                    else
                        subMenuItem.ImagePath = null;
                }
                else
                {
                    if (subMenuItem.ImagePath == null)
                        subMenuItem.ImagePath = string.Format("{0}{1}.png", imagesPath, subMenuItem.Name);
                }

                if (subMenuItem.ImagePath != null)
                {
                    imgLead.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(subMenuItem.ImagePath, UriKind.Relative));
                    // The trailing image is loaded only when the item has an icon, and it is
                    // attached to the row further down only if the item has children.
                    imgTrail.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(imagesPath + "subMenu.png", UriKind.Relative));
                }

                TextBlock txt3 = new TextBlock() { Text = subMenuItem.Text, Margin = new Thickness(8, 4, 8, 4), VerticalAlignment = System.Windows.VerticalAlignment.Center, Foreground = SubMenuForeground, Opacity = subMenuItem.IsEnabled ? 1 : .5 };
                txt3.Cursor = System.Windows.Input.Cursors.Hand;
                if (!string.IsNullOrEmpty(subMenuItem.ToolTip))
                {
                    ToolTipService.SetToolTip(txt3, subMenuItem.ToolTip);
                }
                Grid gridLevel2 = new Grid();
                gridLevel2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(24) });
                // The middle column is the menu width minus 40 (160 for the default 200), between
                // two 24-pixel columns for icon and arrow.
                gridLevel2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(verticalMenuWidth - 40) });
                gridLevel2.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(24), MinWidth = 24 });
                bodyFocus.SetValue(Grid.ColumnProperty, 0);
                bodyFocus.SetValue(Grid.ColumnSpanProperty, 3);
                txt3.SetValue(Grid.ColumnProperty, 1);
                borderFocus.SetValue(Grid.ColumnProperty, 0);
                borderFocus.SetValue(Grid.ColumnSpanProperty, 3);
                // One 22-pixel row per item; a separator shrinks its own row to 2 just below.
                contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(22) });

                // Text "-" marks a separator: only the left border and a thin line are added, with
                // no mouse handlers, so it cannot be highlighted or clicked. Text must not be null
                // here.
                if (subMenuItem.Text.Equals("-"))
                {
                    gridLevel2.Children.Add(bodyBorder);
                    gridLevel2.Children.Add(rect2);
                    contentGrid.RowDefinitions[contentGrid.RowDefinitions.Count - 1].Height = new GridLength(2);
                    rect2.SetValue(Grid.ColumnProperty, 1);
                    rect2.SetValue(Grid.ColumnSpanProperty, 2);
                }
                else if (subMenuItem.Text.IndexOf("titulo-") != -1)
                {
                    TextBlock txtTitle = new TextBlock() { Text = subMenuItem.Text.Split('-')[1], TextAlignment = TextAlignment.Center, FontWeight = FontWeights.Bold, FontStyle = FontStyles.Italic, Margin = new Thickness(8, 4, 8, 4), VerticalAlignment = System.Windows.VerticalAlignment.Center, Foreground = new SolidColorBrush(Colors.Black), Opacity = subMenuItem.IsEnabled ? 1 : .5 };
                    txtTitle.SetValue(Grid.ColumnProperty, 1);
                    gridLevel2.Children.Add(bodyBorder);
                    gridLevel2.Children.Add(txtTitle);
                }
                else
                {
                    // For normal rows the Add order gives indexes 0 left border, 1 focus fill, 2
                    // icon, 3 text, 4 arrow, 5 focus border, and 6 trailing image when the item
                    // has children. gridLevel2_MouseEnter, gridLevel2_MouseLeave and
                    // gridLevel2_MouseLeftButtonUp rely on these indexes.
                    gridLevel2.Children.Add(bodyBorder);
                    gridLevel2.Children.Add(bodyFocus);
                    gridLevel2.Children.Add(imgLead);
                    gridLevel2.Children.Add(txt3);
                    gridLevel2.Children.Add(arrowImage);
                    gridLevel2.Children.Add(borderFocus);

                    gridLevel2.MouseEnter += new MouseEventHandler(gridLevel2_MouseEnter);
                    gridLevel2.MouseLeave += new MouseEventHandler(gridLevel2_MouseLeave);
                    gridLevel2.MouseLeftButtonUp += new MouseButtonEventHandler(gridLevel2_MouseLeftButtonUp);
                    gridLevel2.MouseRightButtonDown += (s, a) => { a.Handled = true; };
                }
                // Unlike the strip rows, which store the Name, dropdown rows store the MenuItem
                // itself in Tag; the handlers cast it back.
                gridLevel2.Tag = subMenuItem;
                gridLevel2.SetValue(Grid.RowProperty, rows);
                contentGrid.Children.Add(gridLevel2);
                // Grows row 1 by 22 for every item whatever its kind, so the total height is 22 +
                // 22 × (items + 1).
                grdVertical.RowDefinitions[1].Height = new GridLength(grdVertical.RowDefinitions[1].Height.Value + 22);
                rows++;

                if (subMenuItem.MenuItems.Count > 0)
                {
                    gridLevel2.Children.Add(imgTrail);
                    // The nested dropdown is placed one menu width to the right at this item's
                    // vertical offset; the offset has not yet been advanced for this item, so the
                    // nested list starts level with it.
                    CreateVerticalGrid(parentGrid, currentLeftMargin + verticalMenuWidth, currentTopMargin, subMenuItem, txt, grdVertical);
                }

                gridLevel2.Visibility = Visibility.Visible;

                // Running vertical offset: separators add 2, all other items add 22.
                if (subMenuItem.Text.Equals("-"))
                {
                    currentTopMargin += 2;
                }
                else
                {
                    currentTopMargin += 22;
                }

                // Items with children were already added by their own recursive call, so the check
                // avoids a duplicate-key exception for them.
                if (!menuDictionary.ContainsKey(subMenuItem.Name))
                    menuDictionary.Add(subMenuItem.Name, subMenuItem);
            }

            grdVertical.Visibility = Visibility.Visible;

            grdVertical.MouseLeave += new MouseEventHandler(grdVertical_MouseLeave);

            // Registers the owner of this dropdown; top-level items enter the dictionary only
            // here.
            menuDictionary.Add(parentMenuItem.Name, parentMenuItem);

            // Deeper levels get a higher ZIndex, for example 300 at Level 3.
            grdVertical.SetValue(Canvas.ZIndexProperty, parentMenuItem.Level * 100);

            return grdVertical;
        }

        /// <summary>
        /// Closes the popups of every other child of menuItem's parent, found through ParentName in
        /// menuDictionary, and recurses into each of those siblings' children to close popups
        /// opened further down those branches. An item with a null ParentName is left alone, and a
        /// ParentName missing from the dictionary throws KeyNotFoundException.
        /// </summary>
        public void HideSiblings(MenuItem menuItem)
        {
            if (menuItem.ParentName != null)
            {
                MenuItem parentMenuItem = menuDictionary[menuItem.ParentName];

                foreach (MenuItem subMenuItem in parentMenuItem.MenuItems)
                    if (subMenuItem.Name != menuItem.Name)
                    {
                        if (menuDictionary.ContainsKey(subMenuItem.Name))
                        {
                            if (menuDictionary[subMenuItem.Name].MenuGrid != null) menuDictionary[subMenuItem.Name].MenuGrid.IsOpen = false;
                        }
                        foreach (MenuItem subSubMenuItem in subMenuItem.MenuItems)
                            HideSiblings(subSubMenuItem);
                    }
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Root of the menu tree; only its children appear in the strip. Setting it redraws through
        /// OnMenuItemChanged, so set ImagesPath, Foreground, SubMenuBrush, SubMenuForeground and
        /// SubMenuFocusBrush first.
        /// </summary>
        public MenuItem MenuItem
        {
            get { return (MenuItem)GetValue(MenuItemProperty); }
            set { SetValue(MenuItemProperty, value); }
        }

        public string ImagesPath
        {
            get { return (string)GetValue(ImagesPathProperty); }
            set { SetValue(ImagesPathProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        public Brush TopPanelBrush
        {
            get { return (Brush)GetValue(TopPanelBrushProperty); }
            set { SetValue(TopPanelBrushProperty, value); }
        }

        public Brush ImageBackgroundBrush
        {
            get { return (Brush)GetValue(ImageBackgroundBrushProperty); }
            set { SetValue(ImageBackgroundBrushProperty, value); }
        }

        public Brush FocusBrush
        {
            get { return (Brush)GetValue(FocusBrushProperty); }
            set { SetValue(FocusBrushProperty, value); }
        }

        public Brush FocusBorderBrush
        {
            get { return (Brush)GetValue(FocusBorderBrushProperty); }
            set { SetValue(FocusBorderBrushProperty, value); }
        }

        public Brush Foreground
        {
            get { return (Brush)GetValue(ForegroundProperty); }
            set { SetValue(ForegroundProperty, value); }
        }

        public Brush SubMenuBrush
        {
            get { return (Brush)GetValue(SubMenuBrushProperty); }
            set { SetValue(SubMenuBrushProperty, value); }
        }

        public Brush SubMenuFocusBrush
        {
            get { return (Brush)GetValue(SubMenuFocusBrushProperty); }
            set { SetValue(SubMenuFocusBrushProperty, value); }
        }

        public Brush SubMenuForeground
        {
            get { return (Brush)GetValue(SubMenuForegroundProperty); }
            set { SetValue(SubMenuForegroundProperty, value); }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        #endregion

        #region onChanged

        /// <summary>
        /// The callback runs only when the value changes, so assigning the same root again does not
        /// redraw; AddMenuItem calls DrawMenu directly instead.
        /// </summary>
        public void OnMenuItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Menu menu = (Menu)d;
            MenuItem menuItem = (MenuItem)e.NewValue;
            DrawMenu(menu, menuItem);
        }

        public void OnImagesPathChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // A null value makes ToString throw NullReferenceException; the new prefix is used
            // only by rows drawn or clicked afterwards.
            imagesPath = e.NewValue.ToString();
        }

        public void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            command = (ICommand)e.NewValue;
        }

        public void OnBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            borderBrush = (Brush)e.NewValue;
        }

        public void OnTopPanelBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            topPanelBrush = (Brush)e.NewValue;
            // Unlike the other brush handlers, this one also repaints the existing strip
            // immediately.
            stackPanel.Background = topPanelBrush;
        }

        public void OnImageBackgroundBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            imageBackgroundBrush = (Brush)e.NewValue;
        }

        public void OnFocusBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            focusBrush = (Brush)e.NewValue;
        }

        public void OnFocusBorderBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            focusBorderBrush = (Brush)e.NewValue;
        }

        public void OnForegroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreground = (Brush)e.NewValue;
        }

        public void OnBackgroundChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            background = (Brush)e.NewValue;
        }

        #endregion

        /// <summary>
        /// Closes every registered popup without touching selectedMenuLevel, so after a
        /// click-opened menu the next hover over a top-level row still opens its dropdown.
        /// </summary>
        public void hideMenus()
        {
            foreach (KeyValuePair<string, MenuItem> temp in menuDictionary)
                if (temp.Value.MenuGrid != null) temp.Value.MenuGrid.IsOpen = false;
        }

        /// <summary>
        /// Click on a dropdown row: returns to hover-only mode, closes all popups when the item is
        /// enabled, toggles the check state, then notifies. A click on a disabled row leaves its
        /// popups open.
        /// </summary>
        private void gridLevel2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            selectedMenuLevel = 0;

            Grid sndr = (Grid)sender;
            MenuItem menuItem = (MenuItem)sndr.Tag;

            if (menuItem.IsEnabled)
            {
                foreach (KeyValuePair<string, MenuItem> temp in menuDictionary)
                    if (temp.Value.MenuGrid != null) temp.Value.MenuGrid.IsOpen = false;
            }

            if (menuItem.IsCheckable)
            {
                menuItem.IsChecked = !menuItem.IsChecked;
                // Child 2 is the leading icon of a normal row; it is updated in place instead of
                // rebuilding the menu, and the state stored on the item makes the next DrawMenu
                // draw the same mark.
                Image image = (Image)sndr.Children[2];
                if (menuItem.IsChecked)
                    image.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(string.Format("{0}Checked.png", imagesPath), UriKind.Relative));
                else
                    image.Source = null;
            }
            // The event fires only for enabled leaf items. The command below runs for every click
            // on an enabled item, whether or not it has a submenu.
            if (MenuItemClicked != null)
                if (menuItem.MenuItems.Count == 0)
                {
                    if (menuItem.IsEnabled)
                    {
                        MenuItemClicked(menuItem, new EventArgs());
                    }
                }

            // The command receives the clicked MenuItem as its parameter.
            if (command != null && menuItem.IsEnabled) command.Execute(menuItem);
        }

        private void gridLevel2_MouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the focus fill (child 1) and the focus border (child 5); separators and
            // headings never get this handler, so these indexes always exist.
            Grid sndr = (Grid)sender;
            ((Rectangle)sndr.Children[1]).Visibility = System.Windows.Visibility.Collapsed;
            ((Rectangle)sndr.Children[5]).Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Hover on a dropdown row. Enabled rows show their focus visuals and, when the text has a
        /// tooltip, raise MouseOverMenu with the tooltip text as sender. The row's own dropdown
        /// then opens for any item with children, enabled or not, and HideSiblings closes the other
        /// branches at this level.
        /// </summary>
        private void gridLevel2_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid sndr = (Grid)sender;
            MenuItem menuItem = (MenuItem)sndr.Tag;

            if (menuItem.IsEnabled)
            {
                ((Rectangle)sndr.Children[1]).Visibility = System.Windows.Visibility.Visible;

                // Child 3 is the text block, the only element of a dropdown row that is given a
                // tooltip.
                object objTooltip = ToolTipService.GetToolTip(sndr.Children[3]);

                if (objTooltip != null)
                {
                    if (MouseOverMenu != null)
                    {
                        MouseOverMenu(GetToolTip(objTooltip.ToString()), new EventArgs());
                    }
                }

                ((Rectangle)sndr.Children[5]).Visibility = System.Windows.Visibility.Visible;
            }

            if (menuItem.MenuGrid != null)
            {
                menuItem.MenuGrid.IsOpen = true;
            }

            HideSiblings(menuItem);
        }

        /// <summary>
        /// Normalizes a tooltip to end with a period: "Save" becomes "Save.", "Done." stays as it
        /// is, and null or empty becomes "".
        /// </summary>
        private string GetToolTip(string tt)
        {
            if (!string.IsNullOrEmpty(tt))
            {
                if (tt.EndsWith("."))
                {
                    return tt;
                }
                else
                {
                    return tt + ".";
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Sums the numeric heights of all rows; for a dropdown grid this is 22 + 22 × (items + 1),
        /// for example 110 for three items. Auto or star rows would add only their numeric value.
        /// </summary>
        private double ObtenerTotalAlto(Grid grid)
        {
            double total = 0;
            foreach (RowDefinition rw in grid.RowDefinitions)
            {
                total += rw.Height.Value;
            }

            return total;
        }

        /// <summary>
        /// Click on a top-level row toggles its dropdown. Opening shows the popup and places it
        /// above the menu when it would run past the bottom of the page, below it otherwise, and
        /// sets click-opened mode. Closing restores the popup's top to the menu's top margin and
        /// clears the mode. A row without children closes its empty popup and raises
        /// MenuItemClicked whether or not it is enabled.
        /// </summary>
        public void gridLevel1_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Grid sndr = (Grid)sender;

            if (!menuDictionary[sndr.Tag.ToString()].MenuGrid.IsOpen)
            {
                if (menuDictionary[sndr.Tag.ToString()].MenuItems.Count > 0)
                {
                    menuDictionary[sndr.Tag.ToString()].MenuGrid.UpdateLayout();

                    menuDictionary[sndr.Tag.ToString()].MenuGrid.IsOpen = true;

                    // Menu position in root coordinates; passing null to TransformToVisual maps to
                    // the application's root visual.
                    GeneralTransform generalTransform = base.TransformToVisual(null);

                    Point point = generalTransform.Transform(new Point());

                    double altoTotalGrid = ObtenerTotalAlto((Grid)menuDictionary[sndr.Tag.ToString()].MenuGrid.Child);

                    // The page height comes from the HTML body's clientHeight through the
                    // Silverlight HTML bridge.
                    double heightWin =
                        (double)
                        HtmlPage.Document.Body.GetProperty("clientHeight");

                    double topPoint = point.Y;

                    // Example: menu top 500, dropdown 110 and page 550 give 610 > 550, so the
                    // popup's top margin becomes the menu's top margin minus 90 and the dropdown
                    // opens upward. A menu within 5 pixels of the top always opens downward.
                    if (topPoint + altoTotalGrid > heightWin && topPoint > 5)
                    {
                        menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness((menuDictionary[sndr.Tag.ToString()].MenuGrid).Margin.Left, ((Menu)this).Margin.Top - altoTotalGrid + 20, 0, 0);
                    }
                    else
                    {
                        // Otherwise the popup aligns with the clicked row's offset inside the
                        // strip. Rows with Y at most 3 get left 0. Other rows get the row's X
                        // minus the child grid's left margin, which cancels the offset given to
                        // that grid in CreateVerticalGrid, so the dropdown lands at the row's X.
                        Point pt = sndr.TransformToVisual(stackPanel).Transform(new Point());
                        if (pt.Y <= 3)
                        {
                            menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness(0, 
                                pt.Y, 0, 0);
                        }
                        else
                        {
                            menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness(pt.X - ((Grid)(menuDictionary[sndr.Tag.ToString()].MenuGrid.Child)).Margin.Left, pt.Y, 0, 0);
                        }
                    }


                }
                else
                {
                    menuDictionary[sndr.Tag.ToString()].MenuGrid.IsOpen = false;
                }
                // From here on, grid_MouseEnter opens dropdowns on hover.
                selectedMenuLevel = 1;
            }
            else
            {
                menuDictionary[sndr.Tag.ToString()].MenuGrid.IsOpen = false;
                menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness((menuDictionary[sndr.Tag.ToString()].MenuGrid).Margin.Left, ((Menu)this).Margin.Top, 0, 0);
                selectedMenuLevel = 0;
            }

            if (menuDictionary[sndr.Tag.ToString()].MenuItems.Count.Equals(0))
            {
                if (MenuItemClicked != null)
                    MenuItemClicked(menuDictionary[sndr.Tag.ToString()], new EventArgs());
            }
        }


        private void grdVertical_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid sndr = (Grid)sender;

        }

        /// <summary>
        /// Hides child 0 (the submenu marker) and child 2 (the focus border); child 1, the icon,
        /// stays visible.
        /// </summary>
        private void grid_MouseLeave(object sender, MouseEventArgs e)
        {
            Grid sndr = (Grid)sender;

            sndr.Children[0].Visibility = System.Windows.Visibility.Collapsed;
            sndr.Children[2].Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Hover on a top-level row. In hover-only mode it shows the marker, icon and focus border.
        /// After a top-level click it closes every popup and, when the row has children, opens and
        /// positions its dropdown by the same upward or downward rule as the click handler, without
        /// the special case for rows at the top of the strip.
        /// </summary>
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            Grid sndr = (Grid)sender;

            if (selectedMenuLevel == 0)
            {
                sndr.Children[0].Visibility = System.Windows.Visibility.Visible;
                sndr.Children[1].Visibility = System.Windows.Visibility.Visible;
                sndr.Children[2].Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                foreach (KeyValuePair<string, MenuItem> temp in menuDictionary)
                    if (temp.Value.MenuGrid != null)
                    {
                        temp.Value.MenuGrid.IsOpen = false;
                    }

                if (menuDictionary[sndr.Tag.ToString()].MenuItems.Count == 0)
                {
                    sndr.Children[2].Visibility = System.Windows.Visibility.Collapsed;
                }

                if (menuDictionary[sndr.Tag.ToString()].MenuItems.Count.Equals(0))
                {
                    sndr.Children[0].Visibility = System.Windows.Visibility.Visible;
                    sndr.Children[1].Visibility = System.Windows.Visibility.Visible;
                    sndr.Children[2].Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    sndr.Children[0].Visibility = System.Windows.Visibility.Visible;
                    sndr.Children[1].Visibility = System.Windows.Visibility.Visible;
                    sndr.Children[2].Visibility = System.Windows.Visibility.Visible;

                    menuDictionary[sndr.Tag.ToString()].MenuGrid.IsOpen = true;

                    GeneralTransform generalTransform = base.TransformToVisual(null);

                    Point point = generalTransform.Transform(new Point());

                    double altoTotalGrid = ObtenerTotalAlto((Grid)menuDictionary[sndr.Tag.ToString()].MenuGrid.Child);

                    double heightWin =
                        (double)
                        HtmlPage.Document.Body.GetProperty("clientHeight");

                    double topPoint = point.Y;

                    if (topPoint + altoTotalGrid > heightWin && topPoint > 5)
                    {
                        menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness((menuDictionary[sndr.Tag.ToString()].MenuGrid).Margin.Left, ((Menu)this).Margin.Top - altoTotalGrid + 20, 0, 0);
                    }
                    else
                    {
                        Point pt = sndr.TransformToVisual(stackPanel).Transform(new Point());

                        // Same left calculation as the second branch of the click handler, so the
                        // dropdown lands at the row's X.
                        menuDictionary[sndr.Tag.ToString()].MenuGrid.Margin = new Thickness(pt.X - ((Grid)(menuDictionary[sndr.Tag.ToString()].MenuGrid.Child)).Margin.Left, pt.Y, 0, 0);
                    }


                }
            }
        }
    }
}
