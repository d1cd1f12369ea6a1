/*
 * Holds one invoice summary row with company, employee, date, number, control code and customer
 * identity. It also has two double amounts, a bool Contado and a string Anulado.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class ReporteResumenFacturas
    {
        public string CodigoEmpresa { get; set; }
        public string CodigoEmpleado { get; set; }
        public DateTime Fecha { get; set; }
        public string NumeroFactura { get; set; }
        public string CodigoControl { get; set; }
        public string Ci { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        /// <summary>
        /// Cobrado and SaldoCredito are double, so compare them with a tolerance rather than exact
        /// equality.
        /// </summary>
        public double Cobrado { get; set; }
        public double SaldoCredito { get; set; }
        public bool Contado { get; set; }
        public string Anulado { get; set; }
    }
}
