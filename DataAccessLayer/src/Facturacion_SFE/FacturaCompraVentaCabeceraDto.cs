/*
 * Header of the compra-venta invoice, paired with its lines in FacturaDto. The lower-camel
 * property names are written unchanged by a default JsonConvert serialization. Codes here are
 * ints, and the emission date is preformatted text.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Cabecera de la factura compra-venta con los nombres de campo del servicio de impuestos.
    /// </summary>
    public class FacturaCompraVentaCabeceraDto
    {
        /// <summary>
        /// As a long, the NIT drops leading zeros and is written as a JSON number.
        /// </summary>
        public long nitEmisor { get; set; }
        public string razonSocialEmisor { get; set; }
        public string municipio { get; set; }
        public string telefono { get; set; }
        /// <summary>
        /// numeroFactura is an int here, a string in FacturaIceCabeceraDto and a long in the note
        /// header.
        /// </summary>
        public int numeroFactura { get; set; }
        public string cuf { get; set; }
        public string cufd { get; set; }
        public int codigoSucursal { get; set; }
        public string direccion { get; set; }
        public int codigoPuntoVenta { get; set; }
        /// <summary>
        /// Texto con formato yyyy-MM-ddTHH:mm:ss.fff.
        /// </summary>
        public string fechaEmision { get; set; }
        public string nombreRazonSocial { get; set; }
        public int codigoTipoDocumentoIdentidad { get; set; }
        public string numeroDocumento { get; set; }
        public string complemento { get; set; }
        public string codigoCliente { get; set; }
        public int codigoMetodoPago { get; set; }
        /// <summary>
        /// Under default settings, null is written as numeroTarjeta: null rather than the field
        /// being omitted.
        /// </summary>
        public Nullable<long> numeroTarjeta { get; set; }
        public decimal montoTotal { get; set; }
        public decimal montoTotalSujetoIva { get; set; }
        public decimal montoGiftCard { get; set; }
        public decimal descuentoAdicional { get; set; }
        /// <summary>
        /// This is a plain int, so an unset exception code is written as 0, not null.
        /// </summary>
        public int codigoExcepcion { get; set; }
        public string cafc { get; set; }
        public int codigoMoneda { get; set; }
        public decimal tipoCambio { get; set; }
        public decimal montoTotalMoneda { get; set; }
        public string leyenda { get; set; }
        public string usuario { get; set; }
        public int codigoDocumentoSector { get; set; }
    }
}
