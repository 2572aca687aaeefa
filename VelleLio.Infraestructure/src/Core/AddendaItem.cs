/*
 * Holds one node of a tree of named fields: Campo with its text in Valores, child nodes in Items
 * and the parent's name in NombrePadre as a plain string rather than a reference. A new node
 * starts enabled, with an empty child list and empty Valores, while Campo and NombrePadre stay
 * null.
 */
using System.Collections.Generic;
using VelleLio.Infraestructure.Core;
using NHibernate;
using VelleLio.Infraestructure.Core.DataInterfaces;


namespace VelleLio.Infraestructure.Core
{
    public class AddendaItem
    {
        private string _campo;
        private IList<AddendaItem> _items;
        private string _nombrePadre;
        private bool _habilitar = true;
        private string _valores = "";
        public AddendaItem()
        {
                _items = new List<AddendaItem>();
        }

        public string Valores
        {
            get { return _valores; }
            set { _valores = value; }
        }
        public string Campo
        {
            get { return _campo; }
            set { _campo = value; }
        }

        public IList<AddendaItem> Items
        {
            get { return _items; }
            set { _items = value; }
        }


        public string NombrePadre
        {
            get { return _nombrePadre; }
            set { _nombrePadre = value; }
        }

        public bool Habilitar
        {
            get { return _habilitar; }
            set { _habilitar = value; }
        }
    }
}
