/*
 * Template count record for a branch and date, with confirmation state and registration details.
 * Only the confirmation time is nullable.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class WConteoPlantillaHeladeriaDto
    {
        public DateTime FECHA { get; set; }
        public string COD_PLANTILLA { get; set; }
        public bool CONFIRMADO { get; set; }
        public string COD_SUCURSAL { get; set; }
        /// <summary>
        /// Nullable, so an unconfirmed count can carry no confirmation time instead of
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? FECHA_HORA_CONFIRMACION { get; set; }
        public string COD_USUARIO { get; set; }
        public DateTime FECHA_HORA_REGISTRO { get; set; }
    }
}
