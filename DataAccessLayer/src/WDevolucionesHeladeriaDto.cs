/*
 * Return of one supply item from a branch, with the quantity sent, the receiving data, and
 * confirmation and cancellation details.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WDevolucionesHeladeriaDto
    {
        public int NUM_DEVOLUCION { get; set; }
        public string COD_SUCURSAL { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_INSUMO { get; set; }
        public decimal CANT_ENVIADA { get; set; }
        /// <summary>
        /// CANT_RECIBIDA, FECHA_RECIBIDA, CONFIRMADO and ANULADO are nullable, so a return not yet
        /// received or reviewed can leave them unset, unlike the required sent quantity and date.
        /// </summary>
        public decimal? CANT_RECIBIDA { get; set; }
        public DateTime? FECHA_RECIBIDA { get; set; }
        public string COD_USUARIO { get; set; }
        public bool? CONFIRMADO { get; set; }
        public string MOTIVO { get; set; }
        public bool? ANULADO { get; set; }
        public string MOTIVO_ANULADO { get; set; }
        public string COD_SECCION_INVENT { get; set; }
        public string COD_ALMACEN { get; set; }
    }
}
