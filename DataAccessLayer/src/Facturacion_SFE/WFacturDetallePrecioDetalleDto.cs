/*
 * A product line split by TIPO_PRECIO, with quantity, ANOTADO, COBRADO and a decimal EQUIVALENCIA,
 * and the same sale identifiers and ID_RECETA as WFacturDetalleDto; unlike that type it has no
 * DESCUENTO or ICE.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class WFacturDetallePrecioDetalleDto
    {
        public string COD_PRODUCTO { get; set; }

        public decimal CANTIDAD { get; set; }

        public decimal ANOTADO { get; set; }

        public decimal COBRADO { get; set; }

        public string NUM_AUTORIZACION { get; set; }

        public int FACTURA { get; set; }

        public string TIPO_PRECIO { get; set; }

        public DateTime FECHA { get; set; }

        public int COMANDA { get; set; }

        public string COD_SUCURSAL { get; set; }

        public int ID_RECETA { get; set; }

        public decimal EQUIVALENCIA { get; set; }
    }
}
