/*
 * One invoice detail line, tied to its header by SucursalId and FacturaCabeceraId and repeating
 * NumeroFactura and CodigoSucursal. It holds product, activity and CodigoProductoSin codes,
 * description, quantity, unit, prices, subtotal, MarcaIce, optional ICE rates and amounts, and
 * serial and IMEI strings.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeFacturaDetalleDto
    {
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public string ProductoId { get; set; }
        public int NumeroFactura { get; set; }
        public int CodigoSucursal { get; set; }
        public string ActividadEconomica { get; set; }
        public int CodigoProductoSin { get; set; }
        public string Descripcion { get; set; }
        public decimal Cantidad { get; set; }
        public int UnidadMedida { get; set; }
        public decimal PrecioUnitario { get; set; }
        /// <summary>
        /// Nullable: null means no discount was recorded, distinct from 0; lifted arithmetic with a
        /// null operand yields null, so default it with ?? 0 before summing.
        /// </summary>
        public Nullable<decimal> MontoDescuento { get; set; }
        public decimal SubTotal { get; set; }
        public string MarcaIce { get; set; }
        public Nullable<decimal> AlicuotaIva { get; set; }
        public Nullable<decimal> PrecioNetoVentaIce { get; set; }
        public Nullable<decimal> AlicuotaEspecifica { get; set; }
        public Nullable<decimal> AlicuotaPorcentual { get; set; }
        public Nullable<decimal> MontoIceEspecifico { get; set; }
        public Nullable<decimal> MontoIcePorcentual { get; set; }
        public Nullable<decimal> CantidadIce { get; set; }
        public string NumeroSerie { get; set; }
        public string NumeroImei { get; set; }
    }
}
