/*
 * Header of a credit-debit note, paired with its lines in NotaCreditoDebitoDto. It adds
 * numeroFactura, numeroAutorizacionCuf and fechaEmisionFactura of the referenced invoice to the
 * issuer and customer fields. It also holds the original, returned and credit-debit amounts.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Cabecera de la nota de credito-debito con los nombres de campo del servicio de impuestos.
    /// </summary>
    public class Sfe_NotaCredDebCabeceraDto
    {
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        public string telefono { get; set; }
        public long numeroNotaCreditoDebito { get; set; }
        public string cuf { get; set; }
        public string direccion { get; set; }
        /// <summary>
        /// Both dates are strings, so the caller sets their format. The compra-venta header
        /// documents yyyy-MM-ddTHH:mm:ss.fff for its own fechaEmision.
        /// </summary>
        public string fechaEmision { get; set; }
        public string nombreRazonSocial { get; set; }
        public int codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public long numeroFactura { get; set; }
        public string numeroAutorizacionCuf { get; set; }
        public string fechaEmisionFactura { get; set; }
        public decimal montoTotalOriginal { get; set; }
        public decimal montoTotalDevuelto { get; set; }
        public Nullable<decimal> montoDescuentoCreditoDebito { get; set; }
        public decimal montoEfectivoCreditoDebito { get; set; }
        /// <summary>
        /// Nullable, unlike the invoice header's int, so an unset exception code is written as null
        /// instead of 0.
        /// </summary>
        public Nullable<int> codigoExcepcion { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
    }
}
