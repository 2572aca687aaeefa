/*
 * A TCP server that accepts clients on a background thread and broadcasts strings to every
 * connected one. StartSocketServer starts a thread that opens a TcpListener on Direccion and
 * Puerto and loops one asynchronous accept at a time, waiting on an event that OnBeginAccept
 * signals after adding the new client to the shared list. EnviarDatos writes to the connected
 * clients, and MantenimientoLista then drops those whose TcpClient reports disconnected.
 * StopSocketServer disposes client streams, stops the listener and sets it to null, which ends the
 * accept loop because Status is derived from the listener. Puerto and Direccion must be set before
 * starting.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net;
using System.Threading;

namespace VelleLio.Base.Sockets
{
    public abstract class SocketServerBase
    {
        private TcpListener _Listener = null;
        private TcpClient _Client = null;

        private List<ClientSocketSA> _listClients = new List<ClientSocketSA>();

        /// <summary>
        /// Being static, this event is shared by every server instance in the process, not just
        /// this one.
        /// </summary>
        private static ManualResetEvent _TcpClientConnected = new ManualResetEvent(false);

        private int _puerto;
        public int Puerto { get { return _puerto; } set { _puerto = value; } }

        private IPAddress _direccion = IPAddress.Any;
        public IPAddress Direccion { get { return _direccion; } set { _direccion = value; } }

        private enumStatusConnection _status;

        /// <summary>
        /// Derived only from whether _Listener is set: non-null reads as Connected and null as
        /// Disconnected, so a value written through the setter is overwritten on the next read.
        /// </summary>
        public enumStatusConnection Status
        {
            get
            {
                if (_Listener != null)
                {
                    _status = enumStatusConnection.Connected;
                }
                else
                {
                    _status = enumStatusConnection.Disconnected;
                }
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        /// <summary>
        /// Returns at once; listening, accepting and any start-up error all happen on the new
        /// thread, where failures go to LogError.
        /// </summary>
        public void StartSocketServer()
        {
            Thread l_hilo = new Thread(new ThreadStart(Iniciar));
            l_hilo.Start();
        }

        private void Iniciar()
        {
            try
            {
                _Listener = new TcpListener(Direccion, Puerto );
                _Listener.Start();
                
                // Reset, begin one accept, then block until OnBeginAccept signals, so at most one
                // accept is pending. After StopSocketServer nulls _Listener, the pending accept
                // fails, OnBeginAccept still signals, and the next Status check ends the loop.
                while (this.Status == enumStatusConnection.Connected)
                {
                    _TcpClientConnected.Reset();
                    _Listener.BeginAcceptTcpClient(new AsyncCallback(OnBeginAccept), _Listener);
                    _TcpClientConnected.WaitOne();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Requires a running server: if _Listener is already null, the Stop call throws
        /// NullReferenceException.
        /// </summary>
        public void StopSocketServer()
        {
            lock (_listClients)
            {
                foreach( ClientSocketSA clients in _listClients )
                {
                    clients.StreamObject.Dispose();
                }
                _listClients.Clear();
            }
            _Listener.Stop();
            _Listener = null;
            MantenimientoLista();
        }

        public void EnviarDatos(string datos)
        {
            // Writes the same string to each client that is connected and has a stream; a failed
            // write is swallowed so one bad client does not stop the broadcast.
            lock (_listClients)
            foreach (ClientSocketSA clients in _listClients)
            {
                if( clients.TcpClient.Connected == true && clients.StreamObject != null )
                {
                    try
                    {
                        clients.StreamObject.Write(datos);
                    }
                    catch( Exception exp )
                    {
                        var mensaje = exp.Message;
                    }
                }
            }

            MantenimientoLista();
            
        }

        /// <summary>
        /// Disconnected clients are collected in one pass and removed in a second, because removing
        /// from _listClients while enumerating it would throw.
        /// </summary>
        private void MantenimientoLista()
        {
            List<ClientSocketSA> lista = new List<ClientSocketSA>();
            lock (_listClients)
            foreach (ClientSocketSA clients in _listClients)
            {
                if (clients.TcpClient.Connected == false)
                {
                    lista.Add(clients);
                }
            }

            lock (_listClients)
            foreach (ClientSocketSA clients in lista )
            {
                _listClients.Remove(clients);
            }
        }

        private void LogError(Exception exp)
        {

        }

        /// <summary>
        /// Detener servicio de socket y volver a iniciar el servicio.
        /// </summary>
        public void Restart()
        {
            // Stop runs synchronously, but Start only launches a thread, so the new listener may
            // open after Restart returns.
            StopSocketServer();
            StartSocketServer();
        }

        /// <summary>
        /// Runs on a thread-pool thread when an accept completes and takes the listener from
        /// AsyncState. The Set in finally releases the accept loop even when EndAcceptTcpClient
        /// throws, for example after the listener has been stopped.
        /// </summary>
        private void OnBeginAccept(IAsyncResult ar)
        {
            try
            {
                ClientSocketSA l_objClient = new ClientSocketSA();
                l_objClient.TcpClient = ((TcpListener)ar.AsyncState).EndAcceptTcpClient(ar);
                lock (_listClients)
                {
                    _listClients.Add(l_objClient);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            finally
            {
                _TcpClientConnected.Set();
            }
        }
    }
}
