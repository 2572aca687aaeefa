/*
 * Chains the controls inside a window for keyboard navigation. AsignarNavegacion hands the root
 * content to AgregarNavegabilidad. That method collects descendants through BuscarHijos and orders
 * every child with a TabIndex property by that index. It then uses reflection to set each
 * control's ControlAnterior and ControlSiguiente to its neighbours in that order. After linking,
 * it calls Funcion_Loaded on the listed control types. When the root is exactly a BusyIndicator,
 * the collected child list is also passed to Tools.ObtenerAyudaControles.
 */
namespace VelleLio.Silverlight.Controls.Servicios {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Media.Animation;
    using System.Reflection;
    using System.Windows.Automation.Peers;
    using System.Windows.Automation.Provider;
    using VelleLio.Silverlight.Base;
    public static partial class Navegacion {
        /// <summary>
        /// Función que trae todos los objetos hijos de la ventana actual y les asigna la navegación
        /// </summary>
        /// <param name="Content">Ventana Actual</param>
        public static void AsignarNavegacion(Object Content, RequestManager requestManager = null) {
            // A null root does nothing, and no children are collected.
            if (Content != null) {
                List<object> ListHijos = AgregarNavegabilidad(Content, requestManager);
                // This compares exact types, so a class derived from BusyIndicator does not get
                // the help step.
                if (Content.GetType().Equals(typeof(BusyIndicator))) {
                    Tools.ObtenerAyudaControles(((BusyIndicator)Content), null, ListHijos);
                }
            }
        }

        //Función de navegabilidad
        private static List<object> AgregarNavegabilidad(Object Content, RequestManager requestManager) {
            List<object> ListHijos = new List<object>();
            ListHijos = BuscarHijos(Content, ListHijos);
            if (ListHijos != null) {
                List<Control> list = new List<Control>();
                //Se ordenan los controles
                for (var i = 0; i < ListHijos.Count; i++) {
                    foreach (var item in ListHijos) {
                        var tab = item.GetType().GetProperty("TabIndex");
                        if (tab != null) {
                            // The cast requires the TabIndex property to be an int, and the next
                            // line requires the matched item to be a Control.
                            if ((int)tab.GetValue(item, null) == i + 1) {
                                list.Add((Control)item);
                            }
                        }
                    }
                }
                //Se asignan los controles siguientes y anteriores
                for (var i = 0; i < list.Count; i++) {
                    var item = list[i];
                    // The first control in the order gets no previous control.
                    if (i > 0) {
                        var control_anterior = item.GetType().GetProperty("ControlAnterior");
                        if (control_anterior != null) {
                            // An existing ControlAnterior is kept, so links set in advance
                            // survive. ControlSiguiente below, however, is always overwritten.
                            if (control_anterior.GetValue(item, null) == null) {
                                control_anterior.SetValue(item,
                                    list[i - 1], null);
                            }
                        }
                    }
                    // The last control in the order gets no next control.
                    if (i < list.Count - 1) {
                        var control_siguiente = item.GetType().GetProperty("ControlSiguiente");
                        if (control_siguiente != null) {
                            item.GetType().GetProperty("ControlSiguiente").SetValue(item,
                                list[i + 1], null);
                        }
                    }
                    // These checks use exact type equality, so derived control classes are not
                    // loaded here.
                    if (item.GetType() == typeof(CajaCheck)) {
                        ((CajaCheck)item).Funcion_Loaded();
                    }

                    if (item.GetType() == typeof(CajaTexto)) {
                        ((CajaTexto)item).Funcion_Loaded();
                    }
                    if (item.GetType() == typeof(CajaTextoContraseña)) {
                        ((CajaTextoContraseña)item).Funcion_Loaded();
                    }
                    if (item.GetType() == typeof(ComboText)) {
                        ((ComboText)item).Funcion_Loaded();
                    }
                    if (item.GetType() == typeof(ctrlFecha)) {
                        ((ctrlFecha)item).Funcion_Loaded();
                    }
                }
            }
            // The whole child list is returned, including children that were not ordered or
            // linked.
            return ListHijos;
        }
    }
}
