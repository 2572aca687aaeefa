namespace VelleLio.Silverlight.Controls.Servicios {
    using System.Collections.Generic;
    using System.Windows;

    public static partial class Navegacion {
        /// <summary>
        /// Agrega a la lista todos los objetos contenidos en Content, a cualquier profundidad, en el orden en que
        /// aparecen, y la devuelve.
        /// </summary>
        public static List<object> BuscarHijos(object Content, List<object> ListHijos) {
            DependencyObject padre = Content as DependencyObject;
            if (padre != null) {
                foreach (object hijo in LogicalTreeHelper.GetChildren(padre)) {
                    if (hijo is DependencyObject) {
                        ListHijos.Add(hijo);
                        BuscarHijos(hijo, ListHijos);
                    }
                }
            }
            return ListHijos;
        }
    }
}
