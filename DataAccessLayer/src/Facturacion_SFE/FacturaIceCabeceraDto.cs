/*
 * Header of the ICE invoice. Unlike FacturaCompraVentaCabeceraDto, most codes and numbers are
 * strings, fechaEmision is a DateTime, and two nullable ICE totals are added. A default
 * JsonConvert serialization quotes the string codes and writes the date in ISO 8601 form.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Cabecera de la factura alcanzada por ICE; los codigos viajan como texto.
    /// </summary>
    public class FacturaIceCabeceraDto
    {
        /// <summary>
        /// As a string, the NIT keeps any leading zeros that a long would drop.
        /// </summary>
        public string nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        public string telefono { get; set; }
        public string numeroFactura { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public string codigoSucursal { get; set; }
        public string direccion { get; set; }
        public string codigoPuntoVenta { get; set; }
        /// <summary>
        /// Its text form follows the serializer's date settings, not a fixed pattern like the
        /// compra-venta header's string.
        /// </summary>
        public DateTime fechaEmision { get; set; }
        public string nombreRazonSocial { get; set; }
        public string codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public string codigoMetodoPago { get; set; }
        public Nullable<long> numeroTarjeta { get; set; }
        public decimal montoTotal { get; set; }
        /// <summary>
        /// Both ICE totals are nullable, unlike montoTotal, so when unset they are written as null
        /// instead of 0.
        /// </summary>
        public Nullable<decimal> montoIceEspecifico { get; set; }
        public Nullable<decimal> montoIcePorcentual { get; set; }
        public decimal montoTotalSujetoIva { get; set; }
        public string codigoMoneda { get; set; }
        /// <summary>
        /// tipoCambio is text here but a decimal in the compra-venta header, so its decimal
        /// separator is whatever the caller writes.
        /// </summary>
        public string tipoCambio { get; set; }
        public decimal montoTotalMoneda { get; set; }
        public decimal montoGiftCard { get; set; }
        public decimal descuentoAdicional { get; set; }
        public string codigoExcepcion { get; set; }
        public string cafc { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
        public string codigoDocumentoSector { get; set; }
    }
}
