/*
 * Declares the operations a credit/debit adjustment manager offers callers: annulment, two
 * reception paths with different request types, code generation, XML generation, and status and
 * communication checks. Every member returns a Task except GenerarXmlSfe.
 */
using System.Threading.Tasks;
using CreditoDebito;
using FacturacionComun.Comun;
using FacturacionGestor.Request;
using FacturacionPoco;
using FacturacionPoco.Request;

namespace FacturacionGestor.Interfaces
{
    /// <summary>
    /// Interfaz para el gestor de notas de crédito/débito (documentos de ajuste).
    /// </summary>
    public interface IGestorDebitoCredito
    {
        Task<anulacionDocumentoAjusteResponse> AnulacionFactura(solicitudAnulacion request);
        Task<Resultado> RecepcionFactura(CompDebitoCreditoRecepcionRequest request);
        Task<string> GenerarCuf(CufRequest pCufRequest);
        /// <summary>
        /// This is the only synchronous member, so it returns the XML result directly and an
        /// implementation cannot await inside it.
        /// </summary>
        XmlGeneradoResponseDto GenerarXmlSfe(NotaCreditoDebitoRequestDto pRequest);
        Task<verificarComunicacionResponse> VerificacionComunicacion(verificarComunicacion request);
        Task<verificacionEstadoDocumentoAjusteResponse> VerificacionEstado(solicitudVerificacionEstado request);
        Task<Resultado> ElectronicaRecepcionFactura(ElecDebitoCreditoRecepcionRequest request);
    }
}
