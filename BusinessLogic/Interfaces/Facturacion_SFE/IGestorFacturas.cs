/*
 * Declares ten write operations, each returning a ResultadoDto. Several share a DTO type, so one
 * FacturacionIceSecInvDto, FacturacionIceSecInvMesaDto or FacturaEmitidaDto value can feed two
 * different calls.
 */
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace BusinessLogic.Interfaces.Facturacion_SFE
{
    public interface IGestorFacturas
    {
        ResultadoDto InsertIce(FacturacionIceDto pEntidad);
        ResultadoDto InsertIceSecInv(FacturacionIceSecInvDto pEntidad);
        ResultadoDto InsertIceSecInvSFE(FacturacionIceSecInvDto pEntidad);
        ResultadoDto InsertIceSecInvMesa(FacturacionIceSecInvMesaDto pEntidad);
        ResultadoDto UpdateRegMesaSecInvMesa(FacturacionIceSecInvMesaDto pEntidad);
        ResultadoDto InsertMensaje(FacturaErradaLogDto pEntidad);
        ResultadoDto InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad);
        ResultadoDto UpdateFacEmitida(FacturaEmitidaDto pEntidad);
        ResultadoDto UpdateFacEmitidaImpresion(FacturaEmitidaDto pEntidad);
        /// <summary>
        /// The only member with a second argument: an int pOpciones passed alongside the saldo
        /// request.
        /// </summary>
        ResultadoDto ActualizaSaldoEmpInstitucionaltUpdate(EmpInstitucionalSaldoRequestDto pEntidad, int pOpciones);
    }
}
