/*
 * Builds a typed electronic invoice from a dynamic request, choosing the invoice class from the
 * header's document sector code. Only the tourist lodging and hotel sectors are handled: the
 * request's factura is copied into the chosen class by a JSON round trip, passed with the request
 * to LlenarDatosFactura, and then its header totals are set from the montoTotal argument.
 */
using FacturacionGestor.Interfaces;
using FacturacionPoco.con_Normalizador;
using System.Security.Cryptography;
using FacturacionPoco.Enums;
using Newtonsoft.Json;
using Microsoft.Extensions.Configuration;
using System.Runtime.CompilerServices;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {
#region metodos privados
        private object ParsearFacturaElectronica(dynamic facturaRequestDto, decimal montoTotal)
        {
            // The sector code is cast straight to the enum, so a code matching no handled member
            // reaches the default case.
            TipoDocumentoSectorEnum tipoDocumentoSector = (TipoDocumentoSectorEnum)facturaRequestDto.factura.Cabecera.codigoDocumentoSector;
            switch (tipoDocumentoSector)
            {
                case TipoDocumentoSectorEnum.ServicioTuristicoHospedaje:
                    {
                        // Serializing the dynamic factura and deserializing it copies its fields
                        // into the typed class by property name.
                        facturaElectronicaServicioTuristicoHospedaje factura = JsonConvert.DeserializeObject<facturaElectronicaServicioTuristicoHospedaje>(JsonConvert.SerializeObject(facturaRequestDto.factura).ToString());

                        LlenarDatosFactura(factura, facturaRequestDto);
                        // These totals are set after LlenarDatosFactura, so the passed montoTotal
                        // is what the returned invoice holds.
                        factura.cabecera.montoTotal = montoTotal;
                        factura.cabecera.montoTotalMoneda = montoTotal;
                        factura.cabecera.montoTotalSujetoIva = 0; // para no sujeto a credito fiscal es 0
                        return factura;
                    }
                //16	Aplica al sector Hotel
                case TipoDocumentoSectorEnum.Hotel:
                    {
                        facturaElectronicaHotel factura = JsonConvert.DeserializeObject<facturaElectronicaHotel>(JsonConvert.SerializeObject(facturaRequestDto.factura).ToString());

                        LlenarDatosFactura(factura, facturaRequestDto);
                        factura.cabecera.montoTotal = montoTotal;
                        factura.cabecera.montoTotalMoneda = montoTotal;
                        // A missing discount or gift card counts as zero. For example, a total of
                        // 500 with a discount of 50 and a gift card of 100 gives 350 subject to VAT.
                        factura.cabecera.montoTotalSujetoIva = montoTotal - (factura.cabecera.descuentoAdicional ?? 0) - (factura.cabecera.montoGiftCard ?? 0);

                        return factura;
                    }
                default:
                    // Any other sector yields null, which callers must handle.
                    return null;
            }
        } 
#endregion
    }
}
