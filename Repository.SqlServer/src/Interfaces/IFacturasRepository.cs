/*
 * Invoice persistence. Queries return headers and reprint or XML data. Inserts cover standard, ICE
 * and several ICE sequence variants, some with SFE counterparts. Updates cover modified online
 * invoices and their XML, emitted-invoice status and package delivery. Error and tracking logs,
 * deletion of an unemitted invoice and an institutional employee balance update are also included.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IFacturasRepository
    {
        List<FacturaCompraVentaCabeceraDto> Sfe_FacturasConsultas(int pOpciones, bool pActivo, string pBusqueda = "");
        /// <summary>
        /// This overload is told apart by its DateTime parameter, and it returns one ResultadoDto
        /// instead of header rows.
        /// </summary>
        ResultadoDto Sfe_FacturasConsultas(int pOpciones, DateTime pFecha, string pBusqueda = "");
        List<Sfe_FacturaIceCabeceraDto> Sfe_FacturasIceCabeceraReimprime(int pOpciones, int pBusqueda);
        List<Sfe_FacturaIceDetalleDto> Sfe_FacturasIceDetalleReimprime(int pOpciones, int pBusqueda);
        /// <summary>
        /// The XML lookups find the invoice by CUF, branch id and invoice id together.
        /// </summary>
        List<Sfe_FacturaIceCabeceraDto> Sfe_FacturasIceCabeceraObtieneXML(string cuf, int sucuralID, int FacturaID);
        List<Sfe_FacturaIceDetalleDto> Sfe_FacturasIceDetalleObtieneXML(string cuf, int sucuralID, int FacturaID);
        ResultadoDto InsertStandard(FacturacionStandardDto pEntidad);
        ResultadoDto UpdateStandard(FacturacionStandardDto pEntidad);
        ResultadoDto InsertIce(FacturacionIceDto pEntidad);
        ResultadoDto InsertIceSFE(FacturacionIceDto pEntidad);
        ResultadoDto InsertIceSecInv(FacturacionIceSecInvDto pEntidad);
        ResultadoDto InsertIceSecInvSFE(FacturacionIceSecInvDto pEntidad);
        ResultadoDto InsertIceSecInvMesa(FacturacionIceSecInvMesaDto pEntidad);
        ResultadoDto UpdateRegMesaSecInvMesa(FacturacionIceSecInvMesaDto pEntidad);
        ResultadoDto InsertIceSecInvMesaSFE(FacturacionIceSecInvMesaDto pEntidad);
        /// <summary>
        /// Writes a whole list of modified invoices under one option code.
        /// </summary>
        ResultadoDto InsertaFactOnlineModif(List<FacturaModificaOnlineOffline> pEntidad, int pOpciones);
        ResultadoDto UpdateXMLModif(FacturaModificaOnlineOffline pEntidad);
        ResultadoDto UpdatecufdXMLModif(FacturaModificaOnlineOffline pEntidad);
        ResultadoDto InsertMensaje(FacturaErradaLogDto pEntidad);
        ResultadoDto InsertSeguimientoMensaje(FacSeguimientoLogDto pEntidad);
        ResultadoDto UpdateIce(FacturacionIceDto pEntidad);
        ResultadoDto ActualizaFacEmitida(FacturaEmitidaDto pEntidad, int pOpciones);
        /// <summary>
        /// The batch variant takes a list of emitted invoices and an option code.
        /// </summary>
        ResultadoDto FacturasEmitidasInsertUpdate(List<FacturaEmitidaDto> pEntidad, int pOpciones);
        /// <summary>
        /// The delivery update defaults its option to 3 when the caller omits it.
        /// </summary>
        ResultadoDto FacturasEmitidasActualizaEnviadoSin(EntidadEnvioPaqueteDto pEntidad, int pOpciones = 3);
        ResultadoDto DeleteFacturaNoEmitida(FacturaEmitidaDto pEntidad);
        ResultadoDto ActualizaSaldoEmpInstitucionaltUpdate(EmpInstitucionalSaldoRequestDto pEntidad, int pOpciones);
    }
}
