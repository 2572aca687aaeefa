namespace VelleLio.CFD.Core
{
    /// <summary>
    /// Datos de la entidad a quien se expide el Comprobante Fiscal Digital.
    /// </summary>
    public class Receptor
    {
        #region Atributos
        private string _rfc;
        private string _nombre;
        private t_Ubicacion _domicilio;
        #endregion

        #region Propiedades

        public string Rfc { get { return _rfc; } set { _rfc = value; } }

        public string Nombre { get { return _nombre; } set { _nombre = value; } }

        public t_Ubicacion Domicilio { get { return _domicilio; } set { _domicilio = value; } }
        #endregion
    }
}
