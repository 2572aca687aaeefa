using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace VelleLio.CFD.Core.Addendas.VelleLio
{
    /// <summary>
    /// Nodo para indicar en la addenda los datos del receptor
    /// </summary>
    [Serializable]
    [XmlRoot("The (DI)_RECEPTOR")]
    public class Receptor
    {
        private string _codigo;
        private string _curp;

        [XmlAttribute("codigo")]
        public string Codigo
        {
            get { return _codigo; }
            set { _codigo = value; }
        }

        [XmlAttribute("curp")]
        public string Curp
        {
            get { return _curp; }
            set { _curp = value; }
        }
    }

    /// <summary>
    /// Lista para guardar campos personalizados para los proveedores de vellelio
    /// </summary>
    [Serializable]
    public class Otros : List<Otro>
    {
    }
}
