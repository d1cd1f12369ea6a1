/*
 * One row of an offline invoice listing: display fields (date as a string, number, document, name,
 * total, gift-card amount) plus the xml, Cufd, Cafc, Cuf and sector code, keyed by SucursalId and
 * FacturaCabeceraId.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaFacturaOfflineDto
    {
        public string FechaEmision { get; set; }
        public int NumeroFactura { get; set; }
        public string NumeroDocumento { get; set; }
        public string NombreRazonSocial { get; set; }
        public decimal MontoTotal { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public string xml { get; set; }
        public string Cufd { get; set; }
        public string Cafc { get; set; }
        public string Cuf { get; set; }
        public int CodigoDocumentoSector { get; set; }
        public decimal MontoGiftCard { get; set; }
    }
}
