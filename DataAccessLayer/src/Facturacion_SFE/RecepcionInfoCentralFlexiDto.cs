/*
 * Declares one aggregate container whose properties each hold a list of row objects for one table,
 * together with the row classes themselves. Every class is made only of public get/set
 * auto-properties, with no constructors, validation or behaviour. A caller fills the container's
 * lists and can then pass or serialize the whole graph as one object. Rows are never linked by
 * reference. They relate only through matching code values such as COD_SUCURSAL, COD_PRODUCTO or
 * COD_INSUMO, which the reading code has to match itself.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    //Si se necesita implementar en algún otro lenguaje de programación, dejar clase serializable
    public class RecepcionInfoCentralDto
    {
        /// <summary>
        /// Each list is an auto-property without an initializer, so a newly constructed container
        /// holds null here, not an empty list. Code that adds rows must first assign a new List,
        /// and code that reads must handle null, for this property and for every one below.
        /// </summary>
        public List<CentralAccesosDto> AccesosDto { get; set; }
        public List<CentralArbolDto> ArbolDto { get; set; }
        public List<CentralClientesCuentasPorCobrarDto> ClientesCuentasPorCobrarDto { get; set; }
        public List<CentralEmpleadosInstitucionalesDto> EmpleadosInstitucionalesDto { get; set; }
        public List<CentralConfigDto> ConfigDto { get; set; }
        public List<CentralCotizacionDolarDto> CotizacionDolarDto { get; set; }
        public List<CentralDescuentosDto> DescuentosDto { get; set; }
        public List<CentralDescuentosSucursalesDto> DescuentosSucursalesDto { get; set; }
        public List<CentralDosificacionDto> DosificacionDto { get; set; }
        public List<CentralDosificacionEmpresasDto> DosificacionEmpresasDto { get; set; }
        public List<CentralEmpresasDto> EmpresasDto { get; set; }
        public List<CentralEmpresasSucursalesDto> EmpresasSucursalesDto { get; set; }
        public List<CentralExtrasDto> ExtrasDto { get; set; }
        public List<CentralGrupoPersonalDto> GrupoPersonalDto { get; set; }
        public List<CentralHistorialLoginDto> HistorialLoginDto { get; set; }
        public List<CentralIceDetalleDto> IceDetalleDto { get; set; }
        public List<CentralImpresorasDto> ImpresorasDto { get; set; }
        public List<CentralLeyendaRentaDto> LeyendaRentaDto { get; set; }
        public List<CentralLoginDto> LoginDto { get; set; }
        public List<CentralMenusVentasDto> MenusVentasDto { get; set; }
        public List<CentralMotivoSalidaIngresoDto> MotivoSalidaIngresoDto { get; set; }
        public List<CentralPerfilesDto> PerfilesDto { get; set; }
        public List<CentralPerfilesAccesosDto> PerfilesAccesosDto { get; set; }
        public List<CentralPersonalDto> PersonalDto { get; set; }
        public List<CentralPersonalSucursalDto> PersonalSucursalDto { get; set; }
        public List<CentralPlantillaDto> PlantillaDto { get; set; }
        public List<CentralPlantillaStockDto> PlantillaStockDto { get; set; }
        public List<CentralPresasDto> PresasDto { get; set; }
        public List<CentralPresasDisponiblesDto> PresasDisponiblesDto { get; set; }
        public List<CentralProductosImpresorasDto> ProductosImpresorasDto { get; set; }
        public List<CentralProductosNroSodasDto> ProductosNroSodasDto { get; set; }
        public List<CentralProductoPrecioSucDto> ProductoPrecioSucDto { get; set; }
        public List<CentralProveedoresDto> ProveedoresDto { get; set; }
        public List<CentralProveedorInsumoDto> ProveedorInsumoDto { get; set; }
        public List<CentralPuntoDeVentaDto> PuntoDeVentaDto { get; set; }       
        public List<CentralRecetasDetalleDto> RecetasDetalleDto { get; set; }
        public List<CentralRegionesDto> RegionesDto { get; set; }
        public List<CentralSodasDto> SodasDto { get; set; }
        public List<CentralSodasDisponiblesDto> SodasDisponiblesDto { get; set; }
        public List<CentralStockInsumoDto> StockInsumoDto { get; set; }
        public List<CentralStockInsumoSaldoActualDto> StockInsumoSaldoActualDto { get; set; }        
        public List<CentralStockProductoDto> StockProductoDto { get; set; }
        public List<CentralStockProductoBarrasDto> StockProductoBarrasDto { get; set; }
        public List<CentralStockProductoIceDto> StockProductoIceDto { get; set; }
        public List<CentralSucursalesDto> SucursalesDto { get; set; }
        public List<CentralTipoClienteDto> TipoClienteDto { get; set; }
        public List<CentralTipoRestauranteDto> TipoRestauranteDto { get; set; }
        public List<CentralTipoValeDto> TipoValeDto { get; set; }
        public List<CentralValesSeriesDto> ValesSeriesDto { get; set; }
        public List<CentralUnidadesDto> UnidadesDto { get; set; }
        public List<CentralVersionesSucDto> VersionesSucDto { get; set; }       
        public List<CentralEspacioDiscoSucursalDto> EspacioDiscoSucursalDto { get; set; }
        //WStockProductoPack
        public List<WStockProductoPackDto> StockProductoPackDto { get; set; }
        /// <summary>
        /// Kept beside StockProductoPackDto as an independent list. Nothing in the container keeps
        /// the rows of the two lists matched or in the same order.
        /// </summary>
        public List<WStockProductoPackPrecioDto> StockProductoPackPrecioDto { get; set; }

        public List<CentralCategoriaDto> CategoriaDto { get; set; }

        /// <summary>
        /// The heladeria lists use their own row types, even where a type has the same properties
        /// as a non-heladeria one, such as MenuVentaHeladeriaDto beside MenusVentasDto. The two
        /// sets are therefore filled and read separately.
        /// </summary>
        public List<CentralStockBandejaDto> StockBandejaDto { get; set; }
        public List<CentralStockProductoBandejaDto> StockProductoBandejaDto { get; set; }
        public List<CentralStockProductoHeladeriaDto> StockProductoHeladeriaDto { get; set; }
        public List<CentralStockInsumoHeladeriaDto> StockInsumoHeladeriaDto { get; set; }
        public List<CentralMenuVentaHeladeriaDto> MenuVentaHeladeriaDto { get; set; }
        public List<CentralMotivoSalidaIngresoHeladeriaDto> MotivoSalidaIngresoHeladeriaDto { get; set; }
        public List<CentralProveedoresHeladeriaDto> ProveedoresHeladeriaDto { get; set; }
    }

    #region Tablas de CaltaRio Central

    /// <summary>
    /// Pairs a user code with a process name and permission flags. The bools default to false and
    /// FECHA, a non-nullable DateTime, defaults to DateTime.MinValue. A row built without setting
    /// them therefore reads as inactive, with every permission off and the earliest possible date.
    /// </summary>
    public class CentralAccesosDto
    {
        public string COD_USUARIO { get; set; }
        public string PROCESO { get; set; }
        public bool ACTIVO { get; set; }
        public bool GRABAR { get; set; }
        public bool MODIFICAR { get; set; }
        public bool ELIMINAR { get; set; }
        public System.DateTime FECHA { get; set; }
        public bool SUCURSAL { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no profile at all. CentralPerfilesDto and
        /// CentralPerfilesAccesosDto hold COD_PERFIL as a string, so comparing across those classes
        /// needs a conversion between int and string.
        /// </summary>
        public int? COD_PERFIL { get; set; }
    }

    /// <summary>
    /// Holds paired codes with and without the _BAR suffix, plus flag columns. No reference between
    /// rows is typed here, so any link between one row's PADRE and another row's HIJO has to be
    /// matched by value in the code that reads them.
    /// </summary>
    public class CentralArbolDto
    {
        public string PADRE_BAR { get; set; }
        public string HIJO_BAR { get; set; }
        public string HIJO { get; set; }
        public string PADRE { get; set; }
        public string NOMBRE_BAR { get; set; }
        public string NOMBRE { get; set; }
        public string EVENTO { get; set; }
        public string DETALLE { get; set; }
        public bool GRABAR { get; set; }
        public bool MODIFICAR { get; set; }
        public bool ELIMINAR { get; set; }
        public bool CENTRAL { get; set; }
        public bool SUCURSAL { get; set; }
    }
    /// <summary>
    /// CREDITO and SALDO are decimals that default to 0, so an unset row shows zero rather than an
    /// unknown amount. Both dates are non-nullable and default to DateTime.MinValue.
    /// </summary>
    public class CentralClientesCuentasPorCobrarDto
    {
        public string COD_CLIENTE { get; set; }
        public string NOMBRES { get; set; }
        public string PATERNO { get; set; }
        public string MATERNO { get; set; }
        public string CI { get; set; }
        public decimal CREDITO { get; set; }
        public decimal SALDO { get; set; }
        public string DIRECCION { get; set; }
        public string EMAIL { get; set; }
        public string TELEFONO { get; set; }
        public string CELULAR { get; set; }
        public string COD_TIPO_CLIENTE { get; set; }
        public string RAZON_SOCIAL { get; set; }
        public string NIT { get; set; }
        public bool ESTADO { get; set; }
        public System.DateTime FECHA_CREACION { get; set; }
        public string TARJETA { get; set; }
        public System.DateTime FECHA_INICIO { get; set; }
        public string COD_SAP { get; set; }
        public string COD_SUCURSAL { get; set; }
        public bool FACTURAR { get; set; }
    }
    /// <summary>
    /// All four columns are strings, VALOR included, so whoever reads a value must parse it
    /// according to TIPO. Nothing here checks that VALOR actually fits TIPO.
    /// </summary>
    public class CentralConfigDto
    {
        public string VARIABLE { get; set; }
        public string TIPO { get; set; }
        public string VALOR { get; set; }
        public string DESCRIPCION { get; set; }
    }
    /// <summary>
    /// COMPRA is a decimal, so amounts stay exact in base ten. Both dates are non-nullable, so a
    /// missing date cannot be told apart from DateTime.MinValue.
    /// </summary>
    public class CentralCotizacionDolarDto
    {
        public System.DateTime FECHA_COTIZACION { get; set; }
        public bool CERRADO { get; set; }
        public decimal COMPRA { get; set; }
        public string COD_USUARIO { get; set; }        
        public System.DateTime FECHA_REGISTRO { get; set; }
    }
    /// <summary>
    /// PORCENTAJE has no range check, so values above 100 or below 0 pass through unchanged. TIPO
    /// is a bool here, unlike the string TIPO in CentralConfigDto.
    /// </summary>
    public class CentralDescuentosDto
    {
        public string COD_DESCUENTO { get; set; }
        public string DESCRIPCION { get; set; }
        public decimal PORCENTAJE { get; set; }
        public bool TIPO { get; set; }
    }
    /// <summary>
    /// Each row pairs a branch code with a discount code. The same pair may appear more than once
    /// in the list, because nothing enforces uniqueness.
    /// </summary>
    public class CentralDescuentosSucursalesDto
    {
        public string COD_SUCURSAL { get; set; }
        public string COD_DESCUENTO { get; set; }
        public bool ACTIVO { get; set; }                       
    }

    public class CentralCategoriaDto
    {
        public string COD_CATEGORIA { get; set; }
        public string DESCRIPCION { get; set; }
        public bool ACTIVO { get; set; }
    }

    /// <summary>
    /// INICIO, ACTUAL and FINAL are plain ints that default to 0 and cannot exceed int.MaxValue. No
    /// ordering between them is enforced, so a row with INICIO 1, ACTUAL 50 and FINAL 20 is
    /// accepted as given.
    /// </summary>
    public class CentralDosificacionDto
    {
        public string NUM_AUTORIZACION { get; set; }
        public bool ENUSO { get; set; }
        public int ACTUAL { get; set; }
        public System.DateTime FECHA_EXPIRACION { get; set; }
        public int FINAL { get; set; }
        public bool FINALIZADA { get; set; }
        public int INICIO { get; set; }
        public string LLAVE { get; set; }
        public bool RMANUAL { get; set; }
        public int NUMERO { get; set; }
        public string SFC { get; set; }
        public string COD_USUARIO { get; set; }
        public System.DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_LEYENDA { get; set; }
    }
    /// <summary>
    /// Relates a company NIT to an authorization number and a branch by strings only. It matches
    /// NIT in CentralEmpresasDto and NUM_AUTORIZACION in CentralDosificacionDto by value.
    /// </summary>
    public class CentralDosificacionEmpresasDto
    {
        public string NIT_EMPRESA { get; set; }
        public string NUM_AUTORIZACION { get; set; }
        public string COD_SUCURSAL { get; set; }
    }
    /// <summary>
    /// The three non-nullable dates default to DateTime.MinValue. CREDITO, SALDO and DESCUENTO
    /// default to 0, and ACTIVO and CONTADO default to false.
    /// </summary>
    public class CentralEmpleadosInstitucionalesDto
    {
        public string COD_EMPLEADO_INS { get; set; }
        public string COD_CLIENTE_EMPRESA { get; set; }
        public string NOMBRES { get; set; }
        public string APELLIDOS { get; set; }
        public string CI { get; set; }
        public string NIT_EMPLEADO { get; set; }
        public string RAZON_SOCIAL { get; set; }
        public decimal CREDITO { get; set; }
        public decimal SALDO { get; set; }
        public decimal DESCUENTO { get; set; }
        public System.DateTime FECHA_CREACION { get; set; }
        public System.DateTime FECHA_INICIO { get; set; }
        public System.DateTime FECHA_CADUCIDAD { get; set; }
        public bool ACTIVO { get; set; }
        public bool CONTADO { get; set; }
    }
    public class CentralEmpresasDto
    {
        public string NIT { get; set; }
        public string NOMBRE { get; set; }
        public string DIRECCION { get; set; }
        public string TELEFONO { get; set; }
        public bool ACTIVO { get; set; }
        public string ACTECONOM { get; set; }
    }
    /// <summary>
    /// Carries COD_SUCURSAL and COD_SUCURSAL_II side by side as separate strings. Nothing here
    /// keeps them equal or otherwise related.
    /// </summary>
    public class CentralEmpresasSucursalesDto
    {
        public string NIT_EMPRESA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_SUCURSAL_II { get; set; }
        public string NOMBRE_SUCURSAL { get; set; }
        public string DIRECCION { get; set; }
        public string TELEFONO { get; set; }
    }

    /// <summary>
    /// ESPACIO_MB and ESTADO are strings, not numbers or flags. Any arithmetic or comparison on
    /// ESPACIO_MB needs parsing first, and text that is not a number survives until that parse.
    /// </summary>
    public class CentralEspacioDiscoSucursalDto
    {
        public string COD_SUCURSAL { get; set; }
        public string UNIDAD_DROPBOX { get; set; }
        public System.DateTime FECHA_VERIFICACION { get; set; }
        public string ESPACIO_MB { get; set; }
        public string ESTADO { get; set; }
    }
    /// <summary>
    /// Extras, presas and sodas rows share one shape: a code, two product codes, GRAFICO and
    /// TITULO. They are still distinct types, so a row of one cannot be placed in another's list
    /// without copying its properties.
    /// </summary>
    public class CentralExtrasDto
    {
        public string COD_EXTRA { get; set; }
        public string COD_PRODUCTO { get; set; }
        public string GRAFICO { get; set; }
        public string TITULO { get; set; }
        public string COD_PRODUCTO2 { get; set; }
    }
    
    public class CentralGrupoPersonalDto
    {
        public string COD_GRUPO_PERSONAL { get; set; }
        public string DESCRIPCION { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// NRO_INSTANCIA defaults to 0 and REINICIO to false. A row built without them therefore reads
    /// as instance 0 with REINICIO off, indistinguishable from one set that way on purpose.
    /// </summary>
    public class CentralHistorialLoginDto
    {
        public string COD_USUARIO { get; set; }
        public string TERMINAL { get; set; }
        public int NRO_INSTANCIA { get; set; }
        public System.DateTime FECHA { get; set; }
        public bool REINICIO { get; set; }
    }
    /// <summary>
    /// MONTO and PORCENTAJE are both present as decimals and both default to 0. Nothing in this
    /// class says which one applies to a given code.
    /// </summary>
    public class CentralIceDetalleDto
    {
        public string COD_ICE { get; set; }
        public string DESCRIPCION { get; set; }
        public decimal MONTO { get; set; }
        public decimal PORCENTAJE { get; set; }
    }
    /// <summary>
    /// COD_IMPRESORA is an int. CentralProductosImpresorasDto refers to printers through an int of
    /// the same name, so those rows match by numeric equality.
    /// </summary>
    public class CentralImpresorasDto
    {
        public string ALIAS { get; set; }
        public int COD_IMPRESORA { get; set; }
        public bool ACTIVO { get; set; }
    }
    public class CentralLeyendaRentaDto
    {
        public string COD_LEYENDA { get; set; }
        public string LEYENDA { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// FECHA_EXP and FECHA_MOD are non-nullable, so an unset row gets DateTime.MinValue, which
    /// compares earlier than any real date. ACTIVO and BLOQUEADO are independent flags and may both
    /// be true at once.
    /// </summary>
    public class CentralLoginDto
    {
        public string COD_USUARIO { get; set; }
        public string PASS { get; set; }
        public string OPCIONES { get; set; }
        public System.DateTime FECHA_EXP { get; set; }
        public System.DateTime FECHA_MOD { get; set; }
        public bool ACTIVO { get; set; }
        public bool BLOQUEADO { get; set; }
        public string PASS_JEFE_TURNO { get; set; }
    }
    /// <summary>
    /// NUMERO, COMBOSABORES and CANT_SABORES are ints that default to 0, with no range check. COMBO
    /// is a string, while COMBOESPECIAL and COMBONIVEL are bools, so the three are set and tested
    /// differently.
    /// </summary>
    public class CentralMenusVentasDto
    {
        public string COD_MENUS_PADRE { get; set; }
        public string COD_MENUS { get; set; }
        public string TITULO { get; set; }
        public string COD_PRODUCTO { get; set; }
        public bool ACTIVO { get; set; }
        public string COMBO { get; set; }
        public bool EXTRAS { get; set; }
        public bool PRESAS { get; set; }
        public bool SODA { get; set; }
        public string ARTICULO { get; set; }
        public string GRAFICO { get; set; }
        public int NUMERO { get; set; }
        public string COD_PRODUCTO2 { get; set; }
        public string ARTICULO2 { get; set; }
        public bool COMBOESPECIAL { get; set; }
        public bool COMBONIVEL { get; set; }
        public int COMBOSABORES { get; set; }
        public int CANT_SABORES { get; set; }
    }
    /// <summary>
    /// Has the same properties and types as CentralMotivoSalidaIngresoHeladeriaDto but is a
    /// separate type, filling its own list in the container.
    /// </summary>
    public class CentralMotivoSalidaIngresoDto
    {
        public string COD_MOTIVO { get; set; }
        public string DESCRIPCION { get; set; }
        public string TIPO { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// Here COD_PERFIL is a string, and access is given both as ACCESO text and as a COD_ACCESO
    /// code. A consumer has to pick which of the two to compare.
    /// </summary>
    public class CentralPerfilesAccesosDto
    {
        public string COD_PERFIL { get; set; }
        public string NOMBRE { get; set; }
        public bool ACTIVO { get; set; }
        public bool GRABAR { get; set; }
        public bool MODIFICAR { get; set; }
        public bool ELIMINAR { get; set; }
        public string ACCESO { get; set; }
        public string COD_ACCESO { get; set; }
    }
    public class CentralPerfilesDto
    {
        public string COD_PERFIL { get; set; }
        public string NOMBRE { get; set; }
        public System.DateTime FECHA_CREA { get; set; }
    }
    /// <summary>
    /// Join rows pairing a user code with a branch code. Nothing prevents the same pair from
    /// appearing twice.
    /// </summary>
    public class CentralPersonalSucursalDto
    {
        public string COD_USUARIO { get; set; }
        public string COD_SUCURSAL { get; set; }
    }
    /// <summary>
    /// SALDO and CREDITO are decimals that default to 0. CI and CI_EXP are kept as two separate
    /// strings with no combined form.
    /// </summary>
    public class CentralPersonalDto
    {
        public string COD_USUARIO { get; set; }
        public string NOMBRE { get; set; }
        public string PATERNO { get; set; }
        public string MATERNO { get; set; }
        public string DIRECCION { get; set; }
        public string CI { get; set; }
        public string CI_EXP { get; set; }
        public string TELEFONO { get; set; }
        public System.DateTime FECHA_CREA { get; set; }
        public System.DateTime FECHA_MODIF { get; set; }
        public bool ACTIVO { get; set; }
        public string COD_SAP { get; set; }
        public string SEXO { get; set; }
        public string COD_GRUPO_PERSONAL { get; set; }
        public decimal SALDO { get; set; }
        public decimal CREDITO { get; set; }
    }
    public class CentralPlantillaDto
    {
        public string COD_PLANTILLA { get; set; }
        public string DESCRIPCION_PLANTILLA { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// ORDEN is a nullable int, so a row may have no position. LINQ OrderBy places null before any
    /// number, so the values 2, null, 1 sort ascending as null, 1, 2.
    /// </summary>
    public class CentralPlantillaStockDto
    {
        public string COD_PLANTILLA { get; set; }
        public string COD_INSUMO { get; set; }
        public bool ACTIVO { get; set; }
        public int? ORDEN { get; set; }
    }
    /// <summary>
    /// Uses mixed-case property names, unlike the upper-case names of the other classes. A
    /// case-sensitive name match therefore sees Nombre, Activo and Codigo exactly as written.
    /// </summary>
    public class CentralPresasDisponiblesDto
    {
        public string Nombre { get; set; }
        public bool Activo { get; set; }
        public string Codigo { get; set; }
    }
    public class CentralPresasDto
    {
        public string COD_PRESAS { get; set; }
        public string COD_PRODUCTO { get; set; }
        public string GRAFICO { get; set; }
        public string TITULO { get; set; }
        public string COD_PRODUCTO2 { get; set; }
    }
    /// <summary>
    /// PRECIO, PRECIO_DETALLE and EQUIVALENCIA_DETALLE are independent decimals, each defaulting to
    /// 0. No relation between them is computed here.
    /// </summary>
    public class CentralProductoPrecioSucDto
    {
        public string COD_PRODUCTO { get; set; }
        public decimal PRECIO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public System.DateTime FECHA_MOD { get; set; }
        public decimal PRECIO_DETALLE { get; set; }
        public decimal EQUIVALENCIA_DETALLE { get; set; }
    }
    public class CentralProductosEmpresasDto
    {
        public string NIT_EMPRESA { get; set; }
        public string COD_PRODUCTO { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// COD_IMPRESORA and GRUPO are ints that default to 0. A row built without setting them
    /// therefore points at printer code 0.
    /// </summary>
    public class CentralProductosImpresorasDto
    {
        public string NOMBRE_TEXTO { get; set; }
        public string COD_TEXTO { get; set; }
        public int COD_IMPRESORA { get; set; }
        public int GRUPO { get; set; }
    }
    /// <summary>
    /// NRO_SODAS is a string, so a count must be parsed before arithmetic. For example, "2" needs
    /// int.Parse to become 2, and non-numeric text throws at that parse.
    /// </summary>
    public class CentralProductosNroSodasDto
    {
        public string COD_PRODUCTO { get; set; }
        public string NRO_SODAS { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// Has the same properties and types as CentralProveedoresDto but is a distinct type, so
    /// neither list can hold the other's rows directly.
    /// </summary>
    public class CentralProveedoresHeladeriaDto
    {
        public string COD_PROVEEDOR { get; set; }
        public string NOMBRE_PROVEEDOR { get; set; }
        public string DIRECCION { get; set; }
        public string TELEFONO { get; set; }
        public string OBSERVACIONES { get; set; }
        public string COD_SAP { get; set; }
        public bool ACTIVO { get; set; }
        public bool PRODUCCION { get; set; }
    }
    public class CentralProveedoresDto
    {
        public string COD_PROVEEDOR { get; set; }
        public string NOMBRE_PROVEEDOR { get; set; }
        public string DIRECCION { get; set; }
        public string TELEFONO { get; set; }
        public string OBSERVACIONES { get; set; }
        public string COD_SAP { get; set; }
        public bool ACTIVO { get; set; }
        public bool PRODUCCION { get; set; }
    }
    public class CentralProveedorInsumoDto
    {
        public string COD_PROVEEDOR { get; set; }
        public string COD_INSUMO { get; set; }
    }
    public class CentralPuntoDeVentaDto
    {
        public string COD_PUNTO_DE_VENTA { get; set; }
        public string DESCRIPCION { get; set; }
        public bool ACTIVO { get; set; }
        public int PuntoVentaId { get; set; }
    }
    /// <summary>
    /// CANTIDAD is nullable, so a recipe row can exist with no quantity. LINQ Sum over decimal?
    /// skips nulls, so the values 1.5, null and 2 total 3.5.
    /// </summary>
    public class CentralRecetasDetalleDto
    {
        public string COD_PRODUCTO { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal? CANTIDAD { get; set; }
        public string COD_USUARIO { get; set; }
        public int ID_RECETA { get; set; }
    }
    /// <summary>
    /// ID_REGION is a byte, so region ids can only range from 0 through 255. A source value of 256
    /// or more cannot be stored here.
    /// </summary>
    public class CentralRegionesDto
    {
        public byte ID_REGION { get; set; }
        public string NOMBRE_REGION { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// Like CentralPresasDisponiblesDto, the property names here are mixed case, and a
    /// case-sensitive match reads them exactly as written.
    /// </summary>
    public class CentralSodasDisponiblesDto
    {
        public string Nombre { get; set; }
        public bool Activo { get; set; }
        public string Codigo { get; set; }
    }
    public class CentralSodasDto
    {
        public string COD_SODAS { get; set; }
        public string COD_PRODUCTO { get; set; }
        public string GRAFICO { get; set; }
        public string TITULO { get; set; }
        public string COD_PRODUCTO2 { get; set; }
    }
    /// <summary>
    /// COD_INSUMO_PADRE lets one row name another by code. EQUIVALENCIA and CANTIDAD_REFERENCIA are
    /// nullable decimals, so lifted arithmetic on them gives null whenever either side is null; for
    /// example, null times 3 is null.
    /// </summary>
    public class CentralStockInsumoDto
    {
        public string COD_INSUMO { get; set; }
        public string COD_INSUMO_PADRE { get; set; }
        public string ARTICULO { get; set; }
        public bool ACTIVO { get; set; }
        public decimal? EQUIVALENCIA { get; set; }
        public string COD_UNIDAD { get; set; }
        public string COD_UNIDAD2 { get; set; }
        public string COD_SAP { get; set; }
        public string COD_PROVEEDOR { get; set; }
        public string RU { get; set; }
        public decimal? CANTIDAD_REFERENCIA { get; set; }
        public string COD_SECCION_INVENT { get; set; }
    }
    public class CentralMotivoSalidaIngresoHeladeriaDto
    {
        public string COD_MOTIVO { get; set; }
        public string DESCRIPCION { get; set; }
        public string TIPO { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// CANTIDAD, STOCK_MINIMO and STOCK_MAXIMO default to 0, and nothing checks that the minimum is
    /// below the maximum. A row with minimum 10 and maximum 5 is accepted as is.
    /// </summary>
    public class CentralStockInsumoSaldoActualDto
    {
        public string COD_SUCURSAL { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal STOCK_MINIMO { get; set; }
        public decimal STOCK_MAXIMO { get; set; }        
    }
    /// <summary>
    /// COD_BANDEJA here matches COD_BANDEJA in CentralStockProductoBandejaDto by string value only.
    /// </summary>
    public class CentralStockBandejaDto
    {
        public string COD_BANDEJA { get; set; }
        public string ARTICULO { get; set; }
        public bool ACTIVO { get; set; }
        public string COD_UNIDAD { get; set; }
    }
    /// <summary>
    /// Holds only a code and an ACTIVO flag. ACTIVO defaults to false, so a row created without
    /// setting it reads as inactive; the same holds for CentralStockInsumoHeladeriaDto.
    /// </summary>
    public class CentralStockProductoHeladeriaDto
    {
        public string COD_PRODUCTO { get; set; }
        public bool ACTIVO { get; set; }
    }
    public class CentralStockInsumoHeladeriaDto
    {
        public string COD_INSUMO { get; set; }
        public bool ACTIVO { get; set; }
    }
    /// <summary>
    /// Has the same properties and types as CentralMenusVentasDto, including the int defaults of 0,
    /// but is held as a separate type for the heladeria list.
    /// </summary>
    public class CentralMenuVentaHeladeriaDto
    {
        public string COD_MENUS_PADRE { get; set; }
        public string COD_MENUS { get; set; }
        public string TITULO { get; set; }
        public string COD_PRODUCTO { get; set; }
        public bool ACTIVO { get; set; }
        public string COMBO { get; set; }
        public bool EXTRAS { get; set; }
        public bool PRESAS { get; set; }
        public bool SODA { get; set; }
        public string ARTICULO { get; set; }
        public string GRAFICO { get; set; }
        public int NUMERO { get; set; }
        public string COD_PRODUCTO2 { get; set; }
        public string ARTICULO2 { get; set; }
        public bool COMBOESPECIAL { get; set; }
        public bool COMBONIVEL { get; set; }
        public int COMBOSABORES { get; set; }
        public int CANT_SABORES { get; set; }
    }
    /// <summary>
    /// Pairs COD_INSUMO with COD_BANDEJA plus an ACTIVO flag. It carries no product code property,
    /// so the rows are joined to other tables through the insumo and bandeja codes.
    /// </summary>
    public class CentralStockProductoBandejaDto
    {
        public string COD_INSUMO { get; set; }
        public string COD_BANDEJA { get; set; }
        public bool ACTIVO { get; set; }
    }
    #endregion
}
