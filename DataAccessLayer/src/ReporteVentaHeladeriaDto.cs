/*
 * Describes one report row with a string FECHA, COD_SAP and NOMBRE, plus decimal CANTIDAD and
 * COBRADO.
 */
namespace DataAccessLayer.Pocos
{
    public class ReporteVentaHeladeriaDto
    {
        public string FECHA { get; set; }
        public string COD_SAP { get; set; }
        public string NOMBRE { get; set; }
        public decimal CANTIDAD { get; set; }
        public decimal COBRADO { get; set; }
    }
}
