/*
 * One row of an offline invoice report: date, Estado, Recepciona, Mensaje and branch name as
 * strings, the invoice number, document, name and total, plus the Cuf, the SucursalId and
 * FacturaCabeceraId key and an EnviadoSin flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaReporteFacturaOfflineDto
    {
        public string FechaEmision { get; set; }
        public int NumeroFactura { get; set; }
        public string NumeroDocumento { get; set; }
        public string NombreRazonSocial { get; set; }
        public decimal MontoTotal { get; set; }
        public string Estado { get; set; }
        public string Recepciona { get; set; }
        public string Mensaje { get; set; }
        public string Cuf { get; set; }
        public string Sucursal { get; set; }
        public int FacturaCabeceraId { get; set; }
        public int SucursalId { get; set; }
        public bool EnviadoSin { get; set; }
    }
}
