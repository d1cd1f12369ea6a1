/*
 * Row with upper-case property names that ties an invoice, given by authorization number, number,
 * date and branch, to COD_CLIENTE and COD_EMPLEADO_INS, with a registration timestamp.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class WFacturInstitucionalDto
    {
        public string NUM_AUTORIZACION { get; set; }
        public int FACTURA { get; set; }
        public DateTime FECHA { get; set; }
        public string COD_SUCURSAL { get; set; }
        public string COD_CLIENTE { get; set; }
        public string COD_EMPLEADO_INS { get; set; }
        public DateTime FECHA_HORA_REGISTRO { get; set; }
    }
}
