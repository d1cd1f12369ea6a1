/*
 * One package send per branch, identified by SucursalId and FacturasEnvioPaqueteId, with an event
 * code, two reception codes, the send date and an EnvioMasivo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeFacturasEnvioPaqueteDto
    {
        public int SucursalId { get; set; }
        public int FacturasEnvioPaqueteId { get; set; }
        public int CodigoEvento { get; set; }
        public string CodigoRecepcionEnvio { get; set; }
        public string CodigoRecepcionValidacion { get; set; }
        public System.DateTime FechaEnvio { get; set; }
        public bool EnvioMasivo { get; set; }
    }
}
