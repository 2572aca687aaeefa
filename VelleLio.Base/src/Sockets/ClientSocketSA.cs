using System.Net.Sockets;
using System.IO;

namespace VelleLio.Base.Sockets
{
	/// <summary> 
	/// Clase que retiene los datos del cliente de la sesión en esta
	/// clase.
	/// El sockets connection esta en esta clase
	/// La variable streamObject es donde se lee/escribe los mensajes.
	/// Si quieres enviar no, mensajes a todos los clientes usa
	/// la variable streamObject en una función quasi global.
	/// </summary>

	public class ClientSocketSA
	{
		private TcpClient _tcpClient;
		private StreamWriter _streamObject;

		public ClientSocketSA()
		{
		}
	
		#region Propertys

		/// <summary>
		/// Setting a connected client also builds an auto-flushing writer on its stream; a client
		/// that is not connected leaves the previous writer in place, and a null value throws.
		/// </summary>
		public TcpClient TcpClient 
		{
			get { return _tcpClient; }
			set
			{
				_tcpClient = value;
				if(_tcpClient.Connected)
				{
					_streamObject = new StreamWriter(_tcpClient.GetStream());
					_streamObject.AutoFlush = true;
				}
			}
		}
	
		/// <summary>
		/// Writer used to send messages to this client; it can be replaced directly without
		/// touching the TcpClient.
		/// </summary>
		public StreamWriter StreamObject 
		{
			get { return _streamObject; }
			set { _streamObject = value;}
		}

		#endregion

	}

}
