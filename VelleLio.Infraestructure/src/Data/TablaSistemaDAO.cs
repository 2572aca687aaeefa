/*
 * Reads SQL Server catalog data and table contents, and writes single rows back, all through SQL
 * text built in this class and run by helpers inherited from GenericSqlServerDAO. Schema queries
 * read the INFORMATION_SCHEMA and sys views to list tables, columns, primary keys and foreign
 * keys, while data queries return DataTables. The insert and update builders walk a
 * comma-separated column list and pick each value's SQL form from the .NET type of the matching
 * DataColumn, so the row's table must carry real column types. Names enter the text through
 * Identificador and literals through EscaparComillas.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using VelleLio.Infraestructure.Core;
using VelleLio.Infraestructure.Core.DataInterfaces;


namespace VelleLio.Infraestructure.Data
{
    public class TablaSistemaDAO : GenericSqlServerDAO<TablaSistema, int>, ITablaSistemaDAO
    {
        /// <summary>
        /// Methods with a connection-string parameter hand it to the helper on each call. The other
        /// methods pass a null SqlTransaction and leave the connection to the base class.
        /// </summary>
        public TablaSistemaDAO(string conn)
            : base( conn )
        {
        }

        #region ITablaSistemaDAO Members

        /// <summary>
        /// Returns one TablaSistema per base table, ordered by name, each with the name of its
        /// primary-key constraint, or an empty string when it has none. Views and sysdiagrams are
        /// excluded.
        /// </summary>
        public IList<TablaSistema> BuscarTablas(string connectionString)
        {
            List<TablaSistema> tablaSistemaTkLista = new List<TablaSistema>();

            DataSet ds = new DataSet();
            // The correlated subquery takes TOP 1 of the key-usage rows whose constraint is a
            // primary key, so a composite key still yields a single name rather than one row per
            // key column. isnull turns a missing key into ''.
            ds = ObtenerDataSet("SELECT ist.table_name AS Name, isnull((select top 1 CONSTRAINT_NAME from INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE OBJECTPROPERTY(OBJECT_ID(constraint_name), 'IsPrimaryKey') = 1 and TABLE_NAME = ist.table_name),'') as CONSTRAINT_NAME  FROM INFORMATION_SCHEMA.Tables ist WHERE ist.TABLE_TYPE='BASE TABLE' AND ist.table_name <> 'sysdiagrams' order by ist.table_name", connectionString);

            // An empty result still returns an empty list, never null.
            if (ds.Tables.Count > 0)
            {
                TablaSistema ent;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    ent = new TablaSistema();
                    LlenarObjeto(dr, ent);
                    tablaSistemaTkLista.Add(ent);
                }
            }
            return tablaSistemaTkLista;
        }

        /// <summary>
        /// Lists the columns of one table with type, nullability, length, precision and scale, plus
        /// an IsPrimaryKey count that is 1 for a primary-key column and 0 otherwise when table
        /// names are unique. The table is matched by name only, so same-named tables in different
        /// schemas all add rows.
        /// </summary>
        public DataTable ObtenerColumnas(string Conn, TablaSistema entity)
        {
            DataTable dtColumnas = new DataTable("Columns");

            dtColumnas = ObtenerDataTable("SELECT	isc.COLUMN_NAME, isc.DATA_TYPE, isc.IS_NULLABLE, (SELECT count(column_name) as IsPrimaryKey FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE OBJECTPROPERTY(OBJECT_ID(constraint_name), 'IsPrimaryKey') = 1 AND table_name = isc.TABLE_NAME and column_name = isc.COLUMN_NAME) as  IsPrimaryKey, isc.CHARACTER_MAXIMUM_LENGTH, isc.NUMERIC_PRECISION, isc.NUMERIC_SCALE, isc.TABLE_NAME FROM information_schema.columns as isc WHERE isc.TABLE_NAME='" + EscaparComillas(entity.Nombre) + "'", Conn);

            return dtColumnas;
        }

        /// <summary>
        /// Returns the same columns as ObtenerColumnas for every table at once, sorted by table
        /// name and then column name, so callers can group the rows by TABLE_NAME.
        /// </summary>
        public DataTable ObtenerColumnasTodasTablas(string Conn)
        {
            DataTable dtColumnas = new DataTable("Columns");

            dtColumnas = ObtenerDataTable("SELECT	isc.COLUMN_NAME, isc.DATA_TYPE, isc.IS_NULLABLE, (SELECT count(column_name) as IsPrimaryKey FROM INFORMATION_SCHEMA.KEY_COLUMN_USAGE WHERE OBJECTPROPERTY(OBJECT_ID(constraint_name), 'IsPrimaryKey') = 1 AND table_name = isc.TABLE_NAME and column_name = isc.COLUMN_NAME) as  IsPrimaryKey, isc.CHARACTER_MAXIMUM_LENGTH, isc.NUMERIC_PRECISION, isc.NUMERIC_SCALE, isc.TABLE_NAME FROM information_schema.columns as isc order by isc.TABLE_NAME, isc.COLUMN_NAME ", Conn);

            return dtColumnas;
        }


        /// <summary>
        /// Returns every row and column of the table, with its name bracketed by Identificador. The
        /// DataSet and DataTable created first are replaced by the helper's result.
        /// </summary>
        public DataTable ObtenerDatosTabla(TablaSistema entity)
        {
            DataSet ds = new DataSet();
            DataTable dtDatos = new DataTable();

            dtDatos = base.ObtenerDataTable("select * from " + Identificador(entity.Nombre), (SqlTransaction)null);

            return dtDatos;
        }

        /// <summary>
        /// Passes the SQL text straight to the helper, so the caller must build the whole
        /// statement.
        /// </summary>
        public DataTable ObtenerDatosTablaQuery(string SQL)
        {
            DataSet ds = new DataSet();
            DataTable dtDatos = new DataTable();

            dtDatos = base.ObtenerDataTable(SQL, (SqlTransaction)null);

            return dtDatos;
        }

        /// <summary>
        /// Realiza la búsqueda de los datos de un catálogo, con las columnas definidas para cada catálogo
        /// </summary>
        /// <param name="entity">Objeto de la búsqueda</param>
        /// <param name="catalogo">Catálogo a buscar</param>
        public DataTable ObtenerDatosSelectivosTabla(TablaSistema entity, int catalogo)
        {
            DataTable dtDatos = new DataTable();
            // Only catalog numbers 1, 2, 3 and 8 have a query. Any other value returns the
            // DataTable created above, which has no columns and no rows.
            switch (catalogo)
            {
                case 1: //Inventarios
                    {



                        // Price and tax come from the newest row of
                        // tblArticulosHistoricosPreciosVentas, ordered by desde, and an article
                        // with no such row gets NULL for both. The tax code is 'G' when idImpuesto
                        // is 1 and 'E' for any other id. Unit, currency, category and type keys
                        // are looked up by id and come back NULL when the id has no match.
                        dtDatos = base.ObtenerDataTable(" SELECT " +
                                                            " clave, " + //0
                                                            " nombre, " + //1
                                                            " nombreCorto, " + //2
                                                            " manejoInfoAduanera, " + //3
                                                            " localizacion, " + //4
                                                            " (select clave from tblMonedas where id = AR.idMonedaDelPrecio) as claveMonedaDelPrecio, " + //5
                                                            " maximo, " + //6
                                                            " minimo, " + //7
                                                            " reOrden, " + //8
                                                            " cantidadComprar, " + //9
                                                            " diasFrecuenciaCompra, " + //10
                                                            " diasSurtidoProveedor, " + //11
                                                            " saleCompraSugerida, " + //12
                                                            " costo, " + //13
                                                            " existencia, " + //14
                                                            " (SELECT TOP 1 precioBase FROM tblArticulosHistoricosPreciosVentas WHERE idArticulo = AR.Id ORDER BY desde desc) precio, " + //15
                                                            " manejoDescripcionAdicional, " + //16 
                                                            " manejoSerie, " + //17
                                                            " (select clave from tblUnidadesMedida where id = AR.idUnidadMedidaUno) as claveUnidadMedida, " + //18
                                                            " (select clave from tblUnidadesMedida where id = AR.idUnidadMedidaDos) as claveUnidadMedida2, " + //19
                                                            " (select clave from tblUnidadesMedida where id = AR.idUnidadMedidaCompra) as claveUnidadCompra, " + //20
                                                            " numeroDecimalesUno as numeroDecimales, " + //21
                                                            " (SELECT TOP 1 (CASE idImpuesto WHEN 1 THEN 'G' ELSE 'E' END) as impuesto FROM tblArticulosHistoricosPreciosVentas WHERE idArticulo = AR.Id ORDER BY desde desc) impuesto, " + //22
                                                            " (select lineaImpresion from tblNiveles where id = AR.idLinea) as claveLinea, " + //23
                                                            " (select lineaImpresion from tblNiveles where id = AR.idLinea) as claveSubLinea, " + //24
                                                            " (select lineaImpresion from tblNiveles where id = AR.idLinea) as claveSubSubLinea, " + //25
                                                            " (select lineaImpresion from tblNiveles where id = AR.idLinea) as claveSubSubSubLinea, " + //26
                                                            " (select clave from tblCategoriasArticulos where id = idCategoria) as claveCategoria, " + //27
                                                            " (select clave from tblTiposArticulo where id = idTipo) as claveTipoArticulo " + //28
                                                        " FROM tblArticulos as AR ", (SqlTransaction)null);
                    }
                    break;
                case 2: //Clientes
                    {

                        // The inner joins keep only clients that have an address, an SAT person
                        // type, a payment form, a payment method and a currency; a client missing
                        // any of these is left out. Surnames come back as empty strings, and
                        // correo is taken from one linked contact picked by TOP 1 with no
                        // ordering.
                        dtDatos = base.ObtenerDataTable(" SELECT CL.Clave as clave,TPS.clave as tipoPersonaSAT,'' as apellidoPaterno,'' as apellidoMaterno,CL.Nombre as nombres,CL.rfc,CL.curp,DI.genePais as paisNumero,DI.geneCP as codigoPostal,DI.geneCalle as calle,DI.geneNumeroInterior as noInterior,DI.geneNumeroExterior as noExterior,DI.geneColonia as colonia,DI.geneCiudad as ciudad,DI.geneMunicipio as municipio,DI.geneEstado as estadoNumero,DI.geneEntre as referencia,DI.geneTelefono as telefonos,DI.geneInternet as internet,(select correo from dbo.tblContactos where id = (select top 1 idContacto from dbo.tblContactosClientes where idCliente = CL.id)) as correo,FP.clave as condicionPago,MP.clave as metodoPago,CL.limiteCredito,MON.clave as moneda,numeroCuenta as cuenta,(select clave from tblUsuarios where id = CL.idVendedorAsignado) as vendedor1,(select clave from tblUsuarios where id = CL.idVendedorAsignado2) as vendedor2,(select clave from tblUsuarios where id = CL.idTrabajadorAsignado) as trabajador,suspenderCredito as creditoSuspendido FROM tblClientes CL INNER JOIN tblDirecciones DI ON DI.Id = CL.idDireccion INNER JOIN tblTiposPersonasSAT TPS ON TPS.Id = CL.idTiposPersonasSAT INNER JOIN dbo.tblFormasPago FP on CL.idFormaPago = FP.id INNER JOIN dbo.tblMetodosPago MP on CL.idMetodoPago = MP.id INNER JOIN dbo.tblMonedas MON on CL.idMoneda = MON.id ", (SqlTransaction)null);
                    }
                    break;
                case 3: //Proveedores
                    {
                        // Built like the client query, with extra joins on supplier type and
                        // group, so a supplier lacking either of those is also left out.
                        dtDatos = base.ObtenerDataTable(" SELECT PRO.Clave as clave, TPS.clave as tipoPersonaSAT, '' as apellidoPaterno, '' as apellidoMaterno, PRO.Nombre as nombres, PRO.rfc, PRO.curp, DI.genePais as paisNumero, DI.geneCP as codigoPostal, DI.geneCalle as calle, DI.geneNumeroInterior as noInterior, DI.geneNumeroExterior as noExterior, DI.geneColonia as colonia, DI.geneCiudad as ciudad, DI.geneMunicipio as municipio, DI.geneEstado as estadoNumero, DI.geneEntre as referencia, DI.geneTelefono as telefonos, DI.geneInternet as internet, (select correo from dbo.tblContactos where id = (select top 1 idContacto from dbo.tblContactosProveedores where idProveedor = PRO.id)) as correo, FP.clave as condicionPago, MP.clave as metodoPago, PRO.limiteCredito, MON.clave as moneda, TP.clave as tipoProveedor, G.clave as grupoCategoriaFamilia FROM dbo.tblProveedores PRO INNER JOIN tblDirecciones DI ON DI.Id = PRO.idDireccion INNER JOIN tblTiposPersonasSAT TPS ON TPS.Id = PRO.idTiposPersonasSAT INNER JOIN dbo.tblFormasPago FP on PRO.idFormaPago = FP.id INNER JOIN dbo.tblMetodosPago MP on PRO.idMetodoPago = MP.id INNER JOIN dbo.tblMonedas MON on PRO.idMoneda = MON.id INNER JOIN dbo.tblTiposProveedores as TP on PRO.idTipoProveedor = TP.id INNER JOIN dbo.tblGrupos as G on PRO.idGrupo = G.id ", (SqlTransaction)null);
                    }
                    break;
                case 8: //Cuentas contables
                    {

                        // Returns one row per level that has an accounting account, giving the
                        // company and branch keys, print line, name, level number and nature.
                        // Nature is 'D' when idNaturalezaSaldo is 1 and 'A' otherwise. Each scalar
                        // subquery on tblCuentasContables must find at most one row per level,
                        // because SQL Server raises an error when a level has two accounts.
                        dtDatos = base.ObtenerDataTable(" select (select clave from tblEmpresas where id = (select cc.idEmpresa from tblCuentasContables cc where cc.idNivel = n.id)) 'Empresa', (select clave from tblSucursales where id = (select cc.idSucursal from tblCuentasContables cc where cc.idNivel = n.id)) 'Sucursal', n.lineaImpresion 'CuentaContable', n.nombre 'Nombre', n.numeroNivel 'NIVEL', (CASE WHEN (select idNaturalezaSaldo from tblCuentasContables cc where cc.idNivel = n.id) = 1 THEN 'D' ELSE 'A' END) 'Naturaleza' from tblNiveles n where n.id in (select idNivel from tblCuentasContables) order by (select cc.idEmpresa from tblCuentasContables cc where cc.idNivel = n.id) asc,(select cc.idSucursal from tblCuentasContables cc where cc.idNivel = n.id) asc, n.lineaImpresion asc; ", (SqlTransaction)null);

                    }
                    break;
            }
            return dtDatos;
        }

        /// <summary>
        /// TOP 0 returns no rows but the full column set with SQL-mapped .NET types, which is the
        /// shape the insert and update builders read through dr.Table.Columns.
        /// </summary>
        public DataTable ObtenerTablaVacia(TablaSistema entity)
        {
            DataTable dtDatos = new DataTable("tabla");
            dtDatos = base.ObtenerDataTable("select top 0 * from " + Identificador(entity.Nombre), (SqlTransaction)null);

            return dtDatos;
        }

        /// <summary>
        /// Builds one INSERT for the columns named in Columnas, reads each value from dr by name,
        /// and runs the statement. Each name must exist in dr's table exactly as written, since
        /// spaces after commas are kept. When Predefinido is true, a DateTime column named alta
        /// takes the current time instead of the row's value.
        /// </summary>
        public void InsertarRegistroTabla(TablaSistema entity, DataRow dr, string Columnas, bool Predefinido)
        {
            StringBuilder stSql = new StringBuilder();
            string[] aColumnas = Columnas.Split(',');
            string tabla = Identificador(entity.Nombre);
            string columnasSql = string.Join(",", Array.ConvertAll<string, string>(aColumnas, Identificador));
            // IDENT_CURRENT returns NULL for a table with no identity column, so IDENTITY_INSERT
            // is switched on only when one exists, which lets the row keep its own id. It is
            // switched off again after the insert. For a table named tblMonedas, the check reads
            // IDENT_CURRENT('dbo.[tblMonedas]').
            stSql.Append("if (Select IDENT_CURRENT('" + EscaparComillas("dbo." + tabla) + "')) is not null begin SET IDENTITY_INSERT dbo." + tabla + " ON end INSERT dbo." + tabla + " (" + columnasSql + ") VALUES(");
            for (int i = 0; i < aColumnas.Length; i++)
            {
                // A null in the row becomes the SQL keyword NULL, and a value whose text is empty
                // becomes '' whatever the column type.
                if (dr[aColumnas[i]] == DBNull.Value)
                {
                    stSql.Append("NULL,");
                }
                else
                {
                    if (dr[aColumnas[i]].ToString() != "")
                    {
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Int32")
                        {
                            stSql.Append(dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Int64")
                        {
                            stSql.Append(dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.String")
                        {
                            stSql.Append("'" + EscaparComillas(dr[aColumnas[i]].ToString()) + "',");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.DateTime")
                        {

                            // The value is parsed back from its text and written as 'yyyyMMdd', so
                            // only the day is kept. Any time of day is dropped, including the time
                            // in DateTime.Now used for alta.
                            DateTime fecha = DateTime.Parse(dr[aColumnas[i]].ToString());
                            if (dr.Table.Columns[aColumnas[i]].ColumnName == "alta")
                            {
                                if (Predefinido)
                                {
                                    fecha = DateTime.Now;
                                }
                            }

                            stSql.Append("'" + fecha.ToString("yyyyMMdd") + "',");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Decimal")
                        {
                            stSql.Append(dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Boolean")
                        {
                            // Booleans are written as 'True' or 'False' in quotes, which SQL
                            // Server converts to a bit of 1 or 0.
                            stSql.Append("'" + dr[aColumnas[i]].ToString() + "',");
                        }
                    }
                    else
                    {
                        stSql.Append("'',");
                    }
                }
            }

            // Drops the comma after the last value so the VALUES list closes cleanly.
            stSql.Remove(stSql.Length - 1, 1);
            stSql.Append(") if (Select IDENT_CURRENT('" + EscaparComillas("dbo." + tabla) + "')) is not null begin SET IDENTITY_INSERT dbo." + tabla + " OFF end");
            ExecuteNonQuery(stSql.ToString(), null);
        }

        /// <summary>
        /// Builds one UPDATE for the listed columns of dr and runs it, choosing the target row by
        /// dr's id column, which must exist in the row's table. Values are written by the same type
        /// rules as in InsertarRegistroTabla, except that alta is never replaced.
        /// </summary>
        public void ActualizarRegistroTabla(TablaSistema entity, DataRow dr, string Columnas)
        {
            StringBuilder stSql = new StringBuilder();
            string[] aColumnas = Columnas.Split(',');
            stSql.Append("UPDATE dbo." + Identificador(entity.Nombre) + " SET ");
            // The loop starts at index 1, so the first name in Columnas is never assigned. With
            // "id,nombre,costo" the SET clause covers only nombre and costo.
            for (int i = 1; i < aColumnas.Length; i++)
            {
                string columna = Identificador(aColumnas[i]);
                if (dr[aColumnas[i]] == DBNull.Value)
                {
                    stSql.Append(columna + "=NULL,");
                }
                else
                {
                    if (dr[aColumnas[i]].ToString() != "")
                    {
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Int32")
                        {
                            stSql.Append(columna + "=" + dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Int64")
                        {
                            stSql.Append(columna + "=" + dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.String")
                        {
                            stSql.Append(columna + "='" + EscaparComillas(dr[aColumnas[i]].ToString()) + "',");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.DateTime")
                        {
                            DateTime fecha = DateTime.Parse(dr[aColumnas[i]].ToString());
                            stSql.Append(columna + "='" + fecha.ToString("yyyyMMdd") + "',");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Decimal")
                        {
                            stSql.Append(columna + "=" + dr[aColumnas[i]].ToString() + ",");
                        }
                        if (dr.Table.Columns[aColumnas[i]].DataType.FullName == "System.Boolean")
                        {
                            stSql.Append(columna + "='" + dr[aColumnas[i]].ToString() + "',");
                        }
                    }
                    else
                    {
                        stSql.Append(columna + "='',");
                    }
                }
            }
            stSql.Remove(stSql.Length - 1, 1);
            // The id is compared as a quoted string, which SQL Server converts to the column's
            // type, as in WHERE id = '42'.
            stSql.Append(" WHERE id = '" + EscaparComillas(dr["id"].ToString()) + "'");

            ExecuteNonQuery(stSql.ToString(), null);
        }

        #endregion

        /// <summary>
        /// Reads the name and CONSTRAINT_NAME columns of a BuscarTablas row. The lookup of "name"
        /// finds the Name alias because DataTable matches column names regardless of case when no
        /// other column differs only by case.
        /// </summary>
        private void LlenarObjeto(DataRow dr, TablaSistema obj)
        {

            obj.Nombre = dr["name"].ToString();
            obj.ConstraintName = dr["CONSTRAINT_NAME"].ToString();

        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a SQL string literal; for example,
        /// it's becomes it''s. A null value passes through as null.
        /// </summary>
        private static string EscaparComillas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in brackets and doubles any closing bracket, so a]b becomes [a]]b], and
        /// null gives [].
        /// </summary>
        private static string Identificador(string nombre)
        {
            return "[" + (nombre ?? "").Replace("]", "]]") + "]";
        }

        #region ITablaSistemaDAO Members


        /// <summary>
        /// Counts the INFORMATION_SCHEMA.TABLES rows with that name, which include views and tables
        /// in any schema, and returns true when the count is above zero.
        /// </summary>
        public bool ExisteTabla(string conn, string nombreTabla)
        {
            Boolean blnExisteTabla = false;
            int intExisteTabla = Convert.ToInt32(ExecuteScalar("SELECT COUNT(*) FROM information_schema.TABLES as isc WHERE isc.TABLE_NAME = '" + EscaparComillas(nombreTabla) + "'", conn));
            blnExisteTabla = (intExisteTabla > 0) ? true : false;
            return blnExisteTabla;
        }

        #endregion

        /// <summary>
        /// Lists every foreign-key column pair. ParentTable and ParentColumn are the referenced
        /// side, while RelationTable and RelationColumn are the table that holds the key, so a key
        /// over two columns yields two rows. Rows are sorted by referenced table name, then by the
        /// referencing column's position.
        /// </summary>
        public DataTable ObtenerTablasRelacionadas(string connectionString)
        {
            DataTable dtTablasRelaciones = ObtenerDataTable(" SELECT " +
                                                                        " fk.name 'FKName', " +
                                                                        " tr.name 'ParentTable', " +
                                                                        " cr.name 'ParentColumn', " +
                                                                        " tp.name 'RelationTable', " +
                                                                        " cp.name 'RelationColumn' " +
                                                                     " FROM " +
                                                                        "sys.foreign_keys fk " +
                                                                     "INNER JOIN " +
                                                                        "sys.tables tp ON fk.parent_object_id = tp.object_id " +
                                                                     "INNER JOIN " +
                                                                        "sys.tables tr ON fk.referenced_object_id = tr.object_id " +
                                                                     "INNER JOIN " +
                                                                        "sys.foreign_key_columns fkc ON fkc.constraint_object_id = fk.object_id " +
                                                                     "INNER JOIN " +
                                                                        "sys.columns cp ON fkc.parent_column_id = cp.column_id " +
                                                                        "AND fkc.parent_object_id = cp.object_id " +
                                                                     "INNER JOIN " +
                                                                        "sys.columns cr ON fkc.referenced_column_id = cr.column_id " +
                                                                        "AND fkc.referenced_object_id = cr.object_id " +
                                                                     "ORDER BY " +
                                                                        "tr.name, cp.column_id ", connectionString);

            return dtTablasRelaciones;
        }
    }
}
