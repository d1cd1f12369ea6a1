/*
 * Carries the same seventeen order values as PedidoCentralDto, with matching types, under
 * upper-case underscore names. It adds COD_SECCION_INVENT and OBSERVACION to those.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class PedidosCentralDto
    {
        /// <summary>
        /// An exact, case-sensitive name comparison with PedidoCentralDto matches none of these
        /// properties, so copying between the two has to pair names explicitly.
        /// </summary>
        public int NUM_PEDIDO { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal CANTIDAD_RECIBIDA { get; set; }
        public bool ENTREGADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
        public bool CONFIRMADO { get; set; }
        public string COD_PROVEEDOR { get; set; }
        public decimal SALDO_ACTUAL { get; set; }
        public DateTime FECHA_CONFIRMADA { get; set; }
        public decimal PARCIAL { get; set; }
        public string REFERENCIA { get; set; }
        public bool TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PEDIDO_SAP { get; set; }
        public string OBSERVACION { get; set; }
    }
}
