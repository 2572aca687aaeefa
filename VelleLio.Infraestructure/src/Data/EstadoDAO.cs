/*
 * Reads and edits one country's states, kept as registro elements under an estados root in a
 * per-country XML document that is loaded and saved through the inherited CargarXML and
 * GuardarXML. Lookups load the document, select registro nodes with XPath and turn each one into
 * an Estado through ObtenerEstadoPorNodo. Edits change or append nodes in memory and then save the
 * whole document back. The document name comes from Pais.EstadosNombreArchivo or is built from the
 * country id padded to three digits, so id 7 gives Paises007Estados. No XML is kept in fields
 * between calls.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    public class EstadoDAO : GenericXMLDAO<Estado, int>, IEstadoDAO
    {
        #region IEstadoDAO Members
        public IList<Estado> ObtenerEstados(Pais entityPais)
        {
            IList<Estado> entityEstados = new List<Estado>();
            XmlDocument xmlEstados = CargarXML(entityPais.EstadosNombreArchivo);

            XmlNodeList xlEstados;
            // Results follow the document order of the registro nodes, and an empty estados root
            // yields an empty list.
            xlEstados = xmlEstados.SelectNodes("estados/registro");
            Estado entityEstado;
            foreach (XmlNode node in xlEstados)
            {
                entityEstado = ObtenerEstadoPorNodo(node);
                entityEstado.Pais = entityPais;
                entityEstados.Add(entityEstado);
            }
            return entityEstados;
        }

        public Estado ObtenerEstadoPorNombre(string nombreEstado, int idPais)
        {
            Estado entityEstado = new Estado();

            XmlDocument xmlEstados = CargarXML("Paises" + idPais.ToString("000") + "Estados");

            // LiteralXPath quotes the name so that quotes inside it cannot break the predicate;
            // the match is exact and case-sensitive, and the first registro in document order
            // wins.
            XmlNode nodo = xmlEstados.SelectSingleNode("//registro[nombre = " + LiteralXPath(nombreEstado) + "]");

            if (nodo != null)
            {
                entityEstado = ObtenerEstadoPorNodo(nodo);
            }

            // Pais is set even when nothing matched, so the caller gets a blank Estado tied to the
            // requested country id rather than null.
            entityEstado.Pais = new Pais {Id = idPais};            
            
            return entityEstado;
        }

        public Estado ObtenerEstadoPorCP(int codigoPostal, Pais entityPais)
        {
            Estado entityEstado = new Estado();
            XmlDocument xmlEstados = CargarXML(entityPais.EstadosNombreArchivo);
            // XPath converts rango1 and rango2 to numbers, so for code 20500 a record with rango1
            // 20000 and rango2 20999 matches. Empty ranges convert to NaN and never match, and the
            // first match in document order wins.
            XmlNode nodo = xmlEstados.SelectSingleNode("estados/registro[rango1<=" + codigoPostal + " and rango2>=" + codigoPostal + " ]");

            if (nodo != null)
            {
                entityEstado = ObtenerEstadoPorNodo(nodo);
                entityEstado.Pais = entityPais;
            }
            
            // Without a match the Estado is blank and, unlike ObtenerEstadoPorNombre, has no Pais.
            return entityEstado;
        }

        private Estado ObtenerEstadoPorNodo(XmlNode nodo)
        {
            Estado entityEstado = new Estado();
            // Id and Clave both come from the estado element. Estado, edo1, nombre, rango1 and
            // rango2 must be present, or SelectSingleNode returns null and reading InnerText
            // throws. Abreviacion is optional and defaults to an empty string.
            entityEstado.Id = System.Convert.ToInt32(nodo.SelectSingleNode("estado").InnerText);
            entityEstado.Clave = System.Convert.ToInt32(nodo.SelectSingleNode("estado").InnerText.Trim());
            entityEstado.SubClave = nodo.SelectSingleNode("edo1").InnerText;
            entityEstado.Nombre = nodo.SelectSingleNode("nombre").InnerText;
            entityEstado.Rango1 = nodo.SelectSingleNode("rango1").InnerText;
            entityEstado.Rango2 = nodo.SelectSingleNode("rango2").InnerText;
            if (nodo.SelectSingleNode("abreviacion") != null)
            {
                entityEstado.Abreviacion = nodo.SelectSingleNode("abreviacion").InnerText;
            }
            else
            {
                entityEstado.Abreviacion = "";
            }
            

            return entityEstado;
        }

        public void EliminarEstado(Estado entity)
        {
            string nombreArchivo = "Paises" + entity.Pais.Id.ToString("000") + "Estados.config";
            XmlDocument xmlEstados = CargarXML(nombreArchivo);
            XmlNode nodo = xmlEstados.SelectSingleNode("//registro[estado = " + entity.Id.ToString() + "]");

            // A registro whose estado equals entity.Id must exist; if none matches, nodo is null
            // and this line throws before anything is saved.
            nodo.ParentNode.RemoveChild(nodo);

            GuardarXML(nombreArchivo, xmlEstados);
        }

        public void GuardarActualizarEstado(Estado entity)
        {
            string nombreArchivo = "Paises" + entity.Pais.Id.ToString("000") + "Estados";
            XmlDocument xmlEstados = CargarXML(nombreArchivo);

            // An Id of 0 means a new record; any other Id locates the existing registro by its
            // estado value.
            if (entity.Id != 0)
            {
                XmlNode nodo = xmlEstados.SelectSingleNode("//registro[estado = " + entity.Id.ToString() + "]");
                nodo.SelectSingleNode("nombre").InnerText = entity.Nombre;
                // Clave overwrites estado, which is also what the next read uses as Id, so saving
                // a changed Clave changes the record's Id.
                nodo.SelectSingleNode("estado").InnerText = entity.Clave.ToString();
                if (nodo.SelectSingleNode("abreviacion") != null)
                {
                    nodo.SelectSingleNode("abreviacion").InnerText = entity.Abreviacion.ToString();
                }
                else
                {
                    // Records without an abreviacion get one appended. The text goes through
                    // SecurityElement.Escape because it is concatenated into markup that InnerXml
                    // parses again.
                    nodo.InnerXml = nodo.InnerXml + "<abreviacion>" + System.Security.SecurityElement.Escape(entity.Abreviacion.ToString()) + "</abreviacion>";
                }
            }
            else
            {
                XmlNode nodoPrincipal = xmlEstados.SelectSingleNode("/estados");
                if (nodoPrincipal != null)
                {
                    // The new record has empty edo1 and range elements, so ObtenerEstadoPorCP
                    // cannot find it until the ranges are filled. If the document has no estados
                    // root, nothing is added, but the document is still saved.
                    nodoPrincipal.InnerXml = nodoPrincipal.InnerXml + "<registro><estado>" + entity.Clave.ToString() + "</estado><nombre>" + System.Security.SecurityElement.Escape(entity.Nombre) + "</nombre><edo1></edo1><abreviacion>" + System.Security.SecurityElement.Escape(entity.Abreviacion) + "</abreviacion><rango1></rango1><rango2></rango2></registro>";
                }
            }
            GuardarXML(nombreArchivo, xmlEstados);
        }

        public void LimpiarXML(int idPais)
        {
            string rutaXml = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "Config\\";
            string nombreArchivo = "Paises" + idPais.ToString("000") + "Estados.config";
            if (File.Exists(rutaXml + nombreArchivo))
            {
                XmlDocument doc = CargarXML("Paises");
                // Replaces the whole content with an empty estados root declared as ISO-8859-1 and
                // saves it under the country's file name. Nothing happens when that file is absent
                // from the Config folder under the application base directory.
                doc.InnerXml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><estados></estados>";
                GuardarXML(nombreArchivo, doc);
            }
            
        }

        public XmlDocument Cargar(string nombre)
        {
            return CargarXML(nombre);
        }

        public void Guardar(XmlDocument doc, string nombreDoc)
        {
            GuardarXML(nombreDoc, doc);
        }
        #endregion

        /// <summary>
        /// Uses the quoting that XPath 1.0 allows: single quotes unless the text contains one,
        /// double quotes unless it contains both kinds, and otherwise a concat of pieces. For a'b"c
        /// the result is concat('a',"'",'b"c'). Null becomes the empty literal ''.
        /// </summary>
        private static string LiteralXPath(string valor)
        {
            if (valor == null)
            {
                return "''";
            }
            if (!valor.Contains("'"))
            {
                return "'" + valor + "'";
            }
            if (!valor.Contains("\""))
            {
                return "\"" + valor + "\"";
            }
            return "concat('" + valor.Replace("'", "',\"'\",'") + "')";
        }
    }
}
