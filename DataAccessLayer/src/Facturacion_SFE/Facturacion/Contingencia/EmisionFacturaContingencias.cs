/*
 * Holds SucursalId, ContingenciaId, two code strings, an emission date and an Activo flag. All
 * properties are public get/set with no logic of their own.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DataAccessLayer.Pocos.Facturacion_SFE.Facturacion.Contingencia
{
    public class EmisionFacturaContingencias
    {
        public int SucursalId { get; set; }
        public int ContingenciaId { get; set; }
        public string CodigoCafc { get; set; }
        public string Cufd { get; set; }
        /// <summary>
        /// The date is kept as text, separate from the DateTime in Fecha, and nothing keeps the two
        /// consistent.
        /// </summary>
        public string FechaEmision { get; set; }
        public DateTime Fecha { get; set; }
        public bool Activo { get; set; }
    }
}
