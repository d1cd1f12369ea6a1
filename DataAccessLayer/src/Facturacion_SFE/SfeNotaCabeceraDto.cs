/*
 * Holds one flat, partial header record with issuer, buyer, original invoice, amount and status
 * fields. Every member is a plain settable property, so nothing here validates, derives or
 * cross-checks values. Non-nullable dates, numbers and flags fall back to their type defaults when
 * a source leaves them unset.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class SfeNotaCabeceraDto
    {
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public DateTime Fecha { get; set; }
        /// <summary>
        /// NitEmisor is a long rather than an int, so values above 2,147,483,647 still fit.
        /// </summary>
        public long NitEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string Municipio { get; set; }
        public string Telefono { get; set; }
        public int NumeroNotaCreditoDebito { get; set; }
        public string Cuf { get; set; }
        public string Cufd { get; set; }
        public int CodigoSucursal { get; set; }
        public string Direccion { get; set; }
        public int CodigoPuntoVenta { get; set; }
        public DateTime FechaEmision { get; set; }
        public string NombreRazonSocial { get; set; }
        public int CodigoTipoDocumentoIdentidad { get; set; }
        /// <summary>
        /// NumeroDocumento is a string, so leading zeros and letters are kept, and Complemento is
        /// held apart from it.
        /// </summary>
        public string NumeroDocumento { get; set; }
        public string Complemento { get; set; }
        public string CodigoCliente { get; set; }
        public int NumeroFactura { get; set; }
        public string NumeroAutorizacionCuf { get; set; }
        /// <summary>
        /// FechaEmisionFactura is not nullable, so a missing date shows up as DateTime.MinValue
        /// instead of null.
        /// </summary>
        public DateTime FechaEmisionFactura { get; set; }
        /// <summary>
        /// The four amounts are decimal, so a sum such as 0.10 + 0.20 comes out as exactly 0.30.
        /// </summary>
        public decimal MontoTotalOriginal { get; set; }
        public decimal MontoTotalDevuelto { get; set; }
        public decimal MontoDescuentoCreditoDebito { get; set; }
        public decimal MontoEfectivoCreditoDebito { get; set; }
        public int CodigoExcepcion { get; set; }
        public string Leyenda { get; set; }
        public string Usuario { get; set; }
        public int CodigoDocumentoSector { get; set; }
        /// <summary>
        /// Anulado and ValidadoSin default to false until they are assigned.
        /// </summary>
        public bool Anulado { get; set; }
        public int NroHabilitacionCajero { get; set; }
        public bool ValidadoSin { get; set; }
        public int FacturaCabeceraId { get; set; }
        public int CodigoMetodoPago { get; set; }
    }
}
