using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.IO;
using System.Net;
using System.Windows.Browser;
using System.ComponentModel;
using System.Collections.Generic;

namespace VelleLio.Silverlight.Controls
{
    /// <summary>
    /// Componente para subir un archivo.
    /// </summary>
    public partial class ctrlFileUpload : ControlBase
    {
        /// <summary>
        /// Evento que nos indica el porcentaje de subida.
        /// </summary>
        public event EventHandler ProgresoSubir;

        //Archivo seleccionado para subir al servidor.
        public List<FileInfo> _fileColl = new List<FileInfo>();
        /// <summary>
        /// Upload state is shared across the whole control, so only one upload can be in flight at
        /// a time.
        /// </summary>
        private FileInfo _file;
        private Stream _fileStream;
        private Dispatcher _UIDispatcher;
        private long _dataLength;
        /// <summary>
        /// Offset of the next byte to send; it also drives the progress ratio and the first/last
        /// flags in the query.
        /// </summary>
        private long _dataSent = 0;
        private string _FileSize = "";
        private string _url = string.Empty;
        private int _fileIndex = 0;

        /// <summary>
        /// Tamaño de cada paquete a subir.
        /// </summary>
        private int _ChunkSize = 65536;

        /// <summary>
        /// Limpia la ruta del archivo despues de subirlo.
        /// </summary>
        private bool _reiniciarArchivos = true;

        /// <summary>
        /// Limpia la ruta del archivo despues de subirlo.
        /// </summary>
        public bool ReiniciarArchivos
        {
            get { return _reiniciarArchivos; }
            set { _reiniciarArchivos = value; }
        }

        private string _etiqueta = "Directorio";

        /// <summary>
        /// Texto que aparece en la parte superior.
        /// </summary>
        public string Etiqueta
        {
            get { return _etiqueta; }
            set { _etiqueta = value; txtUbicacionArchivo.Etiqueta = value; }
        }


        private string _textoBoton = "Seleccionar";
        /// <summary>
        /// Texto que aparece en el boton de seleccionar archivo.
        /// </summary>
        public string TextoBoton
        {
            get { return _textoBoton; }
            set { _textoBoton = value; }
        }

        private bool _subirAlSeleccionar = false;
        /// <summary>
        /// Sube el archivo en automatico al seleccionarlo.
        /// </summary>
        public bool SubirAlSeleccionar
        {
            get { return _subirAlSeleccionar; }
            set { _subirAlSeleccionar = value; }
        }


        private string _filtro;
        /// <summary>
        /// El filtro para seleccionar los archivos.
        /// </summary>
        public string Filtro
        {
            get { return _filtro; }
            set { _filtro = value; }
        }

        public bool TieneArchivoSeleccionado
        {
            get
            {
                // Only files picked through the dialog count, and the list is emptied only by
                // Resetear.
                if (_fileColl.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        public event EventHandler TerminoSeleccionarArchivo;
        public event EventHandler TerminoSubirArchivos;
        public ctrlFileUpload()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(ctrlFileUpload_Loaded);
            btnSeleccionar.Boton_Click += new EventHandler(btnSeleccionar_Boton_Click);
            btnSeleccionar.OnControlAdelante += new EventHandler(btnSeleccionar_OnControlAdelante);
            btnSeleccionar.OnControlAtras += new EventHandler(btnSeleccionar_OnControlAtras);
        }
        private void btnSeleccionar_OnControlAtras(object sender, EventArgs e)
        {
            this.EnviarAnterior(ControlAnterior);
        }
        private void btnSeleccionar_OnControlAdelante(object sender, EventArgs e)
        {
            this.EnviarSiguiente(ControlSiguiente);
        }
        private void ctrlFileUpload_Loaded(object sender, RoutedEventArgs e)
        {
            btnSeleccionar.Texto = TextoBoton;
            // In the designer the server address is not read, so _url stays empty.
            if (!DesignerProperties.GetIsInDesignMode(Application.Current.RootVisual))
            {
                _url = Base.Tools.ServerUri();
            }
        }
        private void btnSeleccionar_Boton_Click(object sender, EventArgs e)
        {
            this.AbrirDialogoArchivo();
        }

        /// <summary>
        /// Abre el dialogo para seleccionar el archivo.
        /// </summary>
        public void AbrirDialogoArchivo()
        {
            var dialog = new OpenFileDialog();

            dialog.Multiselect = false;
            dialog.Filter = this.Filtro;

            // When the dialog is cancelled, the selection event still fires and auto-upload still
            // runs with whatever was selected before.
            if (dialog.ShowDialog() == true)
            {
                foreach (FileInfo fil in dialog.Files)
                {
                    _fileColl.Add(fil);
                    // The text box shows the name of the last file added.
                    txtUbicacionArchivo.Text = fil.Name;
                }
            }
            if (this.TerminoSeleccionarArchivo != null)
            {
                this.TerminoSeleccionarArchivo(this, new EventArgs());
            }

            if (this.SubirAlSeleccionar)
            {
                this.SubirArchivos();
            }

               
        }

        /// <summary>
        /// Sube el archivo seleccionado al servidor.
        /// </summary>
        public void SubirArchivos()
        {
            // The progress bar is shown even when there is nothing to send; in that case
            // TerminoSubirArchivos is raised right away and the bar stays visible.
            progressUpload.Visibility = Visibility.Visible;

            if (_fileColl.Count > 0)
            {
                _fileIndex = 0;
                FileInfo fil = _fileColl[0];
                {
                    // The dispatcher is captured on the UI thread because the web callbacks run on
                    // other threads and must marshal progress updates back to it.
                    _UIDispatcher = this.Dispatcher;
                    _FileSize = GetFileSize(fil.Length);
                    StartUpload(fil);
                }
            }
            else
            {
                if (this.TerminoSubirArchivos != null)
                {
                    this.TerminoSubirArchivos(this, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Comienza la subida del archivo.
        /// </summary>
        /// <param name="file"></param>
        private void StartUpload(FileInfo file)
        {
            _file = file;
            // The file is opened on the first chunk and the same stream is reused for the rest.
            if (_dataSent == 0)
            {
                _fileStream = _file.OpenRead();
                _dataLength = _fileStream.Length;
            }
            #region SubirDatos

            // The first and last flags are computed from _dataSent before any bytes are written.
            // For example, with 150000 bytes and 131072 already sent, dataLeft is 18928, so
            // last=true.
            long dataLeft = _dataLength - _dataSent;
            bool lastChunk = dataLeft <= _ChunkSize;



            bool firstChunk = _dataSent == 0;

            string docType = "document";
            UriBuilder ub = new UriBuilder(_url + "FileUpload.ashx");
            // Any query already in the server URL is kept in front, with its leading '?' removed
            // and '&' added. The file name is escaped before it is inserted.
            ub.Query = string.Format("{5}file={0}&offset={1}&last={2}&first={3}&docType={4}", Uri.EscapeDataString(_file.Name), _dataSent,
                lastChunk, firstChunk, docType, !string.IsNullOrEmpty(ub.Query) ? ub.Query.Remove(0, 1) + "&" : "");
            HttpWebRequest webRequest = WebRequest.Create(ub.Uri) as HttpWebRequest;

            webRequest.Method = "POST";

            webRequest.BeginGetRequestStream(WriteToStreamCallback, webRequest);
            #endregion
        }
        
        /// <summary>
        /// Este metodo realiza el write en la petición anterior.
        /// </summary>
        /// <param name="asynchronousResult"></param>
        private void WriteToStreamCallback(IAsyncResult asynchronousResult)
        {

            HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
            Stream requestStream = webRequest.EndGetRequestStream(asynchronousResult);

            byte[] buffer = new Byte[_ChunkSize];
            int bytesRead = 0;
            int tempTotal = 0;

            // Seeks to the resume offset so each request sends the next slice of the file.
            _fileStream.Position = _dataSent;

            // The buffer is exactly one chunk long, so normally one read fills a request. The size
            // check stops a request from going past _ChunkSize.
            while ((bytesRead = _fileStream.Read(buffer, 0, buffer.Length)) > 0 && ((tempTotal + bytesRead) <= _ChunkSize))
            {
                requestStream.Write(buffer, 0, bytesRead);
                requestStream.Flush();

                _dataSent += bytesRead;
                tempTotal += bytesRead;

                _UIDispatcher.BeginInvoke(() =>
                {
                    UpdateShowProgress(false);
                });
            }
            requestStream.Close();


            // The next chunk starts only after the server has answered this one, which keeps the
            // chunks in order.
            webRequest.BeginGetResponse(new AsyncCallback(ReadHttpResponseCallback), webRequest);
        }
        /// <summary>
        /// Envia la confirmación final de que recibio el archivo.
        /// </summary>
        /// <param name="asynchronousResult"></param>
        private void ReadHttpResponseCallback(IAsyncResult asynchronousResult)
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)asynchronousResult.AsyncState;
                HttpWebResponse response = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);
                StreamReader reader = new StreamReader(response.GetResponseStream());
                string responseString = reader.ReadToEnd();
                reader.Close();

            }
            catch
            {
                _fileStream.Close();
                _UIDispatcher.BeginInvoke(() =>
                {
                    ResetearDatos();
                    MostrarError();
                });
                return;
            }
            // _dataSent is compared with the length from the last opened stream; once they are
            // equal the file is complete.
            if (_dataSent < _dataLength)
            {
                StartUpload(_file);
                _UIDispatcher.BeginInvoke(() =>
                {
                    UpdateShowProgress(false);
                });
            }
            else
            {
                _fileStream.Close();
                _fileStream.Dispose();
                if (_fileIndex + 1 < _fileColl.Count)
                {
                    _fileIndex++;
                    _dataSent = 0;
                    _FileSize = GetFileSize(_fileColl[_fileIndex].Length);
                    StartUpload(_fileColl[_fileIndex]);
                    return;
                }
                _UIDispatcher.BeginInvoke(() =>
                {
                    // Completion is handled on the UI thread, which resets state and raises
                    // TerminoSubirArchivos.
                    UpdateShowProgress(true);
                });
            }
        }
        /// <summary>
        /// Actualiza la barra de progreso.
        /// </summary>
        /// <param name="complete"></param>
        private void UpdateShowProgress(bool complete)
        {
            if (complete)
            {
                //Reset the progress bar when completed
                if (ReiniciarArchivos)
                {
                    this.Resetear(false);
                }
                else
                {
                    this.ResetearDatos();
                }

                progressUpload.Visibility = Visibility.Collapsed;
                if (this.TerminoSubirArchivos != null)
                {
                    this.TerminoSubirArchivos(this, new EventArgs());
                }
            }
            else
            {
                // The value is a ratio from 0 to 1, matching the bar's Maximum of 1. For example,
                // 65536 of 150000 gives about 0.437.
                progressUpload.Value = ((Double)_dataSent / (Double)_dataLength);
                if (this.ProgresoSubir != null)
                {
                    // The sender passed to handlers is the progress ratio, a double, not the
                    // control.
                    this.ProgresoSubir(progressUpload.Value, new EventArgs());
                }
            }
        }
        /// <summary>
        /// Obtiene los datos del archivo.
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        private string GetFileSize(long length)
        {
            Double len = length;
            string size = "0 KB";

            // Sizes are binary multiples: 0x400 is 1024, 0x100000 is 1048576 and 0x40000000 is
            // 1073741824. For example, 1572864 bytes gives "1.5 MB". Any length from 1 to 1023
            // shows as "1 KB", and 0 shows as "0 KB".
            if (length >= 0x40000000)
                size = String.Format("{0:##.##}", len / 0x40000000) + " GB";
            else if (length >= 0x100000)
                size = String.Format("{0:##.##}", len / 0x100000) + " MB";
            else if (length >= 0x400)
                size = String.Format("{0:##.##}", len / 0x400) + " KB";
            else if (length > 0 && length < 0x400)
                size = "1 KB";

            return size;
        }
        /// <summary>
        /// Registra el error al intentar subir un archivo.
        /// </summary>
        private void MostrarError()
        {

        }
        /// <summary>
        /// Obtiene la ruta del archivo.
        /// </summary>
        /// <returns></returns>
        public string ObtenerNombreArchivo()
        {
            return txtUbicacionArchivo.Text;
        }

        public void Foco(int milisegundos = 0)
        {
            this.btnSeleccionar.Foco(milisegundos);
        }

        /// <summary>
        /// Reinicia el control quitando el texto y sus Propiedades.
        /// </summary>
        public void Resetear(bool cambiarTexto = true)
        {
            _fileColl.Clear();
            _dataSent = 0;
            _dataLength = 0;
            _file = null;
            _UIDispatcher = null;
            _fileStream = null;
            _FileSize = "";
            progressUpload.Value = 0;
            if (cambiarTexto)
            {
                txtUbicacionArchivo.Text = "Seleccione el archivo.";
            }
        }
        /// <summary>
        /// Reinicia los datos del archivo.
        /// </summary>
        public void ResetearDatos()
        {
            _dataSent = 0;
            _dataLength = 0;
            progressUpload.Value = 0;
        }
    }
}
