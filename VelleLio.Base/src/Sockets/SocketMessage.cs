using System.Runtime.Serialization;

namespace VelleLio.Base.Sockets
{
	#region clase SocketMessage

	/// <summary>
	/// Esta clases encapsula los datos que se enviaran a los clientes
	/// conectados. Esta estructura de datos se serializa y envia a los
	/// cientes. 
	/// </summary>
	
	[DataContract]
	public class SocketMessage
	{
        /// <summary>
        /// Every field is exposed through a DataMember, so the serialized message carries all five.
        /// </summary>
        private int _idUsuario;
        private string _nombreBaseDatos;
        private string _message;
	    /// <summary>
	    /// The field keeps its spelling because the DataMember name comes from the property name,
	    /// and clients expect that name.
	    /// </summary>
	    private int _porcentage;
        private string _tituloActividad;

		public SocketMessage()
		{
		}
	
        /// <summary>
        /// Renaming a DataMember property changes the serialized name and breaks clients that read
        /// the old one.
        /// </summary>
        [DataMember]
        public int IdUsuario 
        {
            get { return _idUsuario; }
            set { _idUsuario = value; }
        }

        [DataMember]
        public string NombreBaseDatos 
        {
            get { return _nombreBaseDatos; }
            set { _nombreBaseDatos = value; }
        }

        [DataMember]
		public string Message 
		{
			get { return _message; }
			set { _message = value; }
		}

        [DataMember]
		public int Porcentage 
		{
            get { return _porcentage; }
            set { _porcentage = value; }
		}

        [DataMember]
        public string TituloActividad 
        {
            get { return _tituloActividad; }
            set { _tituloActividad = value; }
        }
	}
	
	#endregion

}
