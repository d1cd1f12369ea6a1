/*
 * Links one invoice, by FacturaCabeceraId, to a FacturasEnvioPaqueteId within a branch, with a
 * message and a Verificada flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class SfeFacturasEnvioPaqueteDetalleDto
    {
        public int SucursalId { get; set; }
        public int FacturasEnvioPaqueteId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public string Mensaje { get; set; }
        public bool Verificada { get; set; }
    }
}
