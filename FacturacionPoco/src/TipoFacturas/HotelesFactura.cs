using System.Collections.Generic;

namespace FacturacionPoco.TipoFacturas
{
    /// <summary>
    /// Factura del sector hotel tal como llega en la solicitud; se pasa por JSON a la clase del
    /// esquema del sector.
    /// </summary>
    public class HotelesFactura
    {
        public HotelesFacturaCabecera Cabecera { get; set; }
        public List<HotelesFacturaDetalle> Detalle { get; set; }
    }

    public class HotelesFacturaCabecera
    {
        public int numeroFactura { get; set; }
        public string cuf { get; set; }
        public int codigoDocumentoSector { get; set; }
    }

    public class HotelesFacturaDetalle
    {
        public decimal subTotal { get; set; }
    }
}
