/*
 * EnviarMensaje adds a message with the next id, and LeerMensaje returns the messages addressed to
 * one user. EliminarMensajesUsuario removes given messages by id, or all of a user's messages by
 * reading them first.
 */
using System.Collections.Generic;
using System.Linq;
using VelleLio.Infraestructure.Core.DataInterfaces;
using VelleLio.Infraestructure.Core;


namespace VelleLio.Infraestructure.Services
{
    /// <summary>
    /// Messages between users, held only in memory in a static list shared by every instance and
    /// lost when the process ends. Each method locks the list, as requests run on several threads.
    /// </summary>
    public class ServiciosMensaje : VelleLio.Infraestructure.Core.BusinessInterfaces.IServiciosMensaje
    {
        public static IList<Mensaje> listaMensajes = new List<Mensaje>();

        public ServiciosMensaje(string sesion)
        {

        }

        public void EnviarMensaje(string mensaje, int idUsuario, int usuarioEnvia, string nombreUsuarioEnvia)
        {
            int contadorMensajes = 0;
            
            lock (listaMensajes)
            {
                if (listaMensajes.Count > 0)
                {
                    // Each new id is one above the current largest, starting at 0 on an empty
                    // list; with ids 0 and 3 present, the new id is 4. Deleting the top message
                    // lets its id be given out again.
                    contadorMensajes = listaMensajes.Max(p => p.Id) + 1;
                }

                // The Mensaje constructor receives the sender before the recipient, the reverse of
                // this method's parameter order.
                listaMensajes.Add(new Mensaje(contadorMensajes, mensaje, usuarioEnvia, idUsuario, nombreUsuarioEnvia));
            }
        }

        public IList<Mensaje> LeerMensaje(int idUsuario)
        {
            lock (listaMensajes)
            {
                IEnumerable<Mensaje> mensajesUsuario = (from listam in listaMensajes where listam.UsuarioRecive == idUsuario select listam);

                // ToList inside the lock copies the matches, so the caller holds a list that later
                // sends and deletes do not change.
                return mensajesUsuario.Cast<Mensaje>().ToList();
            }
        }

        public void EliminarMensajesUsuario(IList<Mensaje> mensajesEnviar)
        {
            List<int> listaIdsMensajesEliminar = new List<int>();

            foreach (Mensaje mensaje in mensajesEnviar){
                listaIdsMensajesEliminar.Add(mensaje.Id);
            }
            
            lock (listaMensajes)
            {
                foreach (int idMensaje in listaIdsMensajesEliminar)
                {
                    // Remove changes the list being enumerated, so the loop stops at the first
                    // match. Only one message per requested id is removed, and ids no longer
                    // present are passed over.
                    foreach (Mensaje mensaje in listaMensajes)
                    {
                        if (mensaje.Id == idMensaje)
                        {
                            listaMensajes.Remove(mensaje);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>Deletes every message the user has received.</summary>
        public void EliminarMensajesUsuario(int idUsuario)
        {
            // Reading and deleting take the lock one after the other, so a message that arrives
            // between the two calls stays in the list.
            EliminarMensajesUsuario(LeerMensaje(idUsuario));
        }
    }
}
