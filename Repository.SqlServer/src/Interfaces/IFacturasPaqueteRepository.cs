/*
 * Invoice package and offline listings.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IFacturasPaqueteRepository
    {
        /// <summary>
        /// The contingency package lookup takes one date and a numeric branch.
        /// </summary>
        List<ListaFacturaOfflineDto> Sfe_FacturasPaqueteContingenciaConsultas(DateTime pFecha, int SucII);
        /// <summary>
        /// Offline and unprocessed-online listings take a date plus optional search text defaulting
        /// to empty.
        /// </summary>
        List<ListaFacturaOfflineDto> Sfe_ListaFacturaOfflineConsultas(DateTime pFecha, string pBusqueda = "");
        List<ListaFacturaOfflineDto> Sfe_ListaFacturaOnlineNoProcesadaConsultas(DateTime pFecha, string pBusqueda = "");
        /// <summary>
        /// The report takes a date range, a branch string and a type. Each verification listing
        /// below takes only the range and the branch.
        /// </summary>
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineReporte(DateTime pFecha, DateTime pFecha2, string pSucursal, int pTipo);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOfflineVerificaEnviadaSIAT(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaAnuladaVerificaEnviadaSIAT(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaNoImpresaVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaAnuladaVerifica(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaOnlineNoEnviada(DateTime pFecha, DateTime pFecha2, string pSucursal);
        List<ListaReporteFacturaOfflineDto> Sfe_ListaFacturaofflineGeneraXML(DateTime pFecha, DateTime pFecha2, string pSucursal);
        /// <summary>
        /// Pending offline dates take no date, only a branch and a type.
        /// </summary>
        List<ListaFacturaOfflineDto> Sfe_ListaFechaOfflinePendiente(string pSucursal, int pTipo);
        /// <summary>
        /// Returns the modification rows that the invoice repository's online-modification insert
        /// and XML updates accept.
        /// </summary>
        List<FacturaModificaOnlineOffline> Sfe_ListaFacturaGenerarXML(DateTime pFecha, DateTime pFecha2, string pSucursal);
    }
}
