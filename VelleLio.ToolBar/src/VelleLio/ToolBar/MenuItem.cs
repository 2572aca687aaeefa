/*
 * Describes one menu entry that is also the list of its own child entries, so a menu forms a tree
 * of these objects, and nested XAML elements land in MenuItems. Each entry stores text, names,
 * image path, tooltip, help text, display state and an optional Popup, which nothing here acts on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Collections.Specialized;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

namespace VelleLio.ToolBar
{[ContentProperty("MenuItems")]
    public class MenuItem : ObservableCollection<MenuItem>
    {
        public string Ayuda { get { return _ayuda; } set { _ayuda = value; } } //Clase para definir la ayuda de los menus
        public bool Mantenimiento { get { return _mantenimiento; } set { _mantenimiento = value; }}
        public int idLink { get { return _idLink; } set { _idLink = value; } }
        private string _toolTip;
        private string nombreTab;//Permite guardar el nombre del tab
        private int _idLink;
        private bool _mantenimiento;
        private string _ayuda;

        /// <summary>
        /// With this empty override, no CollectionChanged event is raised when children change.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
        }
        
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        /// <summary>
        /// Exposes the inner list itself, so adds through it skip the collection's insert hooks;
        /// the setter appends each given item to the existing children rather than replacing them,
        /// and a null list throws.
        /// </summary>
        public IList<MenuItem> MenuItems
        {
            get
            {
                return base.Items;
            }
            set
            {
                foreach (MenuItem item in value)
                {
                    Items.Add(item);
                }
            }
        }

        public String Name { get; set; }
        public String ParentName { get; set; }
        public String Text { get; set; }
        /// <summary>
        /// Entries start enabled, unchecked, not checkable, at level 0 and 200 wide.
        /// </summary>
        private bool isEnabled = true;
        private bool isCheckable = false;
        private bool isChecked = false;
        private int level = 0;
        private double width = 200;
        public String ImagePath { get; set; }//Permite definir una url de una imagen para la opción de menu

        public string NombreTab { get { return nombreTab; } set { nombreTab = value; } }

        public bool IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool IsCheckable { get { return isCheckable; } set { isCheckable = value; } }
        public bool IsChecked { get { return isChecked; } set { isChecked = value; } }
        public Popup MenuGrid { get; set; }

        public int Level { get { return level; } set { level = value; } }
        public Double Width { get { return width; } set { width = value; } }

        /// <summary>
        /// Returns Name, which stays null until set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
