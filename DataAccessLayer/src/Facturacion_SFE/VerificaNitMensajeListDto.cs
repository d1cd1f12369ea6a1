/*
 * One message of a NIT check: a codigo, its Specified flag and descripcion text.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class VerificaNitMensajeListDto
    {
        public int codigo { get; set; }
        public bool codigoSpecified { get; set; }
        public string descripcion { get; set; }
    }
}
