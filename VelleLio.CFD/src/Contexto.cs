/*
 * Keeps per-document data in a key/value store picked by the running environment. Inside a web
 * request every call goes to that request's HttpContext.Items; outside one it goes to a static
 * HybridDictionary shared by the whole process. Every IDictionary and ICollection member forwards
 * to GetDictionary on each call, so the store is chosen per call rather than per instance, and any
 * Contexto instance sees the same data as Current. Documents are stored under strDocumentPrefix
 * followed by their IdDocumento.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;

using VelleLio.CFD.Documentos;

namespace VelleLio.CFD
{
    public class Contexto: IDictionary
    {
        public const string strDocumentPrefix = "docData";

        public static Contexto Current {
            get { return oCurrent; }
        }

        private static Contexto oCurrent = new Contexto();

        /// <summary>
        /// Stores under "docData" + IdDocumento, so id 42 gives key "docData42". The indexer setter
        /// replaces any earlier document with that key, where Add would throw on the duplicate.
        /// </summary>
        public void AgregarDocumento(IDatosDocumento oDocData)
        {
            this[strDocumentPrefix + oDocData.IdDocumento] = oDocData;
        }

        /// <summary>
        /// Get-or-add. When the key is absent, the argument itself is stored and returned. When the
        /// key is present, the stored object is returned and the argument is ignored, so none of
        /// its other data is merged in.
        /// </summary>
        public IDatosDocumento ObtenerDocumento(IDatosDocumento oDocData)
        {
            if (!Contains(strDocumentPrefix + oDocData.IdDocumento))
            {
                AgregarDocumento(oDocData);
            }
            return (IDatosDocumento)this[strDocumentPrefix + oDocData.IdDocumento];
        }

        /// <summary>
        /// Used only when there is no HttpContext. Being static, its entries persist across calls
        /// and threads until they are removed or cleared.
        /// </summary>
        protected static HybridDictionary dic = new HybridDictionary();


        #region IDictionary Members

        public void Add(object key, object value)
        {
            GetDictionary().Add(key, value);
        }

        public void Clear()
        {
            GetDictionary().Clear();
        }

        public bool Contains(object key)
        {
            return GetDictionary().Contains(key);
        }

        public System.Collections.IDictionaryEnumerator GetEnumerator()
        {
            return GetDictionary().GetEnumerator();
        }

        public bool IsFixedSize
        {
            get { return GetDictionary().IsFixedSize; }
        }

        public bool IsReadOnly
        {
            get { return GetDictionary().IsReadOnly; }
        }

        public ICollection Keys
        {
            get { return GetDictionary().Keys; }
        }

        public void Remove(object key)
        {
            GetDictionary().Remove(key);
        }

        public ICollection Values
        {
            get { return GetDictionary().Values; }
        }

        public object this[object key]
        {
            get
            {
                return GetDictionary()[key];
            }
            set
            {
                GetDictionary()[key] = value;
            }
        }

        #endregion


        protected IDictionary GetDictionary()
        {
            if (HttpContext.Current == null)//Significa que no estamos en una aplicación web
            {
                return dic;
            }
            else
            {
                return HttpContext.Current.Items;
            }
        }

        #region ICollection Members

        public void CopyTo(Array array, int iIndex)
        {
            GetDictionary().CopyTo(array, iIndex);
        }

        public int Count
        {
            get { return GetDictionary().Count; }
        }

        /// <summary>
        /// Always false, whatever the underlying store reports.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return GetDictionary().SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetDictionary().GetEnumerator();
        }

        #endregion
    }
}
