/*
 * Tray stock intake with order number, tray code, date, quantity, branch and user, none of them
 * nullable.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WIngresoStockBandejaDto
    {
        public int NUM_PEDIDO { get; set; }
        public string COD_BANDEJA { get; set; }
        public DateTime FECHA { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
    }
}
