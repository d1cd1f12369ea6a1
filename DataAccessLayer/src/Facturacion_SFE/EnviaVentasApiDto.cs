/*
 * Batches many tables into one payload: each property is a list of a single row type, covering the
 * W-prefixed sales rows, Sfe invoice and note headers and details, emitted records, annulments,
 * modification records, cufd and cuis entries, package sends and digital signatures. Lists start
 * as null, so a receiver has to tell a missing list from an empty one, or normalise both before
 * iterating. Rows in different lists relate only through repeated key fields, such as SucursalId
 * with FacturaCabeceraId for the Sfe invoice types.
 */
using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class EnviaVentasApiDto
    {
        public List<WCajerosDto> CajerosDtos { get; set; }
        /// <summary>
        /// WFacturDto and its detail, combo and price-detail rows all repeat NUM_AUTORIZACION,
        /// FACTURA, FECHA, COMANDA and COD_SUCURSAL; nothing here enforces that every detail has a
        /// matching header.
        /// </summary>
        public List<WFacturDto> FacturDtos { get; set; }
        public List<WFacturDetalleDto> FacturDetalleDtos { get; set; }
        public List<WFacturInstitucionalDto> FacturInstitucionalDtos { get; set; }
        public List<WFacturDetalleComboEspecialDto> FacturDetalleComboEspecialDtos { get; set; }
        public List<WFacturDetallePrecioDetalleDto> FacturDetallePrecioDetalleDtos { get; set; }
        public List<WMotivoAnulacionFacturaDto> MotivoAnulacionFacturaDtos { get; set; }
        public List<SfeFacturaCabeceraDto> SfeFacturaCabeceraDtos { get; set; }
        public List<SfeFacturaDetalleDto> SfeFacturaDetalleDtos { get; set; }
        public List<SfeFacturasEmitidasDto> SfeFacturasEmitidasDtos { get; set; }
        public List<SfeFacturaModificaOnlineOfflineDto> SfeFacturaModificaOnlineOfflineDtos { get; set; }
        public List<SfeAnulaFacturaDto> SfeAnulaFacturaDtos { get; set; }
        public List<CufdDto> SfeCufdDtos { get; set; }
        public List<CuisDto> SfeCuisDtos { get; set; }

        // Envios de paquetes masivos.
        public List<SfeFacturasEnvioPaqueteDto> SfeFacturasEnvioPaqueteDtos { get; set; }
        /// <summary>
        /// Detail rows tie to their package through SucursalId plus FacturasEnvioPaqueteId, both
        /// present in SfeFacturasEnvioPaqueteDto.
        /// </summary>
        public List<SfeFacturasEnvioPaqueteDetalleDto> SfeFacturasEnvioPaqueteDetalleDtos { get; set; }

        public List<WFacturDetalleProdPackDto> FacturDetalleProdPackDtos { get; set; }
        public List<WProductoFechaCorta> ProductoFechaCortaDtos { get; set; }

        public List<SfeNotaCabeceraDto> SfeNotaCabeceraDtos { get; set; }
        public List<SfeNotaDetalleDto> SfeNotaDetalleDtos { get; set; }
        public List<SfeNotaEmitidasDto> SfeNotaEmitidasDtos { get; set; }
        public List<SfeAnulaNotaDto> SfeAnulaNotaDtos { get; set; }
        public List<WNotaCabeceraDto> NotaCabeceraDtos { get; set; }
        public List<WNotaDetalleDto> NotaDetalleDtos { get; set; }

        public List<FirmaDigitalDto> Sfe_FirmaDigitalDtos { get; set; }

   
    }
}
