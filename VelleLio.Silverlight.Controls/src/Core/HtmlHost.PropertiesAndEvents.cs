using System;
using System.Windows;
using System.Windows.Browser;


namespace VelleLio.Silverlight.Controls.Core
{
    public partial class HtmlHost
    {
        #region "Attributes"
        HtmlDocument _document;
        #endregion

        #region "Properties"
        /// <summary>
        /// Contenido HTML que será asignado al elemento embebido en el
        /// documento HTML que contiene a esta aplicación Silverlight.
        /// </summary>
        public string SourceHtml
        {
            get { return (string)GetValue(SourceHtmlProperty); }
            set { SetValue(SourceHtmlProperty, value); }
        }


        /// <summary>
        /// La propiedad usada para especificar
        /// la página o contenido HTML para el
        /// HtmlHost.
        /// </summary>
        public static readonly DependencyProperty SourceHtmlProperty =
            DependencyProperty.Register("SourceHtml", typeof(string),
             typeof(HtmlHost), new PropertyMetadata(string.Empty, sourceHtmlProperty_PropertyChanged));


        /// <summary>
        /// When set, the overlay shows this page in a frame instead of SourceHtml.
        /// </summary>
        public Uri SourceUri
        {
            get { return (Uri)GetValue(SourceUriProperty); }
            set { SetValue(SourceUriProperty, value); }
        }


        public static readonly DependencyProperty SourceUriProperty =
            DependencyProperty.Register("SourceUri", typeof(Uri), typeof(HtmlHost), new PropertyMetadata(null, sourceUriProperty_PropertyChanged));


        /// <summary>
        /// Documento HTML cargado en el marco embebido.
        /// </summary>
        public HtmlDocument Document
        {
            get { return _document; }
            private set
            {
                // Assigning the same document again raises no second DocumentReady.
                if (value == _document) return;

                _document = value;
                // A null document clears the reference silently; DocumentReady fires only for a
                // non-null document.
                if (_document != null)
                    OnDocumentReady(EventArgs.Empty);
            }
        }
        #endregion

        #region "Events"
        /// <summary>
        /// Evento generado cuando la página se haya
        /// cargado y el documento HTML está disponible.
        /// </summary>
        public event EventHandler DocumentReady;


        /// <summary>
        /// Usado para disparar el evento de DocumentReady.
        /// </summary>
        /// <param name="e">EventArgs relacionados al evento.</param>
        protected virtual void OnDocumentReady(EventArgs e)
        {
            // Copying the delegate first keeps a handler removed concurrently from causing a null
            // call.
            EventHandler handler = this.DocumentReady;
            if (handler != null)
                handler(this, e);
        }
        #endregion
    }
}
