/*
 * Links one FacturaCabeceraId to a package send under a SucursalId, with a message and a
 * Verificada flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturasEnvioPaqueteDetalleDto
    {
        public int SucursalId { get; set; }
        public int FacturasEnvioPaqueteId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public string Mensaje { get; set; }
        public bool Verificada { get; set; }
    }
}
