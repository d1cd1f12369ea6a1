/*
 * Flat row for one product line of an invoice, identified by branch code, date, authorization
 * number, invoice number and Comanda.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturDetalleProdPackDto
    {
        public string CodSucursal { get; set; }
        public DateTime Fecha { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public int Comanda { get; set; }
        public string CodProducto { get; set; }
        public string CodInsumo { get; set; }
        public string CodSap { get; set; }
        /// <summary>
        /// Cantidad, Precio and Cobrado are decimals, so fractional amounts keep exact base-10
        /// values.
        /// </summary>
        public decimal Cantidad { get; set; }
        public decimal Precio { get; set; }
        public decimal Cobrado { get; set; }
    }
}
