/*
 * Central order line for one supply item at a branch, with ordered and received quantities,
 * delivery and confirmation state, supplier, references and section and warehouse codes.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WPedidoCentralHeladeriaDto
    {
        public int NUM_PEDIDO { get; set; }
        public string COD_INSUMO { get; set; }
        public DateTime FECHA { get; set; }
        public decimal CANTIDAD { get; set; }
        /// <summary>
        /// Only NUM_PEDIDO, COD_INSUMO, FECHA and CANTIDAD are non-nullable value types. The
        /// receiving and confirmation fields are nullable, so a pending order can leave them unset,
        /// and TURNO is a nullable bool here, unlike WIngresoMercaderiaHeladeriaDto.
        /// </summary>
        public decimal? CANTIDAD_RECIBIDA { get; set; }
        public bool? ENTREGADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_USUARIO { get; set; }
        public bool? CONFIRMADO { get; set; }
        public string COD_PROVEEDOR { get; set; }
        public decimal? SALDO_ACTUAL { get; set; }
        public DateTime? FECHA_CONFIRMADA { get; set; }
        public decimal? PARCIAL { get; set; }
        public string REFERENCIA { get; set; }
        public bool? TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
        public string PEDIDO_SAP { get; set; }
    }
}
