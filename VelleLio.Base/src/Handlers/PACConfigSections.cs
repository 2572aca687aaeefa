using System.Configuration;
using System.Collections.Generic;

namespace VelleLio.Base.Handlers
{
    /// <summary>
    /// Specifies the settings for the PAC
    /// </summary>
    /// 
    public class PACSettings : ConfigurationElement
    {
        [ConfigurationProperty("Nombre")]
        public string Nombre
        {
            get { return (string)base["Nombre"]; }
        }
        [ConfigurationProperty("id")]
        public int Id
        {
            // When the id attribute is absent, the int property yields its default of 0.
            get { return (int)base["id"]; }
        }
        [ConfigurationProperty("value")]
        public string Value
        {
            get { return (string)base["value"]; }
        }
        [ConfigurationProperty("UsuarioPrueba")]
        public string UsuarioPrueba
        {
            get { return (string)base["UsuarioPrueba"]; }

        }
        [ConfigurationProperty("ContrasenaPrueba")]
        public string ContrasenaPrueba
        {
            get { return (string)base["ContrasenaPrueba"]; }
        }

    }

    /// <summary>
    /// Specifies settings for the collection of Nodes
    /// </summary>

    public class ListPACCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Creates a new Node Configuration.
        /// </summary>
        /// <returns>Reference to the newly created Node Configuration.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            // Every child entry of the list is built as PACSettings, which is what lets
            // GetElementKey cast without checking.
            return new PACSettings();
        }

        /// <summary>
        /// Gets the key for the specified Node Configuration.
        /// </summary>
        /// <param name="element">Reference to the element to find the key for.</param>
        /// <returns>Key for the specified Node Configuration.</returns>
        protected override object GetElementKey(System.Configuration.ConfigurationElement element)
        {
            // Entries are identified by their integer id, not by Nombre, so each entry needs its
            // own id.
            return ((PACSettings)element).Id;
        }
    }

    /// <summary>
    /// Specifies settings for the PACConfigSection class
    /// </summary>
    public class ListPACSection : ConfigurationSection
    {
        [ConfigurationProperty("list")]
        public ListPACCollection List
        {
            // The collection is read from the "list" element of this section.
            get { return ((ListPACCollection)(base["list"])); }
        }
    }
}
