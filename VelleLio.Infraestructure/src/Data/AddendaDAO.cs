using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.CFDI.Core;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Clase que implementa la interface IAddendaDAO para generar 
    /// los bloques de una addenda de manera dinamica.
    /// </summary>
    public class AddendaDAO : GenericXMLDAO<Addenda, int>, IAddendaDAO
    {

        /// <summary>
        /// Metodo que retorna los bloques de una addenda por medio de su nombre
        /// </summary>
        /// <param name="nombreAddenda">Recibe un nombre como parametro</param>
        /// <returns>Retorna la addenda con sus bloques</returns>
        public Addenda ObtenerAddenda(string nombreAddenda)
        {
            Addenda addenda = new Addenda();
            addenda.Nombre = nombreAddenda;
            // The template file name is built from the addenda name, so the name "X" maps to
            // Addenda_X.xml in the addenda folder.
            addenda.NombreArchivo = "Addenda_" + nombreAddenda + ".xml";
            addenda.Ruta = ObtenerRutaFisicaAddendas();

            XmlDocument doc = CargarXMLPath(addenda.Ruta + addenda.NombreArchivo);
            // Takes the root Addenda element; a file with a different root makes this null and the
            // next line throws.
            XmlNode addendaNotes = doc.SelectNodes("/Addenda")[0];

            addenda.Items = ObtenerListaAddendas(addendaNotes.ChildNodes, "Addenda");

            return addenda;
        }


        /// <summary>
        /// Metodo para obtener una lista de addendas de un directorio del Cliente
        /// </summary>
        /// <returns></returns>
        public IList<Addenda> ObtenerAddendas()
        {
            IList<Addenda> addendas = new List<Addenda>();

            // A missing folder gives an empty list instead of an error.
            if (Directory.Exists(ObtenerRutaFisicaAddendas()))
            {
                string[] files = Directory.GetFiles(ObtenerRutaFisicaAddendas());

                foreach (string file in files)
                {
                    string[] capturas = file.Split('\\');
                    // Takes the text after the first dot of the file name, so only names like
                    // Addenda_X.xml count; a name with no dot throws here.
                    if (capturas[capturas.Length - 1].Split('.')[1] == "xml")
                    {
                        string nuevoxml = capturas[capturas.Length - 1].Split('.')[0];
                        // The addenda name is the part after the first underscore, so a file
                        // without an underscore throws.
                        string nuevoAddenda = nuevoxml.Split(new char[] { '_' }, 2)[1];
                        addendas.Add(ObtenerAddenda(nuevoAddenda));
                    }

                }
            }
            return addendas;
        }


        /// <summary>
        /// Metodo para obetener la ruta de la carpeta donde se encuentran los archivos de Addendas (XML)
        /// </summary>
        /// <returns></returns>
        private string ObtenerRutaFisicaAddendas()
        {
            return AppDomain.CurrentDomain.BaseDirectory.ToString() +
                   @"CFD\Addendas\";
        }

        /// <summary>
        /// Metodo donde se instacian las claseses de entidad AddendaItem
        /// </summary>
        /// <param name="xmlList">Recibe una lista de campos</param>
        /// <param name="nombrePadre">Recibe nombrePlantilla </param>
        /// <returns>Retorna una lista de AddendaItem</returns>
        private IList<AddendaItem> ObtenerListaAddendas(XmlNodeList xmlList, string nombrePadre)
        {
            IList<AddendaItem> Lista = new List<AddendaItem>();

            foreach (XmlNode node in xmlList)
            {
                // Only elements with children become items; text nodes and empty elements are
                // skipped.
                if (node.HasChildNodes)
                {
                    AddendaItem notes = new AddendaItem();
                    notes.Campo = node.Name; 		//campo
                    notes.NombrePadre = nombrePadre; // padre
                    foreach (XmlAttribute atributo in node.Attributes)
                    {
                        if (atributo.Name.Equals("valores"))
                        {
                            notes.Valores = atributo.Value.ToString();
                        }
                        if (atributo.Name.Equals("habilitar"))
                        {
                            notes.Habilitar = Boolean.Parse(atributo.Value.ToString());
                        }
                    }

                    // When editable is false, the field name gets the suffix "-false", and
                    // children carry that suffixed name as their parent.
                    if (node.Attributes.GetNamedItem("editable") != null)
                        if (!Boolean.Parse(node.Attributes.GetNamedItem("editable").InnerText))
                            notes.Campo += "-false";

                    notes.Items = ObtenerListaAddendas(node.ChildNodes, notes.Campo); // lista hijo
                    Lista.Add(notes);

                }
                else if (node.Value != null && node.Value.Length > 2)
                {
                    // A text value that starts with "@@" discards the whole list at this level, so
                    // the caller receives null instead of items.
                    if (node.Value.Substring(0, 2) == "@@")
                        Lista = null;
                };
            }
            return Lista;
        }

    }
}
