using System;

namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Full cash register session, from opening to closing with the declared amounts.
    /// </summary>
    public class CajeroDto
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
        /// <summary>
        /// Pemite identificar si la caja está abierta o no. 
        /// </summary>
        public bool Activo { get; set; }
        public string Terminal { get; set; }
        /// <summary>
        /// Este campo debe propoerner la pantalla, pero debe ser editable, la fecha puede ser incluso retroactiva
        /// </summary>
        public DateTime FechaHora { get; set; }
        /// <summary>
        /// Corresponde a los Bs que un operador tiene para dar cambio, este campo deben ser editable,
        /// si no se ingresa nada, se pondrá el monto en cero.
        /// </summary>
        public decimal MontoInicio { get; set; }
        public string CodUsuario { get; set; }
        /// <summary>
        /// FechaHoraCerrado and the declared amounts only carry meaning once Cerrado is true.
        /// </summary>
        public bool Cerrado { get; set; }
        public DateTime FechaHoraCerrado { get; set; }
        public decimal DeclaradoBs { get; set; }
        /// <summary>
        /// Declared in dollars. CotizCompra is the rate for converting it to Bs.
        /// </summary>
        public decimal DeclaradoUs { get; set; }
        public bool Turno { get; set; }
        public decimal CotizCompra { get; set; }
        public decimal Diferencia { get; set; }
        public bool AtencionMesa { get; set; }
        public decimal GastoBs { get; set; }

        /// <summary>
        /// Card total. It starts at zero, so sessions with no card sales need no assignment.
        /// </summary>
        public decimal Tarjeta { get; set; } = 0;

        public CajeroDto()
        {
        }
    }
}
