/*
 * Holds one invoice header row: its keys (CodSucursal, NumAutorizacion, Factura, Comanda),
 * customer, user and discount codes, the Anotado, Descuento and Cobrado amounts, payment amounts
 * in Efectivo, Tarjeta, Vales, CuentasXCobrar and Cambio, jornalization fields, and delivery,
 * point-of-sale and table data. Nullable members can tell an unset value apart from zero or false;
 * the rest read as 0, false or DateTime.MinValue when never set.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturDto
    {
        public string CodSucursal { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public int Comanda { get; set; }
        public DateTime Fecha { get; set; }
        public string CodCliente { get; set; }
        public string CodControl { get; set; }
        /// <summary>
        /// Nullable, unlike Cobrado, so code that adds Anotado or Descuento must handle null first.
        /// </summary>
        public decimal? Anotado { get; set; }
        public decimal? Descuento { get; set; }
        public decimal Cobrado { get; set; }
        public string Nombre { get; set; }
        public string TipoConsumo { get; set; }
        public bool? Vale { get; set; }
        public int? NumCanje { get; set; }
        public string CodDescuento { get; set; }
        public string CodUsuario { get; set; }
        public string Nit { get; set; }
        public int? Jornalizacion { get; set; }
        public DateTime? FechaHoraJornalizacion { get; set; }
        public DateTime FechaHoraRegistro { get; set; }
        public string Estado { get; set; }
        public bool? Jornalizado { get; set; }
        public string CodReferencia { get; set; }
        public int CodVale { get; set; }
        public string CodPuntoDeVenta { get; set; }
        public int NroHabilitacionCajero { get; set; }
        /// <summary>
        /// A bool, so only two currency states can be stored.
        /// </summary>
        public bool Moneda { get; set; }
        public decimal CuentasXCobrar { get; set; }
        public decimal Vales { get; set; }
        public decimal Tarjeta { get; set; }
        /// <summary>
        /// Nullable, so a missing USD amount is null rather than 0.
        /// </summary>
        public decimal? CobradoUsd { get; set; }
        public string CodUsuarioVenta { get; set; }
        public decimal Cambio { get; set; }
        public decimal Efectivo { get; set; }
        public string CodDelivery { get; set; }
        public int? NDireccion { get; set; }
        public decimal Ice { get; set; }
        public int Mesa { get; set; }
    }
}
