/*
 * Extends MaterialUsoProduccionDto with one CodSeccionInvent string, which is null until set.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class MaterialUsoProduccionSecInvDto : MaterialUsoProduccionDto
    {
        public string CodSeccionInvent { get; set; }
    }
}
