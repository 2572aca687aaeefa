/*
 * Names document kinds with fixed integer codes; Ninguno is zero, so an unset field of this enum
 * holds it.
 */
using System.IO.IsolatedStorage;
using System.ServiceModel;
using System.Windows;
using VelleLio.Silverlight.Base.Core;


namespace VelleLio.Silverlight.Base.Core
{
    public enum enumTiposDocumentos
    {
        Ninguno = 0,
        PDF = 1,
        Word = 2,
        Excel = 3,
        Texto = 4
    }
}
