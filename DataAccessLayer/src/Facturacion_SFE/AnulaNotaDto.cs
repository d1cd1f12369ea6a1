/*
 * Request to annul one note, keyed by SucursalId and NotaCabeceraId, with the date, cuf, reason
 * text and user code.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnulaNotaDto
    {
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public DateTime FechaAnulacion { get; set; }
        public string cuf { get; set; }
        public string Motivo { get; set; }
        public string CodUsuario { get; set; }
    }
}
