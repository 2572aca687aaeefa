/// <summary>
/// AdministradorPersistencia.cs
///
/// Responsable de todas las operaciones de base de datos de la pantalla/popup donde se encuentra instanciado
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using VelleLio.Base.Security;
using VelleLio.Silverlight.Base;
using VelleLio.Silverlight.Controls.Core;

namespace VelleLio.Silverlight.Controls
{
    public partial class AdministradorPersistencia : UserControl
    {
        #region Constructor
        /// <summary>
        /// Administrador de <b>Personalizacion de Foco</b> y <b>Personalizacion de consumo de objeto entidad.</b>
        /// </summary>
        public AdministradorPersistencia()
        {
            // InitializeComponent loads the XAML-declared part of this partial class, and nothing
            // else is set up here. The hosting screen must set TipoEntidad, PropiedadClave,
            // SubClaves, ControlClave and Busy before any search or save method runs, because
            // those methods read TipoEntidad.Name and similar values without null checks.
            InitializeComponent();
        }
        #endregion

        #region Propiedades
        /// <summary>
        /// Walks up the Parent chain from this control until it finds an element whose exact
        /// runtime type is PaginaBase. It returns null when the control sits in a popup with no
        /// such ancestor, which is how the notice and focus methods choose between page mode and
        /// popup mode. The walk is repeated on every read.
        /// </summary>
        private PaginaBase PaginaBase
        {
            get { return (PaginaBase)ObtenerPadre(typeof(PaginaBase), this); }
        }

        /// <summary>
        /// Unlike PaginaBase, this matches ancestors whose BaseType is Popup, so a subclass of
        /// Popup is found but an element whose type is exactly Popup is not. It is recomputed on
        /// every read and serves as the fallback host when no PaginaBase ancestor exists.
        /// </summary>
        public Popup PopupBase
        {
            get { return (Popup)ObtenerPadreBase(typeof(Popup), this); }
        }

        /// <summary>
        /// Nearest ancestor whose exact type is BusyIndicator. FindName is called on it to locate
        /// the key, sub-key and duplicate-check controls, so those controls must be reachable in
        /// its name scope. When there is no such ancestor this returns null, and the FindName calls
        /// made on it then throw.
        /// </summary>
        private BusyIndicator Pagina
        {
            get { return (BusyIndicator)ObtenerPadre(typeof(BusyIndicator), this); }
        }

        /// <summary>
        /// When false, BuscarSiguienteClave sends no request for the next key. It only rebinds the
        /// entity when asked to and raises ResultadoClaveSiguiente.
        /// </summary>
        private bool _buscarClave = true;
        public bool BuscarClave { get { return _buscarClave; } set { _buscarClave = value; } }

        /// <summary>
        /// Name of the control that EnviarFoco targets; when it is null or empty, EnviarFoco does
        /// nothing.
        /// </summary>
        private string _controlFoco;
        /// <summary>
        /// Propiedad para obtener ó setear el control a buscar por ID y enviar el foco.
        /// </summary>
        public string ControlFoco { get { return _controlFoco; } set { _controlFoco = value; } }

        /// <summary>
        /// Current entity instance. Searches, new-record creation and save replace it with a new
        /// object rather than changing it in place, so code holding an older reference keeps the
        /// old object. Several methods rebuild it with Activator.CreateInstance(TipoEntidad) when
        /// it is null, which requires a public parameterless constructor on that type.
        /// </summary>
        private object _entidad;
        /// <summary>
        /// Entidad principal del objeto de estado de la pantalla/popup donde se coloque el AdministradorPersistencia.
        /// </summary>
        public object Entidad { get { return _entidad; } set { _entidad = value; } }

        /// <summary>
        /// Its Name is sent to the server as the entity name on every request, and JSON responses
        /// for single records are deserialized into this type.
        /// </summary>
        private Type _tipoEntidad;
        /// <summary>
        /// Propiedad para obtener ó setear el tipo de entidad Principal(i.e. typeof(TipoEntidadPrincipal)).
        /// </summary>
        public Type TipoEntidad { get { return _tipoEntidad; } set { _tipoEntidad = value; } }

        /// <summary>
        /// Used only by ObtenerDatosBusqueda to deserialize the list payload. The result is cast to
        /// IList, so the deserialized instance must implement it.
        /// </summary>
        private Type _tipoEntidadLista;
        /// <summary>
        /// Propiedad para obtener o setear el tipo de entidad lista(i.e. typeof(TipoEntidadPrincipalLista))
        /// </summary>
        public Type TipoEntidadLista { get { return _tipoEntidadLista; } set { _tipoEntidadLista = value; } }

        /// <summary>
        /// Name of the key property on the entity, read by reflection in MapearEntidad,
        /// BuscarSiguienteClave and AsignarClaveEntidad and sent to the server as filtroClave. The
        /// key is handled by its PropertyType.Name: Int32 and Int64 values are parsed, and String
        /// keys are set to "".
        /// </summary>
        private string _propiedadClave;
        /// <summary>
        /// Propiedad para obtener o setear la clave de la <b>Entidad Principal</b>.
        /// </summary>
        public string PropiedadClave { get { return _propiedadClave; } set { _propiedadClave = value; } }

        /// <summary>
        /// Passed to request.Request in Eliminar and ValidarClaveAcceso, and its IsBusy is set
        /// directly in GrabarEntidad without a null check, so a screen that saves must assign it.
        /// </summary>
        private BusyIndicator _busy = null;
        public BusyIndicator Busy { get { return _busy; } set { _busy = value; } }

        /// <summary>
        /// Id of the record last loaded or saved. Eliminar sends it as the id to delete, and
        /// BuscarEntidadPorId reuses it when called without an id. A value whose string form is "0"
        /// means no saved record and leads to a blank new entity.
        /// </summary>
        private object _idAnterior;
        public object IdAnterior { get { return _idAnterior; } set { _idAnterior = value; } }

        /// <summary>
        /// First child of the PaginaBase's contenido panel, cast to Page. It reads PaginaBase
        /// directly, so it needs a PaginaBase ancestor to produce a value.
        /// </summary>
        private Page Page
        {
            get { return (Page)PaginaBase.contenido.Children[0]; }
        }

        /// <summary>
        /// Pipe-separated sub-key entries, each written as "controlName,dependent[,value]". For
        /// "cboA,true|cboB,false" the first field is looked up as a control, the second is read
        /// with bool.Parse in RecargarSubClaves, and an optional third is a literal used when the
        /// control is not found. Most readers skip empty entries, but in RecargarSubClaves an empty
        /// entry ends the walk.
        /// </summary>
        private string _subClaves = "";
        public string SubClaves { get { return _subClaves; } set { _subClaves = value; } }

        /// <summary>
        /// Name of the key control. RecargarComboClave reloads it only when its exact type is
        /// ComboText, and EnviarFocoClave invokes its Foco method by reflection with 500 as the
        /// argument.
        /// </summary>
        private string _controlClave;
        public string ControlClave { get { return _controlClave; } set { _controlClave = value; } }

        /// <summary>
        /// When false, BuscarEntidadPorId sends no request; it only sends focus if asked and raises
        /// ResultadoBusqueda.
        /// </summary>
        private bool _buscaEntidad = true;
        public bool BuscaEntidad { get { return _buscaEntidad; } set { _buscaEntidad = value; } }

        /// <summary>
        /// Name of the text control whose value is checked against existing records before saving.
        /// When it is empty the check is disabled, and ValidarDuplicado reports false (not
        /// duplicated) to its callback.
        /// </summary>
        private string _controlValidarDuplicado = string.Empty;
        public string ControlValidarDuplicado { get { return _controlValidarDuplicado; } set { _controlValidarDuplicado = value; } }

        /// <summary>
        /// Message control used in popup mode in place of the PaginaBase notification bar. When it
        /// is null, popup mode shows no ALTA or BAJA text and leaves PopupBase.EsNuevoRegistro
        /// untouched.
        /// </summary>
        private ctrlMensajeFoco _mensajeNuevo;
        public ctrlMensajeFoco MensajeNuevo { get { return _mensajeNuevo; } set { _mensajeNuevo = value; } }
        #endregion

        #region variables privadas
        /// <summary>
        /// Accumulated sub-key filter built by RecargarSubClaves, for example "entidad.A=3 and
        /// entidad.B=7". It is cleared whenever RecargarSubClaves starts at position 0 and is read
        /// later by BuscarSiguienteClave, so the next-key lookup uses the sub-key values from the
        /// most recent reload.
        /// </summary>
        private string filtroClave = string.Empty;
        #endregion

        #region Eventos Lanzables
        #region ResultadoBusqueda
        /// <summary>
        /// Raised after a record is loaded by id or by criterion, after a save, at the end of
        /// AsignarClaveEntidad and from LanzarEventoResultadoBusqueda. The sender is sometimes this
        /// control, sometimes the request arguments and sometimes the saved entity, so handlers
        /// must not assume its type.
        /// </summary>
        private System.EventHandler ResultadoBusquedaEvent;

        /// <summary>
        /// Evento que indica que se ejecuto el metodo <see cref="BuscarEntidadPorId"/>	
        /// </summary>
        public event System.EventHandler ResultadoBusqueda
        {
            // Lock-free subscription: read the current delegate, combine it with the new handler,
            // and publish the result with CompareExchange only if no other thread changed the
            // field in the meantime; otherwise retry with the value just read. Every event
            // accessor in this class uses this same loop.
            add
            {
                System.EventHandler handler = ResultadoBusquedaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoBusquedaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            // Same compare-and-swap loop using Delegate.Remove. Removing a handler that was never
            // added leaves the delegate unchanged, and the loop ends after one pass.
            remove
            {
                System.EventHandler handler = ResultadoBusquedaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoBusquedaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }

        #endregion

        #region Resultado Eliminar
        /// <summary>
        /// Raised only after the server confirms a delete. It fires right after the reload of the
        /// first record has been requested, before that reload completes.
        /// </summary>
        private System.EventHandler ResultadoEliminarEvent;

        /// <summary>
        /// Evento que indica que se ejecuto el metodo <see cref="Eliminar"/>
        /// </summary>
        public event System.EventHandler ResultadoEliminar
        {
            add
            {
                System.EventHandler handler = ResultadoEliminarEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoEliminarEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoEliminarEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoEliminarEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region Resultado Clave Siguiente
        /// <summary>
        /// Raised by BuscarSiguienteClave with the limpiarEntidad flag, boxed, as the sender. It
        /// fires both when the key came from the server and when the lookup was skipped because
        /// BuscarClave is false.
        /// </summary>
        private System.EventHandler ResultadoClaveSiguienteEvent;

        /// <summary>
        /// Evento que indica que se ejecuto el metodo <see cref="BuscarSiguienteClave"/>
        /// </summary>
        public event System.EventHandler ResultadoClaveSiguiente
        {
            add
            {
                System.EventHandler handler = ResultadoClaveSiguienteEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoClaveSiguienteEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoClaveSiguienteEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoClaveSiguienteEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResultadoLista
        /// <summary>
        /// Raised by LlenarControlLista with the deserialized ListaConsultaGenerica as the sender,
        /// or null when the response carried an error. With no subscribers the response is ignored.
        /// </summary>
        private System.EventHandler ResultadoListaEvent;

        public event System.EventHandler ResultadoLista
        {
            add
            {
                System.EventHandler handler = ResultadoListaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoListaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoListaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoListaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResultadoTotalRegistros
        /// <summary>
        /// Raised by TotalRegistros with the raw response string as the sender, after the page
        /// counter, if there is one, has been updated.
        /// </summary>
        private System.EventHandler ResultdoTotalRegistrosEvent;

        public event System.EventHandler ResultdoTotalRegistros
        {
            add
            {
                System.EventHandler handler = ResultdoTotalRegistrosEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultdoTotalRegistrosEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultdoTotalRegistrosEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultdoTotalRegistrosEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region AntesGrabarEntidad
        /// <summary>
        /// When any handler is attached, Grabar only raises this event and does not save; that
        /// handler has to call EjecutarGrabar to continue. With no handler, Grabar saves directly.
        /// </summary>
        private System.EventHandler AntesGrabarEntidadEvent;

        public event System.EventHandler AntesGrabarEntidad
        {
            add
            {
                System.EventHandler handler = AntesGrabarEntidadEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref AntesGrabarEntidadEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = AntesGrabarEntidadEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref AntesGrabarEntidadEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region DespuesGrabarEntidad
        /// <summary>
        /// Raised after a successful save, once the sub-key combos and the key combo have been
        /// reloaded, with the entity deserialized from the server response as the sender.
        /// </summary>
        private System.EventHandler DespuesGrabarEntidadEvent;

        public event System.EventHandler DespuesGrabarEntidad
        {
            add
            {
                System.EventHandler handler = DespuesGrabarEntidadEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref DespuesGrabarEntidadEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = DespuesGrabarEntidadEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref DespuesGrabarEntidadEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResutadoBusquedaGenerica
        /// <summary>
        /// Raised by ObtenerDatosBusqueda with an object[2] sender: the deserialized list at index
        /// 0 and the server's total record count at index 1.
        /// </summary>
        private System.EventHandler ResultadoBusquedaGenericaEvent;

        public event System.EventHandler ResultadoBusquedaGenerica
        {
            add
            {
                System.EventHandler handler = ResultadoBusquedaGenericaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoBusquedaGenericaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoBusquedaGenericaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoBusquedaGenericaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResultadoObtenerBusquedaGenerica
        /// <summary>
        /// Raised only by ObtenerBusquedaGenerica, which does nothing else, so outside code can
        /// trigger this event's subscribers through that method.
        /// </summary>
        private System.EventHandler ResultadoObtenerBusquedaGenericaEvent;

        public event System.EventHandler ResultadoObtenerBusquedaGenerica
        {
            add
            {
                System.EventHandler handler = ResultadoObtenerBusquedaGenericaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoObtenerBusquedaGenericaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoObtenerBusquedaGenericaEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoObtenerBusquedaGenericaEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResultadoNuevoRegistro
        /// <summary>
        /// Raised at the end of NuevoRegistro, after the sub-key values have been copied and the
        /// new-record notice and focus have been requested.
        /// </summary>
        private System.EventHandler ResultadoNuevoRegistroEvent;

        public event System.EventHandler ResultadoNuevoRegistro
        {
            add
            {
                System.EventHandler handler = ResultadoNuevoRegistroEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoNuevoRegistroEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoNuevoRegistroEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoNuevoRegistroEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        #endregion

        #region ResultadoDeshacer
        /// <summary>
        /// Raised only through LanzarEventoDeshacer; this class has no undo logic of its own.
        /// </summary>
        private System.EventHandler ResultadoDeshacerEvent;

        public event System.EventHandler ResultadoDeshacer
        {
            add
            {
                System.EventHandler handler = ResultadoDeshacerEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Combine(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoDeshacerEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
            remove
            {
                System.EventHandler handler = ResultadoDeshacerEvent;
                System.EventHandler handler2;
                do
                {
                    handler2 = handler;
                    System.EventHandler handler3 = (System.EventHandler)System.Delegate.Remove(handler2, value);
                    handler = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref ResultadoDeshacerEvent, handler3, handler2);
                }
                while ((object)handler != (object)handler2);
            }
        }
        /// <summary>
        /// Lets outside code raise ResultadoDeshacer with a sender of its choice; it does nothing
        /// when there are no subscribers.
        /// </summary>
        public void LanzarEventoDeshacer(object obj)
        {
            if (ResultadoDeshacerEvent != null)
            {
                ResultadoDeshacerEvent(obj, new EventArgs());
            }
        }
        #endregion
        #endregion
                
        #region Validar duplicado
        /// <summary>
        /// Asks the server whether another record already uses the value typed in
        /// ControlValidarDuplicado, among records with the current sub-key values. The callback
        /// gets a boxed bool as sender: true when a different record matches, sent once the user
        /// accepts the alert, and false otherwise, including every early exit. When ctrlEnvia is
        /// given and there is no duplicate, focus moves to its ControlSiguiente unless
        /// CancelarNavegacion is set, and that flag is then cleared. GrabarEntidad relies on this
        /// callback to decide whether to save.
        /// </summary>
        public void ValidarDuplicado(CajaTexto ctrlEnvia = null, EventHandler callback = null)
        {
            string control = ControlValidarDuplicado;
            if (!string.IsNullOrEmpty(control))
            {
                #region c - control encontrado.
                // The control found here is used only through reflection, so it must expose
                // PropiedadMapeo and Text properties and a Foco method that takes one argument.
                var c = Pagina.FindName(control);
                if (c != null)
                {
                    // claveBd is the entity property the control maps to. ToString is called on
                    // both reflected values, so PropiedadMapeo and Text must be non-null.
                    var claveBd = c.GetType().GetProperty("PropiedadMapeo").GetValue(c, null).ToString();
                    var valorAValidar = c.GetType().GetProperty("Text").GetValue(c, null).ToString();

                    #region -campos consumibles-
                    if (!string.IsNullOrEmpty(claveBd))
                    {
                        // The typed value is appended after every sub-key pair, so it is always
                        // the last element; the loop below relies on that position to use LIKE for
                        // it and equality for the sub-keys. Ampersands are replaced with a marker
                        // token before transport.
                        IList<string> subClaves = ObtenerValoresSubClaves();
                        subClaves.Add(string.Format("{0}|{1}", claveBd, valorAValidar.Replace("&", "_ampersam_")));
                        var entidad = TipoEntidad.Name;

                        #region Ensamblando filtro.
                        // The query has the form "select e.Id, e.Clave, e.Nombre from Tipo e where
                        // e.A = 3 and e.Nombre like 'X' and ", and the trailing "and " is trimmed
                        // afterwards. For SerieFolioDocumento the second selected column is Serie
                        // instead of Clave. The response is later split on '|' into these three
                        // selected columns.
                        string filtro = string.Empty;

                        /** Caso especial que obedece a que el campo serie solo es cadena de caracteres. **/
                        if (TipoEntidad.Name.Equals("SerieFolioDocumento"))
                            filtro = string.Format("select e.Id, e.Serie, e.Nombre from {0} e where ",
                          entidad);
                        else
                            filtro = string.Format("select e.Id, e.Clave, e.Nombre from {0} e where ",
                               entidad);

                        // Position counter used to detect the last entry, which is the typed
                        // value. With two sub-keys plus the value the count is 3, so entries 0 and
                        // 1 use "=" and entry 2 uses "like" with single quotes doubled.
                        int subClaveCont = 0;

                        // Each entry is "property|value", and its value is trimmed at both ends.
                        // Only the final entry is quoted; sub-key values are written without
                        // quotes.
                        foreach (string sub in subClaves)
                        {
                            if (subClaveCont.Equals(subClaves.Count - 1))
                                filtro += string.Format("e.{0} like '{1}' and ", sub.Split('|')[0],
                                                     sub.Split('|')[1].TrimStart().TrimEnd().Replace("'", "''"));
                            else
                                filtro += string.Format("e.{0} = {1} and ", sub.Split('|')[0],
                                                       sub.Split('|')[1].TrimStart().TrimEnd());
                            subClaveCont++;

                        }

                        // Removes the trailing "and " (four characters) left by the loop; the
                        // space before it stays. For example "... like 'X' and " becomes "... like
                        // 'X' ". The list always holds at least the typed value, so the string
                        // always ends in "and " at this point.
                        filtro = filtro.Substring(0, filtro.Length - 4);

                        #endregion

                        #region Solicitando resultado de la consulta dinamica al servidor.
                        // Before sending, the filter gets the same substitutions for &, + and "</"
                        // that GrabarEntidad applies to the saved JSON.
                        AjaxRequest request = new AjaxRequest
                        {
                            Uri = "Control/ValidarRegistroDuplicado",
                            Params =
                                new Dictionary<string, object>()
                                {
                                    {"filtro", filtro.Replace("&", "_ampersam_").Replace("+","_signomas_").Replace("</","_menosDiagonal")},
                                    {"entidad",TipoEntidad.Name}
                                }
                        };

                        #region Recibiendo resultado de la consulta.
                        request.AjaxResponse += (a, s) =>
                        {
                            // An empty result means no record matched, which counts as not
                            // duplicated.
                            if (!string.IsNullOrEmpty(s.Result))
                            {
                                // The result has the form "Id|second column|Nombre", following the
                                // select above.
                                string[] resultado = s.Result.Split(new char[1] { '|' });

                                //caso especial donde evaluo que la clave retornada sea diferente a la clave de la entidad antes asignada para eso envio el id al server
                                string clave = ObtenerLayoutRoot().DataContext.GetType().GetProperty("Id").GetValue(Entidad, null).ToString();
                                // The matched Id is compared with the Id of the current Entidad.
                                // When they are equal, the match is the record being edited and is
                                // not a duplicate. A new record carries Id 0, so a match with any
                                // other id counts as a duplicate.
                                if (resultado[0] != clave)
                                {
                                    //regresa valores con punto al final, a veces, asi que hay que comparar.
                                    string confirmacion = string.Empty;

                                    // Makes sure the message ends with exactly one period: "Caja"
                                    // becomes "Caja.", while "Caja." stays as it is.
                                    if (resultado[2].EndsWith("."))
                                        confirmacion = resultado[2];
                                    else
                                        confirmacion = resultado[2] + ".";

                                    // Runs when the alert is accepted. It reports true (duplicate)
                                    // to the callback, then returns focus to the sending control,
                                    // or else to the checked control with 100 as the argument.
                                    EventHandler evento = (ss, aa) =>
                                    {
                                        if (callback != null)
                                            callback(true, new EventArgs());

                                        if (ctrlEnvia != null)
                                            ctrlEnvia.Foco();
                                        else
                                            c.GetType().GetMethod("Foco").Invoke(c, new object[] { 100 });
                                    };

                                    string mensaje = string.Format("No se acepta nombre existente:{0} {1}", resultado[1],
                                                           confirmacion);
                                    CajaAlerta.Mostrar(mensaje, enumTipoAlerta.info,
                                               enumTipoSecuenciaBotones.Aceptar, evento);
                                }
                                else
                                {
                                    // No duplicate: advance focus unless the sender cancelled
                                    // navigation, then reset the cancel flag so that the next
                                    // check navigates normally.
                                    if (ctrlEnvia != null)
                                    {
                                        if (!ctrlEnvia.CancelarNavegacion)
                                        {
                                            ctrlEnvia.EnviarSiguiente(ctrlEnvia.ControlSiguiente);
                                        }
                                        ctrlEnvia.CancelarNavegacion = false;
                                    }

                                    if (callback != null)
                                        callback(false, new EventArgs());
                                }
                            }
                            else
                            {
                                if (ctrlEnvia != null)
                                {
                                    if (!ctrlEnvia.CancelarNavegacion)
                                    {
                                        ctrlEnvia.EnviarSiguiente(ctrlEnvia.ControlSiguiente);
                                    }
                                    ctrlEnvia.CancelarNavegacion = false;
                                }

                                if (callback != null)
                                    callback(false, new EventArgs());
                            }
                        };
                        #endregion
                        // The request is asynchronous, so this method returns before the callback
                        // runs; callers have to continue their work inside the callback.
                        request.Request();
                        #endregion
                    }
                    else
                    {
                        // No mapped property means there is nothing to check, which is reported as
                        // not duplicated.
                        if (callback != null)
                            callback(false, new EventArgs());
                    }
                    #endregion
                }
                else
                {
                    // A control name that is not found in the page is treated as not duplicated.
                    if (callback != null)
                        callback(false, new EventArgs());
                }
                #endregion
            }
            else
            {
                // With no control configured for the check, saving goes ahead as if the value were
                // not duplicated.
                if (callback != null)
                    callback(false, new EventArgs());
            }
        }
        #endregion
        
        #region ObtenerSubClaves
        /// <summary>
        /// Obtiene separado por pipe <b>(|)</b>
        /// las subclaves del <see cref="Popup"/> ó <see cref="Page"/> actual
        /// </summary>
        private string ObtenerSubClaves()
        {
            // Turns SubClaves into a pipe-joined list of mapped property names. For each entry,
            // the control named before the comma is cast to ControlBase and its PropiedadMapeo is
            // used; when no control is found, the name itself is used. For "cboA,true|Otro,false",
            // with cboA mapped to "A", the result is "A|Otro".
            var p = this.Pagina;
            string subClave = "";
            if (this.SubClaves != null)
            {
                foreach (string item in this.SubClaves.Split('|'))
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        if (p.FindName(item.Split(',')[0]) != null)
                        {
                            subClave = string.Format("{0}{1}|", subClave, ((ControlBase)p.FindName(item.Split(',')[0])).PropiedadMapeo);
                        }
                        else
                        {
                            subClave = string.Format("{0}{1}|", subClave, item.Split(',')[0]);
                        }
                    }
                }
            }

            //Ultimo pipe
            if (subClave.Length > 0)
            {
                // Drops the pipe added after the last name; with no entries the result stays "".
                subClave = subClave.Substring(0, subClave.Length - 1);
            }

            return subClave;
        }
        #endregion

        #region Obtener Entidad
        /// <summary>
        /// Obtiene la entidad principal del <see cref="BindingExpression"/> ó de la propiedad Entidad del <see cref="UserControl"/>
        /// </summary>
        /// <param name="tipoBusqueda">Tipo de busqueda por el cual se obtendra la entidad principal.</param>
        /// <param name="id">Identificador de la entidad principal a buscar.</param>
        /// <param name="busy">Elemento de notificación ocupado, cuando el servidor esta ejecutando el metodo <see cref="AjaxRequest"/></param>
        /// <param name="callBack">Método a ejecutar después de realizar la operación.</param>
        public void ObtenerEntidad(enumTipoBusquedaEntidad tipoBusqueda, object id, string filtroClave, BusyIndicator busy = null, EventHandler callBack = null, int idEntidadBuscar = 0)
        {
            // Chooses between navigating by criterion (when idEntidadBuscar is 0) and loading one
            // record by id. A filter value of "Clave" is treated as no filter, and this parameter
            // hides the field of the same name. In the by-id path, busy is not used and focus is
            // not sent.
            if (idEntidadBuscar.Equals(0))
            {
                if (filtroClave.Equals("Clave"))
                    filtroClave = string.Empty;

                ObtenerEntidadPorCriterio(tipoBusqueda, id, busy, callBack, filtroClave);
            }
            else
            {
                BuscarEntidadPorId(idEntidadBuscar, false, callBack);
            }
        }
        #endregion

        #region ObtenerEntidadPorCriterio

        private void ObtenerEntidadPorCriterio(enumTipoBusquedaEntidad tipoBusqueda, object id, BusyIndicator busy, EventHandler callBack, string filtro = "")
        {
            // Refreshes the record counter in parallel, then asks the server for the first,
            // previous, next or last record relative to id. When a record is found, it is
            // deserialized, its BAJA state is shown and the sub-key and key combos are reloaded;
            // only after that do callBack and ResultadoBusqueda fire. An empty result binds a
            // blank entity, marks it as new and requests the next free key.
            TotalRegistros();
            var Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");

            var request = new AjaxRequest();

            Dictionary<string, object> parametros = new Dictionary<string, object>();

            request.Uri = "Control/BuscarEntidadPorCriterio2";

            // Maps the navigation value to the numeric criterio the server expects: Primera 1,
            // Anterior 2, Siguiente 3, Ultima 4. Any other value adds no criterio entry.
            switch (tipoBusqueda)
            {
                case enumTipoBusquedaEntidad.Primera:
                    parametros.Add("criterio", 1);
                    break;
                case enumTipoBusquedaEntidad.Anterior:
                    parametros.Add("criterio", 2);
                    break;
                case enumTipoBusquedaEntidad.Siguiente:
                    parametros.Add("criterio", 3);
                    break;
                case enumTipoBusquedaEntidad.Ultima:
                    parametros.Add("criterio", 4);
                    break;
            }

            parametros.Add("entidad", TipoEntidad.Name);
            // ToString is called on id without a check, so it must be non-null. The busy argument
            // of this method is not passed on to the request.
            parametros.Add("id", id.ToString());
            parametros.Add("filtroClave",PropiedadClave);
            parametros.Add("subClaves", ObtenerSubClaves());
            parametros.Add("filtros", filtro);
            // This call always sends emp, suc and art as 0.
            parametros.Add("emp", 0);
            parametros.Add("suc", 0);
            parametros.Add("art", 0);


            request.Params = parametros;

            request.AjaxResponse += (a, s) =>
                                        {
                                            // When the response carries an error nothing happens:
                                            // no callback, no event, and the current entity stays
                                            // as it was.
                                            if (s.Error == null)
                                            {
                                                OcultarNuevo();

                                                // An empty result leaves Entidad as it is here, and
                                                // the check below then takes the no-record branch.
                                                if (!string.IsNullOrEmpty(s.Result))
                                                    Entidad = JsonManager.ConvertJsonToObject(TipoEntidad, s.Result);

                                                if (Entidad != null && !string.IsNullOrEmpty(s.Result))
                                                {
                                                    VerificarBaja();

                                                    // Stored so that Eliminar and a later
                                                    // BuscarEntidadPorId() with no arguments act on this
                                                    // record.
                                                    IdAnterior = Entidad.GetType().GetProperty("Id").GetValue(Entidad, null);

                                                    // The two reloads are chained: RecargarSubClaves
                                                    // passes its accumulated filter string as the sender
                                                    // to RecargarComboClave, which filters the key combo
                                                    // with it before the final callbacks run.
                                                    RecargarSubClaves((sen, arg) => 
                                                     RecargarComboClave(sen.ToString(),(ser, ar) =>
                                                        {
                                                              if (callBack != null)
                                                                     callBack(this, new EventArgs());
                
                                                              if (ResultadoBusquedaEvent != null)
                                                                     ResultadoBusquedaEvent(s, new EventArgs());
                                                        }));
                                                }
                                                else
                                                {
                                                    if (Entidad == null)
                                                    {
                                                        // There is no entity yet, so a blank one is created
                                                        // and bound before the combos reload, which gives
                                                        // the bindings a target.
                                                        Entidad = Activator.CreateInstance(TipoEntidad);
                                                        ObtenerLayoutRoot().DataContext = Entidad;
                                                    }
                                                    // The last argument, setearClaves true, makes
                                                    // RecargarSubClaves write a default id into each
                                                    // sub-key property that is 0, taken from the last
                                                    // item of that property's combo.
                                                    RecargarSubClaves((sen, arg) =>
                                                        RecargarComboClave(sen.ToString(),(ser, ar) =>
                                                        {
                                                             ObtenerLayoutRoot().DataContext = Entidad;
                                                                    MostrarNuevo();
                                                                    // The next-key request is asynchronous, so callBack
                                                                    // and the focus call below run before the new key
                                                                    // arrives.
                                                                    BuscarSiguienteClave(true, true, null);

                                                                    if (callBack != null)
                                                                         callBack(this, new EventArgs());

                                                                    EnviarFocoClave(Layout);
                                                               }), 0, "", true);
                                                }
                                            }
                                    };
            request.Request();
        }
        #endregion

        #region Verificar si esta de baja
        /// <summary>
        /// Verificara si la entidad esta de baja y mostrara un mensaje.
        /// </summary>
        private void VerificarBaja()
        {
            // Reads InformacionGenerica.Baja by reflection and shows the BAJA notice when that
            // date is today or earlier. A later date does nothing: the current notice is neither
            // shown nor hidden. A missing entity, a missing InformacionGenerica or Baja property,
            // or a null Baja value hides the notice. The date is parsed from its string form with
            // DateTime.Parse, so it follows the current culture.
            if (Entidad != null)
            {
                if (Entidad.GetType().GetProperty("InformacionGenerica") != null)
                {
                    object informacionGenerica = Entidad.GetType().GetProperty("InformacionGenerica").GetValue(Entidad, null);

                    if (informacionGenerica.GetType().GetProperty("Baja") != null)
                    {
                        if (informacionGenerica.GetType().GetProperty("Baja").GetValue(informacionGenerica, null) != null)
                        {
                            DateTime fechaBaja = DateTime.Parse(informacionGenerica.GetType().GetProperty("Baja").GetValue(informacionGenerica, null).ToString());

                            // Example: Baja set to yesterday shows the notice with the date as
                            // dd/MM/yyyy; Baja set to tomorrow leaves the notice unchanged.
                            if (fechaBaja <= DateTime.Today)
                            {
                                MostrarBaja(fechaBaja.ToString("dd/MM/yyyy"));
                            }
                        }
                        else
                        {
                            OcultarBaja();
                        }
                    }
                    else
                    {
                        OcultarBaja();
                    }
                }
                else
                {
                    OcultarBaja();
                }
            }
            else
            {
                OcultarBaja();
            }
        }
        #endregion
        
        #region EnviarFocoClave
        public void EnviarFocoClave(Grid Layout = null)
        {
            // Finds the Grid named LayoutRoot_Fuente when no layout is given, then invokes
            // Foco(500) on the ControlClave control by reflection. Nothing happens when
            // ControlClave is empty.
            if (Layout == null)
                Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");

            if (!string.IsNullOrEmpty(ControlClave))
            {
                var ctrl = Layout.FindName(ControlClave);
                ctrl.GetType().GetMethod("Foco").Invoke(ctrl, new object[] { 500 });
            }
        }
        #endregion

        #region RecargarComboClave
        /// <summary>
        ///Recarga de forma dinamica
        ///el <see cref="ComboText"/> con la claves de la entidad principal.
        /// </summary>
        public void RecargarComboClave(string filtro = "", EventHandler callback = null)
        {
            // Reloads the key ComboText with the given filter, then selects the item whose id
            // equals Entidad.Id, parsed as an int. The callback runs after the reload, or
            // immediately when no key control is configured or the control is not a ComboText.
            // Entidad must be non-null whenever a combo is reloaded.
            var p = Pagina;
            if (!string.IsNullOrEmpty(ControlClave))
            {
                // This is an exact type match, so a subclass of ComboText is not reloaded. The
                // FindName result is used without a null check, so ControlClave must name an
                // existing control.
                if (p.FindName(ControlClave).GetType().Equals(typeof(ComboText)))
                {
                    #region cboRecargar - ComboText encontrado.
                    ComboText combo = (ComboText)p.FindName(ControlClave);
                    if (combo != null)
                    {
                        combo.Recargar(filtro, (sender, args) =>
                        {
                            combo.SelectedId = int.Parse(Entidad.GetType().GetProperty("Id").GetValue(Entidad, null).ToString());
                            
                            if (callback != null)
                                callback(this, new EventArgs());
                        });
                    }
                    else
                    {
                        if (callback != null)
                            callback(this, new EventArgs());
                    }
                    #endregion
                }
                else
                {
                    if (callback != null)
                        callback(this, new EventArgs());
                }
            }
            else
            {
                if (callback != null)
                    callback(this, new EventArgs());
            }
        }
        #endregion
        
        #region RecargarSubClaves
        /// <summary>
        /// Split copy of SubClaves, refreshed at each step of RecargarSubClaves and shared by its
        /// recursive, partly asynchronous calls.
        /// </summary>
        private string[] _subClavesRecargar;
        /// <summary>
        /// Cuando se busca un registro dependiendo de sus llaves foraneas
        /// este recargara los valores actuales dependiendo del campo al que pertenecen.
        /// </summary>
        public void RecargarSubClaves(EventHandler callback = null, int pos = 0, string filtro = "", bool setearClaves = false)
        {
            // Walks the SubClaves entries one position at a time through recursion. For each entry
            // it reloads or reads the named ComboText, derives "property=value" for that sub-key
            // and passes it as the filter for the next position, while appending each incoming
            // filter to the field filtroClave. When the walk ends, the callback receives
            // filtroClave as the sender. With no entity, a blank one is created and setearClaves
            // is forced on so that default ids are written into it.
            if (Entidad == null)
            {
                setearClaves = true;
                Entidad = Activator.CreateInstance(TipoEntidad);
            }
            // Starting at position 0 clears the accumulated filter, so each full walk rebuilds it
            // from scratch.
            if (pos.Equals(0))
                filtroClave = string.Empty;

            // Example walk: position 0 with filter "" leaves filtroClave empty; position 1 with
            // "A=3" sets it to "entidad.A=3"; position 2 with "B=7" makes it "entidad.A=3 and
            // entidad.B=7", with two spaces before the second part.
            if (!string.IsNullOrEmpty(filtroClave)) //cuando ya hay un filtro se le aumenta la parte del filtro para que busque por los dos
            {
                filtroClave += " and ";

                filtroClave = string.Format("{0} entidad.{1}", filtroClave, filtro);
            }
            else
            {
                if (!string.IsNullOrEmpty(filtro)) //por primera vez es el mismo filtro q la clave
                    filtroClave = string.Format("entidad.{0}", filtro);
            }

            // The filter passed to the combo reload gets the "entidad." prefix unless it already
            // contains that text. The accumulated field above was built from the value before this
            // prefix was added.
            if (!string.IsNullOrEmpty(filtro))
                if (filtro.IndexOf("entidad") == -1)
                    filtro = string.Format("entidad.{0}", filtro);

            if (!string.IsNullOrEmpty(this.SubClaves))
            {
                var p = Pagina;
                _subClavesRecargar = SubClaves.Split('|');

                #region condiciones posicion del combo
                // A position past the last entry finishes the walk.
                if (pos < _subClavesRecargar.Length)
                {
                    // An empty entry, such as one produced by a trailing '|', ends the walk at
                    // that point, and later entries are not processed.
                    if (!string.IsNullOrEmpty(_subClavesRecargar[pos].ToString()))
                    {
                        #region cboRecargar
                        // Direct cast: a found control that is not a ComboText throws
                        // InvalidCastException, while a missing control gives null and goes to the
                        // literal-value branch below.
                        ComboText cboRecargar = (ComboText)p.FindName(_subClavesRecargar[pos].Split(',')[0]);

                        if (cboRecargar != null)
                        {
                            string propiedadMapeo = cboRecargar.PropiedadMapeo;
                            // The second comma field says whether this combo's contents depend on
                            // the previous sub-key. bool.Parse needs "true" or "false" in any
                            // letter case, so every entry whose control is found must have it.
                            bool combosDependientes = bool.Parse(_subClavesRecargar[pos].Split(',')[1]);

                            if (combosDependientes)
                            {
                                #region Es combo dependiente (se hace todo igual hasta que termina de cargar tomo el siguiente combo y asigno sus subclaves) 
                                // Dependent combo: it is reloaded with the previous sub-key's
                                // filter first, and the entity's value is read only after the load
                                // completes. The next position therefore sees a loaded list.
                                cboRecargar.Recargar(filtro, (sender, args) =>
                                {

                                    string valorPropiedad = ObtenerValorPropiedad(propiedadMapeo, Entidad).ToString();

                                    // A value of 0 means the entity has no sub-key yet. The Id of
                                    // the combo's last item is used instead, or 0 when the combo
                                    // is empty, and it is written into the entity only when
                                    // setearClaves is on. With a last item of Id 12, the next
                                    // position receives "A=12".
                                    if (valorPropiedad.Equals("0"))
                                    {
                                        if (cboRecargar.lstItems.Items.Count > 0)
                                        {
                                            valorPropiedad =ObtenerValorPropiedad("Id",cboRecargar.lstItems.Items[cboRecargar.lstItems.Items.Count - 1]).ToString();
                                        }
                                        else
                                        {
                                            valorPropiedad = "0";
                                        }
                                        if(setearClaves)
                                            SetearValorPropiedad(propiedadMapeo, Entidad, valorPropiedad);
                                    }

                                    filtro = string.Format("{0}={1}", propiedadMapeo,valorPropiedad);

                                    RecargarSubClaves(callback, pos + 1, filtro,setearClaves);
                                });
                                #endregion
                            }
                            else
                            {
                                #region No es combo dependiente
                                // Non-dependent combo: it is not reloaded, only read. A null
                                // property value gives "", and the incoming filter is then passed
                                // on unchanged.
                                object valor = ObtenerValorPropiedad(propiedadMapeo, Entidad);
                                string id = valor != null ? valor.ToString() : "";
                                if (id.Equals("0"))
                                {
                                    if (cboRecargar.lstItems.Items.Count > 0)
                                    {
                                        id = ObtenerValorPropiedad("Id", cboRecargar.lstItems.Items[ cboRecargar.lstItems.Items.Count - 1]).ToString();
                                    }
                                    else
                                    {
                                        id = "0";
                                    }
                                    if (setearClaves)
                                        SetearValorPropiedad(propiedadMapeo, Entidad, id);                                    
                                }

                                if (!string.IsNullOrEmpty(id))
                                {
                                    filtro = string.Format("{0}={1}", propiedadMapeo, id);
                                }

                                RecargarSubClaves(callback, pos + 1, filtro,setearClaves);
                                #endregion
                            }
                        }
                        else
                        {
                            // Control not found: when the entry has a third field, that field
                            // becomes a literal filter for the next position, so "Tipo,false,2"
                            // gives "Tipo=2". Otherwise the incoming filter carries on.
                            if (_subClavesRecargar[pos].Split(',').Length >= 3)
                            {
                                filtro = string.Format("{0}={1}", _subClavesRecargar[pos].Split(',')[0] ,_subClavesRecargar[pos].Split(',')[2]);
                            }

                            RecargarSubClaves(callback, pos + 1, filtro,setearClaves);
                        }
                        #endregion
                    }
                    else
                    {
                        if (callback != null)
                            callback(filtroClave, new EventArgs());
                    }

                }
                else
                {
                    if (callback != null)
                        callback(filtroClave, new EventArgs());
                }
                #endregion
            }
            else
            {
                if (callback != null)
                    callback(filtroClave, new EventArgs());
            }
        }

        #endregion
        
        #region SetearValorPropiedad
        /// <summary>
        /// Sets a property by name and follows one level of dot notation, so "A.B" sets B on the
        /// object held in property A. The string is converted according to the target property's
        /// type name: Int32 and Int64 are parsed, String always receives "" whatever valor holds,
        /// and any other type receives null.
        /// </summary>
        private void SetearValorPropiedad(string propiedad, object fuente, string valor)
        {
            if (propiedad.IndexOf('.') != -1)
            {
                SetearValorPropiedad(propiedad.Split('.')[1], fuente.GetType().GetProperty(propiedad.Split('.')[0]).GetValue(fuente, null), valor);
            }
            else
            {
                #region casteo al tipo de dato
                object valorNuevo = null;
                PropertyInfo propiedadEntidad = fuente.GetType().GetProperty(propiedad);
                switch (propiedadEntidad.PropertyType.Name)
                {
                    case "int":
                    case "Int":
                    case "Int16":
                        break;
                    case "Int32":
                        {
                            // Example: valor "15" on an Int32 property stores 15, while "abc"
                            // throws FormatException.
                            valorNuevo = int.Parse(valor);
                            break;
                        }
                    case "Int64":
                        {
                            valorNuevo = long.Parse(valor);
                            break;
                        }
                    case "long":
                        {
                            valorNuevo = long.Parse(valor);
                            break;
                        }
                    case "String":
                        {
                            valorNuevo = "";
                            break;
                        }
                }
                #endregion

                fuente.GetType().GetProperty(propiedad).SetValue(fuente, valorNuevo, null);
            }
        }
        #endregion

        #region ObtenerValorPropiedad
        private object ObtenerValorPropiedad(string propiedad, object fuente)
        {
            // Reads a property by name after removing every "entidad." occurrence, so
            // "entidad.A.Id" reads Id on the value of A. A dotted name reads the first part
            // recursively and then the second part on that result, and an empty name returns null.
            object val = null;
            propiedad = propiedad.Replace("entidad.", ""); //si le sobra el entidad

            if (!string.IsNullOrEmpty(propiedad))
            {
                if (propiedad.IndexOf('.') != -1)
                {
                    string prop = propiedad;
                    object valorPropiedadFiltro2;
                    valorPropiedadFiltro2 = ObtenerValorPropiedad(prop.Split('.')[0], fuente);

                    val = valorPropiedadFiltro2.GetType().GetProperty(prop.Split('.')[1]).GetValue(valorPropiedadFiltro2, null);
                }
                else
                {
                    val = fuente.GetType().GetProperty(propiedad).GetValue(fuente, null);
                }
            }

            return val;
        }

        private object obtenerPropiedad(object obj, string propiedad)
        {
            try
            {
                // Reads one property and returns null when anything fails, such as a missing
                // property or a null object.
                return obj.GetType().GetProperty(propiedad).GetValue(obj, null);
            }
            catch
            {
                return null;
            }
            
        }
        #endregion
        
        #region Eliminar
        /// <summary>
        /// Ejecuta el metodo Eliminar de la entidad.
        /// </summary>
        public void Eliminar()
        {
            // Asks the server to delete the record identified by IdAnterior, which must be set
            // because ToString is called on it. On success the counter is refreshed, the first
            // record is loaded with focus sent afterwards, and ResultadoEliminar fires. On failure
            // the server's message is shown as an error alert. The response must be ServerResult
            // JSON with success and message.
            var request = new AjaxRequest();
            request.Uri = "Control/EliminarEntidad";

            Dictionary<string, object> parametros = new Dictionary<string, object>();
            parametros.Add("entidad", TipoEntidad.Name);
            parametros.Add("id", IdAnterior.ToString());
            request.Params = parametros;
            request.AjaxResponse += (s, a) =>
            {
                ServerResult respuesta = (ServerResult)JsonManager.ConvertJsonToObject(typeof(ServerResult), a.Result);
                if (respuesta.success)
                {
                    TotalRegistros();
                    // idEntidadBuscar 0 selects the criterion path with criterio 1 and id 0.
                    // PropiedadClave is passed as the filter argument, and ObtenerEntidad blanks
                    // it when it equals "Clave".
                    ObtenerEntidad(enumTipoBusquedaEntidad.Primera, 0, PropiedadClave, Busy, (sender, args) => EnviarFoco(), 0);
                    if (ResultadoEliminarEvent != null)
                        ResultadoEliminarEvent(this, new EventArgs());
                }
                else
                {
                    CajaAlerta.Mostrar(respuesta.message, enumTipoAlerta.error, enumTipoSecuenciaBotones.Aceptar);
                }
            };
            request.Request(Busy);
        }
        #endregion

        #region AsignarSubClavesNuevo
        private void AsignarSubClavesNuevo(object entidadConClaves, EventHandler callback = null)
        {
            // For each sub-key control that is found, copies the mapped property's value from
            // entidadConClaves, the clone of the previous entity, into the current Entidad, so a
            // new record keeps the same parent selections. The callback runs once at the end,
            // synchronously.
            string[] subClaves = SubClaves.Split('|');
            BusyIndicator pagina = Pagina;
            foreach (string subclave in subClaves)
            {
                string subClaveSinFiltro = subclave.Split(',')[0];
                if (!string.IsNullOrEmpty(subClaveSinFiltro))
                {
                    // Entries whose control is not found are skipped; unlike RecargarSubClaves, no
                    // literal third field is used here.
                    object control = pagina.FindName(subClaveSinFiltro);
                    if (control != null)
                    {
                        string claveEnEntidad = control.GetType().GetProperty("PropiedadMapeo").GetValue(control, null).ToString();
                        string valorClaveEnEntidad = string.Empty;
                        if (!string.IsNullOrEmpty(claveEnEntidad))
                        {
                            // The value travels as its string form and is converted back by
                            // SetearValorPropiedad's type rules.
                            valorClaveEnEntidad = ObtenerValorPropiedad(claveEnEntidad, entidadConClaves).ToString();
                            SetearValorPropiedad(claveEnEntidad, Entidad, valorClaveEnEntidad);
                        }
                    }
                }
            }

            if (callback != null)
            {
                callback(this, new EventArgs());
            }
        }
        #endregion

        #region MapearEntidad
        public void MapearEntidad(string clave){
            // Binds Entidad to the layout. When clave parses as the key property's Int32 or Int64
            // type, it is assigned as the key through AsignarClaveEntidad without clearing the
            // entity. Nothing happens when the layout is not found or clave is empty.
            var Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");
            if (Layout != null)
            {
                if (!string.IsNullOrEmpty(clave))
                {
                    Layout.DataContext = Entidad;
                 
                    // Placeholder that stays a plain object when the key type matches no case.
                    object claveAux = new object();

                    PropertyInfo p = Entidad.GetType().GetProperty(PropiedadClave);
                    bool parseo = false;
                    if (p != null)
                    {
                        switch (p.PropertyType.Name)
                        {
                            case "int":
                            case "Int":
                            case "Int16":
                                break;
                            case "Int32":
                                {
                                    int val = 0;
                                    // Example: clave "42" on an Int32 key gives parseo true and
                                    // claveAux 42; clave "4x" gives parseo false, and nothing is
                                    // assigned.
                                    parseo = int.TryParse(clave,out val);
                                    claveAux = (int) val;
                                    break;
                                }
                            case "Int64":
                                {
                                    long val = 0;
                                    parseo = long.TryParse(clave, out val);
                                    claveAux = (long) val;
                                    break;
                                }
                            case "long":
                                {
                                    long val = 0;
                                    parseo = long.TryParse(clave, out val);
                                    claveAux = (long)val;
                                    break;
                                }
                            case "String":
                                {
                                    claveAux = "";
                                    break;
                                }
                        }
                    }
                    

                    // With limpiarEntidad false, AsignarClaveEntidad clones the current
                    // DataContext, sets its Id to 0 and writes the key. The bound data then
                    // becomes a record with Id 0 carrying the typed key.
                    if (parseo)
                   AsignarClaveEntidad(claveAux, false, false);
                }
            }
        }
        #endregion
        
        #region NuevoRegistro
        public void NuevoRegistro(bool limpiar = true, EventHandler callback = null)
        {            
            // The clone is taken before Entidad can be replaced, because AsignarSubClavesNuevo
            // reads the sub-key values from it.
            var clone = Tools.Clonar(Entidad);
               
            if (limpiar)
                Entidad = Activator.CreateInstance(TipoEntidad);

            // Without clearing, the existing entity is reused as the base of the new record: the
            // nested Direccion.Id is set to 0, and the InformacionGenerica dates and comment are
            // reset through Tools. The entity's own Id is not changed in this method.
            if (!limpiar)
            {
                // When the entity has a Direccion property, its value must be non-null, because
                // its Id is set without a check.
                if (Entidad.GetType().GetProperty("Direccion") != null)
                    Entidad.GetType().GetProperty("Direccion").GetValue(Entidad, null).GetType().GetProperty("Id").SetValue(Entidad.GetType().GetProperty("Direccion").GetValue(Entidad,null),0,null);

                if (Entidad.GetType().GetProperty("InformacionGenerica") != null)
                {
                    var informacionGenerica = Tools.ObtenerValorPropiedad("InformacionGenerica", Entidad);

                    if (informacionGenerica != null)
                    {
                        Tools.SetearValorPropiedad("Alta", informacionGenerica);
                        Tools.SetearValorPropiedad("Baja", informacionGenerica);
                        Tools.SetearValorPropiedad("Cambio", informacionGenerica);
                        Tools.SetearValorPropiedad("Comentario", informacionGenerica, "");
                    }
                }
            }
                        
            // The callback runs synchronously, in this order: the new-record notice, the focus
            // request, ResultadoNuevoRegistro and then callback. Entidad is not rebound to the
            // layout here.
            AsignarSubClavesNuevo(clone, new EventHandler((s, a) =>
            {
                MostrarNuevo();
                EnviarFoco();

                if (ResultadoNuevoRegistroEvent != null)
                    ResultadoNuevoRegistroEvent(this, new EventArgs());

                if (callback != null) { callback(this, new EventArgs()); }
            }));
        }

        public Grid ObtenerLayoutRoot()
        {
            // Nearest ancestor Grid named LayoutRoot_Fuente, or null. Other methods set its
            // DataContext to Entidad to refresh the bindings.
            return (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");
        }
        #endregion
        
        #region BuscarSiguienteClave
        public void BuscarSiguienteClave(bool limpiarEntidad, bool setearEntidad = true, EventHandler callback = null)
        {
            // Asks the server for a key value, filtered by entity type and sub-key values, and
            // assigns that value plus one to Entidad through AsignarClaveEntidad. setearEntidad
            // rebinds the layout. The callback receives the new key as the sender, and
            // ResultadoClaveSiguiente follows.
            var Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");

            if (BuscarClave)
            {
                string filtro = string.Empty;
                if (!string.IsNullOrEmpty(filtroClave))
                {
                    // Example: filtroClave "entidad.A=3 and  entidad.B=7" for type Linea gives
                    // "Linea|A=3| B=7", keeping the extra space from RecargarSubClaves; with no
                    // filter the value is just "Linea".
                    filtro = string.Format("{0}|{1}", TipoEntidad.Name, filtroClave.Replace("entidad.","").Replace(" and ","|"));
                }
                else
                {
                    filtro = TipoEntidad.Name;
                }

                var request = new AjaxRequest();
                request.Uri = "Control/BuscarClaveSiguienteSL";
                request.Params = new Dictionary<string, object>
                                     {
                                         {"filtroClave", PropiedadClave},
                                         {"entidades",filtro }
                                     };
                request.AjaxResponse += (s, a) =>
                {
                    object claveSiguiente = new object();

                    string claveBd = a.Result;
                    // The response is parsed without checks, so it must be numeric for numeric
                    // keys; a response of "41" for an Int32 key gives 42. String keys become "",
                    // and for any other type the placeholder object is ignored by
                    // AsignarClaveEntidad because its type name is Object.
                    PropertyInfo p = Entidad.GetType().GetProperty(PropiedadClave);
                    if (p != null)
                    {
                        switch (p.PropertyType.Name)
                        {
                            case "int":
                            case "Int":
                            case "Int16":
                                break;
                            case "Int32":
                                {
                                    claveSiguiente = (int) (int.Parse(claveBd) + 1);
                                    break;
                                }
                            case "Int64":
                                {
                                    claveSiguiente = (long) (long.Parse(claveBd) + 1);
                                    break;
                                }
                            case "long":
                                {
                                    claveSiguiente = (long) (long.Parse(claveBd) + 1);
                                    break;
                                }
                            case "String":
                                {
                                    claveSiguiente = "";
                                    break;
                                }
                        }

                        AsignarClaveEntidad(claveSiguiente, limpiarEntidad);
                        if (setearEntidad)
                            Layout.DataContext = Entidad;

                        if (callback != null)
                            callback(claveSiguiente, new EventArgs());
                        if (ResultadoClaveSiguienteEvent != null)
                            ResultadoClaveSiguienteEvent(limpiarEntidad, new EventArgs());
                    }
                    else
                    {
                        // When the key property is not found, nothing is assigned and neither the
                        // callback nor ResultadoClaveSiguiente runs.
                        claveSiguiente = null;
                    }

                    
                };
                request.Request();
            }
            else
            {
                // Without a server lookup, limpiarEntidad only makes sure an entity exists and
                // rebinds it; the existing entity is kept, not cleared.
                if (limpiarEntidad)
                {
                    if(Entidad == null)
                        Entidad = Activator.CreateInstance(TipoEntidad);                    
                    Layout.DataContext = Entidad;
                }


                if (ResultadoClaveSiguienteEvent != null)
                    ResultadoClaveSiguienteEvent(limpiarEntidad, new EventArgs());
            }
        }
        #endregion

        #region AsignarClaveEntidad
        /// <summary>
        /// Asigna la clave nueva a la entidad y crea el nuevo objeto entidad 
        /// el cual sera el entidad al cual el control se le hara bind
        /// </summary>
        /// <param name="clave"></param>
        /// <param name="limpiarEntidad"></param>
        public void AsignarClaveEntidad(object clave, bool limpiarEntidad, bool esNuevoRegistro = false)
        {
            // Builds the entity that becomes the new record. With limpiarEntidad, and not
            // esNuevoRegistro, it creates a fresh instance, keeping Padre and Clave for Linea,
            // CentroCosto, ConceptoGasto and CuentaContable. Otherwise it clones the layout's
            // DataContext, or creates an entity if none exists, and sets Id to 0. Sub-key values
            // read beforehand are written back, the key is set, and ResultadoBusqueda fires last.
            // The layout is not rebound here; callers do that.
            var Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");
            // Read before Entidad is replaced, because ObtenerValoresSubClaves reads from the
            // current Entidad.
            IList<string> subClaves = ObtenerValoresSubClaves();
            if (limpiarEntidad && !esNuevoRegistro)
            {
                if (TipoEntidad.Name == "Linea" || TipoEntidad.Name == "CentroCosto" || TipoEntidad.Name == "ConceptoGasto" || TipoEntidad.Name== "CuentaContable") //en el caso de linea, centro de costo, concepto de gasto y cuenta contable se ha limpiar la entidad manteniendo el padre
                {
                    var Padre = Tools.ObtenerValorPropiedad("Padre", Entidad);
                    // Clave is unboxed as int, so these four types need an int Clave property. The
                    // key assignment below may then overwrite it.
                    int Clave = (int)Tools.ObtenerValorPropiedad("Clave", Entidad);
                    Entidad = Activator.CreateInstance(TipoEntidad);
                    Entidad.GetType().GetProperty("Padre").SetValue(Entidad, Padre, null);
                    Entidad.GetType().GetProperty("Clave").SetValue(Entidad, Clave, null);

                }
                else
                {
                    Entidad = Activator.CreateInstance(TipoEntidad);
                }   
            }
            else
            {
                if(Entidad == null)
                    Entidad = Activator.CreateInstance(TipoEntidad);
                else
                Entidad = Tools.Clonar(Layout.DataContext);
                // Id 0 is the value this class treats as no saved record, as BuscarEntidadPorId
                // does.
                Entidad.GetType().GetProperty("Id").SetValue(Entidad, 0, null);
            }
            #region garantizando seteo correcto de la propiedad clave

            // Each "property|value" pair restores one sub-key, converted through
            // SetearValorPropiedad's rules.
            foreach (string sub in subClaves)
                SetearValorPropiedad( sub.Split('|')[0],Entidad,sub.Split('|')[1]);

            PropertyInfo propiedadEntidad = Entidad.GetType().GetProperty(PropiedadClave);            

            if(clave!=null)
            {
                // A clave whose runtime type is exactly Object, the placeholder from
                // BuscarSiguienteClave, is ignored, while a null clave is written as null.
                if (clave.GetType().Name != "Object")
                {                    
                    propiedadEntidad.SetValue(Entidad, clave, null);
                }
            }
            else
            {
                propiedadEntidad.SetValue(Entidad, clave, null);
            }  

            #endregion

            if (ResultadoBusquedaEvent != null)
                ResultadoBusquedaEvent(this, new EventArgs());
        }
        #endregion
        
        #region ObtenerValoresSubClaves
        private IList<string> ObtenerValoresSubClaves()
        {
            // Returns a "property|value" string for each sub-key ComboText found, with values read
            // from the current Entidad; a combo mapped to "A" with Entidad.A = 3 gives "A|3". It
            // looks in PopupBase first and otherwise in Page. Entries whose control is missing add
            // nothing, and a mapped value must be non-null.
            IList<string> valores = new List<string>();
            string propiedadMapeo = string.Empty;

            var subClaves = SubClaves.Split('|');

            foreach (var subClave in subClaves)
            {
                if (!string.IsNullOrEmpty(subClave))
                {
                    #region propiedadMapeo
                    // Found controls are cast to ComboText, so sub-key controls must be of that
                    // type.
                    if (PopupBase != null)
                        propiedadMapeo = PopupBase.FindName(subClave.Split(',')[0]) != null ? ((ComboText)PopupBase.FindName(subClave.Split(',')[0])).PropiedadMapeo : string.Empty;
                    else if (Page != null)
                        if ((ComboText)Page.FindName(subClave.Split(',')[0]) != null)
                            propiedadMapeo = ((ComboText)Page.FindName(subClave.Split(',')[0])).PropiedadMapeo;
                        else
                            propiedadMapeo = string.Empty;

                    if (!string.IsNullOrEmpty(propiedadMapeo))
                    {
                        valores.Add(propiedadMapeo + "|" + ObtenerValorPropiedad(propiedadMapeo, Entidad).ToString());
                    }
                    #endregion
                }
            }

            return valores;
        }
        #endregion
        
        #region Obtener/Ocultar/Mostrar Baja/Nuevo
        public void OcultarBaja()
        {
            // In page mode, stops the notification animation only when its text contains BAJA. In
            // popup mode it collapses MensajeNuevo under the same condition. The text itself is
            // left as it is.
            if (PaginaBase != null)
            {
                if (PaginaBase.Notificacion.txtValor.Text.IndexOf("BAJA") != -1)
                {
                    PaginaBase.Notificacion.NotificacionStoryBoard.Stop();
                }
            }
            else if (PopupBase != null)
            {
                if (MensajeNuevo != null)
                {
                    if (MensajeNuevo.Text.IndexOf("BAJA") != -1)
                    {
                        MensajeNuevo.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }
        }

        public void MostrarBaja(string fecha)
        {
            // Shows the BAJA notice with the given date. The notification is widened to 500 for
            // this longer text, against 140 for the new-record notice.
            if (PaginaBase != null)
            {
                PaginaBase.Notificacion.txtValor.Text = string.Format("BAJA: {0} no se acepta capturarlo en otras pantallas.", fecha);
                PaginaBase.Notificacion.Width = 500;
                PaginaBase.Notificacion.NotificacionStoryBoard.Begin();
            }
            else if (PopupBase != null)
            {
                if (MensajeNuevo != null)
                {
                    MensajeNuevo.Text = string.Format("BAJA: {0} no se acepta capturarlo en otras pantallas.", fecha);
                    MensajeNuevo.Visibility = System.Windows.Visibility.Visible; 
                }
            }
        }

        public void MostrarNuevo()
        {
            // Shows the ALTA notice and sets EsNuevoRegistro on the host. Page mode takes
            // precedence when both hosts exist, and in popup mode both actions happen only when
            // MensajeNuevo is set.
            if (PaginaBase != null)
            {
                PaginaBase.Notificacion.txtValor.Text = "ALTA: Registro NUEVO.";
                PaginaBase.Notificacion.Width = 140;
                PaginaBase.Notificacion.NotificacionStoryBoard.Begin();
                PaginaBase.EsNuevoRegistro = true;
            }
            else if (PopupBase != null)
            {
                if (MensajeNuevo != null)
                {
                    MensajeNuevo.Text ="ALTA: Registro NUEVO.";
                    MensajeNuevo.Visibility = System.Windows.Visibility.Visible;
                    PopupBase.EsNuevoRegistro = true;
                }
            }
        }

        public void OcultarNuevo()
        {
            // Stops the notification animation whatever its text, so a BAJA notice is hidden too,
            // and clears EsNuevoRegistro.
            if (PaginaBase != null)
            {
                PaginaBase.Notificacion.NotificacionStoryBoard.Stop();
                PaginaBase.EsNuevoRegistro = false;
            }
            else if (PopupBase != null)
            {
                if (MensajeNuevo != null)
                {
                    MensajeNuevo.Text = "";
                    MensajeNuevo.Visibility = System.Windows.Visibility.Collapsed;
                    PopupBase.EsNuevoRegistro = false;
                }
            }
        }
        #endregion

        #region BuscarEntidadPorId
        /// <summary>
        /// Obtiene la entidad por medio del Criterio
        /// </summary>
        /// <param name="id"></param>
        public void BuscarEntidadPorId(object id = null,bool enviarFoco=true, EventHandler callbak=null)
        {
            // Loads one record by id. A non-null id replaces IdAnterior, and IdAnterior then
            // decides the path: null or "0" creates a blank new entity, and anything else is
            // requested from the server. A found record is deserialized, its BAJA state checked
            // and its combos reloaded; the button bar is updated, focus sent, and callbak and
            // ResultadoBusqueda raised. An empty response leaves Entidad as is, marks the screen
            // as new and binds it, without callbak or ResultadoBusqueda.
            if (BuscaEntidad)
            {
                var Layout =
                    (Grid)ObtenerPadre(typeof (Grid), this, "LayoutRoot_Fuente");

                // The ALTA notice is cleared first; the new-record paths below show it again.
                OcultarNuevo();

                if (id != null)
                    IdAnterior = id;

                if (IdAnterior != null)
                {
                    if (IdAnterior.ToString() != "0")
                    {
                        var request = new AjaxRequest();

                        request.Uri = "Control/BuscarEntidadPorIdSL";
                        request.Params = new Dictionary<string, object>
                                             {
                                                 { "entidad",TipoEntidad.Name},
                                                 { "id",IdAnterior.ToString()}
                                             };
                        request.AjaxResponse += (s, a) =>
                                                    {
                                                        if (!string.IsNullOrEmpty(a.Result))
                                                        {
                                                            Entidad = JsonManager.ConvertJsonToObject(TipoEntidad, a.Result);
                                                            VerificarBaja();

                                                            RecargarSubClaves((sen, arg) =>
                                                                RecargarComboClave(sen.ToString(), (ss, aa) =>
                                                                {
                                                                   if (PaginaBase != null)
                                                                   {
                                                                       PaginaBase.ObtenerBarraBotones().ModificarBarra(false);
                                                                   }

                                                                    if (enviarFoco)
                                                                        EnviarFoco();

                                                                   if (callbak != null)
                                                                       callbak(this, new EventArgs());

                                                                   if (ResultadoBusquedaEvent != null)
                                                                       ResultadoBusquedaEvent(s, new EventArgs());

                                                                }));
                                                        }
                                                        else
                                                        {
                                                            bool setearClaves = true;

                                                            RecargarSubClaves((sen, arg) =>
                                                                RecargarComboClave(sen.ToString(), (ss, aa) =>
                                                                {
                                                                    MostrarNuevo();
                                                                    Layout.DataContext = Entidad;

                                                                    EnviarFocoClave(Layout);
                                                                })
                                                            ,0,"", setearClaves);
                                                        }
                                                    };
                        request.Request();
                    }
                    else
                    {
                        // Id 0 means there is nothing to fetch, so a blank entity is created.
                        // Unlike the null-id path, this one also calls callbak.
                        Entidad = Activator.CreateInstance(TipoEntidad);
                        
                        bool setearClaves = true;
                        RecargarSubClaves((sen, arg) =>
                            RecargarComboClave(sen.ToString(), (ss, aa) =>
                                                                   {
                                                                       MostrarNuevo();
                                                                       Layout.DataContext = Entidad;

                                                                       EnviarFocoClave(Layout);
                                                                       if (callbak != null)
                                                                           callbak(this, new EventArgs());
                                                                   })
                        ,0,"" , setearClaves);
                    }
                }
                else
                {
                    // No id at all: handled like the 0 case, except that callbak is not called.
                    Entidad = Activator.CreateInstance(TipoEntidad);
                    bool setearClaves = true;

                    RecargarSubClaves((sen, arg) =>
                        RecargarComboClave(sen.ToString(), (ss, aa) =>
                        {
                            MostrarNuevo();
                            Layout.DataContext = Entidad;

                            EnviarFocoClave(Layout);
                        })
                    , 0, "", setearClaves);
                }
            }
            else
            {
                // With BuscaEntidad false the lookup is skipped, but listeners still receive
                // ResultadoBusqueda with this control as the sender.
                if (enviarFoco)
                    EnviarFoco();

                if (ResultadoBusquedaEvent != null)
                    ResultadoBusquedaEvent(this, new EventArgs());
            }
        }
        #endregion

        #region TotalRegistros
        public void TotalRegistros()
        {
            // Requests the unfiltered record count for the entity type. The PaginaBase is captured
            // before the request, so the response updates the counter of the page that asked. For
            // example, 1234 becomes "Registros: 1,234" with the current culture's separator. Zero
            // is handled separately because the "#,##" format prints an empty string for 0.
            var request = new AjaxRequest();
            var p = (PaginaBase)ObtenerPadre(typeof (PaginaBase), this);
            request.Uri = "Control/TotalCount";
            request.Params = new Dictionary<string, object>
                                 {
                                     {"entidad", TipoEntidad.Name},
                                     {"filtro", ""}
                                 };
            request.AjaxResponse += (s, a) =>
                                        {
                                            if (p != null)
                                            {
                                                // The response must be a plain integer; otherwise
                                                // long.Parse throws.
                                                long registros = long.Parse(a.Result);
                                                p.txtRegistros.Text =string.Format("Registros: {0}", registros == 0 ? "0" : registros.ToString("#,##"));
                                            }

                                            if (ResultdoTotalRegistrosEvent != null)
                                                ResultdoTotalRegistrosEvent(a.Result, new EventArgs());
                                        };

            request.Request();
        }
        #endregion

        #region Obtener Padre
        /// <summary>
        /// Walks up through each object's Parent property, read by reflection, starting with
        /// control itself. It returns the first object whose exact type equals tipoPadre and, when
        /// nombrePadre is given, whose Name matches, and null when the chain ends. Every object on
        /// the way must have a Parent property, and an element of a derived type does not match.
        /// </summary>
        public static object ObtenerPadre(Type tipoPadre, object control, string nombrePadre = "")
        {
            if (control != null)
            {
                if (control.GetType() == tipoPadre)
                {
                    if (nombrePadre != "")
                    {
                        if (control.GetType().GetProperty("Name").GetValue(control, null).ToString() == nombrePadre)
                        {
                            return control;
                        }
                        else
                        {
                            return ObtenerPadre(tipoPadre, control.GetType().GetProperty("Parent").GetValue(control, null), nombrePadre);
                        }
                    }
                    else
                    {
                        return control;
                    }
                }
                else
                {
                    return ObtenerPadre(tipoPadre, control.GetType().GetProperty("Parent").GetValue(control, null), nombrePadre);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Same walk as ObtenerPadre, but an object matches when its direct base type equals
        /// tipoPadre. An object whose type is exactly tipoPadre does not match, and neither does
        /// one derived further down.
        /// </summary>
        public static object ObtenerPadreBase(Type tipoPadre, object control, string nombrePadre = "")
        {
            if (control != null)
            {
                if (control.GetType().BaseType == tipoPadre)
                {
                    if (nombrePadre != "")
                    {
                        if (control.GetType().GetProperty("Name").GetValue(control, null).ToString() == nombrePadre)
                        {
                            return control;
                        }
                        else
                        {
                            return ObtenerPadreBase(tipoPadre, control.GetType().GetProperty("Parent").GetValue(control, null), nombrePadre);
                        }
                    }
                    else
                    {
                        return control;
                    }
                }
                else
                {
                    return ObtenerPadreBase(tipoPadre, control.GetType().GetProperty("Parent").GetValue(control, null), nombrePadre);
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the first object on the Parent chain, starting with control, that has a public
        /// method named nombreMetodo. GetMethod throws AmbiguousMatchException when that name is
        /// overloaded.
        /// </summary>
        public static object ObtenerClaseBase(string nombreMetodo, object control)
        {
            if (control != null)
            {
                if (control.GetType().GetMethod(nombreMetodo) != null)
                {
                    return control;
                }
                else
                {
                    return ObtenerClaseBase(nombreMetodo, control.GetType().GetProperty("Parent").GetValue(control, null));
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Walks the Parent chain until it reaches an element named Layout_Principal. Any failure
        /// on the way, such as an object without a Name or Parent property, returns null.
        /// </summary>
        public static object ObtenerPaginaPrincipal(object control)
        {
            try
            {
                if (control != null)
                {
                    if ("Layout_Principal".Equals(control.GetType().GetProperty("Name").GetValue(control, null)))
                    {
                        return control;
                    }
                    else
                    {
                        return ObtenerPaginaPrincipal(control.GetType().GetProperty("Parent").GetValue(control, null));
                    }
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        #endregion

        #region Obtener Lista
        public void LlenarControlLista(string entidad, string numeroDigitos, string filtroHQL, bool conBaja, RequestManager requestManager = null, string extra = "0", bool aplicarPermisos = true)
        {
            // Requests list data and sends all arguments as one positional string array, in the
            // order entidad, numeroDigitos, filtroHQL, conBaja, extra, aplicarPermisos. conBaja is
            // sent as "True" or "False" and aplicarPermisos in lower case. The result arrives only
            // through ResultadoLista, and the optional RequestManager is passed on to the request.
            var request = new AjaxRequest();
            request.Uri = "Control/ComboTextSL";
            request.Params = new Dictionary<string, object>
                                 {
                                     {
                                         "parametros", new string[]
                                                           {
                                                               entidad, numeroDigitos, filtroHQL, conBaja.ToString(), extra, aplicarPermisos.ToString().ToLower()
                                                           }
                                         }
                                 };

            request.AjaxResponse += (a, s) =>
                                        {
                                            if (ResultadoListaEvent != null)
                                            {
                                                ListaConsultaGenerica listadoCatalogo = null;
                                                if (s.Error == null)
                                                    listadoCatalogo =
                                                        (ListaConsultaGenerica)
                                                        JsonManager.ConvertJsonToObject(typeof(ListaConsultaGenerica),
                                                                                        s.Result);

                                                ResultadoListaEvent(listadoCatalogo, new EventArgs());
                                            }
                                        };
            request.Request(null, requestManager);
        }
        #endregion

        #region Proceso de Autocompletar
        public virtual IList<object> ObtenerDatosBusqueda(string filtro = "", string[] fields = null, BusyIndicator busy = null, int start = 0, int limit = 100, string[] orden = null, string filtroTipo = "", int idEmpresa = 0, int idSucursal = 0)
        {
            // Starts a paged generic search sorted ascending, with start and limit (100 by
            // default), and returns an empty list at once. The rows arrive later through
            // ResultadoBusquedaGenerica.
            var request = new AjaxRequest();
            request.Uri = "Control/BusquedaGenericaSL";
            request.Params = new Dictionary<string, object>
                                 {
                                     {"empresa", idEmpresa},
                                     {"sucursal", idSucursal},
                                     {"query", filtro},
                                     {"start", start},
                                     {"limit", limit},
                                     {
                                         "fields",
                                         fields == null
                                             ? ""
                                             : Tools.ConvertirArregloAString(fields)
                                         },
                                     {"entidad", TipoEntidad.Name},
                                     {
                                         "orden",
                                         orden == null
                                             ? ""
                                             : Tools.ConvertirArregloAString(orden)
                                         },
                                     {"dirSort", "ASC"},
                                     {"filtro", filtroTipo}
                                 };
            request.AjaxResponse += (s, a) =>
                                        {
                                            // The response is a ServerResult: message holds the
                                            // list JSON and totalRegistros holds the total count.
                                            ServerResult sr = (ServerResult) JsonManager.ConvertJsonToObject(typeof (ServerResult), a.Result);
                                            int total = sr.totalRegistros;
                                            // The replacements normalize date literals before
                                            // deserialization. Escaped "\/" is first unescaped,
                                            // then "/Date" and ")/" get their backslash back, so
                                            // every date ends up as "\/Date(...)\/" whether or not
                                            // the server escaped it.
                                            IList lista = (IList) JsonManager.ConvertJsonToObject(TipoEntidadLista, sr.message.Replace("\\/", "/").Replace("/Date", "\\/Date").Replace(")/", ")\\/"));
                                            if (ResultadoBusquedaGenericaEvent != null)
                                            {
                                                ResultadoBusquedaGenericaEvent(new object[2] { lista, total}, new EventArgs());
                                            }
                                        };
            request.Request(busy);

            // Always an empty list; callers take the real result from the event.
            return new List<object>().ToList();
        }

        public void ObtenerBusquedaGenerica()
        {
            if (ResultadoObtenerBusquedaGenericaEvent != null)
            {
                ResultadoObtenerBusquedaGenericaEvent(this, new EventArgs());
            }
        }
        #endregion

        #region Grabar
        /// <summary>
        /// Graba la entidad principal en <see cref="BindingExpression"/> o la propiedad Entidad del <see cref="UserControl"/>
        /// </summary>
        public void Grabar()
        {
            // Entry point for saving. The full path is Grabar, then the optional
            // AntesGrabarEntidad handler, EjecutarGrabar, ValidarClaveAcceso, GrabarEntidad,
            // ValidarDuplicado and finally the server save.
            if (AntesGrabarEntidadEvent == null)
                EjecutarGrabar();
            else
                AntesGrabarEntidadEvent(this, new EventArgs());
        }

        public void ValidarClaveAcceso(EventHandler callback)
        {
            // The callback receives the result of the access check as a boxed bool sender. For
            // Empresa the server is not called, and true is passed at once.
            if (TipoEntidad.Name != "Empresa")
            {
                var request = new AjaxRequest();
                request.Uri = "Config/ValidarClaveAccesoPorEmpresa";
                request.AjaxResponse += (s, a) =>
                {
                    ServerResult respuesta = (ServerResult)JsonManager.ConvertJsonToObject(typeof(ServerResult), a.Result);
                    callback(respuesta.success, new EventArgs());
                };
                request.Request(_busy);
            }
            else
            {
                callback(true, new EventArgs());
            }
        }

        public void EjecutarGrabar()
        {
            // Saves only when the access check passes. Otherwise an info alert is shown, and once
            // it is accepted, the root visual's first child, if its type is named Principal, is
            // asked to open the Empresas screen through its AbrirPantalla method.
            ValidarClaveAcceso(new EventHandler((s,a)=>
                {
                    if ((bool)s)
                    {
                        GrabarEntidad();
                    }
                    else
                    {
                        CajaAlerta.Mostrar("Favor de verificar que los datos de la hoja de Documento de Clave de Acceso SuperADMINISTRADOR coincidan con los instalados y recapture la Clave de Acceso.",
                                        enumTipoAlerta.info,
                                        enumTipoSecuenciaBotones.Aceptar,
                                        new EventHandler((se, ar) =>
                                        {
                                            // Requires RootVisual to be a UserControlContainer
                                            // whose Content is a Grid; otherwise the casts throw.
                                            var Home = ((Grid)((UserControlContainer)Application.Current.RootVisual).Content).Children[0];
                                            if (Home.GetType().Name.Equals("Principal"))
                                            {
                                                Home.GetType().GetMethod("AbrirPantalla").Invoke(Home, new object[] { "Empresas", false });
                                            }

                                        })
                            );
                    }
                })
            );
        }

        private void GrabarEntidad()
        {
            // The save runs inside the duplicate check's callback, so it happens only when
            // ValidarDuplicado reports false. The layout's DataContext, not Entidad, is serialized
            // to JSON, given the same marker substitutions as the duplicate filter, and
            // Base64-encoded. The response has the form "true|json" or "false|message".
            EventHandler envento = new EventHandler((estaDuplicado,args)=>
                                            {
                                                if(!(bool)estaDuplicado)
                                                {
                                                    // IsBusy is set before the request and cleared only
                                                    // in the two response paths below.
                                                    _busy.IsBusy = true;
                                                    var Layout = (Grid)ObtenerPadre(typeof(Grid), this, "LayoutRoot_Fuente");
                                                    var request = new AjaxRequest();
                                                    request.Uri = "config/GrabarEntidad";
                                                    request.Params = new Dictionary<string, object>
                                                                        {
                                                                            {"json",EncryptionHelper.Base64Encode(JsonManager.ConvertObjectToJSON(Layout.DataContext).Replace("&", "_ampersam_").Replace("+","_signomas_").Replace("+","_signomas_").Replace("</","_menosDiagonal"))},
                                                                            {"Tipo",TipoEntidad.Name}
                                                                        };
                                                    request.AjaxResponse += (s, a) =>
                                                                                {
                                                                                    var respuesta = a.Result.Split(new char[] { '|' });
                                                                                    if (bool.Parse(respuesta[0]))
                                                                                    {
                                                                                        OcultarNuevo();
                                                                                        var entidadGrabada = JsonManager.ConvertJsonToObject(TipoEntidad, respuesta[1]);
                                                                                        // The server's copy replaces the local entity, so
                                                                                        // values assigned by the server, such as Id, are
                                                                                        // picked up.
                                                                                        Entidad = entidadGrabada;
                                                                                        // One-shot timer: it stops itself on its first tick,
                                                                                        // so VerificarBaja runs once, 200 ms later.
                                                                                        var ph = TimeSpan.FromMilliseconds(200);
                                                                                        var timer = new System.Windows.Threading.DispatcherTimer();
                                                                                        timer.Interval = ph;
                                                                                        timer.Tick += (sen, arg) => { timer.Stop(); VerificarBaja();}; //Se mueve para que se vea primero el mensaje de Registro Nuevo y luego el de Baja
                                                                                        timer.Start();

                                                                                        RecargarSubClaves((sen, arg) =>
                                                                                                            RecargarComboClave(sen.ToString(), (ss,aa)=>
                                                                                                                {
                                                                                                                   _busy.IsBusy = false;
                                                                                                                   OcultarNuevo();
                                                                                                                   // IdAnterior now points to the saved record, so
                                                                                                                   // Eliminar and a later BuscarEntidadPorId act on it.
                                                                                                                   IdAnterior = ObtenerValorPropiedad("Id", Entidad);
                                                                                                                   TotalRegistros();

                                                                                                                   if (DespuesGrabarEntidadEvent != null)
                                                                                                                       DespuesGrabarEntidadEvent(entidadGrabada, new EventArgs());

                                                                                                                   if (ResultadoBusquedaEvent != null)
                                                                                                                       ResultadoBusquedaEvent(entidadGrabada, new EventArgs());

                                                                                                                   // Tab selection happens only when an ancestor
                                                                                                                   // TabControl named tabPanelPrincipal exists; focus
                                                                                                                   // goes to the key control in either case.
                                                                                                                   var tabPrincipal = (TabControl) ObtenerPadre(typeof (TabControl), this, "tabPanelPrincipal");
                                                                                                                   if (tabPrincipal != null)
                                                                                                                       if (EvaluacionEntidadesCierre.EsTransaccion(TipoEntidad))
                                                                                                                       {
                                                                                                                           tabPrincipal.SelectedIndex = 1;
                                                                                                                       }
                                                                                                                       else
                                                                                                                       {
                                                                                                                           tabPrincipal.SelectedIndex = 0;
                                                                                                                       }
                                                                                                                    EnviarFocoClave(Layout);
                                                                                                                })
                                                                                                         );
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        _busy.IsBusy = false;
                                                                                        // The server's message, the second part of the
                                                                                        // response, is shown as a warning; the entity and
                                                                                        // the layout stay unchanged.
                                                                                        CajaAlerta.Mostrar(respuesta[1], enumTipoAlerta.warning, enumTipoSecuenciaBotones.Aceptar);
                                                                                    }
                                                                                };
                                                    request.Request();
                                                }
                                            }
                                        );
            // No sending control is passed, so no focus navigation happens when the value is not
            // duplicated; only the callback acts.
            ValidarDuplicado(null, envento);
        }        
        #endregion

        #region Foco
        public void EnviarFoco(int milisegundos = 0)
        {
            // Waits 500 ms through Tools.TimerUnaSolaVez before looking up ControlFoco, then
            // passes milisegundos on to that control's Foco method. Nothing happens when
            // ControlFoco is empty.
            if (!string.IsNullOrEmpty(ControlFoco))
            {
                Tools.TimerUnaSolaVez(500, (sen, arg) => EnviarFocoPrimerControlEditable(milisegundos));
            }
        }

        private void EnviarFocoPrimerControlEditable(int milisegundos)
        {
            // In page mode the lookup goes through the first child of contenido, cast to
            // PaginaBase here. In popup mode it goes through the popup's DockPanel content. The
            // found control must have a public Foco method that takes one int.
            object control = null;
            if (PaginaBase != null)
            {
                control = ((PaginaBase)PaginaBase.contenido.Children[0]).FindName(ControlFoco);
            }
            else if (PopupBase != null)
            {
                control = ((DockPanel)PopupBase.Content).FindName(ControlFoco);
            }

            if (control != null)
            {
                control.GetType().GetMethod("Foco").Invoke(control, new object[] { milisegundos });
            }
        }

        public void LanzarEventoResultadoBusqueda()
        {
            // Lets outside code raise ResultadoBusqueda with this control as the sender.
            if (ResultadoBusquedaEvent != null)
            {
                ResultadoBusquedaEvent(this, new EventArgs());
            }
        }
        #endregion
    }
}
