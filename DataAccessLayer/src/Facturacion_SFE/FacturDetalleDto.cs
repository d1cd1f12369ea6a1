/*
 * Holds one invoice detail line: product, quantity, the Anotado, Descuento and Cobrado amounts, an
 * Ice amount and a recipe id, keyed by date, branch, authorization, invoice and comanda.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturDetalleDto
    {
        public DateTime Fecha { get; set; }
        public string CodSucursal { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public int Comanda { get; set; }
        public string CodProducto { get; set; }
        public decimal Cantidad { get; set; }
        public decimal Anotado { get; set; }
        public decimal Descuento { get; set; }
        public decimal Cobrado { get; set; }
        public int IdReceta { get; set; }
        public decimal Ice { get; set; }
    }
}
