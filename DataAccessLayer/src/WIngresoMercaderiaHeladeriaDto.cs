/*
 * Goods receipt of one supply item at a branch, with purchase number, quantity, invoice, supplier,
 * reason, user and cancellation flag.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WIngresoMercaderiaHeladeriaDto
    {
        public int NUM_COMPRA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal? CANTIDAD { get; set; }
        /// <summary>
        /// NUM_FACTURA is nullable, so a receipt can exist without an invoice number, while
        /// NUM_COMPRA and FECHA_COMPRA are always set.
        /// </summary>
        public int? NUM_FACTURA { get; set; }
        public DateTime FECHA_COMPRA { get; set; }
        public string COD_USUARIO { get; set; }
        public string COD_MOTIVO { get; set; }
        public string COD_PROVEEDOR { get; set; }
        public bool? ANULADO { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public string REFERENCIA { get; set; }
        public bool TURNO { get; set; }
    }
}
