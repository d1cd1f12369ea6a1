/*
 * Turns a dynamic invoice request into a typed computerized invoice, picking the class from the
 * header's sector document code. For the hotel and tourist-lodging sectors it converts the
 * request's factura into that class, fills shared data through LlenarDatosFactura, then sets the
 * header totals from the given montoTotal.
 */
using FacturacionComun;
using FacturacionGestor.Interfaces;
using FacturacionPoco.Entidades.Facturas;
using FacturacionPoco.Enums;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using FacturacionPoco;
using System.Transactions;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {
        /// <summary>
        /// Returns object, so callers must cast to the sector's class; montoTotal becomes both
        /// montoTotal and montoTotalMoneda.
        /// </summary>
        private object ParsearFacturaComputarizada(dynamic facturaRequestDto, decimal montoTotal)
        {
            TipoDocumentoSectorEnum tipoDocumentoSectorEnum = (TipoDocumentoSectorEnum)facturaRequestDto.factura.Cabecera.codigoDocumentoSector;
            switch (tipoDocumentoSectorEnum)
            {
                case TipoDocumentoSectorEnum.FacturaHotel:
                    // Serializing and then deserializing copies the dynamic factura into the typed
                    // class; only JSON property names matching that class carry over.
                    facturaComputarizadaHotel facturaComputarizada = JsonConvert.DeserializeObject<facturaComputarizadaHotel>(JsonConvert.SerializeObject(facturaRequestDto.factura).ToString());
                    LlenarDatosFactura(facturaComputarizada, facturaRequestDto);
                    // Totals are assigned after LlenarDatosFactura, so the passed total overrides
                    // any value already in the header.
                    facturaComputarizada.cabecera.montoTotal = montoTotal;
                    facturaComputarizada.cabecera.montoTotalMoneda = montoTotal;
                    // A null descuentoAdicional or montoGiftCard counts as zero. Example: total
                    // 500, discount 20, gift card 30 gives 450 subject to VAT.
                    facturaComputarizada.cabecera.montoTotalSujetoIva = montoTotal - (facturaComputarizada.cabecera.descuentoAdicional ?? 0) - (facturaComputarizada.cabecera.montoGiftCard ?? 0);
                    return facturaComputarizada;
                case TipoDocumentoSectorEnum.FacturaServicioTuristicoHospedaje:
                    facturaComputarizadaServicioTuristicoHospedaje facturaComputarizadaServicioTuristicosHospedaje = JsonConvert.DeserializeObject<facturaComputarizadaServicioTuristicoHospedaje>(JsonConvert.SerializeObject(facturaRequestDto.factura).ToString());
                    LlenarDatosFactura(facturaComputarizadaServicioTuristicosHospedaje, facturaRequestDto);
                    facturaComputarizadaServicioTuristicosHospedaje.cabecera.montoTotal = montoTotal;
                    facturaComputarizadaServicioTuristicosHospedaje.cabecera.montoTotalMoneda = montoTotal;
                    // Tourist lodging always gets zero subject to VAT, whatever the discounts.
                    facturaComputarizadaServicioTuristicosHospedaje.cabecera.montoTotalSujetoIva = 0;
                    return facturaComputarizadaServicioTuristicosHospedaje;
            }
            // Any other sector code yields null.
            return null;
        }
    }
}
