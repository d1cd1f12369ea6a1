/*
 * Records an emitted credit or debit note: its ids, number, dates, cuf, XML, reception code, byte
 * emission type, and flags for whether it was sent and whether it was issued by contingencia.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_NotaCredDebEmitidaDtos
    {
        public string fecha { get; set; }
        public int sucursalId { get; set; }
        public int notaCabeceraId { get; set; }
        public int numeroNotaCreditoDebito { get; set; }
        public string fechaEmision { get; set; }
        public string cuf { get; set; }
        public string xml { get; set; }
        public string codigoRecepcion { get; set; }
        public byte tipoEmision { get; set; }
        public bool enviadoSin { get; set; }
        public bool facturaPorContingencia { get; set; }
    }
}
