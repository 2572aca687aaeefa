/*
 * Writes one audit record (Bitacora) for each update, save or delete of an entity, unless the
 * session's AssemblyDescription is null or equals "KioskoSuperNOMINA". Each method reads user,
 * company and branch ids and names from the SessionManager field, then replaces the company and
 * branch ids with values read by reflection from the entity's Empresa and Sucursal properties.
 * Missing names are looked up through BaseDatosDAO, and a description text is built from the
 * entity's type name and key fields. The resulting Bitacora, with movement type Cambio, Alta or
 * Baja, is passed to GrabarBitacora. These methods do not persist the entity; GenericNHibernateDAO
 * overrides them, persists through NHibernate first and then calls them.
 */
using System;
using VelleLio.Base.Data;
using VelleLio.Base.View;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;
using NHibernate;
using NHibernate.Criterion;


namespace VelleLio.Infraestructure.Data
{
    public class BitacoraDAO<T, Id> : IBitacoraDAO
    {
        /// <summary>
        /// Builds a "Cambio" record and returns the entity unchanged; when the assembly check
        /// fails, nothing is written.
        /// </summary>
        public virtual T Update(T entity)
        {
            if (sm.AssemblyDescription != null && sm.AssemblyDescription.ToString() != "KioskoSuperNOMINA")
            {
                string strTipoCambio = "";
                string strModuloCambio = "";
                string strCadenaConexion = sm.cadenaConexion.ToString();
                // The session must hold idUsuario, idEmpresa and idSucursal as integer text, and
                // here the three names must be non-null, or ToString or int.Parse throws before
                // any record is written.
                int idUsuario = int.Parse(sm.idUsuario.ToString());
                int idEmpresa = int.Parse(sm.idEmpresa.ToString());
                int idSucursal = int.Parse(sm.idSucursal.ToString());
                string nombreEmpresa = sm.nombreEmpresa.ToString();
                string nombreSucursal = sm.nombreSucursal.ToString();
                string nombreUsuario = sm.nombreUsuario.ToString();

                // When Empresa holds an object with an Id property, that Id is used; otherwise the
                // value itself is parsed, so an int property holding 3 gives idEmpresa 3. If the
                // property exists but is null, the session id is kept.
                if (entity.GetType().GetProperty("Empresa") != null)
                {
                    if (entity.GetType().GetProperty("Empresa").GetValue(entity, null) != null)
                    {
                        if (entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id") != null)
                        {
                            idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Empresa").GetValue(entity, null), null).ToString());
                        }
                        else
                        {
                            idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).ToString());
                        }
                    }

                    // The session name wins whenever it is non-empty, even if the entity's company
                    // id differs from the session's; the lookup here goes through the connection
                    // string.
                    if (string.IsNullOrEmpty(nombreEmpresa))
                    {
                        nombreEmpresa = new BaseDatosDAO().ObtenerNombreEmpresa(strCadenaConexion, idEmpresa);
                    }
                }

                // Resolves the branch the same way as the company above: the Id of the Sucursal
                // object, else the parsed value, else the session id.
                if (entity.GetType().GetProperty("Sucursal") != null)
                {
                    if (entity.GetType().GetProperty("Sucursal").GetValue(entity, null) != null)
                    {
                        if (entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id") != null)
                        {
                            idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Sucursal").GetValue(entity, null), null).ToString());
                        }
                        else
                        {
                            idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).ToString());
                        }
                    }


                    if (string.IsNullOrEmpty(nombreSucursal))
                    {
                        nombreSucursal = new BaseDatosDAO().ObtenerNombreSucursal(strCadenaConexion, idSucursal);
                    }
                }

                // This is a substring match on the type name, and the matching type must have a
                // Serie property. Serie "A" gives "Cambio: <type> Serie: A", while a null Serie
                // gives "Cambio: <type> Serie:" with no trailing space.
                if (entity.GetType().Name.IndexOf("SerieFolioDocumento") != -1)
                {
                    if (entity.GetType().GetProperty("Serie").GetValue(entity, null) == null)
                    {
                        strTipoCambio = "Cambio: " + entity.GetType().Name + " Serie:";
                    }
                    else
                    {
                        strTipoCambio = "Cambio: " + entity.GetType().Name + " Serie: " + entity.GetType().GetProperty("Serie").GetValue(entity, null).ToString();
                    }
                }
                else
                {
                    // Other types are described by Clave when it exists and is non-null, for
                    // example Clave 52 gives "Cambio: <type> Clave: 52"; otherwise only the type
                    // name is used.
                    if (entity.GetType().GetProperty("Clave") != null)
                    {
                        if (entity.GetType().GetProperty("Clave").GetValue(entity, null) != null)
                        {
                            strTipoCambio = "Cambio: " + entity.GetType().Name + " Clave: " + entity.GetType().GetProperty("Clave").GetValue(entity, null).ToString();
                        }
                        else
                        {
                            strTipoCambio = "Cambio: " + entity.GetType().Name;
                        }
                    }
                    else
                    {
                        strTipoCambio = "Cambio: " + entity.GetType().Name;
                    }
                }
                // The module recorded is the runtime type name of the entity.
                strModuloCambio = entity.GetType().Name;
                var objBitacora = new Bitacora(idEmpresa, nombreEmpresa, idSucursal, nombreSucursal, idUsuario, nombreUsuario, strModuloCambio, EnumTipoMovimiento.Cambio, strTipoCambio);
                this.GrabarBitacora(objBitacora, strCadenaConexion);
            }
            return entity;
        }

        public virtual T SaveOrUpdate(T entity)
        {
            return entity;
        }

        /// <summary>
        /// Builds an "Alta" record and returns the entity unchanged.
        /// </summary>
        public virtual T Save(T entity)
        {
            if (sm.AssemblyDescription != null && sm.AssemblyDescription.ToString() != "KioskoSuperNOMINA")
            {
                string strTipoCambio = "";
                string strModuloCambio = "";
                string strCadenaConexion = sm.cadenaConexion.ToString();
                // The company name is resolved through the current NHibernate transaction for the
                // session's currentDataBase, while the branch name further down uses the
                // connection string.
                var transaction = NHibernateHelper.Instance.GetCurrentTransaction(sm.currentDataBase.ToString());

                int idUsuario = int.Parse(sm.idUsuario.ToString());
                int idEmpresa = int.Parse(sm.idEmpresa.ToString());
                int idSucursal = int.Parse(sm.idSucursal.ToString());
                // Unlike Update and MakeTransient, null session names become "" here, which then
                // triggers the lookups below.
                string nombreEmpresa = sm.nombreEmpresa != null ? sm.nombreEmpresa.ToString() : "";
                string nombreSucursal = sm.nombreSucursal != null ? sm.nombreSucursal.ToString() : "";
                string nombreUsuario = sm.nombreUsuario != null ? sm.nombreUsuario.ToString() : "";

                // Both conditions are combined, so a null Empresa value keeps the session id and
                // also skips the name lookup.
                if (entity.GetType().GetProperty("Empresa") != null && entity.GetType().GetProperty("Empresa").GetValue(entity, null) != null)
                {
                    if (entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id") != null)
                    {
                        idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Empresa").GetValue(entity, null), null).ToString());
                    }
                    else
                    {
                        idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).ToString());
                    }

                    if (string.IsNullOrEmpty(nombreEmpresa))
                    {
                        nombreEmpresa = new BaseDatosDAO().ObtenerNombreEmpresa(transaction, idEmpresa);
                    }
                }

                if (entity.GetType().GetProperty("Sucursal") != null && entity.GetType().GetProperty("Sucursal").GetValue(entity, null) != null)
                {
                    if (entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id") != null)
                    {
                        idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Sucursal").GetValue(entity, null), null).ToString());
                    }
                    else
                    {
                        idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).ToString());
                    }

                    if (string.IsNullOrEmpty(nombreSucursal))
                    {
                        nombreSucursal = new BaseDatosDAO().ObtenerNombreSucursal(strCadenaConexion, idSucursal);
                    }
                }

                // Only the exact type name "Venta" gets the invoice text: the Serie and Folio are
                // joined with no separator, so Serie "A" and Folio 120 give "Alta: Factura No.
                // A120". A null Serie contributes "", but Folio must not be null.
                if (entity.GetType().Name == "Venta")
                {
                    strTipoCambio = "Alta: Factura No. " + (entity.GetType().GetProperty("Serie").GetValue(entity, null) != null ? entity.GetType().GetProperty("Serie").GetValue(entity, null).ToString() : "") + entity.GetType().GetProperty("Folio").GetValue(entity, null).ToString();
                }
                else
                {
                    strTipoCambio = "Alta: " + entity.GetType().Name;
                }
                strModuloCambio = entity.GetType().Name;
                var objBitacora = new Bitacora(idEmpresa, nombreEmpresa, idSucursal, nombreSucursal, idUsuario, nombreUsuario, strModuloCambio, EnumTipoMovimiento.Alta, strTipoCambio);
                this.GrabarBitacora(objBitacora, strCadenaConexion);
            }
            return entity;
        }

        /// <summary>
        /// Builds a "Baja" record; it returns nothing, and it is skipped entirely under the same
        /// assembly check.
        /// </summary>
        public virtual void MakeTransient(T entity)
        {
            if (sm.AssemblyDescription != null && sm.AssemblyDescription.ToString() != "KioskoSuperNOMINA")
            {
                string strTipoCambio = "";
                string strModuloCambio = "";
                string strCadenaConexion = sm.cadenaConexion.ToString();

                int idUsuario = int.Parse(sm.idUsuario.ToString());
                int idEmpresa = int.Parse(sm.idEmpresa.ToString());
                int idSucursal = int.Parse(sm.idSucursal.ToString());
                string nombreEmpresa = sm.nombreEmpresa.ToString();
                string nombreSucursal = sm.nombreSucursal.ToString();
                string nombreUsuario = sm.nombreUsuario.ToString();

                if (entity.GetType().GetProperty("Empresa") != null)
                {
                    if (entity.GetType().GetProperty("Empresa").GetValue(entity, null) != null)
                    {
                        if (entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id") != null)
                        {
                            idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Empresa").GetValue(entity, null), null).ToString());
                        }
                        else
                        {
                            idEmpresa = int.Parse(entity.GetType().GetProperty("Empresa").GetValue(entity, null).ToString());
                        }
                    }
                    // Unlike Update and Save, the company name is always looked up again whenever
                    // the Empresa property exists, which replaces the session name.
                    nombreEmpresa = new BaseDatosDAO().ObtenerNombreEmpresa(strCadenaConexion, idEmpresa);
                }

                if (entity.GetType().GetProperty("Sucursal") != null)
                {
                    if (entity.GetType().GetProperty("Sucursal").GetValue(entity, null) != null)
                    {
                        if (entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id") != null)
                        {
                            idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).GetType().GetProperty("Id").GetValue(entity.GetType().GetProperty("Sucursal").GetValue(entity, null), null).ToString());
                        }
                        else
                        {
                            idSucursal = int.Parse(entity.GetType().GetProperty("Sucursal").GetValue(entity, null).ToString());
                        }
                    }
                    // The branch name is likewise always looked up again, overriding the session
                    // value.
                    nombreSucursal = new BaseDatosDAO().ObtenerNombreSucursal(strCadenaConexion, idSucursal);
                }

                if (entity.GetType().Name == "Venta")
                {
                    // Uses the same Serie+Folio invoice text as Save, with the prefix "Baja".
                    strTipoCambio = "Baja: Factura No. " + (entity.GetType().GetProperty("Serie").GetValue(entity, null) != null ? entity.GetType().GetProperty("Serie").GetValue(entity, null).ToString() : "") + entity.GetType().GetProperty("Folio").GetValue(entity, null).ToString();
                }
                else
                {
                    strTipoCambio = "Baja: " + entity.GetType().Name;
                }
                strModuloCambio = entity.GetType().Name;
                var objBitacora = new Bitacora(idEmpresa, nombreEmpresa, idSucursal, nombreSucursal, idUsuario, nombreUsuario, strModuloCambio, EnumTipoMovimiento.Baja, strTipoCambio);
                this.GrabarBitacora(objBitacora, strCadenaConexion);
            }
        }

        /// <summary>
        /// A SessionManager is created per DAO instance, and all three audit methods read the
        /// current user, company, branch and connection data from it.
        /// </summary>
        SessionManager sm = new SessionManager();

        /// <summary>
        /// Delegates the insert to BaseDatosDAO with the given connection string.
        /// </summary>
        public void GrabarBitacora(Bitacora b, string cadenaConexion)
        {
            new BaseDatosDAO().GrabarBitacora(cadenaConexion, b, true);
        }

    }
}
