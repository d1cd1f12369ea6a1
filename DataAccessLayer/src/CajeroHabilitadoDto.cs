using System;

namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Snapshot of a cashier's open shift as shown on screen. It has no MontoInicio or closing
    /// data, unlike CajeroDto.
    /// </summary>
    public class CajeroHabilitadoDto
    {
        /// <summary>
        /// El Nro de Habilitación corresponde al primer cajero que abrió la caja,
        /// este número debe ser el mismo para todos los cajeros que atienden en la misma caja,
        /// ya que de esa manera tendremos un resumen de la venta por número de habilitación
        /// y no por cada cajero
        /// </summary>
        public int NroHablitacionCajero { get; set; }
        /// <summary>
        /// Es el usuario del cajero que abrió la caja.
        /// La pantalla debe proponer el ultimo usuario que usó esa caja para hacer la apertura su registro para ahorrar clics.
        /// </summary>
        public string CodUsuarioCajero { get; set; }
        public string Nombre { get; set; }
        public string Terminal { get; set; }        
        public DateTime FechaHora { get; set; }
        public bool Turno { get; set; }
        public string PuntoVenta { get; set; }
        public int PuntoVentaId { get; set; }
        /// <summary>
        /// Buying exchange rate in effect for the shift.
        /// </summary>
        public decimal CotizCompra { get; set; }

        public CajeroHabilitadoDto()
        {
        }
    }
}
