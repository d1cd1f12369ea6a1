/*
 * Reports an outcome through an int Success, a Data string and a MensajeError string.
 */
namespace DataAccessLayer.Pocos
{
    public partial class ResultadoDto
    {
        public int Success { get; set; }
        public string Data { get; set; }
        public string MensajeError { get; set; }
    }
}
