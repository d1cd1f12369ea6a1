/*
 * Tray stock for a branch and date, with nullable starting and final inventory values.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WInventarioStockBandejaDto
    {
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_BANDEJA { get; set; }
        public decimal? INVENTARIO_INICIAL { get; set; }
        public decimal? INVENTARIO_FINAL { get; set; }
    }
}
