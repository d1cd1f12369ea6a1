/*
 * Groups the system code, environment, fiscal document code, cuis and cufd into one object.
 */
namespace FacturacionPoco.Base
{
    public class BaseServicio
    {
        public string codigoSistema { get; set; }
        public int codigoAmbiente { get; set; }
        public string cuis { get; set; }
        public string cufd { get; set; }
        public int codigoDocumentoFiscal { get; set; }
    }
}
