/*
 * Builds the DocumentoConfigCollection for the documentos section from its documento children,
 * reading each element's nombre, nombreCorto, id and tipo attributes.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Reflection;

namespace VelleLio.CFD.Handlers
{
    /// <summary>
    /// Undocumented
    /// </summary>
    public class SeccionDocumentosHandler : IConfigurationSectionHandler 
    {
        public object Create(object parent, object configContext, XmlNode section)
        {
            XmlNodeList documentoNodes = section.SelectNodes("documento");
            DocumentoConfigCollection configs = new DocumentoConfigCollection();
            DocumentoConfig documentoConfig;

            foreach (XmlElement documento in documentoNodes)
            {
                try
                {
                    // tipo is split on commas: the first part is the type name and the second is
                    // the assembly name passed to Assembly.Load; anything after a second comma is
                    // ignored.
                    documentoConfig = new DocumentoConfig(documento.GetAttribute("nombre"),documento.GetAttribute("nombreCorto"), Convert.ToInt32(documento.GetAttribute("id")), Assembly.Load(documento.GetAttribute("tipo").Split(',')[1]).GetType(documento.GetAttribute("tipo").Split(',')[0]));
                    // Entries are keyed by nombreCorto, so a later entry with the same short name
                    // replaces the earlier one.
                    configs[documentoConfig.NombreCorto] = documentoConfig;
                }
                catch
                {
                    // Any failure, including a non-numeric id or an unloadable type, is rethrown
                    // as ArgumentException carrying the element's XML; the original exception is
                    // not attached.
                    throw new ArgumentException("No se pudo cargar " + documento.GetAttribute("nombre") + ":  " + documento.OuterXml);
                }
            }
            return configs; 
        }

    }
}
