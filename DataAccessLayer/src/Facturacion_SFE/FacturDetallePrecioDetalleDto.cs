/*
 * Holds a detail line split by TipoPrecio, with quantity, Anotado and Cobrado amounts, an
 * Equivalencia value and a recipe id, keyed by the same date, branch, authorization, invoice and
 * comanda fields as FacturDto.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturDetallePrecioDetalleDto
    {
        public DateTime Fecha { get; set; }
        public string CodSucursal { get; set; }
        public string NumAutorizacion { get; set; }
        public int Factura { get; set; }
        public int Comanda { get; set; }
        public string CodProducto { get; set; }
        public decimal Cantidad { get; set; }
        public string TipoPrecio { get; set; }
        public decimal Anotado { get; set; }
        public decimal Cobrado { get; set; }
        public int IdReceta { get; set; }
        public decimal Equivalencia { get; set; }
    }
}
