/*
 * Mutable holder for an employee found in a search, carrying identity, billing data, credit terms,
 * validity dates and two client codes. There is no logic; every property is set by whoever fills
 * it.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class BusquedaEmpleado
    {
        public string Empresa{ get; set; }
        public string Ci{ get; set; }

        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string Nit{ get; set; }
        

        public string RazonSocial { get; set; }
        public double Credito { get; set; }
        public double Descuento { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaCaducidad { get; set; }
        public double SaldoActual { get; set; }
        public string CodClienteEmp { get; set; }
        public string CodClienteIns { get; set; }
        /// <summary>
        /// Starts as false unless a caller sets it, so a new instance is not cash-only by default.
        /// </summary>
        public bool Contado { get; set; } = false;



        public BusquedaEmpleado()
        {
        }
    }
}
