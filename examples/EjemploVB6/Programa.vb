' Plays a VB6 program using the COM facade QuasaRoVB6: creates its classes with CreateObject by their ProgIds and
' calls them late-bound, in the order a VB6 program would. Arguments: the folder of the CSD (pruebas.cer, pruebas.key,
' password 12345678a) and the folder where the stamped XML and the CBB are written.
Module Programa

    Function Main(ByVal argumentos() As String) As Integer
        Dim carpetaCsd As String = argumentos(0)
        Dim carpetaSalida As String = argumentos(1)
        Dim fachada As Object = CreateObject("QuasaRoVB6.Fachada")

        fachada.NumeroDecimalesEnTotales = 2
        fachada.P01DatosGenerales("A", "1", Format(Now.AddMinutes(-1), "yyyy-MM-ddTHH:mm:ss"), "PAGO EN UNA SOLA EXHIBICION", "", _
            "1000.00", "0", "", "1", "MXN", "1160.00", "ingreso", "Transferencia", "Monterrey, Nuevo León", "", "", "", "", "")
        fachada.P02Emisor("AAA010101AAA", "EMPRESA DE PRUEBAS SA DE CV")
        fachada.P02EmisorDomicilioFiscal("Av. Constitución", "100", "", "Centro", "", "", "Monterrey", "Nuevo León", "México", "64000")
        fachada.P02EmisorRegimenFiscalAgregar("Régimen General de Ley Personas Morales")
        fachada.P03Receptor("XAXX010101000", "PÚBLICO EN GENERAL")
        fachada.P04ConceptoAgregar("2", "PIEZA", "A-1", "Artículo de prueba", "400.00", "800.00")
        fachada.P04ConceptoAgregar("1", "SERVICIO", "", "Instalación", "200.00", "200.00")
        fachada.P05ImpuestosTrasladoIva("16.00", "160.00")

        If Not fachada.P06_DatosGenerales(carpetaCsd & "/pruebas.cer") Then Return Fallo("Certificado", fachada.MensajeError)
        If Not fachada.P07GenerarCadenaOriginal() Then Return Fallo("Cadena original", fachada.MensajeError)
        If Not fachada.P08GenerarSelloDigital(carpetaCsd & "/pruebas.key", "12345678a") Then Return Fallo("Sello", fachada.MensajeError)
        Console.WriteLine("Cadena original: " & fachada.CadenaOriginalCfd)
        If Not fachada.P09TimbrarDocumento(True, True) Then Return Fallo("Timbrado", fachada.MensajeError)
        Console.WriteLine("UUID: " & fachada.TfdUuid)
        Console.WriteLine("Fecha de timbrado: " & fachada.TfdFechaTimbrado)

        Dim rutaXml As String = carpetaSalida & "/" & fachada.TfdUuid & ".xml"
        If Not fachada.GuardarXmlTimbrado(rutaXml) Then Return Fallo("Guardar XML", fachada.MensajeError)
        If Not fachada.GuardarCbb(carpetaSalida & "/" & fachada.TfdUuid & ".svg") Then Return Fallo("Guardar CBB", fachada.MensajeError)
        Console.WriteLine("XML: " & rutaXml)

        Dim validador As Object = CreateObject("QuasaRoVB6.FachadaValidador")
        If Not validador.ValidarXml(rutaXml) Then Return Fallo("Validación", validador.MensajeError)
        Console.Write(validador.Resultado)

        Dim utilerias As Object = CreateObject("QuasaRoVB6.FachadaUtilerias")
        Console.WriteLine("Timbres restantes: " & utilerias.GetTimbresRestantes("AAA010101AAA"))

        ' Electronic accounting of the month: trial balance, chart of accounts and journal entries.
        Dim contabilidad As Object = CreateObject("QuasaRoVB6.FachadaContabilidad")
        contabilidad.BalanzaCrear("AAA010101AAA", Now.Month, Now.Year)
        contabilidad.BalanzaAgregarCuenta("1160.00", "0", "1010", "1160.00", "0")
        contabilidad.BalanzaAgregarCuenta("0", "1160.00", "4010", "-1160.00", "0")
        contabilidad.BalanzaGuardar(carpetaSalida & "/balanza.xml")
        contabilidad.CatalogoDeCuentasCrear("AAA010101AAA", Now.Month, Now.Year)
        contabilidad.CatalogoDeCuentasAgregarCuenta("102.01", "Bancos nacionales", "D", 1, "1010", "")
        contabilidad.CatalogoDeCuentasAgregarCuenta("401.01", "Ventas", "A", 1, "4010", "")
        contabilidad.CatalogoDeCuentasGuardar(carpetaSalida & "/catalogo.xml")
        contabilidad.PolizasCrear("AAA010101AAA", Now.Month, Now.Year)
        Dim poliza As String = contabilidad.PolizasAgregarPoliza(1, "I-1", Format(Now, "yyyy-MM-dd"), "Cobro de la factura A-1")
        Dim cargo As String = contabilidad.PolizasAgregarTransaccion("1010", "Depósito", "1160.00", "0", "", "0", poliza)
        Dim abono As String = contabilidad.PolizasAgregarTransaccion("4010", "Venta", "0", "1160.00", "", "0", poliza)
        contabilidad.PolizasTransaccionAgregarTransferencia("002", "012", "EMPRESA DE PRUEBAS SA DE CV", "111", "222", Format(Now, "yyyy-MM-dd"), "1160.00", "XAXX010101000", cargo)
        contabilidad.PolizasTransaccionAgregarComprobante("1160.00", "XAXX010101000", fachada.TfdUuid, abono)
        contabilidad.PolizasGuardar(carpetaSalida & "/polizas.xml")
        Console.WriteLine("Contabilidad: " & carpetaSalida & "/balanza.xml, catalogo.xml, polizas.xml")
        Return 0
    End Function

    Function Fallo(ByVal paso As String, ByVal mensaje As String) As Integer
        Console.WriteLine(paso & ": " & mensaje)
        Return 1
    End Function

End Module
