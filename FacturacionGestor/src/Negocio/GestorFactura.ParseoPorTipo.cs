/*
 * Fills an invoice header from company settings and the request, and builds the invoice with the
 * electronic or computerized parser based on the configured modality. The detail subtotals are
 * summed and rounded before being passed to the chosen parser.
 */
using FacturacionGestor.Interfaces;

namespace FacturacionGestor.Negocio
{
    public partial class GestorFactura : IGestorFactura
    {
        private void LlenarDatosFactura(dynamic factura, dynamic request)
        {
            // long.Parse throws if the configured tax ID is not all digits.
            factura.cabecera.nitEmisor = long.Parse(_NitEmpresa);
            factura.cabecera.razonSocialEmisor = _RazonSocialEmpresa;
            factura.cabecera.cufd = request.cufd;
            factura.cabecera.codigoSucursal = request.codigoSucursal;
            factura.cabecera.codigoPuntoVenta = request.codigoPuntoVenta;
            factura.cabecera.fechaEmision = request.fechaEnvio;
        }


        private object ParsearFacturaPorTipo(dynamic facturaRequestDto)
        {
            decimal totalDetalles = 0;
            foreach (var detalle in facturaRequestDto.factura.Detalle)
            {
                totalDetalles += detalle.subTotal;
            }


            // Default decimal rounding sends midpoints to the even digit, so 10.125 becomes 10.12.
            totalDetalles = decimal.Round(totalDetalles, 2);

            // Any modality other than 1 takes the computerized path.
            if(_CodigoModalidad == 1)
            {
                return ParsearFacturaElectronica(facturaRequestDto, totalDetalles);
            }
            else
            {
                return ParsearFacturaComputarizada(facturaRequestDto, totalDetalles);
            }

        }

    }
}
