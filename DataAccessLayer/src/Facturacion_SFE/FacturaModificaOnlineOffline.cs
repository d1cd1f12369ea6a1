/*
 * Records one invoice whose cuf changed: the previous cuf and the new cuf, cufd and xml, with
 * number, SucursalId, FacturaCabeceraId, user code and a Fecha kept as a string.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class FacturaModificaOnlineOffline
    {
        public int FactModifId { get; set; }
        public string CufAnterior { get; set; }
        public string Fecha { get; set; }
        public int NumeroFactura { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public string CodUsuario { get; set; }
        public string CufNuevo { get; set; }
        public string xmlNuevo { get; set; }
        public string CufdNuevo { get; set; }
    }
}
