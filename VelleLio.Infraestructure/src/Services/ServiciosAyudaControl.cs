using System;
using System.IO;
using System.Security;
using System.Xml;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Core.BusinessInterfaces;
using NHibernate.Criterion;
using NHibernate;

namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// Clase que contiene los métodos para Agregar, Guardar, Editar y Eliminar los controles con ayuda.
    /// </summary>
    public class ServiciosAyudaControl : IServiciosAyudaControl
    {

        /// <summary>
        /// Método para guardar la ayuda de los controles de las pantallas.
        /// </summary>
        /// <param name="pantalla">Nombre de la pantalla</param>
        /// <param name="idControl">Id del control</param>
        /// <param name="textoAyuda">Texto de Ayuda</param>
        public void GuardarAyuda(string pantalla, string idControl, string textoAyuda)
        {
            // The help file path is always relative to the application base directory, so every
            // call reads and writes the same Config\AyudaControles.config.
            string pathActual = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Config\AyudaControles.config";
            // Creating the file first guarantees that Load and the ExistePantalla and
            // ExisteControl checks, which load the file again on their own, find a document with a
            // Help root.
            CrearAyudaControlesXml(pathActual);
            XmlDocument ayuda = new XmlDocument();
            ayuda.Load(pathActual);

            XmlNode nodoControlTemp, nodoFechaCambio, contrNodo, smdNode, contrNodo2;
            
            // ExistePantalla compares names without regard to case, but the XPath queries below
            // match exactly, so the stored spelling of the screen name is used for them.
            if (ExistePantalla(pantalla))
            {
                pantalla = NombrePantallaGuardado(ayuda, pantalla);
                if (ExisteControl(pantalla, idControl))
                {
                    // LiteralXPath wraps each value so that a quote in the screen name or control
                    // id cannot end the XPath literal early.
                    nodoControlTemp = ayuda.SelectSingleNode("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles/Control[Id=" + LiteralXPath(idControl) + "]");
                    ((XmlElement)nodoControlTemp.SelectSingleNode("Ayuda")).InnerText = textoAyuda;

                    // The null check comes after the node has already been used on the line above,
                    // so it only guards the FechaCambio update.
                    if (nodoControlTemp != null)
                    {
                        if (nodoControlTemp.SelectSingleNode("FechaCambio") == null)
                        {
                            nodoFechaCambio = ayuda.CreateNode(XmlNodeType.Element, "FechaCambio", "");
                            // Dates are stored as text in dd/MM/yyyy form, for example 05/03/2024,
                            // independent of the current culture.
                            nodoFechaCambio.InnerText = DateTime.Today.ToString("dd/MM/yyyy");
                            nodoControlTemp.AppendChild(nodoFechaCambio);
                        }
                        else
                        {
                            nodoControlTemp.SelectSingleNode("FechaCambio").InnerText = DateTime.Today.ToString("dd/MM/yyyy");
                        }
                    }

                    ayuda.Save(pathActual);
                }
                else
                {
                    contrNodo = ayuda.SelectSingleNode("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles");
                    if (contrNodo != null)
                    {
                        string tem = contrNodo.InnerXml;
                        // Appending through InnerXml reparses the whole Controles content, so the
                        // id and help text must be escaped with SecurityElement.Escape to keep the
                        // markup well formed.
                        contrNodo.InnerXml = tem + "<Control><Id>" + SecurityElement.Escape(idControl) + "</Id><FechaCambio>" + DateTime.Today.ToString("dd/MM/yyyy") + "</FechaCambio><Ayuda>" + SecurityElement.Escape(textoAyuda) + "</Ayuda></Control>";
                        ayuda.Save(pathActual);
                    }
                }
            }
            else
            {
                //Insertar toda la pantalla con su Id Control y Fecha Cambio y Texto de Ayuda
                smdNode = ayuda.SelectSingleNode("/Help");
                if (smdNode != null)
                {
                    smdNode.InnerXml = smdNode.InnerXml + "<Pantalla><NombrePantalla>" + SecurityElement.Escape(pantalla) + "</NombrePantalla><Controles></Controles></Pantalla>";
                    // The new screen is saved and reloaded before the control is added, so the
                    // XPath below runs against the freshly parsed document.
                    ayuda.Save(pathActual);
                    ayuda.Load(pathActual);

                    contrNodo2 = ayuda.SelectSingleNode("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles");
                    if (contrNodo2 != null)
                    {
                        string tem = contrNodo2.InnerXml;
                        contrNodo2.InnerXml = tem + "<Control><Id>" + SecurityElement.Escape(idControl) + "</Id><FechaCambio>" + DateTime.Today.ToString("dd/MM/yyyy") + "</FechaCambio><Ayuda>" + SecurityElement.Escape(textoAyuda) + "</Ayuda></Control>";
                        ayuda.Save(pathActual);
                    }
                }
            }
        }

        /// <summary>
        /// Método para obtener los registros Controles de una pantalla objetiva
        /// </summary>
        /// <param name="pantalla">Nombre de la pantalla</param>
        /// <returns>Registros de Controles de una pantalla</returns>
        public XmlNodeList ObtenerAyudaPantalla(string pantalla)
        {
            string pathActual = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Config\AyudaControles.config";
            CrearAyudaControlesXml(pathActual);
            XmlDocument ayuda = new XmlDocument();
            ayuda.Load(pathActual);

            if (ExistePantalla(pantalla))
            {
                // Returns an empty list when the screen exists without controls, and null when the
                // screen is not in the file.
                pantalla = NombrePantallaGuardado(ayuda, pantalla);
                XmlNodeList controles = ayuda.SelectNodes("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles/Control");
                return controles;
            }
            return null;
        }

        /// <summary>
        /// Método para obtener los registros Controles de una pantalla objetiva para Silverlight
        /// </summary>
        /// <param name="pantalla">Nombre de la pantalla</param>
        /// <returns>Registros de Controles de una pantalla</returns>
        public string ObtenerAyudaPantallaSL(string pantalla)
        {
            string pathActual = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Config\AyudaControles.config";
            CrearAyudaControlesXml(pathActual);
            XmlDocument ayuda = new XmlDocument();
            ayuda.Load(pathActual);

            if (ExistePantalla(pantalla))
            {
                // Returns the raw inner XML of Controles as a string, for callers that cannot take
                // an XmlNodeList.
                pantalla = NombrePantallaGuardado(ayuda, pantalla);
                return ayuda.SelectSingleNode("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles").InnerXml;
            }
            return null;
        }

        /// <summary>
        /// Método para saber si existe la pantalla en el archivo config.
        /// </summary>
        /// <param name="pantalla">Nombre de la pantalla</param>
        /// <returns>Retorna si existe o no la pantalla</returns>
        private bool ExistePantalla(string pantalla)
        {
            string pathActual = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Config\AyudaControles.config";
            XmlDocument ayuda = new XmlDocument();
            // This method reads the file on its own and does not create it, so callers must run
            // CrearAyudaControlesXml first.
            ayuda.Load(pathActual);
            return NombrePantallaGuardado(ayuda, pantalla) != null;
        }

        /// <summary>
        /// Método para saber si existe el control en la pantalla del archivo config.
        /// </summary>
        /// <param name="idControl">Id del Control</param>
        /// <returns>Retorna si existe o no el Control</returns>
        private bool ExisteControl(string pantalla, string idControl)
        {
            string pathActual = AppDomain.CurrentDomain.BaseDirectory.ToString() + @"Config\AyudaControles.config";
            XmlDocument ayuda = new XmlDocument();
            ayuda.Load(pathActual);
            XmlNodeList controles = ayuda.SelectNodes("//Pantalla[NombrePantalla=" + LiteralXPath(pantalla) + "]/Controles/Control[Id=" + LiteralXPath(idControl) + "]/Id");
            foreach (XmlNode item in controles)
            {
                // The XPath has already filtered by exact id; this loop only repeats the
                // comparison without regard to case.
                if (idControl.ToLower() == item.InnerText.ToLower())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Método para convertir un valor en una literal segura de XPath.
        /// </summary>
        /// <param name="valor">Valor a convertir</param>
        /// <returns>Literal de XPath</returns>
        private static string LiteralXPath(string valor)
        {
            // A null value becomes the empty literal, which matches only empty node text.
            if (valor == null)
                return "''";
            if (!valor.Contains("'"))
                return "'" + valor + "'";
            // XPath 1.0 has no escape for a quote inside a literal, so the value is split at each
            // single quote and rebuilt with concat. For example, O'Neil becomes
            // concat('O',"'",'Neil').
            return "concat('" + valor.Replace("'", "',\"'\",'") + "')";
        }

        /// <summary>
        /// Método para obtener el nombre de la pantalla tal como está guardado en el archivo config.
        /// </summary>
        /// <param name="ayuda">Documento de ayuda</param>
        /// <param name="pantalla">Nombre de la pantalla</param>
        /// <returns>Nombre guardado, o null si no existe</returns>
        private static string NombrePantallaGuardado(XmlDocument ayuda, string pantalla)
        {
            foreach (XmlNode item in ayuda.SelectNodes("//Pantalla/NombrePantalla"))
            {
                // The match ignores case, so "Clientes" and "clientes" count as the same screen.
                if (pantalla.ToLower() == item.InnerText.ToLower())
                    return item.InnerText;
            }

            return null;
        }

        private void CrearAyudaControlesXml(string path)
        {
            // The file is written only when it is missing; an existing file is never overwritten.
            if (!File.Exists(path))
            {
                XmlDocument fs = new XmlDocument();
                fs.InnerXml = @"<?xml version=""1.0"" encoding=""utf-8""?><Help></Help>";
                fs.Save(path);
            }
        }
    }
}
