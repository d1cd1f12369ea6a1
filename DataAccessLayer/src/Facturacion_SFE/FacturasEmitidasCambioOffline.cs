/*
 * Carries an emitted invoice's key, number and dates plus the cuf it had before; it mirrors part
 * of SfeFacturasEmitidasDto, with Cuf renamed CufAnterior.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class FacturasEmitidasCambioOffline
    {
        public System.DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public int NumeroFactura { get; set; }
        public System.DateTime FechaEmision { get; set; }
        public string CufAnterior { get; set; }
    }
}
