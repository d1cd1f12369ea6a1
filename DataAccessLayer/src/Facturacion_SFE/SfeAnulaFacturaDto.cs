/*
 * Minimal annulment record: the SucursalId and FacturaCabeceraId key, the annulment date and the
 * Cuf.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeAnulaFacturaDto
    {
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public System.DateTime FechaAnulacion { get; set; }
        public string Cuf { get; set; }
    }
}
