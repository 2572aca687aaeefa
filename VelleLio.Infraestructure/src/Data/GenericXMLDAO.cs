/*
 * Reads, creates, deletes and saves XML files in a Config folder under the application's base
 * directory, and reads an XML resource embedded in an assembly in the bin folder. Most file-name
 * methods add a ".config" suffix when the name lacks it, then join base directory, "Config\\" and
 * the name into one path. Loading a missing file returns an empty XmlDocument, not an error. All
 * IGenericDAO members throw NotImplementedException, so only the XML helpers can be used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace VelleLio.Infraestructure.Data
{
    public class GenericXMLDAO<T, Id> : VelleLio.Infraestructure.Core.DataInterfaces.IGenericDAO<T, Id>
    {
        public XmlDocument CargarXML(string xml)
        {
            // The check looks for ".config" anywhere in the name, so "menu" becomes "menu.config"
            // but "menu.config.old" is left as it is.
            if (xml.IndexOf(".config")==-1)
            {
                xml = xml + ".config";
            }
            var conf = new System.Xml.XmlDocument();
            // With a null resolver, external DTDs and entities referenced by the file are not
            // fetched while loading.
            conf.XmlResolver = null;
            string path = AppDomain.CurrentDomain.BaseDirectory.ToString()+"Config\\"+xml;
            // When the file is absent the document stays empty (DocumentElement is null), so
            // callers must check before reading nodes.
            if (File.Exists(path))
                conf.Load(path);
            return conf;
        }

        public XmlDocument CargarXML(string xml, string dll)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory.ToString();
           
            // The DLL is loaded from "bin\\" under the base directory, and no ".config" suffix is
            // added on this path.
            var myAssembly = Assembly.LoadFrom(path+@"bin\" + dll);
            // The resource name is the assembly's simple name, a dot, then xml: assembly "Lib"
            // with xml "menu.xml" looks up "Lib.menu.xml".
            var myStream = myAssembly.GetManifestResourceStream(myAssembly.GetName().Name+"."+xml);
            var tr = new XmlTextReader(myStream);
            tr.XmlResolver = null;
            var conf = new XmlDocument();
            conf.Load(tr);
            return conf;
        }
        /// <summary>
        /// Uses the given path exactly as passed, with no Config folder and no suffix.
        /// </summary>
        public XmlDocument CargarXMLPath(string path)
        {
            var conf = new System.Xml.XmlDocument();
            conf.XmlResolver = null;
            if (File.Exists(path))
                conf.Load(path);
            return conf;
        }

        public void CrearXml(string xml, string nodoPrincipal)
        {
            if (xml.IndexOf(".config") == -1)
            {
                xml = xml + ".config";
            }
            string path = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Config\\" + xml;
            

            // An existing file is never overwritten, so calling this repeatedly keeps the first
            // contents.
            if (!File.Exists(path))
            {
                // nodoPrincipal must be well-formed markup such as "<menu/>", because setting
                // InnerXml parses it together with the declaration.
                var xmlDoc = new XmlDocument { InnerXml = ("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + nodoPrincipal) };
                xmlDoc.Save(path);

            }
        }

        public void EliminarXml(string xml)
        {
            if (xml.IndexOf(".config") == -1)
            {
                xml = xml + ".config";
            }
            string path = AppDomain.CurrentDomain.BaseDirectory.ToString() + "Config\\" + xml;
            // Deleting a name that does not exist does nothing and raises no error.
            if (File.Exists(path))
                File.Delete(path);
        }
        public void GuardarXML(string xml,XmlDocument Documento)
        {
            if (xml.IndexOf(".config") == -1)
            {
                xml = xml + ".config";
            }
            string path = AppDomain.CurrentDomain.BaseDirectory.ToString()+"Config\\"+xml;
            // Overwrites any existing file without checking, and the Config folder must already
            // exist for Save to succeed.
            Documento.Save(path);
        }
    	#region IGenericDAO<T,Id> Members

		/// <summary>
		/// Every IGenericDAO member in this region throws NotImplementedException.
		/// </summary>
		public T FindById(Id id)
		{
			throw new NotImplementedException();
		}

		public IList<T> FindAll()
		{
			throw new NotImplementedException();
		}

		public IList<T> FindAllByProperties(string[] parameters, object[] values)
		{
			throw new NotImplementedException();
		}

		public T FindByProperties(string[] parameters, object[] values)
		{
			throw new NotImplementedException();
		}

		public object FindObjectByQuery(string query, string[] parameters, object[] values)
		{
			throw new NotImplementedException();
		}

		public IList FindObjectsByQuery(string query)
		{
			throw new NotImplementedException();
		}

		public IList FindObjectsByQuery(string query, int start, int limit)
		{
			throw new NotImplementedException();
		}

		public T Save(T entity)
		{
			throw new NotImplementedException();
		}

		public T SaveOrUpdate(T entity)
		{
			throw new NotImplementedException();
		}

		public T Update(T entity)
		{
			throw new NotImplementedException();
		}

		public void MakeTransient(T entity)
		{
			throw new NotImplementedException();
		}

		public IList<T> FindByQueryFiltered(string query, int start, int limit)
		{
			throw new NotImplementedException();
		}

		public IList<T> FindByCriteriaOrdered(T entity, IList<string> propertyNames, bool asc)
		{
			throw new NotImplementedException();
		}

		public Array FindByExpressionsProjections(string[] expParameters, object[] expValues, string[] projections)
		{
			throw new NotImplementedException();
		} 
	#endregion
    }
}
