/*
 * One list entry that pairs an int code with its text description.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaDatosDto
    {
        public int codigoClasificador { get; set; }

        public string descripcion { get; set; }

        /// <summary>
        /// This is a separate bool, so setting codigoClasificador does not change it.
        /// </summary>
        public bool codigoClasificadorSpecified { get; set; }
    }
}
