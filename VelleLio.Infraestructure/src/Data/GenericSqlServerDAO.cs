using System.Data;
using System.Data.SqlClient;

namespace VelleLio.Infraestructure.Data
{
    /// <summary>
    /// Base of the DAOs that run their own SQL text over SqlClient: on the connection string they are given, or on the
    /// open transaction they are handed (a null transaction runs on the DAO's own connection string).
    /// </summary>
    public abstract class GenericSqlServerDAO<T, Id>
    {
        protected readonly string _conn;

        protected GenericSqlServerDAO(string conn)
        {
            _conn = conn;
        }

        public DataSet ObtenerDataSet(string sql, string conn)
        {
            var ds = new DataSet();
            using (var conexion = new SqlConnection(conn))
            using (var adaptador = new SqlDataAdapter(sql, conexion))
                adaptador.Fill(ds);
            return ds;
        }

        public DataTable ObtenerDataTable(string sql, string conn)
        {
            return ObtenerDataSet(sql, conn).Tables[0];
        }

        public DataTable ObtenerDataTable(string sql, SqlTransaction sqlTrans)
        {
            if (sqlTrans == null)
                return ObtenerDataTable(sql, _conn);
            var dt = new DataTable();
            using (var comando = new SqlCommand(sql, sqlTrans.Connection, sqlTrans))
            using (var adaptador = new SqlDataAdapter(comando))
                adaptador.Fill(dt);
            return dt;
        }

        public int ExecuteNonQuery(string sql, SqlTransaction sqlTrans)
        {
            if (sqlTrans != null)
                using (var comando = new SqlCommand(sql, sqlTrans.Connection, sqlTrans))
                    return comando.ExecuteNonQuery();
            using (var conexion = new SqlConnection(_conn))
            using (var comando = new SqlCommand(sql, conexion))
            {
                conexion.Open();
                return comando.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar(string sql, string conn)
        {
            using (var conexion = new SqlConnection(conn))
            using (var comando = new SqlCommand(sql, conexion))
            {
                conexion.Open();
                return comando.ExecuteScalar();
            }
        }
    }
}
