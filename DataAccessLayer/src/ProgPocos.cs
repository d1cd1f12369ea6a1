/*
 * Declares plain data classes with public auto-properties and no methods, so they only carry
 * values between the code that fills and reads them. Most classes describe one row of a record,
 * and two container classes, WEnviaInventarioWebApiDto and RecepcionInfoSfeCentralDto, hold lists
 * of those row types so that many kinds of rows travel together in one object. Nothing here
 * validates, copies or links instances. All behaviour comes from the property types. Nullable
 * members can be absent, and non-nullable value types fall back to 0, false or DateTime.MinValue
 * when never set. ExistenciaDiariaDto.PENDIENTE is the only member with an initializer.
 */
using System;
using System.Collections.Generic;

namespace DataAccessLayer.Pocos {
    /// <summary>
    /// Has exactly the same property names and types as WPedidoSucursalCentralDto. Values can
    /// therefore be copied member by member between the two in either direction without conversion,
    /// and that copy stays lossless only while both shapes are changed together.
    /// </summary>
    public class WPedidoSucursalCentralHeladeriaDto {
        public int NUM_PEDIDO { get; set; }
        public string COD_INSUMO { get; set; }
        /// <summary>
        /// FECHA is non-nullable, so an instance whose date was never assigned holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime FECHA { get; set; }
        /// <summary>
        /// Both quantities are decimal?, so an unknown amount stays null instead of reading as 0.
        /// Any sum over these must choose how null counts.
        /// </summary>
        public decimal? CANTIDAD_REQUERIDA { get; set; }
        public decimal? CANTIDAD_EXISTENCIA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
        public int? SECTORID { get; set; }
        public bool? ENTREGADO { get; set; }
        public bool? TIPO { get; set; }
        public bool? TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PEDIDO_SAP { get; set; }
    }
    /// <summary>
    /// Uses PascalCase member names while the W-prefixed classes use upper-case names, so the same
    /// concept is spelled differently across them, for example CodSucursal here against
    /// COD_SUCURSAL there.
    /// </summary>
    public class SaldoactualCentralDto
    {
        public int IdSaldo { get; set; }
        public string CodSucursal { get; set; }
        public string CodInsumo { get; set; }
        /// <summary>
        /// Cantidad is a plain decimal, so an unset amount reads as 0 and cannot be told apart from
        /// a real zero.
        /// </summary>
        public decimal Cantidad { get; set; }
        public DateTime FechaCierre { get; set; }
        public DateTime FechaRegistro { get; set; }
        public string UsuarioRegistro { get; set; }
        public string Motivo { get; set; }
    }
    /// <summary>
    /// Every member is non-nullable or a string, so only the string codes can be null. CANTIDAD
    /// defaults to 0 and FECHA to DateTime.MinValue.
    /// </summary>
    public class WSalidaStockBandejaDto {
        public int NUM_PEDIDO { get; set; }
        public string COD_BANDEJA { get; set; }
        public DateTime FECHA { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
    }
    /// <summary>
    /// Matches WSalidaAlmacenDto member for member except that it has no PASS_AUTORIZA, so copying
    /// from that class into this one drops that value.
    /// </summary>
    public class WSalidaAlmacenHeladeriaDto {
        public int NUM_SALIDA { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public decimal CANTIDAD { get; set; }
        public string REFERENCIA { get; set; }
        public string COD_USUARIO { get; set; }
        public string COD_MOTIVO { get; set; }
        /// <summary>
        /// SALDO_ACTUAL is nullable while CANTIDAD is not, so a row always carries a quantity but
        /// may lack this balance.
        /// </summary>
        public decimal? SALDO_ACTUAL { get; set; }
    }
    public class WStockProductoPackDto {
        public string COD_PRODUCTO { get; set; }
        public string NOMBRE { get; set; }
        public bool ACTIVO { get; set; }
    }

    /// <summary>
    /// Shares COD_PRODUCTO with WStockProductoPackDto and adds one COD_INSUMO per row, each with
    /// its own ACTIVO flag. A product tied to three insumo codes is therefore three instances of
    /// this class.
    /// </summary>
    public class WStockProductoPackPrecioDto {
        public string COD_PRODUCTO { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal PRECIO { get; set; }
        public bool ACTIVO { get; set; }
    }

    /// <summary>
    /// Carries COD_PRODUCTO, COD_INSUMO and COD_SAP side by side, and holds PRECIO and COBRADO as
    /// separate stored decimals. No member is derived from another here, so each must be filled by
    /// the sender.
    /// </summary>
    public class WFacturDetalleProdPackDto {
        public string COD_SUCURSAL { get; set; }
        public DateTime FECHA { get; set; }
        public string NUM_AUTORIZACION { get; set; }
        public int FACTURA { get; set; }
        public int COMANDA { get; set; }
        public string COD_PRODUCTO { get; set; }
        public string COD_INSUMO { get; set; }
        public string COD_SAP { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal PRECIO { get; set; }
        public decimal COBRADO { get; set; }
    }

    /// <summary>
    /// Differs from WConteoPlantillaTurnoMananaDto only in that FECHA_HORA_REGISTRO is non-nullable
    /// here. A null from that class has no direct counterpart in this one.
    /// </summary>
    public class WConteoPlantillaDto {
        public DateTime FECHA { get; set; }
        public string COD_PLANTILLA { get; set; }
        public bool CONFIRMADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public DateTime? FECHA_HORA_CONFIRMACION { get; set; }
        public string COD_USUARIO { get; set; }
        public DateTime FECHA_HORA_REGISTRO { get; set; }
    }

    /// <summary>
    /// Same members as WConteoPlantillaDto except that FECHA_HORA_REGISTRO is DateTime?, so copying
    /// into this class always works while copying out needs a value for null.
    /// </summary>
    public class WConteoPlantillaTurnoMananaDto {
        public DateTime FECHA { get; set; }
        public string COD_PLANTILLA { get; set; }
        public bool CONFIRMADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public DateTime? FECHA_HORA_CONFIRMACION { get; set; }
        public string COD_USUARIO { get; set; }
        public DateTime? FECHA_HORA_REGISTRO { get; set; }
    }

    /// <summary>
    /// CANT_ENVIADA is required, but CANT_RECIBIDA and FECHA_RECIBIDA are nullable, so a row that
    /// has been sent but not yet received can hold null in both.
    /// </summary>
    public class WDevolucionesDto {
        public int NUM_DEVOLUCION { get; set; }
        public string COD_SUCURSAL { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANT_ENVIADA { get; set; }
        public decimal? CANT_RECIBIDA { get; set; }
        public DateTime? FECHA_RECIBIDA { get; set; }
        public string COD_USUARIO { get; set; }
        public bool? CONFIRMADO { get; set; }
        public string MOTIVO { get; set; }
        /// <summary>
        /// ANULADO and CONFIRMADO are bool?, giving three states each: true, false and null.
        /// </summary>
        public bool? ANULADO { get; set; }
        public string MOTIVO_ANULADO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PASS_AUTORIZA { get; set; }
    }

    /// <summary>
    /// Holds one list per record type so that a single object can carry rows of many kinds
    /// together. No property has an initializer, so every list is null on a new instance, and any
    /// list the sender leaves unset stays null. Readers must check each list before iterating. The
    /// lists are independent, and nothing here ties rows in one list to rows in another.
    /// </summary>
    public class WEnviaInventarioWebApiDto
    {
        public List<WConteoPlantillaDto> ConteoPlantillaDto { get; set; }
        public List<WConteoPlantillaTurnoMananaDto> ConteoPlantillaTurnoMananaDto { get; set; }
        public List<WDevolucionesDto> DevolucionesDto { get; set; }
        public List<WExistenciaDiariaDto> ExistenciaDiariaDto { get; set; }
        public List<WExistenciaDiariaTurnoMananaDto> ExistenciaDiariaTurnoMananaDto { get; set; }
        public List<WIngresoMercaderiaDto> IngresoMercaderiaDto { get; set; }
        public List<WIngresoMercaderiaAnulacionDto> IngresoMercaderiaAnulacionDto { get; set; }
        public List<WMaterialUsoProduccionDto> MaterialUsoProduccionDto { get; set; }
        public List<WPedidoCentralDto> PedidoCentralDto { get; set; }
        public List<WPedidoSucursalCentralDto> PedidoSucursalCentralDto { get; set; }
        public List<WSalidaAlmacenDto> SalidaAlmacenDto { get; set; }
        public List<WSalidaAlmacenProductoDetalleDto> SalidaAlmacenProductoDetalleDto { get; set; }
        public List<WTransferenciaSucursalDto> TransferenciaSucursalDto { get; set; }
        public List<WVersionesSucDto> VersionesSucDto { get; set; }
        // envio de Login
        public List<WLoginDto> LoginDto { get; set; }

        /// <summary>
        /// Property names PedidosCentralHeladeriaDto and PedidosSucursalCentralHeladeriaDto use the
        /// plural Pedidos while their element types use the singular Pedido, so lookups by property
        /// name must use the plural spelling.
        /// </summary>
        public List<WInventarioStockBandejaDto> InventarioStockBandejaDto { get; set; }
        public List<WPedidoCentralHeladeriaDto> PedidosCentralHeladeriaDto { get; set; }
        public List<WSalidaStockBandejaDto> SalidaStockBandejaDto { get; set; }
        public List<WIngresoStockBandejaDto> IngresoStockBandejaDto { get; set; }
        public List<WSalidaAlmacenHeladeriaDto> SalidaAlmacenHeladeriaDto { get; set; }
        public List<WIngresoMercaderiaHeladeriaDto> IngresoMercaderiaHeladeriaDto { get; set; }
        public List<WConteoPlantillaHeladeriaDto> ConteoPlantillaHeladeriaDto { get; set; }
        public List<WDevolucionesHeladeriaDto> DevolucionesHeladeriaDto { get; set; }
        public List<WExistenciaDiariaHeladeriaDto> ExistenciaDiariaHeladeriaDto { get; set; }
        public List<WPedidoSucursalCentralHeladeriaDto> PedidosSucursalCentralHeladeriaDto { get; set; }
        public List<WCodigoAutorizacionDto> CodigoAutorizacionDto { get; set; }
    }

    /// <summary>
    /// Has the same property names and types as WExistenciaDiariaTurnoMananaDto, so rows can be
    /// copied between the two directly.
    /// </summary>
    public class WExistenciaDiariaDto
    {
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public string COD_PLANTILLA { get; set; }
        public decimal? INICIAL { get; set; }
        public decimal? CANT_INGRESO { get; set; }
        public decimal? CANT_TRASPASO { get; set; }
        public decimal? CANT_DESPERDICIADA { get; set; }
        public decimal? CANT_REFRIGERIO { get; set; }
        public decimal? CANT_CONTROL_CALIDAD { get; set; }
        /// <summary>
        /// INVENTARIO_FINAL, USO, VENTAS and DIFERENCIA are all stored nullable values. Nothing
        /// here computes DIFERENCIA from the others, so it holds whatever the sender set.
        /// </summary>
        public decimal? INVENTARIO_FINAL { get; set; }
        public decimal? USO { get; set; }
        public decimal? VENTAS { get; set; }
        public decimal? DIFERENCIA { get; set; }
        public decimal? CANT_VERIFICADA { get; set; }
        public string OBSERVACIONES { get; set; }
        /// <summary>
        /// PROCESADO and PENDIENTE are bool?, so each can be true, false or null.
        /// </summary>
        public bool? PROCESADO { get; set; }
        public bool? PENDIENTE { get; set; }
        public DateTime? FECHA_CONFIRMACION { get; set; }
    }

    /// <summary>
    /// Same shape as WExistenciaDiariaDto, member for member, including every nullable numeric
    /// field.
    /// </summary>
    public class WExistenciaDiariaTurnoMananaDto
    {
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public string COD_PLANTILLA { get; set; }
        public decimal? INICIAL { get; set; }
        public decimal? CANT_INGRESO { get; set; }
        public decimal? CANT_TRASPASO { get; set; }
        public decimal? CANT_DESPERDICIADA { get; set; }
        public decimal? CANT_REFRIGERIO { get; set; }
        public decimal? CANT_CONTROL_CALIDAD { get; set; }
        public decimal? INVENTARIO_FINAL { get; set; }
        public decimal? USO { get; set; }
        public decimal? VENTAS { get; set; }
        public decimal? DIFERENCIA { get; set; }
        public decimal? CANT_VERIFICADA { get; set; }
        public string OBSERVACIONES { get; set; }
        public bool? PROCESADO { get; set; }
        public bool? PENDIENTE { get; set; }
        public DateTime? FECHA_CONFIRMACION { get; set; }
    }

    /// <summary>
    /// Shares the NUM_COMPRA and COD_SUCURSAL names and int/string types with
    /// WIngresoMercaderiaDto. Any pairing of the two is by equal values, because no reference links
    /// them.
    /// </summary>
    public class WIngresoMercaderiaAnulacionDto
    {
        public int NUM_COMPRA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO_ANULACION { get; set; }
        public DateTime FECHA_ANULACION { get; set; }
        public string MOTIVO { get; set; }
    }

    public class WIngresoMercaderiaDto
    {
        public int NUM_COMPRA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal? CANTIDAD { get; set; }
        public int? NUM_FACTURA { get; set; }
        public DateTime FECHA_COMPRA { get; set; }
        public string COD_USUARIO { get; set; }
        public string COD_MOTIVO { get; set; }
        public string COD_PROVEEDOR { get; set; }
        /// <summary>
        /// ANULADO is bool?, but TURNO below is a plain bool, so TURNO reads false when unset and
        /// can never be null. In WPedidoCentralDto and several other classes TURNO is bool?.
        /// </summary>
        public bool? ANULADO { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public string REFERENCIA { get; set; }
        public bool TURNO { get; set; }
        public string PASS_AUTORIZA { get; set; }
    }

    /// <summary>
    /// FACTURA is int? and COD_VALE is decimal? rather than a string like COD_TIPO_VALE, so both
    /// can be null. CANTIDAD and JORNALIZACION are non-nullable and default to 0.
    /// </summary>
    public class WMaterialUsoProduccionDto
    {
        public int JORNALIZACION { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_PRODUCTO { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_TIPO_PRODUCCION { get; set; }
        public string CODIGO { get; set; }
        public int? FACTURA { get; set; }
        public string NUM_AUTORIZACION { get; set; }
        public string TIPO_CLIENTE { get; set; }
        public decimal? COD_VALE { get; set; }
        public string COD_TIPO_VALE { get; set; }
    }

    /// <summary>
    /// CANTIDAD is required, while CANTIDAD_RECIBIDA, PARCIAL, SALDO_ACTUAL and FECHA_CONFIRMADA
    /// are nullable, so they can be empty until later steps fill them.
    /// </summary>
    public class WPedidoCentralDto
    {
        public int NUM_PEDIDO { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal? CANTIDAD_RECIBIDA { get; set; }
        public bool? ENTREGADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
        public bool? CONFIRMADO { get; set; }
        public string COD_PROVEEDOR { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public DateTime? FECHA_CONFIRMADA { get; set; }
        public decimal? PARCIAL { get; set; }
        public string REFERENCIA { get; set; }
        public bool? TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PEDIDO_SAP { get; set; }
    }

    /// <summary>
    /// Member-for-member twin of WPedidoSucursalCentralHeladeriaDto.
    /// </summary>
    public class WPedidoSucursalCentralDto
    {
        public int NUM_PEDIDO { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public decimal? CANTIDAD_REQUERIDA { get; set; }
        public decimal? CANTIDAD_EXISTENCIA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
        public int? SECTORID { get; set; }
        public bool? ENTREGADO { get; set; }
        public bool? TIPO { get; set; }
        public bool? TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PEDIDO_SAP { get; set; }
    }

    /// <summary>
    /// Same members as WSalidaAlmacenHeladeriaDto plus PASS_AUTORIZA, which is an unchecked string
    /// here.
    /// </summary>
    public class WSalidaAlmacenDto
    {
        public int NUM_SALIDA { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public decimal CANTIDAD { get; set; }
        public string REFERENCIA { get; set; }
        public string COD_USUARIO { get; set; }
        public string COD_MOTIVO { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public string PASS_AUTORIZA { get; set; }
    }

    /// <summary>
    /// NUM_SALIDA has the same int type as WSalidaAlmacenDto.NUM_SALIDA, and each row pairs one
    /// COD_INSUMO with one COD_PRODUCTO.
    /// </summary>
    public class WSalidaAlmacenProductoDetalleDto
    {
        public int NUM_SALIDA { get; set; }
        public string COD_INSUMO { get; set; }
        public string COD_PRODUCTO { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_MOTIVO { get; set; }
    }
    /// <summary>
    /// Holds both ends of a move, SUC_SALE and SUC_RECIBE, with a user code for each. The
    /// receiving-side values CONFIRMADO, RECIBIDO and FECHA_RECIBE are nullable, so they can stay
    /// null until the receiving side sets them.
    /// </summary>
    public class WTransferenciaSucursalDto {
        public int NUM_OPERACION_TRANSFERENCIA { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANTIDAD { get; set; }
        public DateTime FECHA { get; set; }
        public string SUC_RECIBE { get; set; }
        public string SUC_SALE { get; set; }
        public string COD_USUARIO_SALE { get; set; }
        public bool? CONFIRMADO { get; set; }
        public string COD_MOTIVO { get; set; }
        public string COD_USUARIO_RECIBE { get; set; }
        public string REFERENCIA { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public decimal? RECIBIDO { get; set; }
        public bool? TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public DateTime? FECHA_RECIBE { get; set; }
    }
    /// <summary>
    /// Both members are strings that are null unless assigned. No check on their content happens
    /// here.
    /// </summary>
    public class TokenRequestDto {
        public string IdEmpresa { get; set; }
        public string LlaveAutorizacion { get; set; }
    }

    /// <summary>
    /// Every member except JORNALIZACION has the same name and type as in WCajerosDto, so those
    /// values copy across directly. JORNALIZACION has no counterpart there.
    /// </summary>
    public class WCajerosUpdateDto {
        public int NRO_HABILITACION_CAJERO { get; set; }
        public DateTime? FECHA_HORA_CERRADO { get; set; }
        public decimal DECLARADO_BS { get; set; }
        public decimal DECLARADO_US { get; set; }
        public string COD_SUCURSAL { get; set; }
        public decimal DIFERENCIA { get; set; }
        public decimal GASTO_BS { get; set; }
        public int JORNALIZACION { get; set; }
    }
    /// <summary>
    /// FECHA_HORA_CERRADO is the only nullable member. Every other value-type member falls back to
    /// 0 or false when unset, so an unset CERRADO reads as false.
    /// </summary>
    public class WCajerosDto {
        public int NRO_HABILITACION_CAJERO { get; set; }
        public string COD_USUARIO_CAJERO { get; set; }
        public bool ACTIVO { get; set; }
        public string TERMINAL { get; set; }
        public DateTime FECHA_HORA { get; set; }
        public decimal MONTO_INICIO { get; set; }
        public string COD_USUARIO { get; set; }
        public bool CERRADO { get; set; }
        public DateTime? FECHA_HORA_CERRADO { get; set; }
        public decimal DECLARADO_BS { get; set; }
        public decimal DECLARADO_US { get; set; }
        public bool TURNO { get; set; }
        public string COD_PUNTO_DE_VENTA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public bool CIERRE_TURNO { get; set; }
        public decimal COTIZ_COMPRA { get; set; }
        public decimal DIFERENCIA { get; set; }
        public bool ATENCION_MESA { get; set; }
        public decimal GASTO_BS { get; set; }
        public decimal TARJETA { get; set; }
    }
    /// <summary>
    /// FECHA_EJECUTABLE is a string while FECHA_EJECUCION is a DateTime, so the former is kept as
    /// text and is not parsed or checked here.
    /// </summary>
    public class WVersionesSucDto
    {
        public string COD_SUCURSAL { get; set; }
        public string VERSION_EJECUTABLE { get; set; }
        public string FECHA_EJECUTABLE { get; set; }
        public DateTime FECHA_EJECUCION { get; set; }
        public string TERMINAL { get; set; }
        public bool ACTIVO { get; set; }
    }
    #region Empresa_instit
    /// <summary>
    /// TotalVenta is a non-nullable decimal that defaults to 0. The two codes are strings that are
    /// null unless set.
    /// </summary>
    public class EmpInstitucionalSaldoRequestDto
    {
        public string CodCliente { get; set; }
        public string CodEmpInstitucional { get; set; }
        public decimal TotalVenta { get; set; }

    }
    #endregion

    #region SISTEMAS_SFE
    /// <summary>
    /// This class and the three catalog classes after it share one shape: an int id, a Descripcion
    /// string and an Activo flag that defaults to false.
    /// </summary>
    public class CentralSfe_CatalogoTiposFacturaDto
    {
        public int TipoFacturaId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
    }
    public class CentralSfe_CatalogoMotivosAnulacionDto
    {
        public int MotivoAnulacionId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
    }
    public class CentralSfe_CatalogoMensajesDto
    {
        public int MensajeId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
    }
    public class CentralSfe_CatalogoUnidadesMedidaDto
    {
        public int UnidadMedidaId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// Unlike the other catalogs, this one is keyed by CodigoActividad as a string alongside its
    /// int ProductoServicioId.
    /// </summary>
    public class CentralSfe_CatalogoProductosServiciosDto
    {
        public string CodigoActividad { get; set; }
        public int ProductoServicioId { get; set; }
        public string DescripcionProducto { get; set; }
        public string Nandina { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// NitEmpresa is an int here, with a range up to 2,147,483,647, while the same-named member in
    /// CentralSfe_SistemasImpuestosInternosDto is a long.
    /// </summary>
    public class CentralSfe_ActividadesEconomicasEmpresaDto
    {
        public int NitEmpresa { get; set; }
        public string CodigoCaeb { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// CodigoCaeb has the same string type as in CentralSfe_ActividadesEconomicasEmpresaDto, so
    /// rows of the two can be matched by equal codes.
    /// </summary>
    public class CentralSfe_CatalogoActividadesDto
    {
        public string CodigoCaeb { get; set; }
        public string Descripcion { get; set; }
        public string TipoActivdad { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// FechaVigencia and FechaRegistro are non-nullable and read as DateTime.MinValue if never set.
    /// </summary>
    public class CentralSfe_ContingenciasDto
    {
        public int SucursalId { get; set; }
        public int ContingenciaId { get; set; }
        public string CodigoCafc { get; set; }
        public DateTime FechaVigencia { get; set; }
        public DateTime FechaRegistro { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// All three identifiers are strings, whereas CentralSfe_HomologacionUnidadesDto uses an int
    /// for its UnidadIdSin.
    /// </summary>
    public class CentralSfe_HomologacionProductosDto
    {
        public string CodigoActividadId { get; set; }
        public string ProductoIdSin { get; set; }
        public string ProductoId { get; set; }
        public bool Activo { get; set; }
    }
    public class CentralSfe_HomologacionUnidadesDto
    {
        public int UnidadIdSin { get; set; }
        public string UnidadId { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// SistemaId is a byte, so it holds only 0 to 255. NitEmpresa is a long.
    /// </summary>
    public class CentralSfe_SistemasImpuestosInternosDto
    {
        public byte SistemaId { get; set; }
        public long NitEmpresa { get; set; }
        public string CodigoSistema { get; set; }
        public string Nombre { get; set; }
        public string Version { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// SistemaId is a byte, like CentralSfe_SistemasImpuestosInternosDto.SistemaId, so ids copy
    /// across without conversion. Nothing here checks that FechaExpiracion comes after FechaInicio.
    /// </summary>
    public class CentralSfe_TokenSistemasDto
    {
        public int TokenId { get; set; }
        public byte SistemaId { get; set; }
        public string Token { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaExpiracion { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// Holds one list per catalog type. As in WEnviaInventarioWebApiDto, none of the lists is
    /// initialized, so each is null until assigned and must be checked before use.
    /// </summary>
    public class RecepcionInfoSfeCentralDto
    {
        public List<CentralSfe_SistemasImpuestosInternosDto> Sfe_SistemasImpuestosInternosDto { get; set; }
        public List<CentralSfe_TokenSistemasDto> Sfe_TokenSistemasDto { get; set; }
        public List<CentralSfe_HomologacionProductosDto> Sfe_HomologacionProductosDto { get; set; }
        public List<CentralSfe_HomologacionUnidadesDto> Sfe_HomologacionUnidadesDto { get; set; }
        public List<CentralSfe_ContingenciasDto> Sfe_ContingenciasDto { get; set; }
        public List<CentralSfe_CatalogoActividadesDto> Sfe_CatalogoActividadesDto { get; set; }
        public List<CentralSfe_ActividadesEconomicasEmpresaDto> Sfe_ActividadesEconomicasEmpresaDto { get; set; }
        public List<CentralSfe_CatalogoProductosServiciosDto> Sfe_CatalogoProductosServiciosDto { get; set; }
        public List<CentralSfe_CatalogoUnidadesMedidaDto> Sfe_CatalogoUnidadesMedidaDto { get; set; }
        public List<CentralSfe_CatalogoMensajesDto> Sfe_CatalogoMensajesDto { get; set; }
        public List<CentralSfe_CatalogoMotivosAnulacionDto> Sfe_CatalogoMotivosAnulacionDto { get; set; }
        public List<CentralSfe_CatalogoTiposFacturaDto> Sfe_CatalogoTiposFacturaDto { get; set; }
    }
    #endregion


    #region cur_ExistenciasDiaria
    public class AlmacenDto
    {
        public string CodAlmacen { get; set; }
        public string DescripcionAlmacen { get; set; }
        public bool Activo { get; set; }
    }
    /// <summary>
    /// Adds FAMILIA, UNIDAD and ARTICULO to the members of WExistenciaDiariaDto and makes every
    /// numeric member non-nullable. A null amount copied from that class has no counterpart here
    /// and must be given a value, for example 0.
    /// </summary>
    public class ExistenciaDiariaDto
    {
        public string FAMILIA { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public string UNIDAD { get; set; }
        public string ARTICULO { get; set; }
        public string COD_PLANTILLA { get; set; }
        public decimal INICIAL { get; set; }
        public decimal CANT_INGRESO { get; set; }
        public decimal CANT_TRASPASO { get; set; }
        public decimal CANT_DESPERDICIADA { get; set; }
        public decimal CANT_REFRIGERIO { get; set; }
        public decimal CANT_CONTROL_CALIDAD { get; set; }
        public decimal INVENTARIO_FINAL { get; set; }
        public decimal USO { get; set; }
        public decimal VENTAS { get; set; }
        public decimal DIFERENCIA { get; set; }
        public decimal CANT_VERIFICADA { get; set; }
        public string OBSERVACIONES { get; set; }
        /// <summary>
        /// PROCESADO is a plain bool, so unlike in WExistenciaDiariaDto it cannot be null and reads
        /// false when unset.
        /// </summary>
        public bool PROCESADO { get; set; }
        /// <summary>
        /// The initializer makes a new instance start at false rather than null, so PENDIENTE is
        /// null only if something assigns null to it explicitly.
        /// </summary>
        public bool? PENDIENTE { get; set; } = false;
        public DateTime? FECHA_CONFIRMACION { get; set; }
    }
    #endregion
}
