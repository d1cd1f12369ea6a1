/*
 * Holds CodigoIdSin with DescripcionIdSin beside CodigoId with DescripcionId, all four as strings.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class HomologacionMostrarDatosDto
    {
        public string CodigoIdSin { get; set; }
        public string DescripcionIdSin { get; set; }
        public string CodigoId { get; set; }
        public string DescripcionId { get; set; }
    }
}
