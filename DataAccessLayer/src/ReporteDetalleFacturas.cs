/*
 * Holds one invoice detail report row with customer, employee, article, amount, branch and
 * authorization fields.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class ReporteDetalleFacturas
    {
        public string CodigoCliente { get; set; }
        public string CodigoEmpleado { get; set; }
        public DateTime Fecha { get; set; }
        public string Factura { get; set; }
        public string CI { get; set; }
        public string Nombres { get; set; }
        public string Apellidos { get; set; }
        public string Articulo { get; set; }
        /// <summary>
        /// Cantidad is an int, so fractional quantities cannot be represented.
        /// </summary>
        public int Cantidad { get; set; }
        /// <summary>
        /// Descuento, Cobrado and Saldo are double, so sums can drift; for example, 0.1 + 0.2 gives
        /// 0.30000000000000004.
        /// </summary>
        public double Descuento { get; set; }
        public double Cobrado { get; set; }
        public string CodigoControl { get; set; }
        public string NombreSucursal { get; set; }
        public double Saldo { get; set; }
        public bool Contado { get; set; }
        /// <summary>
        /// Anulado is a string, while Contado is a bool.
        /// </summary>
        public string Anulado { get; set; }
        public string NumAutorizacion { get; set; }
    }
}
