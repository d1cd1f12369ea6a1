/*
 * Holds an invoice header for reprinting, including Ice amounts: issuer NIT, name, municipality
 * and phone; invoice number, Cuf and Cufd; branch and point-of-sale codes with the address;
 * emission date; buyer name, document type, number and complement; payment method and card;
 * totals, currency and exchange rate; gift-card and additional discount; exception code, Cafc,
 * legend, user and document-sector code.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaIceCabeceraReimprimeDto
    {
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
        public DateTime FechaEmision { get; set; }
        public string NombreRazonSocial { get; set; }
        public int CodigoTipoDocumentoIdentidad { get; set; }
        public string NumeroDocumento { get; set; }
        public string Complemento { get; set; }
        public string CodigoCliente { get; set; }
        public int CodigoMetodoPago { get; set; }
        /// <summary>
        /// Stored as long?, so it can be absent, and as a number it cannot keep leading zeros.
        /// </summary>
        public long? NumeroTarjeta { get; set; }
        public decimal MontoTotal { get; set; }
        /// <summary>
        /// Both Ice amounts are nullable, so sums over them must treat null explicitly.
        /// </summary>
        public decimal? MontoIceEspecifico { get; set; }
        public decimal? MontoIcePorcentual { get; set; }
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
    }
}
