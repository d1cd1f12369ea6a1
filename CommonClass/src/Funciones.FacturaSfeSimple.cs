/*
 * Prints a short, simplified invoice ticket. It shows the company and branch header, the customer,
 * NIT, invoice number, date, net amount and a QR code for a verification URL built from the
 * invoice's NIT, CUF and number. The QR is generated into a file under a fixed folder, read back
 * into memory and attached as the ticket's header image before the ticket goes to the printer that
 * Ticket2 names. A separate CreaTicket instance then issues the paper cut. Any exception becomes a
 * message box and an error-carrying result instead of being rethrown.
 */
using ThoughtWorks.QRCode.Codec;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace CommonClass
{
    public partial class Funciones
    {

        #region Factura con y sin ice
        /// <summary>
        /// On success the result's Pie1 and Pie2 hold a success message and the print time. On
        /// failure Cabecera holds the exception message and both Pie fields are blank.
        /// </summary>
        public static DataAccessLayer.Pocos.Facturacion_SFE.FacturaImpresionDto ImpresionSfeSimple(DataAccessLayer.Pocos.Facturacion_SFE.FacturaConIceDto pfacturaDto,
            DataAccessLayer.Pocos.DatosEmpresaDto pDatosEmpresaDto, DataAccessLayer.Pocos.DatosSucursalDto pDatosSucursalDto,
            DataAccessLayer.Pocos.Facturacion_SFE.DatosComplementoImpresionDto pDatosComplementoImpresionDto,
            List<DataAccessLayer.Pocos.Facturacion_SFE.HomologacionUnidadDescripcionDto> pHomologacionUnidadDescripcionDtos,
            List<DataAccessLayer.Pocos.Facturacion_SFE.ObtenerUnidadesConProductoDto> _ObtenerUnidadesConProductoDtos,
            int pFuenteSize = 8, int pTipoEmision = 1, bool CopiaDigital = false)
        {
            // The font size goes into static state on UF before anything is built, so it outlasts
            // this call.
            UF.fuenteImpresion = pFuenteSize;
            DataAccessLayer.Pocos.Facturacion_SFE.FacturaImpresionDto _FacturaImpresionDto = new DataAccessLayer.Pocos.Facturacion_SFE.FacturaImpresionDto();
            CreaTicket PrintRecibo = new CreaTicket(true, "");
            try
            {
                //Ruta donde se guarda el código QR
                string rutaQr = @"C:\xmlpos";
                if (!Directory.Exists(rutaQr)) Directory.CreateDirectory(rutaQr);

                Ticket2 printer = new Ticket2();
                printer.SfeActivo = true;
                printer.AddHeaderLine(pDatosEmpresaDto.Nombre.Trim(), true);
                printer.AddHeaderLine("Sucursal " + pDatosSucursalDto.SucursalII, true);//Sucursal 1

                printer.AddSubHeaderLine("Nombre: " + pfacturaDto.cabecera.nombreRazonSocial);
                printer.AddSubHeaderLine("");
                printer.AddSubHeaderLine("NIT: " + pfacturaDto.cabecera.numeroDocumento + " " + pDatosComplementoImpresionDto.ComplementoCI);
                printer.AddSubHeaderLine("");
                printer.AddSubHeaderLine("FACTURA N°: " + pfacturaDto.cabecera.numeroFactura);
                printer.AddSubHeaderLine("");

                double subTotal = 0;
                double descuento = 0;
                double importeIce = 0;
                foreach (var fila in pfacturaDto.detalle)
                {
                    // Adding montoDescuento back to each row's subTotal gives the gross line
                    // amount; the summed discount is subtracted again below.
                    subTotal += Convert.ToDouble((fila.subTotal + fila.montoDescuento));
                    descuento += Convert.ToDouble((fila.montoDescuento));
                    if (fila.alicuotaEspecifica != null && fila.alicuotaEspecifica != 0)
                        importeIce += Convert.ToDouble((fila.montoIceEspecifico));
                    else
                        importeIce += Convert.ToDouble((fila.montoIcePorcentual));
                }

                // Example: rows with subTotal 90 and 50 and discounts 10 and 0 give subTotal 150
                // and descuento 10, so importe is 140. An additional discount of 5 makes it 135,
                // and a gift card of 20, counted only when Gifcard is true, leaves 115.
                double importe = subTotal - descuento;
                importe -= (double)pDatosComplementoImpresionDto.DescuentoAdicional;
                if (pDatosComplementoImpresionDto.Gifcard)
                    importe -= (double)pDatosComplementoImpresionDto.MontoGifcard;

                printer.AddSubHeaderLine("FECHA: " + pfacturaDto.cabecera.fechaEmision.ToString("dd/MM/yyyy"));
                printer.AddSubHeaderLine("");
                printer.AddSubHeaderLine("IMPORTE: " + importe.ToString("0.00"));

                // The same string is encoded in the QR and printed as text in the summary, so the
                // scanned link and the printed link match.
                string Url = pDatosComplementoImpresionDto.UrlParaQr +
                    "?nit=" + pfacturaDto.cabecera.nitEmisor +
                    "&cuf=" + pfacturaDto.cabecera.cuf.Trim() +
                    "&numero=" + pfacturaDto.cabecera.numeroFactura +
                    "&t=1";//tamaño de papel 11cms

                // The QR image is read back from the file below, so the folder must exist before
                // this call, which is why it is created first. The separator puts the image inside
                // that folder, where Path.Combine below reads it.
                generaQR(Url, 1, 15, rutaQr + System.IO.Path.DirectorySeparatorChar);

                string ruta = System.IO.Path.Combine(rutaQr, @"codigoqr.jpg");
                Image imagenQr = null;
                if (System.IO.File.Exists(ruta))
                {
                    // Copying into a new Bitmap lets the using block dispose the file-backed
                    // image, which releases codigoqr.jpg so a later call can overwrite it. If the
                    // file is missing, the ticket prints without a QR.
                    using (Image imagenArchivo = Image.FromFile(ruta))
                        imagenQr = new Bitmap(imagenArchivo);
                    printer.HeaderImage = imagenQr;
                }

                printer.AddSumaryLine("También puede ingresar a");
                printer.AddSumaryLine(Url);
                printer.AddSumaryLine("Si necesita ayuda, contáctenos");

                // Emission type 2 adds the offline notice footer; any other value prints no
                // footer.
                if (pTipoEmision == 2)
                {
                    printer.AddFooterLine("----------------------------------------------------");
                    printer.AddFooterLine("             **** Modalidad Offline ****     ");
                    printer.AddFooterLine("  Espere 42h para validar con Impuestos Nacionales");
                    printer.AddFooterLine("   Luego de ese tiempo consulte con la sucursal");
                }

                printer.PrintTicketSimple(printer.NombreImpresora());
                // The copy is disposed only after printing, because the printer holds it as
                // HeaderImage until the ticket is printed.
                if (imagenQr != null) imagenQr.Dispose();

                // The CreaTicket helper created at the start contributes only the paper cut; its
                // ticket text is cleared just before CortaTicket is called.
                PrintRecibo.ticket = "";

                PrintRecibo.CortaTicket();

                _FacturaImpresionDto.Pie1 = "Factura generada con éxito";
                // Pie2 records the local time of printing, not the invoice's fechaEmision shown on
                // the ticket.
                _FacturaImpresionDto.Pie2 = System.DateTime.Now.ToString("dd/MM/yyyy HH:mm");

                return _FacturaImpresionDto;
            }
            catch (Exception ex)
            {
                // The error is shown to the user and also returned, so the caller gets a result
                // object instead of an exception.
                MessageBox.Show(ex.Message, "Error en impresión");
                DataAccessLayer.Pocos.Facturacion_SFE.FacturaImpresionDto fidto = new DataAccessLayer.Pocos.Facturacion_SFE.FacturaImpresionDto();
                fidto.Cabecera = ex.Message;
                fidto.Pie1 = "";
                fidto.Pie2 = "";
                fidto.Grafico = null;

                return fidto;
            }
        }
        #endregion
    }
}
