/*
 * One message entry of EnvioPaqueteResponseDto.mensajesList.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class PaqueteMensajeListDto
    {
        public bool advertencia { get; set; }
        /// <summary>
        /// Each Specified flag starts false, so a consumer that checks it treats the paired value
        /// as absent until it is set true; descripcion has none because null already marks it
        /// absent.
        /// </summary>
        public bool advertenciaSpecified { get; set; }
        public int numeroArchivo { get; set; }
        public bool numeroArchivoSpecified { get; set; }
        public int numeroDetalle { get; set; }
        public bool numeroDetalleSpecified { get; set; }
        public int codigo { get; set; }
        public bool codigoSpecified { get; set; }
        public string descripcion { get; set; }
    }
}
