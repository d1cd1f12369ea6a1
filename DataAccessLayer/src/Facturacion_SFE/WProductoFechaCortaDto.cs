/*
 * Records one paired entry, a COD_INSUMO with its CANTIDAD and a COD_INSUMO_FC with its
 * CANTIDAD_FC. It also carries FECHA, COD_USUARIO, an ANULADO flag and a PASS_AUTORIZA string.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class WProductoFechaCorta
    {
        /// <summary>
        /// NUM_REGISTRO is an int and defaults to 0 when unset.
        /// </summary>
        public int NUM_REGISTRO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANTIDAD { get; set; }
        public string COD_INSUMO_FC { get; set; }
        public decimal CANTIDAD_FC { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_USUARIO { get; set; }
        public bool ANULADO { get; set; }
        public string PASS_AUTORIZA { get; set; }
    }
}
