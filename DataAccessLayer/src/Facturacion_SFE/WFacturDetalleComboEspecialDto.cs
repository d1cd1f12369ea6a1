/*
 * Ties one component product and its quantity to a combo product and its combo quantity on a sale
 * identified by NUM_AUTORIZACION, FACTURA, FECHA, COMANDA and COD_SUCURSAL, plus ID_RECETA.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class WFacturDetalleComboEspecialDto
    {
        public string COD_PRODUCTO_COMBO { get; set; }

        public string COD_PRODUCTO { get; set; }

        public decimal CANTIDAD_COMBO { get; set; }

        public decimal CANTIDAD { get; set; }

        public string NUM_AUTORIZACION { get; set; }

        public int FACTURA { get; set; }

        public DateTime FECHA { get; set; }

        public int COMANDA { get; set; }

        public string COD_SUCURSAL { get; set; }

        public int ID_RECETA { get; set; }
    }
}
