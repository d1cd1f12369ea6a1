/*
 * One product line of a sale, sharing NUM_AUTORIZACION, FACTURA, COMANDA, FECHA and COD_SUCURSAL
 * with WFacturDto; quantity, ANOTADO, DESCUENTO, COBRADO, ID_RECETA and ICE are all non-nullable,
 * so unset values read 0.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    //detalle para la factura
    public class WFacturDetalleDto
    {
        public string COD_PRODUCTO { get;set; }
        public decimal CANTIDAD { get; set; }
        public decimal ANOTADO { get; set; }

        public decimal DESCUENTO { get; set; }

        public decimal COBRADO { get; set; }

        public string NUM_AUTORIZACION { get; set; }

        public int FACTURA { get; set; }

        public DateTime FECHA { get; set; }

        public int COMANDA { get; set; }

        public string COD_SUCURSAL { get; set; }

        public int ID_RECETA { get; set; }

        public decimal ICE { get; set; }
    }
}
