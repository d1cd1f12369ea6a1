/*
 * Stores one invoice header keyed by SucursalId and FacturaCabeceraId, with emitter data, the Cuf
 * and Cufd strings, buyer identification, payment method and card, totals with optional ICE
 * amounts, currency and exchange rate, gift card and discount, Cafc, Leyenda, Usuario, sector
 * code, NroHabilitacionCajero and the Anulado and ValidadoSIAT flags. SfeFacturaDetalleDto rows
 * carry the same key pair and repeat NumeroFactura and CodigoSucursal. The two EnviaMail header
 * types add only NumAutorizacion and xml to this exact field set.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeFacturaCabeceraDto
    {
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public System.DateTime Fecha { get; set; }
        public long NitEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string Municipio { get; set; }
        public string Telefono { get; set; }
        public int NumeroFactura { get; set; }
        public string Cuf { get; set; }
        public string Cufd { get; set; }
        public int CodigoSucursal { get; set; }
        public string Direccion { get; set; }
        public int CodigoPuntoVenta { get; set; }
        /// <summary>
        /// Fecha and FechaEmision are separate DateTime values; either one left unset reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        public System.DateTime FechaEmision { get; set; }
        public string NombreRazonSocial { get; set; }
        public int CodigoTipoDocumentoIdentidad { get; set; }
        public string NumeroDocumento { get; set; }
        public string Complemento { get; set; }
        public string CodigoCliente { get; set; }
        public int CodigoMetodoPago { get; set; }
        /// <summary>
        /// Nullable, so a header without a card keeps null instead of a misleading 0.
        /// </summary>
        public Nullable<long> NumeroTarjeta { get; set; }
        public decimal MontoTotal { get; set; }
        public Nullable<decimal> MontoIceEspecifico { get; set; }
        public Nullable<decimal> MontoIcePorcentual { get; set; }
        public decimal MontoTotalSujetoIva { get; set; }
        public int CodigoMoneda { get; set; }
        public decimal TipoCambio { get; set; }
        public decimal MontoTotalMoneda { get; set; }
        public decimal MontoGiftCard { get; set; }
        public decimal DescuentoAdicional { get; set; }
        public int CodigoExcepcion { get; set; }
        public string Cafc { get; set; }
        public string Leyenda { get; set; }
        public string Usuario { get; set; }
        public int CodigoDocumentoSector { get; set; }
        public int NroHabilitacionCajero { get; set; }
        public bool Anulado { get; set; }
        public bool ValidadoSIAT { get; set; }
    }
}
