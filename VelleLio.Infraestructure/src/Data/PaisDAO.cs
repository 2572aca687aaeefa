/*
 * Reads and edits the country list, stored as registro elements under a paises root in the
 * document named Paises, through the inherited CargarXML, GuardarXML, CrearXml and EliminarXml.
 * Each registro holds the country number in pais, its nombre, and the names of its estados,
 * municipios and ciudades documents; ObtenerPaisPorNodo turns such a node into a Pais. A pais
 * value of 0 is exposed as Id 999 while Clave keeps 0, and the update and delete paths map Id 999
 * back to pais 0. Creating a country also creates its empty states document, and deleting one
 * removes it.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;

using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    public class PaisDAO : GenericXMLDAO<Pais, int>, IPaisDAO
    {
        #region IPaisDAO Members
        public IList<Pais> ObtenerPaises()
        {
            IList<Pais> entityPaises = new List<Pais>();

            XmlDocument xmlPaises = CargarXML("Paises");
            XmlNodeList xlPaises;
            // Countries come back in document order, and an empty paises root gives an empty list.
            xlPaises = xmlPaises.SelectNodes("paises/registro");
            foreach (XmlNode node in xlPaises)
            {
                entityPaises.Add(ObtenerPaisPorNodo(node));
            }
            return entityPaises;
        }

        public Pais ObtenerPaisPorId(int Id)
        {
            Pais entityPais = new Pais();

            XmlDocument xmlPaises = CargarXML("Paises");

            // Matches pais numerically against Id. There is no 999-to-0 mapping here, so Id 999
            // only finds a record whose pais is literally 999, and a miss returns a blank Pais.
            XmlNode nodo = xmlPaises.SelectSingleNode("paises/registro[pais=" + Id.ToString() + "]");

            if (nodo != null)
            {
                entityPais = ObtenerPaisPorNodo(nodo);
            }
            return entityPais;
        }

        public Pais ObtenerPaisPorNombre(string nombrePais)
        {
            Pais entityPais = new Pais();

            XmlDocument xmlPaises = CargarXML("Paises");

            // LiteralXPath quotes the name so quotes in it cannot break the predicate; the match
            // is exact, and the first registro in document order wins.
            XmlNode nodo = xmlPaises.SelectSingleNode("paises/registro[nombre = " + LiteralXPath(nombrePais) + "]");

            if (nodo != null)
            {
                entityPais = ObtenerPaisPorNodo(nodo);
            }

            return entityPais;
        }

        public XmlDocument Cargar(string nombre)
        {
            return CargarXML(nombre);
        }

        public void Crear(string nombre, string nodoPrincipal)
        {
            CrearXml(nombre, nodoPrincipal);
        }
        public void Guardar(XmlDocument doc)
        {
            GuardarXML("Paises", doc);
        }

        public void GuardarActualizarPais(Pais entity)
        {
            XmlDocument xmlPFISCALESEMISAS = CargarXML("Paises");

            if (entity.Id != 0)
            {
                XmlNode nodo = xmlPFISCALESEMISAS.SelectSingleNode("paises/registro[pais = " + entity.Id.ToString() + "]");
                // Id 999 stands for the record whose pais is 0, as ObtenerPaisPorNodo sets it, so
                // the lookup falls back to that node. Any other Id without a record leaves nodo
                // null, and the next line throws.
                if (nodo == null && entity.Id == 999)
                {
                    nodo = xmlPFISCALESEMISAS.SelectSingleNode("paises/registro[pais = 0]");
                }
                nodo.SelectSingleNode("nombre").InnerText = entity.Nombre;
                // Writing Clave into pais changes the key that later lookups use, and a Clave of 0
                // makes the record read back as Id 999.
                nodo.SelectSingleNode("pais").InnerText = entity.Clave.ToString();
            }
            else
            {
                XmlNode nodoPrincipal = xmlPFISCALESEMISAS.SelectSingleNode("/paises");
                if (nodoPrincipal != null)
                {
                    // The new record gets empty range, municipios and ciudades elements, and an
                    // estados entry whose file name is built from Clave padded to three digits, so
                    // Clave 52 gives Paises052Estados.config. The pais text itself is not padded.
                    nodoPrincipal.InnerXml = nodoPrincipal.InnerXml + "<registro><pais>" + entity.Clave + "</pais><nombre>" + System.Security.SecurityElement.Escape(entity.Nombre) + "</nombre><rango1></rango1><rango2></rango2><rango3></rango3><rango4></rango4><estados>Paises" +entity.Clave.ToString("000")+"Estados.config</estados><municipios></municipios><ciudades></ciudades></registro>";
                    // The states document is created with an empty estados root, so ObtenerEstados
                    // on the new country has a document to load. This only happens when the paises
                    // root exists.
                    CrearXml("Paises" + entity.Clave.ToString("000") + "Estados.config", "<estados></estados>");
                }
            }
            GuardarXML("Paises", xmlPFISCALESEMISAS);
        }

        public void GuardarActualizarPaisSL(Pais entity)
        {

        }

        public void LimpiarXML()
        {
            string rutaXml = System.AppDomain.CurrentDomain.BaseDirectory.ToString() + "Config\\";            
            if (File.Exists(rutaXml + "Paises.config"))
            {                
                XmlDocument doc = CargarXML("Paises");
                // Resets the list to an empty paises root declared as ISO-8859-1, but only when
                // Config\Paises.config exists under the application base directory.
                doc.InnerXml = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?><paises></paises>";
                GuardarXML("Paises", doc);
            }
        }

        public void EliminarPais(Pais entity)
        {
            XmlDocument xmlPFISCALESEMISAS = CargarXML("Paises");                  
            XmlNode nodo = xmlPFISCALESEMISAS.SelectSingleNode("//registro[pais = " + entity.Id.ToString() + "]");
            // Same 999-to-0 fallback as in GuardarActualizarPais. If no record matches at all, the
            // list is saved unchanged.
            if (nodo == null && entity.Id == 999)
            {
                nodo = xmlPFISCALESEMISAS.SelectSingleNode("//registro[pais = 0]");
            }
            
            if (nodo != null)
            {
                nodo.ParentNode.RemoveChild(nodo); 
            }
                                        
            GuardarXML("Paises", xmlPFISCALESEMISAS);
            // The states file name is built from the Id, so for Id 999 it is
            // Paises999Estados.config even when the removed record had pais 0.
            EliminarXml("Paises"+entity.Id.ToString("000")+"Estados.config");
        }
        #endregion

        #region Privados
        private Pais ObtenerPaisPorNodo(XmlNode node)
        {
            Pais entityPais = new Pais();
            // A pais of 0 becomes Id 999 so that the record is not taken for a new one, because
            // GuardarActualizarPais treats Id 0 as new.
            if (System.Convert.ToInt32(node.SelectSingleNode("pais").InnerText) == 0)
            {
                entityPais.Id = 999;
            }
            else
            {
                entityPais.Id = System.Convert.ToInt32(node.SelectSingleNode("pais").InnerText);
            }            
            entityPais.Clave = System.Convert.ToInt32(node.SelectSingleNode("pais").InnerText);
            entityPais.Nombre = node.SelectSingleNode("nombre").InnerText;
            // CP is optional and defaults to an empty string, while nombre, estados, municipios
            // and ciudades must exist or reading InnerText throws. Records appended by
            // GuardarActualizarPais have no CP, so they read back with an empty AbreviacionCP.
            if (node.SelectSingleNode("CP") != null)
            {
                entityPais.AbreviacionCP = node.SelectSingleNode("CP").InnerText;
            }
            else
            {
                entityPais.AbreviacionCP = "";
            }
            entityPais.EstadosNombreArchivo = node.SelectSingleNode("estados").InnerText;
            entityPais.MunicipiosNombreArchivo = node.SelectSingleNode("municipios").InnerText;
            entityPais.CiudadesNombreArchivo = node.SelectSingleNode("ciudades").InnerText;
            return entityPais;
        }

        /// <summary>
        /// Same quoting rules as in EstadoDAO: single quotes, else double quotes, else a concat of
        /// single-quoted pieces joined by "'", with null giving ''.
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
        #endregion

    }
}
