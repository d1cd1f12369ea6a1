using System.Collections.Generic;

namespace FacturacionPoco.TipoFacturas
{
    /// <summary>
    /// Factura del sector servicio turistico y hospedaje tal como llega en la solicitud; se pasa por JSON a la clase del
    /// esquema del sector.
    /// </summary>
    public class ServicioTuristicoHospedajeFactura
    {
        public ServicioTuristicoHospedajeFacturaCabecera Cabecera { get; set; }
        public List<ServicioTuristicoHospedajeFacturaDetalle> Detalle { get; set; }
    }

    public class ServicioTuristicoHospedajeFacturaCabecera
    {
        public int numeroFactura { get; set; }
        public string cuf { get; set; }
        public int codigoDocumentoSector { get; set; }
    }

    public class ServicioTuristicoHospedajeFacturaDetalle
    {
        public decimal subTotal { get; set; }
    }
}
