/*
 * Holds an emitted note's data for anulación: branch and header ids, note number, cuf, XML, buyer
 * name and document, and the returned and original totals.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_NotaCredDebEmitidaAnulacionDto
    {
        /// <summary>
        /// Dates here are strings, so their format is set by whatever fills them.
        /// </summary>
        public string Fecha { get; set; }
        public int SucursalId { get; set; }
        public int NotaCabeceraId { get; set; }
        public int NumeroNotaCreditoDebito { get; set; }
        public string FechaEmision { get; set; }
        public string Cuf { get; set; }
        public string Xml { get; set; }
        public string NombreRazonSocial { get; set; }
        public string NumeroDocumento { get; set; }
        public decimal MontoTotalDevuelto { get; set; }
        public decimal MontoTotalOriginal { get; set; }
    }
}
