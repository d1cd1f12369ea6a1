/*
 * Daily stock line for one supply item at a branch and date. It holds the starting, incoming,
 * transferred, wasted, refreshment, quality-control and final quantities, usage, sales, difference
 * and verification data.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WExistenciaDiariaHeladeriaDto
    {
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_INSUMO { get; set; }
        public string COD_PLANTILLA { get; set; }
        /// <summary>
        /// Every quantity is a nullable decimal, so an unset value stays null rather than 0. Code
        /// that adds these values must handle null explicitly.
        /// </summary>
        public decimal? INICIAL { get; set; }
        public decimal? CANT_INGRESO { get; set; }
        public decimal? CANT_TRASPASO { get; set; }
        public decimal? CANT_DESPERDICIADA { get; set; }
        public decimal? CANT_REFRIGERIO { get; set; }
        public decimal? CANT_CONTROL_CALIDAD { get; set; }
        public decimal? INVENTARIO_FINAL { get; set; }
        public decimal? USO { get; set; }
        public decimal? VENTAS { get; set; }
        public decimal? DIFERENCIA { get; set; }
        public decimal? CANT_VERIFICADA { get; set; }
        public string OBSERVACIONES { get; set; }
        /// <summary>
        /// PROCESADO and PENDIENTE are nullable bools, so they have three states: true, false and
        /// unset.
        /// </summary>
        public bool? PROCESADO { get; set; }
        public bool? PENDIENTE { get; set; }
        public DateTime? FECHA_CONFIRMACION { get; set; }
    }
}
