/*
 * Links a CodProductoCombo to one of its CodProducto components on an invoice, with both
 * quantities, the recipe id and the invoice's date, branch, authorization, number and comanda
 * keys.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturDetalleComboEspecialDto
    {
        public string CodProductoCombo { get; set; }
        public string CodProducto { get; set; }
        /// <summary>
        /// Decimal, so fractional quantities are allowed here and in Cantidad.
        /// </summary>
        public decimal CantidadCombo { get; set; }
        public decimal Cantidad { get; set; }
        public DateTime Fecha { get; set; }
        public string CodSucursal { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public int Comanda { get; set; }
        public int IdReceta { get; set; }
    }
}
