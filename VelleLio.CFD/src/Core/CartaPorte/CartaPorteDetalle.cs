/*
 * Holds one goods line of a carta porte: code, description, unit, weight, marks and declared value
 * as strings, with only Cantidad typed as decimal. The class has no serialization attributes, and
 * no property validates or converts its input.
 */
using System;

namespace VelleLio.CFD.Core.CartaPorte
{
    /// <summary>
    /// Implementación de Carta Porte Detalle
    /// </summary>
    public class CartaPorteDetalle
    {
        private string _codigo;
        private string _descripcion;
        /// <summary>
        /// Cantidad is the only numeric field and defaults to 0 when never set, while the string
        /// fields default to null.
        /// </summary>
        private Decimal _cantidad;
        private string _unidad;
        /// <summary>
        /// Peso and ValorDeclarado are strings, so units and number formatting are whatever the
        /// caller supplied.
        /// </summary>
        private string _peso;
        private string _marcaSigno;
        private string _valorDeclarado;

        /// <summary>
        /// Codigo
        /// </summary>
        public string Codigo
        {
            get { return _codigo; }
            set { _codigo = value; }
        }

        /// <summary>
        /// Descripcion
        /// </summary>
        public string Descripcion
        {
            get { return _descripcion; }
            set { _descripcion = value; }
        }

        /// <summary>
        /// Cantidad
        /// </summary>
        public Decimal Cantidad
        {
            get { return _cantidad; }
            set { _cantidad = value; }
        }

        /// <summary>
        /// Unidad
        /// </summary>
        public string Unidad
        {
            get { return _unidad; }
            set { _unidad = value; }
        }

        /// <summary>
        /// Peso
        /// </summary>
        public string Peso
        {
            get { return _peso; }
            set { _peso = value; }
        }

        /// <summary>
        /// MarcaSigno
        /// </summary>
        public string MarcaSigno
        {
            get { return _marcaSigno; }
            set { _marcaSigno = value; }
        }

        /// <summary>
        /// ValorDeclarado
        /// </summary>
        public string ValorDeclarado
        {
            get { return _valorDeclarado; }
            set { _valorDeclarado = value; }
        }

        /// <summary>
        /// Constructor de Clase
        /// </summary>
        public CartaPorteDetalle()
        {
        }
    }
}
