/*
 * Holds one order line with its number, item code, dates, ordered, received and partial
 * quantities, status flags, and warehouse and PedidoSap references.
 */
using System;

namespace DataAccessLayer.Pocos
{
    public class PedidoCentralDto
    {
        public int NumPedido { get; set; }
        public string CodInsumo { get; set; }
        public DateTime Fecha { get; set; }
        public decimal Cantidad { get; set; }
        public decimal CantidadRecibida { get; set; }
        public bool Entregado { get; set; }
        public string CodSucursal { get; set; }
        public string CodUsuario { get; set; }
        public bool Confirmado { get; set; }
        public string CodProveedor { get; set; }
        public decimal SaldoActual { get; set; }
        /// <summary>
        /// FechaConfirmada is not nullable, so an unset value reads as DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime FechaConfirmada { get; set; }
        public decimal Parcial { get; set; }
        public string Referencia { get; set; }
        /// <summary>
        /// Turno is a bool, so it only records one of two states.
        /// </summary>
        public bool Turno { get; set; }
        public string CodAlmacen { get; set; }
        public string PedidoSap { get; set; }
    }
}
