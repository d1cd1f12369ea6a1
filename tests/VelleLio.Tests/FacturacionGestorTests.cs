using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using BusinessLogic.Negocio.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using DataAccessLayer.Pocos.Facturacion_SFE;
using FacturacionComun.Comun;
using FacturacionGestor.Negocio;
using FacturacionGestor.Request;
using FacturacionGestor.Utils;
using FacturacionPoco;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json.Linq;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// Starts the SIAT stand-in (stubs/SiatServicios) when nothing listens on 127.0.0.1:18085.
    /// </summary>
    public class SiatFixture : IDisposable
    {
        /// <summary>
        /// Stays null when something was already listening, so Dispose only stops a process this
        /// fixture started itself.
        /// </summary>
        private readonly Process proceso;

        /// <summary>
        /// Walks up from the test binary folder to the first ancestor that holds
        /// stubs/SiatServicios, builds that project, runs its Debug DLL and then waits for the
        /// port. If no ancestor has the folder, dir ends up null and building the path throws
        /// NullReferenceException.
        /// </summary>
        public SiatFixture()
        {
            if (Escucha()) return;
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "stubs", "SiatServicios"))) dir = dir.Parent;
            var proyecto = Path.Combine(dir.FullName, "stubs", "SiatServicios");
            // WaitForExit makes the build finish before the DLL is launched, so the run below
            // starts the freshly built output.
            Process.Start(new ProcessStartInfo("dotnet", "build -v q -nologo") { WorkingDirectory = proyecto, UseShellExecute = false }).WaitForExit();
            proceso = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(proyecto, "bin", "Debug", "SiatServicios.dll")) { UseShellExecute = false });
            // Polls up to 100 times with a 200 ms pause, about 20 seconds at most. The constructor
            // returns after that whether or not the port ever answered.
            for (int i = 0; i < 100 && !Escucha(); i++) System.Threading.Thread.Sleep(200);
        }

        /// <summary>
        /// Treats the service as up as soon as a TCP connection to the port opens. The connection
        /// is disposed at once, and no request is sent.
        /// </summary>
        private static bool Escucha()
        {
            // Only SocketException counts as not listening. Any other exception from the connect
            // propagates out of the fixture constructor.
            try { using (new TcpClient("127.0.0.1", 18085)) return true; } catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            // Kills the process only if this fixture started it and it is still running. A service
            // that was found already listening is left alone.
            if (proceso != null && !proceso.HasExited) proceso.Kill();
        }
    }

    /// <summary>
    /// xUnit creates one SiatFixture before the first test of this class and disposes it after the
    /// last one, so the service runs for the whole class.
    /// </summary>
    public class FacturacionGestorTests : IClassFixture<SiatFixture>
    {
        /// <summary>
        /// Shared configuration that every gestor and ObtenerRequest here is built from. Keys such
        /// as RecepcionFactura:CodigoSistema are read from it directly as well.
        /// </summary>
        private static readonly IConfiguration Config = ConfiguracionFacturacion.Configuracion;
        /// <summary>
        /// Starts at a random value from 1 to 999999, so runs against a long-lived service are
        /// unlikely to reuse invoice numbers. Factura increments it before use, so a start of 41
        /// makes the first invoice number 42.
        /// </summary>
        private static int numeroFactura = new Random().Next(1, 1000000);

        private static async Task<string> Token()
        {
            // Authenticates with fixed credentials and NIT on every call. Nothing is cached, so
            // each caller gets a newly issued token.
            var r = await new GestorAutenticacion(Config).Autenticar(new Autenticacion.DatosUsuarioRequest { usuario = "vellelio", clave = "vellelio", nit = 1020304050 });
            return r.tokenResult.token;
        }

        // A fresh gestor per call, as the program's NIT check (Principal.VerificaNitSin) builds one.
        private static GestorOperaciones Operaciones() => new GestorOperaciones(Config);

        /// <summary>
        /// The CUIS is requested first because the CUFD request carries cuis.codigo. With the
        /// defaults, both codes are for sucursal 0 and point of sale 0. The token is returned too,
        /// so tests that call token-taking Operaciones methods can reuse it.
        /// </summary>
        private static async Task<(string token, string cuis, Codigos.respuestaCufd cufd)> Codigos(int sucursal = 0, int puntoVenta = 0)
        {
            var token = await Token();
            var req = new ObtenerRequest(Config);
            var cuis = (await Operaciones().SolicitudCuis(req.ObtenerCuisRequest(new CuisRequestDto { codigoSucursal = sucursal, codigoPuntoVenta = puntoVenta }), token)).RespuestaCuis;
            var cufd = (await Operaciones().SolicitudCufd(req.ObtenerCufdRequest(new CufdRequestDto { codigoSucursal = sucursal, codigoPuntoVenta = puntoVenta, cuis = cuis.codigo }), token)).RespuestaCufd;
            return (token, cuis.codigo, cufd);
        }

        /// <summary>
        /// Serialises DatoAdicional to a JObject and reads one field as text. A missing field gives
        /// null instead of throwing, and FacturaFueraDeLinea relies on that.
        /// </summary>
        private static string Dato(Resultado r, string campo) => JObject.FromObject(r.DatoAdicional)[campo]?.ToString();

        // A computerised sales invoice as the program builds it, with its CUF.
        private static async Task<CompraVentaRequestDto> Factura(Codigos.respuestaCufd cufd, string cuis, int emision = 1)
        {
            // One timestamp with milliseconds is used both in the CUF request and in fechaEnvio,
            // so the CUF and the invoice carry the same date.
            var fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            // Interlocked keeps every invoice number unique, even when Factura is awaited from
            // several places in one test.
            var numero = System.Threading.Interlocked.Increment(ref numeroFactura);
            // The CUF is derived from the CUFD control code, emission type, sucursal 0, point of
            // sale 0, date and number. The DTO below repeats exactly these values so that the
            // service can match the CUF.
            var cuf = await new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno).GenerarCuf(new ObtenerRequest(Config).ObtenerCufRequest(new FacturacionPoco.CufRequestDto
            { CodigoControl = cufd.codigoControl, CodigoEmision = emision, CodigoPuntoVenta = 0, CodigoSucursal = 0, FechaEnvio = fecha, NumeroFactura = numero }));
            // Holds one line of 2 units at 12.5, so subTotal is 25. codigoEmision follows the
            // emision argument.
            return new CompraVentaRequestDto
            {
                codigoEmision = emision, codigoPuntoVenta = 0, codigoSucursal = 0, cufd = cufd.codigo, cuis = cuis, fechaEnvio = fecha, codigoControl = cufd.codigoControl,
                factura = new FacturaDto
                {
                    cabecera = new FacturaCompraVentaCabeceraDto
                    {
                        municipio = "La Paz", telefono = "2222222", numeroFactura = numero, cuf = cuf, direccion = cufd.direccion, nombreRazonSocial = "PEREZ",
                        codigoTipoDocumentoIdentidad = 1, numeroDocumento = "4537102", complemento = "", codigoCliente = "C1", codigoMetodoPago = 1,
                        codigoMoneda = 1, tipoCambio = 1, descuentoAdicional = 0, montoGiftCard = 0, leyenda = "Ley 453", usuario = "cajero", cafc = ""
                    },
                    detalle = new List<FacturaCompraVentaDetalleDto>
                    {
                        new FacturaCompraVentaDetalleDto { actividadEconomica = "561000", codigoProductoSin = 99100, codigoProducto = "P1", descripcion = "HELADO", cantidad = 2, unidadMedida = 58, precioUnitario = 12.5m, montoDescuento = 0, subTotal = 25, numeroSerie = "", numeroImei = "" }
                    }
                }
            };
        }

        [Fact]
        public async Task FacturaComputarizada_SeRecibeConsultaYAnula()
        {
            // Reception returns 908 and a codigoRecepcion. Annulment returns 905, and the status
            // query then reports 905 instead of 908.
            var (_, cuis, cufd) = await Codigos();
            var gestor = new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno);
            var req = new ObtenerRequest(Config);
            var dto = await Factura(cufd, cuis);
            var resultado = await gestor.RecepcionFactura(req.ObtenerComputarizadaRecepcionRequest(dto));
            Assert.True(resultado.Correcto, resultado.Notificacion);
            Assert.Equal(908, resultado.CodigoResultado);
            Assert.False(string.IsNullOrEmpty(Dato(resultado, "codigoRecepcion")));

            // The CUF was written into the cabecera by Factura, and it is the key for both the
            // status query and the annulment.
            var cuf = dto.factura.cabecera.cuf;
            var estado = await gestor.VerificacionEstado(req.ObtenerSolicitudVerificacionEstadoRequest(new VerificacionFacturaRequestDto { cuf = cuf, cufd = cufd.codigo, cuis = cuis }));
            Assert.Equal(908, estado.RespuestaServicioFacturacion.codigoEstado);

            var anulacion = await gestor.AnulacionFactura(req.ObtenerAnulacionRequest(new AnulacionRequestDto { cuf = cuf, cufd = cufd.codigo, cuis = cuis }));
            Assert.Equal(905, anulacion.RespuestaServicioFacturacion.codigoEstado);
            estado = await gestor.VerificacionEstado(req.ObtenerSolicitudVerificacionEstadoRequest(new VerificacionFacturaRequestDto { cuf = cuf, cufd = cufd.codigo, cuis = cuis }));
            Assert.Equal(905, estado.RespuestaServicioFacturacion.codigoEstado);

            // Annulling a CUF that no invoice of this test carries gives transaccion false and
            // code 906, not an exception.
            var desconocida = await gestor.AnulacionFactura(req.ObtenerAnulacionRequest(new AnulacionRequestDto { cuf = "CUF-DESCONOCIDO", cufd = cufd.codigo, cuis = cuis }));
            Assert.False(desconocida.RespuestaServicioFacturacion.transaccion);
            Assert.Equal(906, desconocida.RespuestaServicioFacturacion.codigoEstado);
        }

        [Fact]
        public async Task FacturaElectronicaIce_SeFirmaRecibeYConsulta()
        {
            var (_, cuis, cufd) = await Codigos();
            var fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            var gestor = new GestorIce(Config, ConfiguracionFacturacion.Entorno);
            // The ICE gestor has its own CufRequest, which also carries the NIT, modality, sector
            // 14 and invoice type. The number 7 and the date must be the same ones the cabecera
            // below declares.
            var cuf = await gestor.GenerarCuf(new FacturacionPoco.Request.CufRequest { Nit = 1020304050, FechaEnvio = fecha, CodigoModalidad = 1, CodigoEmision = 1, TipoFactura = 1, CodigoDocumentoSector = 14, NumeroFactura = 7, CodigoControl = cufd.codigoControl });
            // Amounts: 2 units at 15 make 30. montoIceEspecifico 1 is alicuotaEspecifica 0.5 times
            // cantidadIce 2, montoTotalSujetoIva is 30 − 1 = 29, and precioNetoVentaIce is 30 −
            // 3.9 = 26.1.
            var request = new ElecAlcanceIceRecepcionRequest
            {
                codigoAmbiente = 2, codigoDocumentoSector = 14, codigoEmision = 1, codigoModalidad = 1, codigoPuntoVentaSpecified = true, codigoSistema = Config["RecepcionFactura:CodigoSistema"],
                cufd = cufd.codigo, cuis = cuis, nit = 1020304050, tipoFacturaDocumento = 1, fechaEnvio = fecha, TipoFactura = 6, Empresa = 1,
                Factura = new FacturacionPoco.Electronica.facturaElectronicaAlcanzadaIce
                {
                    cabecera = new FacturacionPoco.Computarizada.facturaComputarizadaAlcanzadaIceCabecera
                    {
                        nitEmisor = "1020304050", razonSocialEmisor = "VELLELIO S.R.L.", municipio = "La Paz", telefono = "2222222", numeroFactura = "7", cuf = cuf, cufd = cufd.codigo,
                        codigoSucursal = "0", direccion = cufd.direccion, codigoPuntoVenta = "0", nombreRazonSocial = "PEREZ", codigoTipoDocumentoIdentidad = "1", numeroDocumento = "4537102",
                        complemento = "", codigoCliente = "C1", codigoMetodoPago = "1", montoTotal = 30, montoIceEspecifico = 1, montoIcePorcentual = 0, montoTotalSujetoIva = 29,
                        codigoMoneda = "1", tipoCambio = "1", montoTotalMoneda = 30, descuentoAdicional = 0, codigoExcepcion = "0", cafc = "", leyenda = "Ley 453", usuario = "cajero", codigoDocumentoSector = "14"
                    },
                    detalle = new[] { new FacturacionPoco.Computarizada.facturaComputarizadaAlcanzadaIceDetalle
                    {
                        actividadEconomica = "110300", codigoProductoSin = "99100", codigoProducto = "B1", descripcion = "CERVEZA", cantidad = 2, unidadMedida = "62", precioUnitario = 15, montoDescuento = 0,
                        subTotal = 30, marcaIce = "1", alicuotaIva = 3.9m, precioNetoVentaIce = 26.1m, alicuotaEspecifica = 0.5m, alicuotaPorcentual = 0, montoIceEspecifico = 1, montoIcePorcentual = 0, cantidadIce = 2
                    } }
                }
            };
            // Signing and sending happen inside ElectronicaRecepcionFactura. Only Correcto is
            // checked here, and the status query then expects 908.
            var resultado = await gestor.ElectronicaRecepcionFactura(request);
            Assert.True(resultado.Correcto, resultado.Notificacion);
            var estado = await gestor.ElectronicaVerificacionEstado(new ElectronicaIce.solicitudVerificacionEstado { cuf = cuf, cufd = cufd.codigo, cuis = cuis });
            Assert.Equal(908, estado.RespuestaServicioFacturacion.codigoEstado);
        }

        [Fact]
        public async Task NotaCreditoDebito_SeRecibeYConsulta()
        {
            var (_, cuis, cufd) = await Codigos();
            var fecha = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            var req = new ObtenerRequest(Config);
            var gestor = new GestorCreditoDebito(Config, ConfiguracionFacturacion.Entorno);
            // A credit/debit note takes its CUF from ObtenerCufNotaRequest rather than the
            // sales-invoice request. Its number, 8, matches numeroNotaCreditoDebito.
            var cuf = await gestor.GenerarCuf(req.ObtenerCufNotaRequest(new FacturacionPoco.CufRequestDto { CodigoControl = cufd.codigoControl, CodigoEmision = 1, FechaEnvio = fecha, NumeroFactura = 8 }));
            // One of the 2 units at 12.5 is returned, so montoTotalDevuelto is 12.5 out of the
            // original 25.
            var nota = req.ObtenerNotaCredDebRecepcionRequest(new NotaCreditoDebitoRequestDto
            {
                codigoEmision = 1, cufd = cufd.codigo, cuis = cuis, fechaEnvio = fecha, codigoControl = cufd.codigoControl,
                notaCreditoDebito = new NotaCreditoDebitoDto
                {
                    cabecera = new Sfe_NotaCredDebCabeceraDto
                    {
                        municipio = "La Paz", telefono = "2222222", numeroNotaCreditoDebito = 8, cuf = cuf, direccion = cufd.direccion, nombreRazonSocial = "PEREZ", codigoTipoDocumentoIdentidad = 1,
                        numeroDocumento = "4537102", complemento = "", codigoCliente = "C1", numeroFactura = 5, numeroAutorizacionCuf = "CUF-ORIGINAL", fechaEmisionFactura = fecha,
                        montoTotalOriginal = 25, montoTotalDevuelto = 12.5m, montoDescuentoCreditoDebito = 0, montoEfectivoCreditoDebito = 1.63m, codigoExcepcion = 0, leyenda = "Ley 453", usuario = "cajero"
                    },
                    detalle = new List<NotaCreditoDebitoDetalleDto>
                    {
                        new NotaCreditoDebitoDetalleDto { actividadEconomica = "561000", codigoProductoSin = 99100, codigoProducto = "P1", descripcion = "HELADO", cantidad = 1, unidadMedida = 58, precioUnitario = 12.5m, montoDescuento = 0, subTotal = 12.5m, codigoDetalleTransaccion = "2" }
                    }
                }
            });
            var resultado = await gestor.RecepcionFactura(nota);
            Assert.True(resultado.Correcto, resultado.Notificacion);
            var estado = await gestor.VerificacionEstado(new CreditoDebito.solicitudVerificacionEstado { cuf = cuf, cufd = cufd.codigo, cuis = cuis });
            Assert.Equal(908, estado.RespuestaServicioFacturacion.codigoEstado);

            // A sales invoice built afterwards on the same instance keeps the configured sector and type.
            var factura = req.ObtenerComputarizadaRecepcionRequest(await Factura(cufd, cuis));
            // The pair is expected to be (1, 1) even though the same ObtenerRequest was just used
            // for a note, so building the note must not leave its sector or type behind in req.
            Assert.Equal((1, 1), (factura.codigoDocumentoSector, factura.TipoFactura));
        }

        [Fact]
        public async Task FacturaFueraDeLinea_NoSeEnviaYDevuelveElCuf()
        {
            var (_, cuis, cufd) = await Codigos();
            // With emision 2, RecepcionFactura reports success without sending. DatoAdicional
            // holds the CUF and no codigoRecepcion, so Dato returns null for that field.
            var dto = await Factura(cufd, cuis, emision: 2);
            var resultado = await new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno).RecepcionFactura(new ObtenerRequest(Config).ObtenerComputarizadaRecepcionRequest(dto));
            Assert.True(resultado.Correcto);
            Assert.Equal(dto.factura.cabecera.cuf, Dato(resultado, "cuf"));
            Assert.Null(Dato(resultado, "codigoRecepcion"));
        }

        [Fact]
        public async Task PaqueteDeContingencia_SeRecibeYValida()
        {
            var (token, cuis, cufd) = await Codigos();
            // The significant event is registered first, over a one-hour window ending now. The
            // package must quote its codigoRecepcionEventoSignificativo as codigoEvento.
            var evento = await Operaciones().RegistroEventoSignificativo(new ObtenerRequest(Config).ObtenerRegistroEventoSignificativoRequest(new RegistroEventoSignificativoRequestDto
            { cuis = cuis, cufd = cufd.codigo, cufdEvento = cufd.codigo, codigoMotivoEvento = 1, descripcion = "CORTE DE INTERNET", fechaHoraInicioEvento = DateTime.Now.AddHours(-1), fechaHoraFinEvento = DateTime.Now }), token);
            var gestor = new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno);
            var req = new ObtenerRequest(Config);
            var xmls = new List<string>();
            // Two emission-2 invoices, each with its own number from Factura, are turned into XML.
            // cantidadFacturas below states the same count, 2.
            for (int i = 0; i < 2; i++) xmls.Add(gestor.GenerarXmlSfe(await Factura(cufd, cuis, emision: 2)).xml);
            var paquete = await gestor.RecepcionPaquete(req.ObtenerRecepcionPaqueteRequest(new CompraVentaRecepcionPaqueteRequestDto
            {
                listaFacturas = xmls,
                solicitudRecepcion = new SolicitudRecepcionPaqueteDto { cantidadFacturas = 2, codigoEvento = (int)evento.RespuestaListaEventos.codigoRecepcionEventoSignificativo, cufd = cufd.codigo, cuis = cuis, fechaEnvio = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff") }
            }));
            // Acceptance of the package gives 901 and a codigoRecepcion. Validating with that code
            // then gives 908.
            Assert.Equal(901, paquete.RespuestaServicioFacturacion.codigoEstado);
            var validacion = await gestor.ValidacionRecepcionPaquete(req.ObtenerValidacionRecepcionRequest(new ValidacionPaqueteMasivaRequestDto { codigoRecepcion = paquete.RespuestaServicioFacturacion.codigoRecepcion, cufd = cufd.codigo, cuis = cuis }));
            Assert.Equal(908, validacion.RespuestaServicioFacturacion.codigoEstado);
        }

        [Fact]
        public async Task RecepcionMasiva_ConFacturaRepetidaQuedaObservada()
        {
            var (_, cuis, cufd) = await Codigos();
            var gestor = new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno);
            var req = new ObtenerRequest(Config);
            // This XML is placed twice in the list, with a second emission-3 invoice between the
            // copies. That gives three entries, two of them identical.
            var xml = gestor.GenerarXmlSfe(await Factura(cufd, cuis, emision: 3)).xml;
            var masiva = await gestor.RecepcionMasiva(req.ObtenerRecepcionMasivaRequest(new CompraVentaRecepcionMasivaRequestDto
            {
                listaFacturas = new List<string> { xml, gestor.GenerarXmlSfe(await Factura(cufd, cuis, emision: 3)).xml, xml },
                solicitudRecepcion = new SolicitudRecepcionPaqueteDto { cantidadFacturas = 3, cufd = cufd.codigo, cuis = cuis, fechaEnvio = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff") }
            }));
            Assert.Equal(901, masiva.RespuestaServicioFacturacion.codigoEstado);
            var validacion = await gestor.ValidacionRecepcionMasiva(req.ObtenerValidacionRecepcionRequest(new ValidacionPaqueteMasivaRequestDto { codigoRecepcion = masiva.RespuestaServicioFacturacion.codigoRecepcion, cufd = cufd.codigo, cuis = cuis }));
            // Validation returns 904 with exactly one message, the single duplicated entry being
            // the only difference from a clean batch.
            Assert.Equal(904, validacion.RespuestaServicioFacturacion.codigoEstado);
            Assert.Single(validacion.RespuestaServicioFacturacion.mensajesList);
        }

        [Fact]
        public async Task CuisYCufd_SeEmitenVigentes()
        {
            // Uses sucursal 1. The CUFD must be in force, with fechaVigencia later than now, and
            // its control code must be exactly 15 characters long.
            var (_, cuis, cufd) = await Codigos(sucursal: 1);
            Assert.False(string.IsNullOrEmpty(cuis));
            Assert.True(cufd.transaccion);
            Assert.True(cufd.fechaVigencia > DateTime.Now);
            Assert.Equal(15, cufd.codigoControl.Length);
        }

        [Fact]
        public async Task PuntoDeVenta_SeRegistraListaYCierra()
        {
            // Uses sucursal 2. The point of sale is registered, must appear by code and name in
            // the listing, and can be closed only once: the second close reports transaccion
            // false.
            var (token, cuis, _) = await Codigos(sucursal: 2);
            var req = new ObtenerRequest(Config);
            var registro = await Operaciones().RegistroPuntosVenta(req.ObtenerRegistroPuntoVentaRequest(new RegistroPuntoVentaRequestDto { codigoSucursal = 2, codigoTipoPuntoVenta = 2, cuis = cuis, descripcion = "CAJA 2", nombrePuntoVenta = "CAJA 2" }), token);
            var codigo = registro.RespuestaRegistroPuntoVenta.codigoPuntoVenta;
            var lista = await Operaciones().ConsultaPuntoVenta(req.ObtenerConsultaEventoRequest(new ConsultaPuntoVentaDto { codigoSucursal = 2, cuis = cuis }), token);
            Assert.Contains(lista.RespuestaConsultaPuntoVenta.listaPuntosVentas, p => p.codigoPuntoVenta == codigo && p.nombrePuntoVenta == "CAJA 2");
            var cierre = new CierrePuntoVentaRequestDto { codigoSucursal = 2, codigoPuntoVenta = codigo, cuis = cuis };
            Assert.True((await Operaciones().CierrePuntosVenta(req.ObtenerCierrePuntoVentaRequest(cierre), token)).RespuestaCierrePuntoVenta.transaccion);
            Assert.False((await Operaciones().CierrePuntosVenta(req.ObtenerCierrePuntoVentaRequest(cierre), token)).RespuestaCierrePuntoVenta.transaccion);
        }

        [Fact]
        public async Task EventoSignificativo_SeRegistraYConsulta()
        {
            // Uses sucursal 3. The query asks for inicio's date, not today's, so an event that
            // starts before midnight is still found on the day it was registered.
            var (token, cuis, cufd) = await Codigos(sucursal: 3);
            var req = new ObtenerRequest(Config);
            DateTime inicio = DateTime.Now.AddMinutes(-30);
            var registro = await Operaciones().RegistroEventoSignificativo(req.ObtenerRegistroEventoSignificativoRequest(new RegistroEventoSignificativoRequestDto
            { codigoSucursal = 3, cuis = cuis, cufd = cufd.codigo, cufdEvento = cufd.codigo, codigoMotivoEvento = 2, descripcion = "SIN ENERGIA", fechaHoraInicioEvento = inicio, fechaHoraFinEvento = DateTime.Now }), token);
            Assert.True(registro.RespuestaListaEventos.transaccion);
            var consulta = await Operaciones().ConsultaEventoSignificativo(req.ObtenerConsultaEventoRequest(new ConsultaEventoRequestDto
            { codigoSucursal = 3, cuis = cuis, cufd = cufd.codigo, fechaEvento = inicio.ToString("yyyy-MM-dd") }), token);
            Assert.Contains(consulta.RespuestaListaEventos.listaCodigos, e => e.codigoRecepcionEventoSignificativo == registro.RespuestaListaEventos.codigoRecepcionEventoSignificativo && e.descripcion == "SIN ENERGIA");
        }

        [Fact]
        public async Task CierreDeOperaciones_DaDeBajaElCuis()
        {
            // Uses sucursal 4, which no other test here touches. After the closing, asking for a
            // CUFD with the same CUIS gives transaccion false.
            var (token, cuis, _) = await Codigos(sucursal: 4);
            var req = new ObtenerRequest(Config);
            var cierre = await Operaciones().CierreOperacionesSistema(req.ObtenerCierreSistemaRequest(new CierreSistemaRequestDto { codigoSucursal = 4, cuis = cuis }), token);
            Assert.Equal(Config["RecepcionFactura:CodigoSistema"], cierre.RespuestaCierreSistemas.codigoSistema);
            var cufd = await Operaciones().SolicitudCufd(req.ObtenerCufdRequest(new CufdRequestDto { codigoSucursal = 4, cuis = cuis }), token);
            Assert.False(cufd.RespuestaCufd.transaccion);
        }

        [Fact]
        public async Task VerificarNit_ConocidoYDesconocido()
        {
            var (token, cuis, _) = await Codigos();
            var req = new ObtenerRequest(Config);
            // Checks a NIT the service accepts against "123". The rejected one gives transaccion
            // false, and its first message carries code 994.
            var conocido = await Operaciones().VerificarNit(req.ObtenerVerificaNitClienteRequest(new VerificaNitClienteRequestDto { cuis = cuis, nitParaVerificacion = "4537102018" }), token);
            Assert.True(conocido.RespuestaVerificarNit.transaccion);
            var desconocido = await Operaciones().VerificarNit(req.ObtenerVerificaNitClienteRequest(new VerificaNitClienteRequestDto { cuis = cuis, nitParaVerificacion = "123" }), token);
            Assert.False(desconocido.RespuestaVerificarNit.transaccion);
            Assert.Equal(994, desconocido.RespuestaVerificarNit.mensajesList[0].codigo);
        }

        [Fact]
        public async Task EnviarFacturaCliente_LlegaAlBuzonConElArchivo()
        {
            // Eight hex characters of a new Guid make the address unique, so the mailbox read
            // below can only see this message.
            string para = "cliente" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@vellelio.local";
            var r = await Operaciones().EnviarFacturaCliente(new FacturacionPoco.Operaciones.EnviarFacturaRequest
            { CorreoDestino = para, Asunto = "Factura 9", Mensaje = "Su factura", NombreArchivo = "factura9.pdf", Archivo = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4 factura 9") });
            Assert.True(r.Correcto, r.Notificacion);
            // The attachment name must appear in what CommonClassTests.CorreoRecibido returns for
            // that address.
            Assert.Contains("factura9.pdf", CommonClassTests.CorreoRecibido(para));
        }

        [Fact]
        public async Task VerificarComunicacion_YFechaHora()
        {
            var token = await Token();
            // VerificarConexion needs the token, while VerificacionComunicacion on
            // GestorCompraVenta is called without one. Both must report transaccion true.
            Assert.True((await Operaciones().VerificarConexion(token)).@return.transaccion);
            Assert.True((await new GestorCompraVenta(Config, ConfiguracionFacturacion.Entorno).VerificacionComunicacion()).@return.transaccion);
            var fecha = new ApiSincronizacionServices { Token = token }.ObtenerFechaHoraSin(new ListaRequestDto { codigoSistema = "S", nit = 1020304050 }, true);
            Assert.True(fecha.transaccion);
            // The service clock must be within one minute of the local clock, in either direction.
            Assert.True(Math.Abs((fecha.fechaHora - DateTime.Now).TotalMinutes) < 1);
        }

        [Fact]
        public async Task FacturacionIceServices_RecibeFacturaComoLasPantallasDeVenta()
        {
            var (_, cuis, cufd) = await Codigos();
            var dto = await Factura(cufd, cuis);
            // solicitud holds dto.factura itself, so the emitter, CUFD, emission date and totals
            // filled in below are part of what is sent. The total of 25 is the 2 × 12.5 line from
            // Factura.
            var solicitud = new FacturaStandardRequestDto
            {
                codigoAmbiente = 2, codigoDocumentoSector = 1, codigoEmision = 1, codigoModalidad = 2, codigoPuntoVenta = 0, codigoPuntoVentaSpecified = true,
                codigoSistema = Config["RecepcionFactura:CodigoSistema"], codigoSucursal = 0, cufd = cufd.codigo, cuis = cuis, nit = 1020304050, tipoFacturaDocumento = 1,
                fechaEnvio = dto.fechaEnvio, tipoFactura = 1, codigoControl = cufd.codigoControl, empresa = 1, cuf = dto.factura.cabecera.cuf, factura = dto.factura
            };
            dto.factura.cabecera.nitEmisor = 1020304050;
            dto.factura.cabecera.razonSocialEmisor = "VELLELIO S.R.L.";
            dto.factura.cabecera.cufd = cufd.codigo;
            dto.factura.cabecera.fechaEmision = dto.fechaEnvio;
            dto.factura.cabecera.montoTotal = dto.factura.cabecera.montoTotalMoneda = dto.factura.cabecera.montoTotalSujetoIva = 25;
            // This path is synchronous and returns lower-case correcto, notificacion and
            // datoAdicional. datoAdicional is parsed from its string form to reach
            // codigoRecepcion.
            var respuesta = new FacturacionIceServices().RecepcionComputarizada<FacturaStandardRequestDto, FacturaResponseDto>(solicitud);
            Assert.True(respuesta.correcto, respuesta.notificacion);
            Assert.False(string.IsNullOrEmpty(JObject.Parse(respuesta.datoAdicional.ToString())["codigoRecepcion"].ToString()));
        }

        [Fact]
        public async Task MismaInstancia_TomaElTokenDeCadaLlamada()
        {
            var (token, cuis, _) = await Codigos();
            var gestor = Operaciones();
            var nit = new ObtenerRequest(Config).ObtenerVerificaNitClienteRequest(new VerificaNitClienteRequestDto { cuis = cuis, nitParaVerificacion = "4537102018" });
            // One instance first fails with a bad token, then succeeds with the real one, and does
            // the same for VerificarNit. This shows the token is taken from each call and not
            // stored by the first one.
            await Assert.ThrowsAnyAsync<Exception>(() => gestor.VerificarConexion("TOKEN-VENCIDO"));
            Assert.True((await gestor.VerificarConexion(token)).@return.transaccion);
            await Assert.ThrowsAnyAsync<Exception>(() => gestor.VerificarNit(nit, "TOKEN-VENCIDO"));
            Assert.True((await gestor.VerificarNit(nit, token)).RespuestaVerificarNit.transaccion);
        }

        [Fact]
        public async Task AnulacionElectronica_DevuelveLaRespuesta()
        {
            var (_, cuis, cufd) = await Codigos();
            // The result is read through dynamic. Annulling a CUF this test never issued is
            // expected to give 906, like the computerised annulment above.
            dynamic r = await new GestorFactura(Config, ConfiguracionFacturacion.Entorno).Anulacion(new FacturacionPoco.Base.BaseAnulacion
            { codigoModalidad = 1, codigoDocumentoSector = 1, tipoFacturaDocumento = 1, cuf = "CUF-DESCONOCIDO", cufd = cufd.codigo, cuis = cuis });
            Assert.Equal(906, (int)r.RespuestaServicioFacturacion.codigoEstado);
        }

        [Fact]
        public void FacturaHotel_SinDescuentoNiGiftCard_SujetoIvaEsElTotal()
        {
            var request = new FacturacionPoco.Computarizada.Dtos.HotelesRequestDto { cufd = "CUFD", fechaEnvio = "2026-01-01T10:00:00.000", factura = new FacturacionPoco.TipoFacturas.HotelesFactura
            { Cabecera = new FacturacionPoco.TipoFacturas.HotelesFacturaCabecera { codigoDocumentoSector = 16 }, Detalle = new List<FacturacionPoco.TipoFacturas.HotelesFacturaDetalle>() } };
            // Both non-public parsers are called through reflection with the request and an amount
            // of 25. If either is renamed, GetMethod returns null and Invoke throws
            // NullReferenceException.
            foreach (var metodo in new[] { "ParsearFacturaElectronica", "ParsearFacturaComputarizada" })
            {
                dynamic factura = typeof(GestorFactura).GetMethod(metodo, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(new GestorFactura(Config, ConfiguracionFacturacion.Entorno), new object[] { request, 25m });
                // With no discount or gift card set, montoTotalSujetoIva must equal the amount
                // passed in, 25, for the hotel sector 16 request whose detail list is empty.
                Assert.Equal(25m, (decimal)factura.cabecera.montoTotalSujetoIva);
            }
        }
    }
}
