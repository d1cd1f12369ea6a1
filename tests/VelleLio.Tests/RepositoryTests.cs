/*
 * Integration tests that write rows through the repositories and the business-layer managers, then
 * read them back through the matching query methods. Each test makes its own keys with Codigo and
 * Numero, so rows left by earlier runs do not match its reads. Invoice, annulment and note tests
 * take the new header id from the JSON list that the insert returns in Data, then pass it to the
 * reads. Dates come from one fixed moment, which lets day filters and equality checks match
 * exactly. The exception is the CUFD test, which needs real expiry relative to today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessLogic.Negocio.Facturacion_SFE;
using CommonClass.Json;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;
using Repository.SqlServer;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// Repository.SqlServer's repositories through the SQL Server stand-in and the functions of database/20_repository.sql
    /// (needs the services of scripts/servicios.sh). Keys are new on every run.
    /// </summary>
    public class RepositoryTests
    {
        /// <summary>
        /// One shared generator for every test. It draws the random branch, system and record
        /// numbers used as keys.
        /// </summary>
        private static readonly Random Azar = new Random();
        /// <summary>
        /// The fixed moment is used for emission, annulment, validity and opening dates. Its
        /// seconds are zero, so values read back compare equal to the ones written.
        /// </summary>
        private static readonly DateTime Dia = new DateTime(2026, 12, 13, 10, 30, 0);

        /// <summary>
        /// Returns "T" plus the first 12 hex digits of a new GUID, a 13-character code that is
        /// fresh on each call. It serves as a CUF, CUIS, token, product, company or branch code.
        /// </summary>
        private static string Codigo() => "T" + Guid.NewGuid().ToString("N").Substring(0, 12);
        /// <summary>
        /// The result runs from 100000 to 1999999999, since the upper bound is exclusive. It stays
        /// below int.MaxValue and is never a small number such as 1 or 15, which the tests use as
        /// fixed ids.
        /// </summary>
        private static int Numero() => Azar.Next(100000, 2000000000);

        /// <summary>
        /// Builds a complete ICE invoice: sale data, header, one detail line and the emitted
        /// record. The same cuf and branch go into each part, as text where the DTO holds a string
        /// and as an int in FacturaEmitidaDto.
        /// </summary>
        private static FacturacionIceDto Factura(string cuf, int sucursal) => new FacturacionIceDto
        {
            FacturDto = new FacturDto { CodSucursal = sucursal.ToString(), Fecha = Dia, Comanda = 8, NroHabilitacionCajero = 3 },
            Sfe_FacturaIceCabeceraDto = new Sfe_FacturaIceCabeceraDto
            {
                nitEmisor = "1020304050", razonSocialEmisor = "VelleLio SRL", municipio = "La Paz", telefono = "2222222",
                numeroFactura = "15", cuf = cuf, cufd = "CUFD1", codigoSucursal = sucursal.ToString(), direccion = "Av. Arce 1",
                codigoPuntoVenta = "0", fechaEmision = Dia, nombreRazonSocial = "Perez", codigoTipoDocumentoIdentidad = "1",
                numeroDocumento = "4455667", codigoCliente = "C1", codigoMetodoPago = "1", montoTotal = 50.5m,
                montoTotalSujetoIva = 50.5m, codigoMoneda = "1", tipoCambio = "1", montoTotalMoneda = 50.5m,
                codigoExcepcion = "0", leyenda = "Ley N° 453", usuario = "cajero1", codigoDocumentoSector = "1"
            },
            Sfe_FacturaIceDetalleDtos = new List<Sfe_FacturaIceDetalleDto>
            {
                new Sfe_FacturaIceDetalleDto
                {
                    // The detail is consistent with the header: 2 × 25.25 = 50.5, which equals
                    // subTotal, montoTotal and montoTotalSujetoIva.
                    actividadEconomica = "561000", codigoProductoSin = "99100", codigoProducto = "P1", descripcion = "Pollo entero",
                    cantidad = 2, unidadMedida = "58", precioUnitario = 25.25m, montoDescuento = 0, subTotal = 50.5m
                }
            },
            FacturaEmitidaDto = new FacturaEmitidaDto { SucursalId = sucursal, Cuf = cuf, xml = "<factura/>", TipoEmision = 1, EnviadoSin = true }
        };

        /// <summary>
        /// Single fails the test unless the insert returned exactly one saved row.
        /// </summary>
        private static int FacturaCabeceraId(ResultadoDto grabada) =>
            SerializarJson.DesSerializar<List<GrabacionFacturaDto>>(grabada.Data).Single().FacturaCabeceraId;

        [Fact]
        public void Factura_grabada_se_lee_con_su_detalle_para_el_xml()
        {
            // The cuf and the branch are new, so the cuf, branch and id triple selects only this
            // invoice.
            string cuf = Codigo();
            int sucursal = Numero();
            var facturas = new FacturasRepository();

            // The header id is needed because both XML reads take it together with the cuf and the
            // branch.
            int id = FacturaCabeceraId(facturas.InsertIceSFE(Factura(cuf, sucursal)));

            var cabecera = facturas.Sfe_FacturasIceCabeceraObtieneXML(cuf, sucursal, id).Single();
            // Comparing two tuples checks all five header fields in one assertion; any single
            // mismatch fails it.
            Assert.Equal(("1020304050", "15", Dia, 50.5m, "Perez"),
                (cabecera.nitEmisor, cabecera.numeroFactura, cabecera.fechaEmision, cabecera.montoTotal, cabecera.nombreRazonSocial));
            var detalle = facturas.Sfe_FacturasIceDetalleObtieneXML(cuf, sucursal, id).Single();
            // The expected quantity is written as 2m so that its tuple element has the same
            // decimal type as the value read back.
            Assert.Equal(("P1", "Pollo entero", 2m, "58", 50.5m),
                (detalle.codigoProducto, detalle.descripcion, detalle.cantidad, detalle.unidadMedida, detalle.subTotal));
        }

        [Fact]
        public void GestorFacturas_InsertIce_graba_la_factura_por_su_repositorio()
        {
            string cuf = Codigo();

            // Saves through GestorFacturas rather than the repository, which shows the manager
            // reaches the same store. Success 0 means the save worked.
            var grabada = new GestorFacturas().InsertIce(Factura(cuf, Numero()));

            Assert.Equal(0, grabada.Success);
            // The invoice number was written as the string "15" and is read back as the int 15.
            var leida = new FacturasRepository().Sfe_FacturasConsultas(1, true, cuf).Single();
            Assert.Equal((15, 50.5m, "cajero1"), (leida.numeroFactura, leida.montoTotal, leida.usuario));
        }

        [Fact]
        public void Anulacion_marca_la_factura_y_la_segunda_vuelve_con_el_mensaje_del_procedimiento()
        {
            string cuf = Codigo();
            int sucursal = Numero();
            // An invoice must exist first: the annulment refers to its branch, header id and cuf.
            int id = FacturaCabeceraId(new FacturasRepository().InsertIceSFE(Factura(cuf, sucursal)));
            var anulaciones = new AnulaFacturasRepository();
            var anulacion = new AnulaFacturaDto { SucursalId = sucursal, FacturaCabeceraId = id, FechaAnulacion = Dia, cuf = cuf, Motivo = "Error", CodUsuario = "admin" };

            Assert.Equal(0, anulaciones.Insert(anulacion).Success);
            // The query lists the day's invoices with number 15, and every run inserts one. The
            // predicate on the new id picks out this one.
            var factura = anulaciones.Sfe_VerificaFacturaAnularConsultas(1, false, Dia, 15).Single(f => f.FacturaCabeceraId == id);
            Assert.True(factura.Anulado);

            // The same annulment is sent a second time. The procedure answers Success 1 and a
            // message that names the header id.
            var otra = anulaciones.Insert(anulacion);
            Assert.Equal(1, otra.Success);
            Assert.Equal($"La factura {id} ya esta anulada", otra.MensajeError);
        }

        [Fact]
        public void Nota_credito_debito_grabada_y_emitida_se_lee_del_dia()
        {
            int sucursal = Numero();
            string cuf = Codigo();
            var notas = new NotaCredDebRepository();
            // Header and detail share the random branch and notaId 7. The branch is what the later
            // day query filters on.
            var grabada = notas.InsertNotaStandard(new NotaCredDebStandardDto
            {
                NotasCredDebCabecera = new NotasCredDebCabeceraDto { sucursalId = sucursal, notaId = 7, fecha = "2026-12-13T09:00:00", anotado = 40, montoDevuelto = 10, numeroFactura = 15, usuarioId = "admin" },
                NotasCredDebDetalle = new List<NotasCredDebDetalleDto> { new NotasCredDebDetalleDto { sucursalId = sucursal, notaId = 7, stockProductoId = "P1", cantidad = 1, cobrado = 10 } }
            });
            // The saved header id comes back inside the JSON list in Data.
            int id = SerializarJson.DesSerializar<List<Sfe_NotaCredDebEmitidaDtos>>(grabada.Data).Single().notaCabeceraId;

            // Sets the note number, cuf and sent flag that the final assertion checks. Those
            // values are written only by this step.
            notas.ActualizaNotaEmitida(new Sfe_NotaCredDebEmitidaDtos { notaCabeceraId = id, numeroNotaCreditoDebito = 3, cuf = cuf, xml = "<nota/>", fechaEmision = "2026-12-13T09:05:00", tipoEmision = 1, enviadoSin = true });

            // The filter is the fixed day and the new branch, so Single expects just this note.
            var leidas = notas.Sfe_NotasCredDebConsultas(1, Dia, sucursal.ToString());
            var nota = SerializarJson.DesSerializar<List<Sfe_NotaCredDebEmitidaDtos>>(leidas.Data).Single();
            Assert.Equal((id, 3, cuf, true), (nota.notaCabeceraId, nota.numeroNotaCreditoDebito, nota.cuf, nota.enviadoSin));
        }

        [Fact]
        public void Cuis_grabado_se_lee_y_se_desactiva()
        {
            int sucursal = Numero();
            var cuis = new CuisRepository();
            // Validity runs one year past the fixed moment, and the code is fresh so its read-back
            // can be compared.
            var nuevo = new CuisDto { SucursalId = sucursal, PuntoVentaId = 1, SistemaId = 2, CodigoModalidad = 2, CodigoCuis = Codigo(), FechaVigencia = Dia.AddYears(1), Activo = true };

            cuis.Insert(nuevo);
            var leido = cuis.Sfe_CuisConsultas(1, true, sucursal.ToString()).Single();
            // The expected system and modality are cast to byte so both tuples have the same
            // element types; as plain int the tuples would not compare equal.
            Assert.Equal((nuevo.CodigoCuis, (byte)2, (byte)2, nuevo.FechaVigencia), (leido.CodigoCuis, leido.SistemaId, leido.CodigoModalidad, leido.FechaVigencia));

            cuis.DesactivaActual(nuevo);
            // After DesactivaActual the active-only query for the branch returns nothing, which
            // shows the row was deactivated and not only hidden.
            Assert.Empty(cuis.Sfe_CuisConsultas(1, true, sucursal.ToString()));
        }

        [Fact]
        public void Cufd_vencido_se_desactiva_por_fecha_y_el_vigente_sigue()
        {
            int sucursal = Numero();
            var cufd = new CufdRepository();
            // Fecha and FechaRegistro are set one day before the validity date of each code.
            CufdDto Cufd(string codigo, DateTime vigencia) => new CufdDto
            {
                SucursalId = sucursal, PuntoVentaId = 1, CodigoCufd = codigo, CodigoControl = "A1B2", Direccion = "Av. Arce 1",
                FechaVigencia = vigencia, Activo = true, Fecha = vigencia.AddDays(-1), FechaRegistro = vigencia.AddDays(-1)
            };
            // Unlike the other tests, these dates are relative to DateTime.Today: one code expired
            // yesterday and the other stays valid until tomorrow, whenever the test runs.
            var vencido = Cufd(Codigo(), DateTime.Today.AddDays(-1));
            var vigente = Cufd(Codigo(), DateTime.Today.AddDays(1));
            cufd.Insert(vencido);
            cufd.Insert(vigente);

            // Only the expired record is passed in. The valid one, with the same branch and point
            // of sale, must stay active.
            cufd.DesactivaFechaVencidad(vencido);

            // Reading through GestorCufd with active set to true must yield one record, the valid
            // code with its control code.
            var activo = new GestorCufd().ObtenerCufdPorPuntoVenta(sucursal, 1, true).Single();
            Assert.Equal((vigente.CodigoCufd, vigente.FechaVigencia, "A1B2"), (activo.CodigoCufd, activo.FechaVigencia, activo.CodigoControl));
        }

        [Fact]
        public void Catalogos_grabados_se_leen_de_su_consulta()
        {
            int motivo = Numero();
            string actividad = Codigo();

            // The catalogue argument chooses which table Insert and Sfe_DatosConsultas work on.
            // The same value is used for both calls.
            new DatosRepository().Insert(new List<DatosDto> { new DatosDto { DatoId = motivo, Descripcion = "Factura mal emitida", Activo = true } }, Catalogos.Sfe_MotivosAnulacion);
            // The legend id is fixed at 200, but the activity code is fresh, so the query by
            // activity finds only this row.
            new LeyendaRepository().Insert(new List<LeyendaDto> { new LeyendaDto { LeyendaId = 200, CodigoActividad = actividad, DescripcionLeyenda = "Ley 453", activo = true } }, 0);

            Assert.Equal("Factura mal emitida", new DatosRepository().Sfe_DatosConsultas(Catalogos.Sfe_MotivosAnulacion, 1, true, motivo.ToString()).Single().Descripcion);
            var leyenda = new LeyendaRepository().Sfe_LeyendaConsultas(1, true, actividad).Single();
            // LeyendaId is read back as a byte, hence the cast in the expected tuple.
            Assert.Equal(((byte)200, "Ley 453"), (leyenda.LeyendaId, leyenda.DescripcionLeyenda));
        }

        [Fact]
        public void Token_se_lee_hasta_desactivarlo_y_el_certificado_con_su_vencimiento()
        {
            var tokens = new TokenSistemasRepository();
            // The system id is drawn from 100–249 and can repeat across runs. That is why the
            // checks use Contains and DoesNotContain on the token value instead of Single.
            var token = new TokenSistemasDto { SistemaId = (byte)Azar.Next(100, 250), Token = Codigo(), FechaInicio = Dia, FechaExpiracion = Dia.AddDays(90), Activo = true };
            tokens.Insert(token);
            Assert.Contains(tokens.Sfe_TokenSistemasConsultas(1, true, token.SistemaId.ToString()), t => t.Token == token.Token && t.FechaExpiracion == token.FechaExpiracion);
            tokens.DesactivaToken(token);
            // Once deactivated, the token is missing from the active-only list for its system.
            Assert.DoesNotContain(tokens.Sfe_TokenSistemasConsultas(1, true, token.SistemaId.ToString()), t => t.Token == token.Token);

            string empresa = Codigo();
            // The company code is fresh, so the query by company returns this one certificate.
            new FirmaDigitalRepository().Insert(new FirmaDigitalDto { Empresa = empresa, FechaInicio = Dia, FechaExpiracion = Dia.AddYears(2), Activo = true, SucursalId = 1, FechaEjecucion = Dia });
            Assert.Equal(Dia.AddYears(2), new FirmaDigitalRepository().Sfe_FirmaDigitalConsultas(1, true, empresa).Single().FechaExpiracion);
        }

        [Fact]
        public void Insumos_grabados_dan_sus_saldos_por_sucursal()
        {
            // Two fresh codes: a parent with no parent of its own and a zero balance, and a child
            // that points to it with 12.5 kg.
            string padre = Codigo(), hijo = Codigo();
            int sucursal = Numero();
            new StockInsumoRepository().Insert(new List<StockInsumoDto>
            {
                new StockInsumoDto { CODIGO = padre, COD_INSUMO_PADRE = "", ACTIVO = true, ARTICULO = "CARNES", UNIDAD = "KG", COD_SAP = "S" + padre, SALDOACTUAL = 0 },
                new StockInsumoDto { CODIGO = hijo, COD_INSUMO_PADRE = padre, ACTIVO = true, ARTICULO = "POLLO", UNIDAD = "KG", COD_SAP = "S" + hijo, SALDOACTUAL = 12.5m }
            });

            // The filter is a "|"-separated list of numbered parts: the day, the new branch and an
            // empty third part. Single picks the child's row by its code.
            var saldo = new GestorStockInsumo().ObtenerStockInsumoSaldosAgencia($"1_2026-12-13|2_{sucursal}|3_", false).Single(s => s.COD_INSUMO == hijo);

            // FAMILIA comes out as the parent's ARTICULO, and the branch is the one given in the
            // filter, although the inserted rows carry no branch.
            Assert.Equal(("CARNES", "POLLO", 12.5m, sucursal.ToString()), (saldo.FAMILIA, saldo.ARTICULO, saldo.CANTIDAD, saldo.COD_SUCURSAL));
            // Query 1 by the child code returns the link to its parent.
            Assert.Equal(padre, new StockInsumoRepository().Sfe_StockInsumoConsultas(1, false, hijo).Single().COD_INSUMO_PADRE);
        }

        [Fact]
        public void Transferencia_grabada_se_lee_en_el_reporte_y_en_la_lista_para_enviar()
        {
            var transferencias = new TransferenciaRepository();
            var grabada = transferencias.Insert(new List<TransferenciaDto>
            {
                new TransferenciaDto { COD_INSUMO = Codigo(), CANTIDAD = 4, FECHA = Dia, SUC_SALE = "1", SUC_RECIBE = "2", COD_USUARIO_SALE = "admin", SALDO_ACTUAL = 20 }
            });
            // Data carries the new transfer number as text. int.Parse fails the test if it is not
            // numeric.
            int numero = int.Parse(grabada.Data);

            var linea = transferencias.TransferenciaReporteConsultas(1, false, grabada.Data).Single();
            // The report shows a new transfer as ENVIADA and not confirmed, with its date as
            // dd/MM/yyyy: the fixed moment gives "13/12/2026".
            Assert.Equal((numero, "ENVIADA", 4m, "13/12/2026", false), (linea.NroTransf, linea.Estado, linea.CantidadEnviada, linea.FechaEnviada, linea.Confirmado));
            // The new transfer must also appear in the list of transfers waiting to be sent.
            Assert.Contains(transferencias.ObtieneListaParaTransferencia<TransferenciaDto>(1, false), t => t.NUM_OPERACION_TRANSFERENCIA == numero);
        }

        [Fact]
        public void Pedido_de_sucursal_grabado_se_lee_y_queda_como_temporal()
        {
            string insumo = Codigo();
            var pedidos = new PedidoCentralRepository();
            // The request date is passed as a dd/MM/yyyy string, and the insumo code is fresh.
            var grabado = pedidos.InsertRequerimiento(new List<PedidoCentralSucursalDto>
            {
                new PedidoCentralSucursalDto { CodSucursal = "1", CodInsumo = insumo, CodAlmacen = "A1", Fecha = "13/12/2026", CantidadRequerida = 6.5m, CodUsuario = "admin" }
            });

            // Data carries the new request number, and query 2 reads the request by that number.
            var linea = pedidos.PedidoCentralSucursalConsultas(2, false, grabado.Data).Single();
            Assert.Equal((insumo, 6.5m, "A1"), (linea.CodInsumo, linea.CantidadRequerida, linea.CodAlmacen));
            // The saved request stays in the temporary list under the same number and insumo.
            Assert.Contains(pedidos.ObtenerPedidoTemporal(), p => p.CodInsumo == insumo && p.NumPedido == int.Parse(grabado.Data));
        }

        [Fact]
        public void Vale_canjeado_se_lee_y_no_se_canjea_dos_veces()
        {
            // The QR code is fresh, so the vale has never been redeemed.
            var vale = new ValesLiberadosDto { CodValeQr = Codigo(), CodVale = 1, Valor = 50, FechaInicio = Dia, FechaExpiracion = Dia.AddDays(30), NumCanje = 9, CodSucursalCanjeado = "1" };
            var vales = new ValesRepository();

            // The first redemption goes through GestorValesWebApi and succeeds with Success 0.
            Assert.Equal(0, new GestorValesWebApi().UpdateValeCanjeadoQR(vale).Success);
            var leido = SerializarJson.DesSerializar<List<ValesLiberadosDto>>(vales.Consultas(1, vale.CodValeQr).Data).Single();
            // Valor is read back as a double, so the expected value is 50d.
            Assert.Equal((true, 9, 50d), (leido.Canjeado, leido.NumCanje, leido.Valor));
            // A second redemption, sent straight to the repository, is refused with a message
            // naming the QR code.
            Assert.Equal($"El vale {vale.CodValeQr} ya fue canjeado", vales.UpdateValeCanjeadoQR(vale).MensajeError);
        }

        [Fact]
        public void Cajero_habilitado_se_lee_por_su_usuario()
        {
            string usuario = Codigo();
            int habilitacion = Numero();
            // The enablement number and the user are fresh, so the user lookup finds this
            // enablement only.
            var abierta = new CajeroDto { NroHablitacionCajero = habilitacion, CodUsuarioCajero = usuario, Activo = true, Terminal = "CAJA1", FechaHora = Dia, MontoInicio = 100, CodUsuario = "admin", FechaHoraCerrado = Dia, CotizCompra = 6.86m };
            new CajerosRepository().Insert(abierta);

            var cajero = new GestorCajeros().ObtenerDatosCajeroHabilitadoUsuario(usuario, true);
            // The check is read while the enablement is still open. With it open, the check
            // returns Success 0.
            int verificada = new CajerosRepository().VerificaCajeroConsultas(3, true, habilitacion.ToString()).Success;
            // Closed again: the sales refuse to sell while an enablement of an earlier day is open.
            abierta.Cerrado = true;
            // Update writes the whole DTO, now marked closed.
            new CajerosRepository().Update(abierta);

            Assert.Equal((habilitacion, "CAJA1", Dia, 6.86m), (cajero.NroHablitacionCajero, cajero.Terminal, cajero.FechaHora, cajero.CotizCompra));
            // The check gives Success 0 while the enablement is open and 1 once it is closed.
            Assert.Equal((0, 1), (verificada, new CajerosRepository().VerificaCajeroConsultas(3, true, habilitacion.ToString()).Success));
        }

        [Fact]
        public void Codigo_de_autorizacion_vale_hasta_que_se_usa()
        {
            var codigo = new CodigoAutorizacionDto { CodigoAutoriza = Codigo(), IdRegion = 1, TipoCodigo = 1, Activo = true, FechaRegistro = Dia, UsuarioRegistro = "central" };
            var codigos = new CodigoAutorizacionRepository();

            codigos.InsertaCodigoAutorizacion(codigo);
            // A fresh, active, unused code passes the branch check with Success 0.
            Assert.Equal(0, codigos.VerificaCodigoSucursal(1, codigo.CodigoAutoriza).Success);

            codigo.UsuarioUso = "cajero1";
            codigo.FechaUso = Dia;
            // Recording a user and a date of use marks the code as used. The same check then fails
            // with the stated message.
            codigos.UpdateCodigoAutorizacion(codigo);
            var usado = codigos.VerificaCodigoSucursal(1, codigo.CodigoAutoriza);
            Assert.Equal((1, "Codigo de autorizacion no valido o ya utilizado"), (usado.Success, usado.MensajeError));
        }

        [Fact]
        public void Empresa_grabada_se_lee_y_se_actualiza()
        {
            // The NIT is a random number, so the company read by NIT is this one.
            var empresa = new EmpresaDto { Nit = Numero().ToString(), Nombre = "VelleLio SRL", Direccion = "Av. Arce 1", Telefono = "2222222", Activo = true, ActividadEconomica = "561000" };
            var empresas = new EmpresasRepository();
            empresas.Insert(empresa);
            // Only the phone number changes between Insert and Update. Reading the new number back
            // shows the update reached the stored row.
            empresa.Telefono = "3333333";

            empresas.Update(empresa);

            var leida = empresas.EmpresasConsultas(1, false, empresa.Nit).Single();
            Assert.Equal(("VelleLio SRL", "3333333", "561000"), (leida.Nombre, leida.Telefono, leida.ActividadEconomica));
        }

        [Fact]
        public void Bitacora_de_modificaciones_grabada_se_lee_de_la_sucursal()
        {
            // A fresh code is used as the branch, so the log query for it returns this single
            // entry.
            string sucursal = Codigo();
            var log = new LogRepository();
            log.Insert(new List<ModificacionLogDto> { new ModificacionLogDto { WORKSTATION = "CAJA1", CODSUCURSAL = sucursal, USUARIO = "admin", OPERACION = "PRECIO", DESCRIPCION = "P1 a 25.25" } });

            // LogConsultas returns its rows as a JSON list in Data, which is deserialized here.
            var leida = SerializarJson.DesSerializar<List<ModificacionLogDto>>(log.LogConsultas(1, false, sucursal).Data).Single();

            Assert.Equal(("admin", "PRECIO", "P1 a 25.25"), (leida.USUARIO, leida.OPERACION, leida.DESCRIPCION));
        }
    }
}
