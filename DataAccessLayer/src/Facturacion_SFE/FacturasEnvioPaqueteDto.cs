/*
 * Header of one package send, keyed by SucursalId and FacturasEnvioPaqueteId, the same pair
 * FacturasEnvioPaqueteDetalleDto carries. It keeps separate reception codes for the send and for
 * validation.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturasEnvioPaqueteDto
    {
        public int SucursalId { get; set; }
        public int FacturasEnvioPaqueteId { get; set; }
        public int CodigoEvento { get; set; }
        public string CodigoRecepcionEnvio { get; set; }
        public string CodigoRecepcionValidacion { get; set; }
        public DateTime FechaEnvio { get; set; }
        public bool EnvioMasivo { get; set; }

    }
}
