/*
 * Holds one invoice-header record with emitter and branch data, the buyer's document, payment
 * method, totals, the Cuf and Cufd strings and an Anulado flag. Its SucursalId and
 * FacturaCabeceraId pair matches the key fields of AnulaFacturaDto and SfeFacturaCabeceraDto. It
 * is a plain property bag with no logic, so nothing checks that the fields agree with each other.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class AnulaFacturaCVCabeceraDto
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
        public System.DateTime FechaEmision { get; set; }
        public string NombreRazonSocial { get; set; }
        public int CodigoTipoDocumentoIdentidad { get; set; }
        public string NumeroDocumento { get; set; }
        public string Complemento { get; set; }
        public string CodigoCliente { get; set; }
        public int CodigoMetodoPago { get; set; }
        /// <summary>
        /// A plain long, so a missing card number reads as 0 rather than null, unlike the nullable
        /// NumeroTarjeta of SfeFacturaCabeceraDto.
        /// </summary>
        public long NumeroTarjeta { get; set; }
        public decimal MontoTotal { get; set; }
        public decimal MontoTotalSujetoIva { get; set; }
        public decimal MontoGiftCard { get; set; }
        public decimal DescuentoAdicional { get; set; }
        public int CodigoExcepcion { get; set; }
        public string Cafc { get; set; }
        public int CodigoMoneda { get; set; }
        /// <summary>
        /// Declared int, unlike the decimal TipoCambio in SfeFacturaCabeceraDto, so copying from
        /// there needs an explicit cast that drops the fraction: 6.96 becomes 6.
        /// </summary>
        public int TipoCambio { get; set; }
        public decimal MontoTotalMoneda { get; set; }
        public string leyenda { get; set; }
        public string Usuario { get; set; }
        public int CodigoDocumentoSector { get; set; }
        public bool Anulado { get; set; }
    }
}
