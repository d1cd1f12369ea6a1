/*
 * Pairs a company's NitEmpresa with one CodigoCaeb code and an activo flag.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ActividadesEconomicasEmpresaDto
    {
        public long NitEmpresa { get; set; }
        public string CodigoCaeb { get; set; }
        public bool activo { get; set; }
    }
}
