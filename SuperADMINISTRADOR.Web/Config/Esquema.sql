-- The tables the service layer reads and writes, in their plainest working form: the columns the code names.
-- Run the first part in the company database (the one the session names) and the second in the database named after
-- it plus "_XML", where ComprobanteFiscalBase keeps each document's XML.

-- Stored comprobantes (ComprobanteFiscalBase.AlmacenaXML inserts them; CFDDAO reads them).
create table dbo.tblCFD (
    id bigint identity(1,1) primary key, idDocumento bigint null, fecha datetime not null, fechaRecepcion datetime null,
    serie varchar(25) null, folio varchar(40) not null, tipoComprobante int not null, metodoPago varchar(250) null,
    emisorNombre varchar(250) null, emisorRFC varchar(13) not null, receptorNombre varchar(250) null, receptorRFC varchar(13) not null,
    totalImporte decimal(18,6) not null, subtotalImporte decimal(18,6) not null default 0, descuentoImporte decimal(18,6) not null default 0,
    totalImporteIva decimal(18,6) null, tipoCambio decimal(18,6) not null default 0, cfdEnviado bit not null,
    rutaArchivo varchar(500) not null, nombreArchivo varchar(250) not null, noAprobacion bigint not null default 0, anoAprobacion int not null default 0,
    cadenaOriginalValida bit not null default 1, certificadoValido bit not null default 1, contenidoBasicoValido bit not null default 1,
    encabezadoValido bit not null default 1, codificacionValida bit not null default 1, estructuraValida bit not null default 1,
    fechaCertificadoValida bit not null default 1, serieFolioValido bit not null default 1,
    pedimento varchar(max) null, fechaPedimento varchar(max) null, aduana varchar(max) null, cadenaOriginalTimbre varchar(max) null,
    esquema int not null default 1, idEmpresa int not null default 0, idSucursal int not null default 0, UUID varchar(36) null,
    estatus int not null default 0, estatusComentario varchar(500) null, fechaCancelacion datetime null);

create table dbo.tblCFDDetalle (
    id bigint identity(1,1) primary key, idCFD bigint not null references dbo.tblCFD(id), noIdentificacion varchar(100) null,
    unidad varchar(100) null, descripcion varchar(max) null, cantidad decimal(18,6) not null, valorUnitario decimal(18,6) not null, importe decimal(18,6) not null);

-- The monthly report to the SAT (ServiciosCFD.InsertarComprobantesTablaReporteMensualCFD, ExportarComprobantes).
create table dbo.tblCFDReporteMensual (
    id bigint identity(1,1) primary key, receptorRFC varchar(13) null, emisorRFC varchar(13) not null, serie varchar(25) null,
    folioComprobanteFiscal bigint not null, anioAprobacionFolios int null, noAprobacion bigint null, fechaExpedicion datetime null,
    horaExpedicion varchar(6) null, horaExpedicionFormato varchar(8) null, montoOperacion decimal(18,2) null, montoImpuesto decimal(18,2) null,
    tipoIva int null, estadoComprobante bit null, tipoComprobante int null, pedimento varchar(max) null, fechaPedimento varchar(max) null,
    aduana varchar(max) null, esquema int not null, anioGenerado int not null, mesGenerado int not null, nombreArchivo varchar(250) null);

-- The audit log (BaseDatosDAO.GrabarBitacora, ServiciosBitacora).
create table dbo.tblBitacora (
    id bigint identity(1,1) primary key, idEmpresa int not null, nombreEmpresa varchar(250) null, idSucursal int not null,
    nombreSucursal varchar(250) null, idusuario int not null, nombreUsuario varchar(250) null, catalogo varchar(100) null,
    tipoMovimiento int not null, fecha datetime not null, descripcion varchar(max) null);

create table dbo.tblEmpresas (id int identity(1,1) primary key, clave varchar(20) not null, nombre varchar(250) not null);
create table dbo.tblSucursales (id int identity(1,1) primary key, clave varchar(20) not null, nombre varchar(250) not null);
create table dbo.tblUsuarios (id int identity(1,1) primary key, clave varchar(20) not null, nombre varchar(250) null);

-- The catalogues TablaSistemaDAO exports (articles, customers, suppliers, accounts) and the tables they name.
create table dbo.tblMonedas (id int identity(1,1) primary key, clave varchar(10) not null);
create table dbo.tblUnidadesMedida (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblCategoriasArticulos (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblTiposArticulo (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblNiveles (id int identity(1,1) primary key, lineaImpresion varchar(50) null, nombre varchar(250) null, numeroNivel int null);
create table dbo.tblArticulos (
    id int identity(1,1) primary key, clave varchar(50) not null, nombre varchar(250) not null, nombreCorto varchar(100) null,
    manejoInfoAduanera bit null, localizacion varchar(100) null, idMonedaDelPrecio int null, maximo decimal(18,6) null, minimo decimal(18,6) null,
    reOrden decimal(18,6) null, cantidadComprar decimal(18,6) null, diasFrecuenciaCompra int null, diasSurtidoProveedor int null,
    saleCompraSugerida bit null, costo decimal(18,6) null, existencia decimal(18,6) null, manejoDescripcionAdicional bit null, manejoSerie bit null,
    idUnidadMedidaUno int null, idUnidadMedidaDos int null, idUnidadMedidaCompra int null, numeroDecimalesUno int null,
    idLinea int null, idCategoria int null, idTipo int null);
create table dbo.tblArticulosHistoricosPreciosVentas (
    id int identity(1,1) primary key, idArticulo int not null, precioBase decimal(18,6) not null, desde datetime not null, idImpuesto int null);
create table dbo.tblDirecciones (
    Id int identity(1,1) primary key, genePais varchar(50) null, geneCP varchar(10) null, geneCalle varchar(250) null,
    geneNumeroInterior varchar(50) null, geneNumeroExterior varchar(50) null, geneColonia varchar(250) null, geneCiudad varchar(250) null,
    geneMunicipio varchar(250) null, geneEstado varchar(50) null, geneEntre varchar(250) null, geneTelefono varchar(100) null, geneInternet varchar(250) null);
create table dbo.tblTiposPersonasSAT (Id int identity(1,1) primary key, clave varchar(10) not null);
create table dbo.tblFormasPago (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblMetodosPago (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblContactos (id int identity(1,1) primary key, correo varchar(250) null);
create table dbo.tblTiposProveedores (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblGrupos (id int identity(1,1) primary key, clave varchar(20) not null);
create table dbo.tblClientes (
    id int identity(1,1) primary key, Clave varchar(50) not null, Nombre varchar(250) not null, rfc varchar(13) null, curp varchar(18) null,
    idDireccion int not null, idTiposPersonasSAT int not null, idFormaPago int not null, idMetodoPago int not null, idMoneda int not null,
    limiteCredito decimal(18,2) null, numeroCuenta varchar(50) null, idVendedorAsignado int null, idVendedorAsignado2 int null,
    idTrabajadorAsignado int null, suspenderCredito bit null);
create table dbo.tblContactosClientes (id int identity(1,1) primary key, idContacto int not null, idCliente int not null);
create table dbo.tblProveedores (
    id int identity(1,1) primary key, Clave varchar(50) not null, Nombre varchar(250) not null, rfc varchar(13) null, curp varchar(18) null,
    idDireccion int not null, idTiposPersonasSAT int not null, idFormaPago int not null, idMetodoPago int not null, idMoneda int not null,
    limiteCredito decimal(18,2) null, idTipoProveedor int not null, idGrupo int not null);
create table dbo.tblContactosProveedores (id int identity(1,1) primary key, idContacto int not null, idProveedor int not null);
create table dbo.tblCuentasContables (
    id int identity(1,1) primary key, idEmpresa int not null, idSucursal int not null, idNivel int not null, idNaturalezaSaldo int not null);

-- Texts of a company and branch under a name, such as the labels a redrawn PDF prints (ServiciosBaseDatos.ObtenerDiversos).
create table dbo.tblDiversos (
    id int identity(1,1) primary key, idEmpresa int not null, idSucursal int not null, nombre varchar(100) not null, texto varchar(max) null);
go

-- Second part: in the database <company database>_XML.
create table dbo.tblCFD_XML (idCFD bigint primary key, documento nvarchar(max) not null);
