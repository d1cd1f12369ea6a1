/*
 * Reply holding a codigoCuf string and a transaction bool, which is false until set.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraCufNewResponseDto
    {
        public string codigoCuf { set; get; }
        public bool transaction { set; get; }
    }
}
