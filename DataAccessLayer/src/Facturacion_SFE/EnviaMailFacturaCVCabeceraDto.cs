/*
 * Holds an invoice header for sending by email: every property of SfeFacturaCabeceraDto with the
 * same names and types, plus a NumAutorizacion string and the xml text. Because the shapes match,
 * values can be copied member by member without conversions. The nullable members (NumeroTarjeta
 * and both ICE amounts) stay null when absent, while the non-nullable amounts, dates and flags
 * fall back to 0, DateTime.MinValue or false.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class EnviaMailFacturaCVCabeceraDto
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
        /// Nullable here but a plain long in AnulaFacturaCVCabeceraDto, so copying this into that
        /// type needs a default for null, for example GetValueOrDefault() giving 0.
        /// </summary>
        public Nullable<long> NumeroTarjeta { get; set; }
        public decimal MontoTotal { get; set; }
        public Nullable<decimal> MontoIceEspecifico { get; set; }
        public Nullable<decimal> MontoIcePorcentual { get; set; }
        public decimal MontoTotalSujetoIva { get; set; }
        public int CodigoMoneda { get; set; }
        /// <summary>
        /// A decimal here, so a fractional rate such as 6.96 survives; in AnulaFacturaCVCabeceraDto
        /// the same name is an int.
        /// </summary>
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
        public string NumAutorizacion { get; set; }
        public string xml { get; set; }
    }
}
