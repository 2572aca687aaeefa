/*
 * Declares the integer-backed choice sets the controls share: editor and column kinds, input data
 * types, button and alert kinds, validation outcomes, and navigation and search directions. Every
 * member has an explicit value, so numbers that are stored or passed around and then cast back to
 * these enums keep their meaning only while those values stay fixed. The second namespace puts its
 * enums in Core. TipoEditor and enumTipoEditor give the same names the same values 1 to 5, so a
 * cast between them keeps the meaning of those members.
 */
using System;
using System.Windows;

namespace VelleLio.Silverlight.Controls
{
    public enum TipoEditor
    {
        Texto = 1,
        Fecha = 2,
        Combo = 3,
        Check = 4,
        Ninguno = 5
    }

    public enum TipoExportar
    {
        XML = 1,
        PDF = 2,
        Ninguno = 3
    }

    public enum enumColorMensajeFoco
    {
        Ninguno = 0,
        Amarillo = 1,
        Rojo = 2
    }

    public enum enumEtiquetaCheck
    {
        Izquierdo = 0,
        Derecho = 1
    }

    public enum enumModalidad
    {
        Lectura = 1,
        Escritura = 2,
        Ninguno = 3
    }

    /// <summary>
    /// Zero is the only success code. Every other value names one kind of failed check, so callers
    /// test for CURP_Correcta rather than for a particular error.
    /// </summary>
    public enum enumResultadoValidacionCURP
    {
        CURP_Correcta = 0,
        Formato_Incorrecto = 1,
        Iniciales_Incorrectas = 2,
        Fecha_Incorrecta = 3,
        Sexo_Incorrecto = 4,
        Entidad_Incorrecta = 5,
        Consonantes_Incorrectas = 6,
        Homoclave_Incorrecta = 7,
        DigitoVerificador_Incorreto = 8,
        DigitoVerificador_NoPermitido = 9
    }

    /// <summary>
    /// As with the CURP results, only zero means success. The codes differ from the CURP enum,
    /// though: Homoclave_Incorrecta is 4 here and 7 there, so convert between the two by name.
    /// </summary>
    public enum enumResultadoValidacionRFC
    {
        RFC_Correcto = 0,
        Formato_Incorrecto = 1,
        Iniciales_Incorrectas = 2,
        Fecha_Incorrecta = 3,
        Homoclave_Incorrecta = 4,
        DigitoVerificador_Incorrecto = 5,
        DigitoVerificador_NoPermitido = 6
    }

    public enum enumTipoAlerta
    {
        error = 0,
        info = 1,
        question = 2,
        warning = 3,
        nothing = 4
    }

    /// <summary>
    /// Values run from 0 to 16 without gaps, with Configuracion placed after Ultimo. New members
    /// need unused numbers so that stored values keep their meaning.
    /// </summary>
    public enum enumTipoBoton
    {
        Aceptar = 0,
        Anterior = 1,
        Ayuda = 2,
        Buscar = 3,
        Deshacer = 4,
        Eliminar = 5,
        Guardar = 6,
        Imprimir = 7,
        NuevoConDatos = 8,
        NuevoSinDatos = 9,
        Otro = 10,
        Primero = 11,
        Salir = 12,
        Siguiente = 13,
        Ultimo = 14,
        Configuracion = 15,
        Ninguno = 16
    }

    /// <summary>
    /// Salir is 5 and comes after Ninguno at 4, so Ninguno is not the highest value.
    /// </summary>
    public enum enumTipoBotonAlerta
    {
        Aceptar = 0,
        Si = 1,
        No = 2,
        Cancelar = 3,
        Ninguno = 4,
        Salir = 5
    }

    public enum enumTipoBusquedaEntidad
    {
        Ultima = 0,
        Primera = 1,
        Siguiente = 2,
        Anterior = 3,
        PorId = 4
    }

    /// <summary>
    /// Values are contiguous from 0 to 15, and Ninguno is the last.
    /// </summary>
    public enum enumTipoDato
    {
        Alfabetico = 0,
        Alfanumerico = 1,
        AlfanumericoCURP = 2,
        AlfanumericoGuion = 3,
        AlfanumericoRFC = 4,
        Caracteres = 5,
        Email = 6,
        Estructura = 7,
        Fecha = 8,
        Numerico = 9,
        NumericoComa = 10,
        NumericoFiltro = 11,
        NumericoGuion = 12,
        NumericoSinPunto = 13,
        Hora = 14,
        Ninguno = 15
    }

    public enum enumTipoDatoColumna
    {
        String = 0,
        Datetime = 1,
        Int = 2
    }

    /// <summary>
    /// Ninguno is 6 and CuentaTesoreriaNivel follows at 7, so Ninguno does not bound the valid
    /// levels from above.
    /// </summary>
    public enum enumTipoNivelControlControl
    {
        Linea = 1,
        Puesto = 2,
        CentroCosto = 3,
        CuentaContable = 4,
        ConceptoGasto = 5,
        Ninguno = 6,
        CuentaTesoreriaNivel = 7
    }

    /// <summary>
    /// Ambos equals Fisico | Moral (1 | 2 = 3), although the enum has no Flags attribute.
    /// </summary>
    public enum enumTipoRFC
    {
        Fisico = 1,
        Moral = 2,
        Ambos = 3
    }

    public enum enumTipoSecuenciaBotones
    {
        Aceptar = 0,
        SiNo = 1,
        SiNoCancelar = 2,
        AceptarCancelar = 3,
        Ninguno = 4
    }
}

namespace VelleLio.Silverlight.Controls.Core
{
    public enum TipoNavegacion
    {
        Adelante = 0,
        Atras = 1
    }

    public enum enumNombreSistema
    {
        Ninguno = 0,
        SuperADMINISTRADOR = 1,
        KioskoSuperNOMINA = 2
    }

    public enum enumRutasImagen
    {
        Servidor = 1,
        Cliente = 2
    }

    public enum enumTipoColumna
    {
        Texto = 1,
        Imagen = 2,
        Check = 3,
        Hipervinculo = 4,
        Ninguno = 5
    }

    /// <summary>
    /// Nivel takes 6 while Ninguno stays at 5, which keeps 1 to 5 equal to TipoEditor. Code that
    /// treats Ninguno as the largest value would miss Nivel.
    /// </summary>
    public enum enumTipoEditor
    {
        Texto = 1,
        Fecha = 2,
        Combo = 3,
        Check = 4,
        Nivel = 6,
        Ninguno = 5
    }

    public enum enumTipoHeader
    {
        Hipervinculo = 1,
        Ninguno = 2
    }

    /// <summary>
    /// The same names carry other numbers than in enumTipoNivelControlControl: CentroCosto is 2
    /// here and 3 there. Convert between the two by name, not by casting the integer.
    /// </summary>
    public enum enumTipoNivelGrid
    {
        Linea = 1,
        CentroCosto = 2,
        ConceptoGasto = 3,
        CuentasContables = 4
    }
}
