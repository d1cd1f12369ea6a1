/*
 * One row with Mesa, Cuenta and Comanda numbers, a decimal Monto and a FechaHoraRegistro
 * timestamp.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class MesasDto
    {
        public int Mesa { get; set; }
        public decimal Monto { get; set; }
        public int Cuenta { get; set; }
        public int Comanda { get; set; }
        public DateTime FechaHoraRegistro { get; set; }
    }
}
