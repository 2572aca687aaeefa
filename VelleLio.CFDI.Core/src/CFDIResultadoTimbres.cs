/*
 * Holds three long counters, Contratados, Usados and Disponibles, each set on its own; nothing
 * computes Disponibles, so 100 and 30 do not yield 70 here.
 */
using System.Security.Cryptography;

namespace VelleLio.CFDI.Core
{
    public class CFDIResultadoTimbres
    {
        long _contratados;
        long _usados;
        long _disponibles;

        public long Contratados
        {
            get { return _contratados; }
            set { _contratados = value; }
        }

        public long Usados
        {
            get { return _usados; }
            set { _usados = value; }
        }

        public long Disponibles
        {
            get { return _disponibles; }
            set { _disponibles = value; }
        }
    }
}
