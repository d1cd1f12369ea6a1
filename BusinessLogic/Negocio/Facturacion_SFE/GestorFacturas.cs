/*
 * Forwards each invoice write to one FacturasRepository created with the manager and adds no
 * checks of its own, so every method returns the repository's ResultadoDto unchanged. The ICE
 * inserts cover the plain, inventory-sequenced, SFE and table-order cases, and
 * UpdateRegMesaSecInvMesa later updates a table-order row. The two emission updates share
 * ActualizaFacEmitida and differ only in the option number they pass.
 */
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.Interfaces;
using Repository.SqlServer;

namespace BusinessLogic.Negocio.Facturacion_SFE
{
    /// <summary>
    /// Stores the invoices the sales screens issue, their emission data and SIAT's answers.
    /// </summary>
    public class GestorFacturas : IGestorFacturas
    {
        private readonly IFacturasRepository _FacturasRepository = new FacturasRepository();

        public ResultadoDto InsertIce(FacturacionIceDto pEntidad)
        {
            return _FacturasRepository.InsertIce(pEntidad);
        }

        public ResultadoDto InsertIceSecInv(FacturacionIceSecInvDto pEntidad)
        {
            return _FacturasRepository.InsertIceSecInv(pEntidad);
        }

        public ResultadoDto InsertIceSecInvSFE(FacturacionIceSecInvDto pEntidad)
        {
            return _FacturasRepository.InsertIceSecInvSFE(pEntidad);
        }

        public ResultadoDto InsertIceSecInvMesa(FacturacionIceSecInvMesaDto pEntidad)
        {
            return _FacturasRepository.InsertIceSecInvMesa(pEntidad);
        }

        public ResultadoDto UpdateRegMesaSecInvMesa(FacturacionIceSecInvMesaDto pEntidad)
        {
            return _FacturasRepository.UpdateRegMesaSecInvMesa(pEntidad);
        }

        /// <summary>
        /// Failed-invoice log entries go through the same repository as the invoices themselves.
        /// </summary>
        public ResultadoDto InsertMensaje(FacturaErradaLogDto pEntidad)
        {
            return _FacturasRepository.InsertMensaje(pEntidad);
        }

        public ResultadoDto InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad)
        {
            return _FacturasRepository.InsertSeguimientoMensaje(pEntidad);
        }

        /// <summary>
        /// Records the emission data (CUF, XML, reception code, sent to SIAT): option 1 of Sfe_ActualizaCuf.
        /// </summary>
        public ResultadoDto UpdateFacEmitida(FacturaEmitidaDto pEntidad)
        {
            // The literal 1 is the only difference from UpdateFacEmitidaImpresion, and both pass
            // the same DTO type.
            return _FacturasRepository.ActualizaFacEmitida(pEntidad, 1);
        }

        /// <summary>
        /// Records that the invoice was printed: option 2 of Sfe_ActualizaCuf.
        /// </summary>
        public ResultadoDto UpdateFacEmitidaImpresion(FacturaEmitidaDto pEntidad)
        {
            return _FacturasRepository.ActualizaFacEmitida(pEntidad, 2);
        }

        public ResultadoDto ActualizaSaldoEmpInstitucionaltUpdate(EmpInstitucionalSaldoRequestDto pEntidad, int pOpciones)
        {
            // pOpciones is forwarded untouched, so the caller picks the repository option, unlike
            // the two updates above, which fix it in code.
            return _FacturasRepository.ActualizaSaldoEmpInstitucionaltUpdate(pEntidad, pOpciones);
        }
    }
}
