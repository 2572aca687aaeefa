/*
 * Reads a configuration section of file-system locations, one string attribute per property. Most
 * properties pass their stored attribute straight through. Two properties build folder paths by
 * appending identifiers taken from a SessionManager created with each section instance, so what
 * they return depends on that session state at the moment of reading. SystemUrl returns the
 * application's base directory instead of its stored attribute.
 */
using System;
using System.Configuration;
using VelleLio.Base.View;

namespace VelleLio.Base.Handlers
{
    public class PathSettings : ConfigurationSection
    {

        /// <summary>
        /// Created once per section instance and read by RutaRaizEmpresa and
        /// RutaRaizEmpresaSucursal on every get, so each call reflects the identifiers current at
        /// that time.
        /// </summary>
        private SessionManager sm = new SessionManager();

        /// <summary>
        /// Appends "idBaseDatos\idEmpresa\" to the root with no separator in between, so the
        /// configured root needs its own trailing backslash. For example, root "C:\Docs\" with
        /// idBaseDatos 3 and idEmpresa 7 gives "C:\Docs\3\7\". The setter stores the raw root, so a
        /// value written here reads back with the ids appended.
        /// </summary>
        [ConfigurationProperty("RutaRaiz")]
        public string RutaRaizEmpresa
        {
            //Selecciona los elementos de configuración con los cuales construiremos la ruta ej. \Estudiante\1\Facturas
            get { return (string)base["RutaRaiz"].ToString() + sm.idBaseDatos + "\\" + sm.idEmpresa + "\\"; }
            set { base["RutaRaiz"] = value; }
        }
        /// <summary>
        /// Bound to the same "RutaRaiz" attribute as RutaRaizEmpresa and RutaRaiz, so all three
        /// read and write one stored value. The getter adds idSucursal as a third level: the same
        /// root, 3, 7 and idSucursal 2 give "C:\Docs\3\7\2\".
        /// </summary>
        [ConfigurationProperty("RutaRaiz")]

        public string RutaRaizEmpresaSucursal
        {
            //Selecciona los elementos de configuración con los cuales construiremos la ruta ej. \Estudiante\1\Facturas
            get { return (string)base["RutaRaiz"].ToString() + sm.idBaseDatos + "\\" + sm.idEmpresa + "\\" + sm.idSucursal + "\\"; }
            set { base["RutaRaiz"] = value; }
        }

        /// <summary>
        /// Returns the "RutaRaiz" attribute with nothing appended, the base from which the two
        /// session-dependent paths above are built.
        /// </summary>
        [ConfigurationProperty("RutaRaiz")]
        public string RutaRaiz
        {

            get { return (string)base["RutaRaiz"].ToString(); }
            set { base["RutaRaiz"] = value; }
        }

        /// <summary>
        /// The getter ignores the stored "SystemUrl" attribute and always returns
        /// AppDomain.CurrentDomain.BaseDirectory, so a value assigned through the setter is not
        /// what a later read returns.
        /// </summary>
        [ConfigurationProperty("SystemUrl")]
        public string SystemUrl
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.ToString(); }
            set { base["SystemUrl"] = value; }
        }
        /// <summary>
        /// From here down, each getter follows one pattern: it calls ToString on the stored
        /// attribute, casts the result to string and adds no session identifiers, while the setter
        /// writes the value back under the same attribute name.
        /// </summary>
        [ConfigurationProperty("RutaPagare")]
        public string RutaPagare
        {
            get { return (string)base["RutaPagare"].ToString(); }
            set { base["RutaPagare"] = value; }
        }

        [ConfigurationProperty("RutaCircularAuditoriaSaldo")]
        public string RutaCircularAuditoriaSaldo
        {
            get { return (string)base["RutaCircularAuditoriaSaldo"].ToString(); }
            set { base["RutaCircularAuditoriaSaldo"] = value; }
        }

        [ConfigurationProperty("RutaFacturas")]
        public string RutaFacturas
        {
            get { return (string)base["RutaFacturas"].ToString(); }
            set { base["RutaFacturas"] = value; }
        }

        [ConfigurationProperty("RutaTesoreria")]
        public string RutaTesoreria
        {
            get { return (string)base["RutaTesoreria"].ToString(); }
            set { base["RutaTesoreria"] = value; }
        }

        [ConfigurationProperty("RutaCircularSaldoCXC")]
        public string RutaCircularSaldoCXC
        {
            get { return (string)base["RutaCircularSaldoCXC"].ToString(); }
            set { base["RutaCircularSaldoCXC"] = value; }
        }

        [ConfigurationProperty("RutaCircularSaldoCXP")]
        public string RutaCircularSaldoCXP
        {
            get { return (string)base["RutaCircularSaldoCXP"].ToString(); }
            set { base["RutaCircularSaldoCXP"] = value; }
        }

        [ConfigurationProperty("RutaEtiquetaCXP")]
        public string RutaEtiquetaCXP
        {
            get { return (string)base["RutaEtiquetaCXP"].ToString(); }
            set { base["RutaEtiquetaCXP"] = value; }
        }

        [ConfigurationProperty("RutaEtiquetaCompra")]
        public string RutaEtiquetaCompra
        {
            get { return (string)base["RutaEtiquetaCompra"].ToString(); }
            set { base["RutaEtiquetaCompra"] = value; }
        }

        [ConfigurationProperty("RutaCsv")]
        public string RutaCsv
        {
            get { return (string)base["RutaCsv"].ToString(); }
            set { base["RutaCsv"] = value; }
        }

        [ConfigurationProperty("RutaEtiquetaCXC")]
        public string RutaEtiquetaCXC
        {
            get { return (string)base["RutaEtiquetaCXC"].ToString(); }
            set { base["RutaEtiquetaCXC"] = value; }
        }

        [ConfigurationProperty("RutaPagares")]
        public string RutaPagares
        {
            get { return (string)base["RutaPagares"].ToString(); }
            set { base["RutaPagares"] = value; }
        }

        /// <summary>
        /// The attribute key must match the name in the configuration file exactly, since each
        /// property reads only the key given in its own attribute.
        /// </summary>
        [ConfigurationProperty("RutaCertificados")]
        public string RutaCertificados
        {
            get { return (string)base["RutaCertificados"].ToString(); }
            set { base["RutaCertificados"] = value; }
        }

        [ConfigurationProperty("RutaAlmacen")]
        public string RutaAlmacen
        {
            get { return (string)base["RutaAlmacen"].ToString(); }
            set { base["RutaAlmacen"] = value; }
        }

        [ConfigurationProperty("RutaReporteMensual")]
        public string RutaReporteMensual
        {
            get { return (string)base["RutaReporteMensual"].ToString(); }
            set { base["RutaReporteMensual"] = value; }
        }

        [ConfigurationProperty("RutaDoctosEmitidos")]
        public string RutaDoctosEmitidos
        {
            get { return (string)base["RutaDoctosEmitidos"].ToString(); }
            set { base["RutaDoctosEmitidos"] = value; }
        }

        [ConfigurationProperty("RutaLogotipos")]
        public string RutaLogotipos
        {
            get { return (string)base["RutaLogotipos"].ToString(); }
            set { base["RutaLogotipos"] = value; }
        }

        [ConfigurationProperty("RutaCedulas")]
        public string RutaCedulas
        {
            get { return (string)base["RutaCedulas"].ToString(); }
            set { base["RutaCedulas"] = value; }
        }

        [ConfigurationProperty("RutaCBB")]
        public string RutaCBB
        {
            get { return (string)base["RutaCBB"].ToString(); }
            set { base["RutaCBB"] = value; }
        }

        /// <summary>
        /// The last property in the section, following the same pass-through pattern as the others.
        /// </summary>
        [ConfigurationProperty("RutaCompras")]
        public string RutaCompras
        {
            get { return (string)base["RutaCompras"].ToString(); }
            set { base["RutaCompras"] = value; }
        }
    }
}
