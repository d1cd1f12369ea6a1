/*
 * One emitted-invoice record keyed by SucursalId and FacturaCabeceraId: dates, number, Cuf, xml
 * and reception code, a byte TipoEmision limited to 0 through 255, and the EnviadoSin,
 * FacturaPorContingencia and Impresion flags.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeFacturasEmitidasDto
    {
        public System.DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public int NumeroFactura { get; set; }
        public System.DateTime FechaEmision { get; set; }
        public string Cuf { get; set; }
        public string xml { get; set; }
        public string CodigoRecepcion { get; set; }
        public byte TipoEmision { get; set; }
        public bool EnviadoSin { get; set; }
        public bool FacturaPorContingencia { get; set; }
        public bool Impresion { get; set; }
    }
}
