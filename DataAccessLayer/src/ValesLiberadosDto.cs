/*
 * Holds one voucher record with type, customer, value, validity dates, status flags, redemption
 * and invoice fields, and a CodValeQr string.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public partial class ValesLiberadosDto
    {
        public string CodReferencia { get; set; }
        public int CodVale { get; set; }
        public string CodTipoVale { get; set; }
        public string CodCliente { get; set; }
        public int NumLiberado { get; set; }
        /// <summary>
        /// Valor is a double while Descuento is an int, so arithmetic that mixes them is done in
        /// double.
        /// </summary>
        public double Valor { get; set; }
        public DateTime FechaInicio { get; set; }
        /// <summary>
        /// FechaInicio and FechaExpiracion are non-nullable, so an unset date reads as
        /// DateTime.MinValue, and nothing here checks that the start comes before the expiration.
        /// </summary>
        public DateTime FechaExpiracion { get; set; }
        public bool Autorizado { get; set; }
        public bool Anulado { get; set; }
        public bool Sucursales { get; set; }
        public bool Canjeado { get; set; }
        public int NumCanje { get; set; }
        public string CodUsuario { get; set; }
        public int FacturaRespaldo { get; set; }
        public DateTime FechaFactura { get; set; }
        public string CodSucursalCanjeado { get; set; }
        public string NumAutorizFactEmitida { get; set; }
        public string Observacion { get; set; }
        public string CodValeQr { get; set; }
        public int Descuento { get; set; }
    }
}
