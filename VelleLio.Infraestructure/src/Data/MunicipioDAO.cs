/*
 * Reads municipality records from the XML file named by a Pais, loaded through the inherited
 * CargarXML. ObtenerMunicipios turns every registro into a Municipio. ObtenerMunicipioPorCP
 * returns the first registro that belongs to the given state and whose postal-code ranges contain
 * the code. Both methods map nodes through ObtnerMunicipioPorNodo.
 */
namespace VelleLio.Infraestructure.Data
{
    using System;
    using System.Collections.Generic;
    using VelleLio.Infraestructure.Core;
    using VelleLio.Infraestructure.Core.DataInterfaces;
    using System.Xml;

    public class MunicipioDAO : GenericXMLDAO<Municipio, Int32>, IMunicipioDAO
    {
        /// <summary>
        /// Builds one Municipio from each "registro" of the municipalities file. Returns an empty
        /// list when nothing matches.
        /// </summary>
        public IList<Municipio> ObtenerMunicipios(Pais entityPais)
        {   
            IList<Municipio> ListaMunicipio = new List<Municipio>();

            XmlDocument xdoc = CargarXML(entityPais.MunicipiosNombreArchivo);
            // The path is relative to the document, so registro elements are found only under a
            // root element named municipios.
            XmlNodeList nodeList = xdoc.SelectNodes("municipios/registro");  
            
            Municipio entity;
            foreach (XmlNode node in nodeList)
            {
                entity = ObtnerMunicipioPorNodo(node);
                ListaMunicipio.Add(entity);
            }
                     
            return ListaMunicipio;
        }

        /// <summary>
        /// SelectSingleNode returns null for a missing child, which throws here. Convert.ToInt32
        /// throws FormatException on non-numeric text.
        /// </summary>
        private Municipio ObtnerMunicipioPorNodo(XmlNode nodoEstado)
        {
            return new Municipio()
            {
                Id = Convert.ToInt32(nodoEstado.SelectSingleNode("municipio").InnerText),
                Clave = Convert.ToInt32(nodoEstado.SelectSingleNode("municipio").InnerText.Trim()),
                Nombre = nodoEstado.SelectSingleNode("nombre").InnerText
            };
        }

        public Municipio ObtenerMunicipioPorCP(Int32 codigoPostal, Estado entityEstado)
        {
            // Returned unchanged when nothing matches: Id 0, Clave 0, Nombre null.
            Municipio entity = new Municipio();
            XmlNode nodoMunicipio = null;
                    
            string rangoMenor, rangoMayor;

            // No lookup runs when Pais is null or the file name is empty. A null file name throws
            // on Length.
            if (entityEstado.Pais != null)
                if (entityEstado.Pais.MunicipiosNombreArchivo.Length > 0)
                {
                    // For code 45100 this gives "rango1<=45100 and rango2>=45100", and XPath
                    // compares the element text as numbers.
                    rangoMenor = "rango1<=" + codigoPostal + " and rango2>=" + codigoPostal;
                    rangoMayor = "rango3<=" + codigoPostal + " and rango4>=" + codigoPostal;
                    XmlDocument xdoc = CargarXML(entityEstado.Pais.MunicipiosNombreArchivo);
                    // A registro matches when estado equals the state's Clave and the code lies in
                    // any of the four pairs rango1–2, rango3–4, rango5–6 or rango7–8. For Clave 14
                    // and code 45100, a registro with estado 14, rango1 45000 and rango2 45199
                    // matches. SelectSingleNode returns the first match in document order.
                    nodoMunicipio = xdoc.SelectSingleNode("municipios/registro[estado=" + entityEstado.Clave.ToString() + " and ((" + rangoMenor + ") or (" + rangoMayor + ") or (rango5<=" + codigoPostal + " and rango6>=" + codigoPostal + ") or (rango7<=" + codigoPostal + " and rango8>=" + codigoPostal + "))]");
                }                

            if (nodoMunicipio != null)
                entity = ObtnerMunicipioPorNodo(nodoMunicipio);     
               

            return entity;                                  
        }
    }
}
