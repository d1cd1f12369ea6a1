/*
 * Groups two integer keys, a FechaAnulacion date and a Cuf string, and an unset FechaAnulacion
 * stays at DateTime.MinValue.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public partial class SfeAnulaNotaDto
    {
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public DateTime FechaAnulacion { get; set; }
        public string Cuf { get; set; }
    }
}
