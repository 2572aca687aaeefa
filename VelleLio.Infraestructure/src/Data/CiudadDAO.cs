using System;
using System.Collections.Generic;
using System.Xml;

using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Clase que implementa la interface ICiudadDAO para consultas en los archivos XML de ciudades
    /// </summary>
    public class CiudadDAO : GenericXMLDAO<Ciudad, int>, ICiudadDAO
    {

        /// <summary>
        /// Metodo que retorna las ciudades de un pais
        /// </summary>
        /// <param name="entityPais">Parametro de entrada donde se pasa como referencia objeto Pais</param>
        /// <returns></returns>
        public IList<Ciudad> ObtenerCiudades(Pais entityPais)
        {
            IList<Ciudad> lista = new List<Ciudad>();
    
            XmlNodeList listaCiudades = this.CargarXML(entityPais.CiudadesNombreArchivo).SelectNodes("ciudades/registro");
            Ciudad entityCiudad;
            foreach (XmlNode xmlCiudad in listaCiudades)
            {
             entityCiudad = this.ObtnerCiudadPorNodo(xmlCiudad);
             lista.Add(entityCiudad);
            }
            return lista;
        }

        /// <summary>
        /// Metodo que retorna una entidad Ciudad
        /// </summary>
        /// <param name="nodo">Parametro de entrada donde se pasa como referencia un objeto </param>
        /// <returns></returns>
        private Ciudad ObtnerCiudadPorNodo(XmlNode nodo)
        {
            // Id and Clave both come from the ciudad element; Clave trims it first, and text that
            // is not numeric throws.
            return new Ciudad()
            {
                Id = Convert.ToInt32(nodo.SelectSingleNode("ciudad").InnerText),
                Clave = Convert.ToInt32(nodo.SelectSingleNode("ciudad").InnerText.Trim()),
                Nombre = nodo.SelectSingleNode("nombre").InnerText

            };
        }

        /// <summary>
        /// Metodo que  retorna la ciudad despues de cargar el xml y realizar la consulta del Xml
        /// </summary>
        /// <param name="codigoPostal">Parametro de entrada que pasa como referencia el codigo postal</param>
        /// <param name="entityEstado">Parametro de entrasda que pasa como referecia un objeto Estado</param>
        /// <returns></returns>
        public Ciudad ObtenerCiudadPorCP(int codigoPostal, Estado entityEstado)
        {
            Ciudad entityCiudad = new Ciudad();
            XmlNode nodoCiudad=null;
            // The query runs only when the state has a country with a city file name; otherwise an
            // empty Ciudad is returned.
            if (entityEstado.Pais != null &&
                entityEstado.Pais.CiudadesNombreArchivo.Length > 0)
            {
                // A postal code matches a record when it falls inside either inclusive range
                // rango1–rango2 or rango3–rango4 for the state key. For example, 45010 matches
                // rango1=45000, rango2=45099. Only the first match is used.
                nodoCiudad = this.CargarXML(entityEstado.Pais.CiudadesNombreArchivo)
                    .SelectSingleNode("ciudades/registro[estado=" + entityEstado.Clave + " and ((rango1<=" + codigoPostal +
                                      " and rango2>=" + codigoPostal + ") or (rango3<=" + codigoPostal +
                                      " and rango4>=" + codigoPostal + "))]");
            }
            if (nodoCiudad !=null)
            {
                entityCiudad = this.ObtnerCiudadPorNodo(nodoCiudad);
            }
            // When nothing matches, the caller gets a new Ciudad with default values, not null.
            return entityCiudad;
        }
    }
}
