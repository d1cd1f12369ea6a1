/*
 * Holds one transfer line between SUC_SALE and SUC_RECIBE, with item, quantity, users, motive,
 * reference, balance and status fields.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class TransferenciaDto
    {
        public int NUM_OPERACION_TRANSFERENCIA { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANTIDAD { get; set; }
        public DateTime FECHA { get; set; }
        public string SUC_RECIBE { get; set; }
        public string SUC_SALE { get; set; }
        public string COD_USUARIO_SALE { get; set; }
        public bool CONFIRMADO { get; set; }
        public string COD_MOTIVO { get; set; }
        public string COD_USUARIO_RECIBE { get; set; }
        public string REFERENCIA { get; set; }
        public decimal SALDO_ACTUAL { get; set; }
        /// <summary>
        /// RECIBIDO and FECHA_RECIBE are nullable, so null can mark a missing value, whereas
        /// CANTIDAD and FECHA are non-nullable and always hold one.
        /// </summary>
        public decimal? RECIBIDO { get; set; }
        public bool TURNO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public DateTime? FECHA_RECIBE { get; set; }
    }
}
