/*
 * Row keyed by FACTURA and NUM_AUTORIZACION that holds a MOTIVO text, plus COD_USUARIO,
 * FECHA_HORA, COMANDA, NRO_HABILITACION_CAJERO and COD_SUCURSAL, all with upper-case names.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class WMotivoAnulacionFacturaDto
    {
        public int FACTURA { get; set; }
        public string NUM_AUTORIZACION { get; set; }
        public string MOTIVO { get; set; }
        public string COD_USUARIO { get; set; }
        public DateTime FECHA_HORA { get; set; }
        public int COMANDA { get; set; }
        public int NRO_HABILITACION_CAJERO { get; set; }
        public string COD_SUCURSAL { get; set; }
    }
}
