/*
 * Generic envelopes: ResultDto returns string data, an integer success code and an error message;
 * RequestDto sends string Data, an integer Opcion and an Sp string.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ResultDto
    {
        public string data { get; set; }
        public int success { get; set; }
        public string mensajeError { get; set; }
    }

    public class RequestDto
    {
        public string Data { get; set; }
        public int Opcion { get; set; }
        public string Sp { get; set; }
    }
}
