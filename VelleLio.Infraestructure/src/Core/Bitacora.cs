/*
 * Carries one log entry: the company, branch and user, each as an id plus a name, the catalog
 * affected, the kind of movement, a description and a timestamp. The full constructor fills every
 * field and stamps Fecha itself. The empty constructor leaves numbers at zero, strings null and
 * Fecha at DateTime.MinValue until they are set.
 */
using System;
namespace VelleLio.Infraestructure.Core
{
    public class Bitacora
    {

        private int _idEmpresa;

        public int IdEmpresa
        {
            get { return _idEmpresa; }
            set { _idEmpresa = value; }
        }

        private int _idSucursal;

        public int IdSucursal
        {
            get { return _idSucursal; }
            set { _idSucursal = value; }
        }

        private string _nombreEmpresa;

        public string NombreEmpresa
        {
            get { return _nombreEmpresa; }
            set { _nombreEmpresa = value; }
        }

        private string _nombreSucursal;

        public string NombreSucursal
        {
            get { return _nombreSucursal; }
            set { _nombreSucursal = value; }
        }

        private int _idUsuario;

        public int IdUsuario
        {
            get { return _idUsuario; }
            set { _idUsuario = value; }
        }

        private string _nombreUsuario;

        public string NombreUsuario
        {
            get { return _nombreUsuario; }
            set { _nombreUsuario = value; }
        }

        private string _catalogo;

        public string Catalogo
        {
            get { return _catalogo; }
            set { _catalogo = value; }
        }

        private EnumTipoMovimiento _tipoMovimiento;

        public EnumTipoMovimiento TipoMovimiento
        {
            get { return _tipoMovimiento; }
            set { _tipoMovimiento = value; }
        }

        private DateTime _fecha;
        #region Gets&sets

        public DateTime Fecha
        {
            get { return _fecha; }
            set { _fecha = value; }
        }
        private string _descripcion;
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }
        #endregion

        #region consturctor

        public Bitacora()
        {
        }

        /// <summary>
        /// Parameter order differs from assignment order: company id and name come first, then
        /// branch id and name, then user id and name. Passing the int arguments in another order
        /// still compiles but records the wrong ids.
        /// </summary>
        public Bitacora(int idEmp,string nombreEmp,int idSuc,string nombreSuc,int idUsu, string nombreUsuario, string catalogo, EnumTipoMovimiento tipo, string descripcion)
        {
            this.IdEmpresa = idEmp;
            this.IdSucursal = idSuc;
            this.NombreEmpresa = nombreEmp;
            this.NombreSucursal = nombreSuc;
            this.IdUsuario = idUsu;
            this.NombreUsuario = nombreUsuario;
            this.Catalogo = catalogo;
            this.TipoMovimiento = tipo;
            // Fecha is read from the local clock when the entry is built, not taken from the
            // caller. An entry built some time after the action it records therefore carries the
            // later time.
            this.Fecha = DateTime.Now;
            this.Descripcion = descripcion;
        }
        #endregion

    }
}
