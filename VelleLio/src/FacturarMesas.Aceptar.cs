/*
 * Confirms a table, counter or delivery sale and then runs the work that follows a finished sale.
 * btnAceptar0_Click and btnAceptar_Click first check that the payment lines in gridFactura cover
 * the net amount. They then send the sale to invoice, voucher, manual-invoice or
 * account-receivable printing: btnAceptar0_Click chooses by the Pago* flags and btnAceptar_Click
 * by the rows of gridFactura. When VentaConcluida is set, each handler registers the walk-in
 * client, prints a missing-supplies ticket, shows a summary report and prints the comanda. It then
 * starts voucher-package threads, clears table and delivery state and finally warns about an
 * expiring dosage. sumarTotal fills the change, net and delivered text boxes that these checks
 * read.
 */
using CommonClass;
using DataAccessLayer;
using FlexCell;
using VelleLio.Reservas_y_FacturacionMesas.Reportes;
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.PointOfService;
using System.Linq;
using BusinessLogic;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Chooses the payment path from the PagoEfectivo, PagoTarjeta, PagoPersonalCliente and
        /// PagoFacturaManual flags and then runs the same post-sale steps as btnAceptar_Click.
        /// </summary>
        private void btnAceptar0_Click(object sender, EventArgs e)
        {
            // The button is disabled before any work so a second click cannot start a second sale
            // while this one runs. Each validation failure below enables it again.
            btnAceptar.Enabled = false;
            // True only when the amounts in column 4 of gridFactura add up to at least the net
            // amount. With no payment rows it is false.
            bool verificaMonto = verificaMontodePago();

            if (!verificaMonto)
            {
                VentaConcluida = false;
                btnAceptar.Enabled = true;
                MessageBox.Show("El monto Entregado es Menor al Monto a Facturar");
            }
            else
            {
                // Needs a NIT, a business name and at least one data row in both grids, because
                // row 0 of each grid is its header.
                if (((txtNit.Text != "") && (txtRazonSocial.Text != "") && (gridDetalle.Rows > 1) && (gridFactura.Rows > 1)) && verificaMonto)
                {
                    // Column 14 of the first detail row holds the table number. Zero means the
                    // sale has no table, which later decides whether the comanda is printed.
                    // Convert.ToInt32 throws on empty or non-numeric text.
                    nroMesa = Convert.ToInt32(gridDetalle.Cell(1, 14).Text);

                    if ((PagoEfectivo || PagoTarjeta) && !PagoFacturaManual)
                    {
                        // The delivered amount (payment lines plus typed cash, as set by
                        // sumarTotal) must reach the net amount.
                        if (gridDetalle.Rows > 1 && TipoDouble(txtEntregadoBs.Text) >= TipoDouble(txtNetoPagar.Text))
                        {
                            FindMostrarMensajeCompra();
                            // When the total fits within the voucher value, only the voucher
                            // amount is printed. Otherwise an invoice is printed for share 1, the
                            // whole amount.
                            if (TipoDouble(txtTotal.Text) <= ValesMesas.ValorVale)
                            {
                                ImprimeValeMonto();
                            }
                            else
                            {
                                ImprimeFacturaVale(1);
                            }
                            // The voucher value is reset so the next sale does not reuse it.
                            ValesMesas.ValorVale = 0;
                        }
                        else
                        {
                            MessageBox.Show("Introduzca Toda la Información Necesaria");
                            btnAceptar.Enabled = true;
                            VentaConcluida = false;
                        }
                    }

                    #region CUENTAS POR COBRAR CLIENTE / PERSONAL

                    // This is a separate if and not an else, so it also runs when a cash or card
                    // flag is set.
                    if (PagoPersonalCliente)
                    {
                        if (gridDetalle.Rows > 1 && TipoDouble(txtEntregadoBs.Text) >= TipoDouble(txtNetoPagar.Text))
                        {
                            // ClienteoPersonal picks a client account or a staff account. Share 1
                            // sends the full amount to that account, without an invoice.
                            if (CuentasporCobrarMesas.ClienteoPersonal)
                            {
                                CxCClienteSinFac(1);
                            }
                            else
                            {
                                CxCPersonalSinFac(1);
                            }
                        }
                        else
                        {
                            MessageBox.Show("Introduzca Toda la Información Necesaria");
                            btnAceptar.Enabled = true;
                            VentaConcluida = false;
                        }
                    }

                    #endregion CUENTAS POR COBRAR

                    #region PAGO FACTURA MANUAL

                    else if (!PagoCortesia && !PagoRefrigerio && PagoFacturaManual)
                    {
                        // This block is the else of the PagoPersonalCliente test, so a manual
                        // invoice is handled here only when that flag is false, and never for
                        // courtesy or staff-meal payments.
                        if (PagoEfectivo || PagoTarjeta)
                        {
                            ImprimeFacturaManual();
                        }
                        else if (PagoPersonalCliente)
                        {
                            // The client branch stores one fixed code and the staff branch
                            // another, in both COD_CLIENTE and CodCliente. The client-registration
                            // step below writes CodCliente into the COD_CLIENTE column.
                            if (CuentasporCobrar.ClienteoPersonal)
                            {
                                COD_CLIENTE = "0001";
                                CodCliente = COD_CLIENTE;
                            }
                            else
                            {
                                COD_CLIENTE = "0002";
                                CodCliente = COD_CLIENTE;
                            }

                            ImprimeFacturaManual();
                        }
                        // The manual path marks the sale concluded itself. EsFacturaManual later
                        // suppresses the missing-supplies ticket, the comanda printing and the
                        // dosage warning.
                        EsFacturaManual = true;
                        FacturacionMesas.EsFacturaManual = true;
                        VentaConcluida = true;
                    }

                    #endregion PAGO FACTURA MANUAL
                }
                else
                {
                    // Reached when required fields are empty or a grid has only its header row.
                    VentaConcluida = false;
                    btnAceptar.Enabled = true;
                    MessageBox.Show("Introduzca Toda la Informacion Necesaria");
                }
            }

            #region otras opciones
            //registra clientes

            if (VentaConcluida)
            {
                // The post-sale work starts by clearing the current user's accumulated products
                // through two separate calls.
                bool limpiaProdEliminados = IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                
                duplicado = false;
                txtNit.Visible = true;
                bool limpiaProd = FacturarC.LimpiaTablaProductosAcumulados(Principal.idUsuarioPrincipal);
                // Looks up existing walk-in clients by NIT. Column 1 of each returned row is
                // compared with the typed NIT to decide between inserting and updating.
                DataTable dtclientes = FacturarC.ObtieneClientesEventual(txtNit.Text);
                DataTable tablaCliente = tran.CLIENTES_EVENTUALESDataTable();
                // With fewer than three matches a new client is inserted with the branch code;
                // with three or more, InsertaClientesEventual2 receives the NIT instead. For
                // example, with two rows where the second holds the NIT, duplicado becomes true
                // and only the name is updated.
                if (dtclientes.Rows.Count < 3)
                {
                    // The index runs from 1 to the row count and reads Rows[i - 1], so every row
                    // is checked. The loop stops at the first match.
                    for (int i = 1; i <= dtclientes.Rows.Count; i++)
                    {
                        if (dtclientes.Rows[i - 1][1].ToString() == txtNit.Text)
                        {
                            duplicado = true;
                            break;
                        }
                    }

                    #region REGISTRA LOS CLIENTES
                    if (!duplicado)
                    {
                        // Builds a one-row table with the typed CLIENTES_EVENTUALES schema. The
                        // NIT box fills both CI and NIT, and the business name fills both NOMBRE
                        // and RAZON_SOCIAL.
                        DataRow fila = tablaCliente.NewRow();
                        fila["CI"] = txtNit.Text;
                        fila["COD_CLIENTE"] = CodCliente;
                        fila["NOMBRE"] = txtRazonSocial.Text;
                        fila["NIT"] = txtNit.Text;
                        fila["RAZON_SOCIAL"] = txtRazonSocial.Text;
                        tablaCliente.Rows.Add(fila);
                        CxC.InsertaClientesEventual(tablaCliente, CodSuc);
                    }
                    else
                    {
                        CxC.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, String.Empty);
                    }
                    #endregion REGISTRA LOS CLIENTES
                }
                else
                {
                    for (int i = 1; i <= dtclientes.Rows.Count; i++)
                    {
                        if (dtclientes.Rows[i - 1][1].ToString() == txtNit.Text)
                        {
                            duplicado = true;
                            break;
                        }
                    }
                    if (!duplicado)
                    {
                        DataRow fila = tablaCliente.NewRow();
                        fila["CI"] = txtNit.Text;
                        fila["COD_CLIENTE"] = CodCliente;
                        fila["NOMBRE"] = txtRazonSocial.Text;
                        fila["NIT"] = txtNit.Text;
                        fila["RAZON_SOCIAL"] = txtRazonSocial.Text;
                        tablaCliente.Rows.Add(fila);
                        CxC.InsertaClientesEventual2(tablaCliente, txtNit.Text);
                    }
                    else
                    {
                        CxC.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, String.Empty);
                    }
                }

                // The first row's cell 0 is the cashier name printed on the tickets. Indexing
                // Rows[0] throws if the lookup returns no rows.
                DataTable dtNombreCajero = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                DataTable dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
                string direccion = String.Empty;
                if (dtDatosCajero.Rows.Count > 0)
                {
                    // Column 2 of the cashier data is read when present. Otherwise the value stays
                    // empty.
                    direccion = dtDatosCajero.Rows[0][2].ToString();
                }

                if (!EsFacturaManual)
                {
                    // Prints a missing-supplies ticket only for non-manual sales when the shared
                    // flag reports shortages.
                    if (FacturacionMesas.ExisteInsumosFaltantes)
                    {
                        CommonClass.Funciones.CreaTicket ticket = new CommonClass.Funciones.CreaTicket(true, String.Empty);
                        ticket.TextoCentro("Insumos Faltantes");
                        ticket.TextoIzquierda("Cajero: " + dtNombreCajero.Rows[0][0].ToString());
                        ticket.TextoIzquierda("Fecha: " + FechaHoraServidor.ToString());
                        ticket.TextoIzquierda("Punto de Venta: " + PuntoV);
                        ticket.TextoIzquierda("");
                        ticket.TextoIzquierda("INSUMOS");
                        // Reads slots 1 to 99 and stops at the first null, so at most 99 lines are
                        // printed and slot 0 is never read.
                        for (int i = 1; i <= 99; i++)
                        {
                            if (FacturacionMesas.InsumosFaltantes[i] != null)
                                ticket.TextoIzquierda(FacturacionMesas.InsumosFaltantes[i]);
                            else break;
                        }
                        // The ticket is printed before it is cut.
                        ticket.ImprimirTodo();
                        ticket.CortaTicket();
                    }
                }

                double efectivoBs, totalAPagar, descuento;
                // efectivoBs takes the change shown in txtCambio. It fills the report's change
                // field.
                efectivoBs = TipoDouble(txtCambio.Text);
                totalAPagar = TipoDouble(txtTotal.Text);
                // The discount is derived as total minus net, so totalFactura equals the net. For
                // example, a total of 100 with a net of 90 gives a discount of 10 and totalFactura
                // 90.
                descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
                double totalFactura = totalAPagar - descuento;


                double efectivo = 0;
                double tarjeta = 0;
                double cortesia = 0;
                double vales = 0;
                double cxc = 0;
                double refrigerio = 0;

                // Walks data rows 1 to Rows - 1 and adds column 4 into the bucket whose label in
                // column 1 matches exactly. Other labels are not counted. For example, EFECTIVO
                // 50, EFECTIVO 30 and TARJETA 20 give efectivo 80 and tarjeta 20.
                for (int i = 1; i <= gridFactura.Rows - 1; i++)
                {
                    if ((gridFactura.Cell(i, 1).Text) == "EFECTIVO")
                    {
                        efectivo += (gridFactura.Cell(i, 4).SingleValue);
                    }
                    if ((gridFactura.Cell(i, 1).Text) == "TARJETA")
                    {
                        tarjeta += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "CORTESIA")
                    {
                        cortesia += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "VALES")
                    {
                        vales += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "CUENTAS POR COBRAR")
                    {
                        cxc += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "REFRIGERIO")
                    {
                        refrigerio += (gridFactura.Cell(i, 4).SingleValue);
                    }
                }

                // Every amount uses the format "##,##0.00", so 1234.5 shows as 1,234.50 with the
                // current culture's separators.
                ReporteVentaMesas ver = new ReporteVentaMesas();
                ver.txtTotalaPagar.Text = totalAPagar.ToString("##,##0.00");
                ver.txtDescuento.Text = descuento.ToString("##,##0.00");
                ver.TxtTotalFactura.Text = totalFactura.ToString("##,##0.00");
                ver.txtEfectivo.Text = efectivo.ToString("##,##0.00");
                ver.txtTarjeta.Text = tarjeta.ToString("##,##0.00");
                ver.txtCortesia.Text = cortesia.ToString("##,##0.00");
                ver.txtVales.Text = vales.ToString("##,##0.00");
                ver.txtCxC.Text = cxc.ToString("##,##0.00");
                ver.txtRefrigerio.Text = refrigerio.ToString("##,##0.00");                                
                ver.txtCambio.Text = efectivoBs.ToString("##,##0.00");
                
                Funciones.EjecutarForm(this.MdiParent, ver, false);

                // A delivery is held for later when the first cell of its priority row reads
                // "True". A missing row counts as not held. A held order skips the comanda
                // printing and the voucher-package threads below.
                DataTable dtPrioridad = RyDControlador.ObtienePrioridadDelivery(FacturacionMesas.NumeroPedidoDelivery);
                if (dtPrioridad.Rows.Count > 0)
                {
                    if (dtPrioridad.Rows[0][0].ToString()== "True")
                        FacturacionMesas.EsParaDespuesElPedidoDelivery = true;
                    else
                        FacturacionMesas.EsParaDespuesElPedidoDelivery = false;
                }
                else
                {
                    FacturacionMesas.EsParaDespuesElPedidoDelivery = false;
                }

                if (!FacturacionMesas.EsParaDespuesElPedidoDelivery)
                {
                    if (!EsFacturaManual)
                    {
                        // The comanda is printed only for a sale without a table. The delivery
                        // form passes the delivery name. Otherwise the voucher flag, the voucher
                        // client code, whether a net amount is present and the business name are
                        // passed.
                        if (nroMesa == 0)
                        {
                            if (FacturacionMesas.varDelivery)
                                ModuloImpresion(Grilla, NumComanda.ToString(), dtNombreCajero.Rows[0][0].ToString(), PuntoV, false, String.Empty, false, String.Empty, true, FacturacionMesas.varNombre);
                            else
                                ModuloImpresion(Grilla, NumComanda.ToString(), dtNombreCajero.Rows[0][0].ToString(), PuntoV, FacturacionMesas.EsVale, FacturacionMesas.CodigoClienteVale, txtNetoPagar.Text != String.Empty, txtRazonSocial.Text, false, String.Empty);
                        }
                        // The delivery comanda number and the voucher state are cleared for every
                        // non-manual sale, whether or not a comanda was printed.
                        FacturacionMesas.NumComandaDelivery = null;
                        FacturacionMesas.EsVale = false;
                        FacturacionMesas.CodigoClienteVale = null;
                    }
                    if (PaqueteVales)
                    {
                        // Convert.ToBoolean on the trimmed config text accepts only "True" or
                        // "False", in any case, and throws FormatException otherwise. WL_FTP picks
                        // which package routine runs on the new thread.
                        bool paquetes = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim());
                        if (paquetes)
                        {
                            bool paqPorFTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim());
                            if (paqPorFTP)
                            {
                                // tareaVales is set before the thread starts. Threads created this
                                // way are foreground, so the process stays alive until they
                                // finish. PaqueteVales is cleared so the next sale does not send
                                // the package again.
                                tareaVales = true;
                                Thread m = new Thread(cuentasxCobrarSSISFTP);
                                m.Start();
                                PaqueteVales = false;
                            }
                            else
                            {
                                tareaVales = true;
                                Thread m = new Thread(cuentasxCobrarSSIS);
                                m.Start();
                                PaqueteVales = false;
                            }
                        }
                    }
                }
                // A second package run is started when the total fits within the voucher value.
                // This path leaves PaqueteVales unchanged.
                if (TipoDouble(txtTotal.Text) <= ValesMesas.ValorVale)
                {
                    bool paquetes = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim());
                    if (paquetes)
                    {
                        bool paqPorFTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim());
                        if (paqPorFTP)
                        {
                            tareaVales = true;
                            Thread m = new Thread(cuentasxCobrarSSISFTP);
                            m.Start();
                        }

                        else
                        {
                            tareaVales = true;
                            Thread m = new Thread(cuentasxCobrarSSIS);
                            m.Start();
                        }
                    }
                }
                // varDelivery is cleared only when a delivery order number was set. The order
                // number is then zeroed so the next sale starts without one.
                FacturacionMesas.CajeroVendeDelivery = false;
                if (FacturacionMesas.NumeroPedidoDelivery != 0)
                    FacturacionMesas.varDelivery = false;
                FacturacionMesas.NumeroPedidoDelivery = 0;

                VentaConcluida = true;
                // The table number and data are cleared on this form and on both shared form
                // references, so the next sale opens with no table selected.
                if (nroMesa != 0)
                {
                    nroMesa = 0;
                    dtMesa = null;
                    if (FacturacionMesas.frmFacturacionMesas != null)
                    {
                        FacturacionMesas.frmFacturacionMesas.nroMesa = 0;
                        FacturacionMesas.frmFacturacionMesas.dtMesa = null;
                    }
                    if (frmFacturarMesas != null)
                    {
                        frmFacturarMesas.nroMesa = 0;
                        frmFacturarMesas.dtMesa = null;
                    }
                }
            }
            #endregion otras opciones
            // The dosage check runs after every click, even when validation failed, and is skipped
            // only for manual invoices.
            DataTable dtDatosDosificacion = IFacturacion.ObtieneDosificacion(CodSuc, false);
            if (!EsFacturaManual)
            {
                foreach (DataRow fila in dtDatosDosificacion.Rows)
                {
                    String fechaActual = fila["FECHA_ACTUAL"].ToString();
                    String fechaExpiracion = fila["EXPIRACION"].ToString();
                    // Each date is read as digits: four for the year, then two for the month and
                    // two for the day. A shorter string throws ArgumentOutOfRangeException and
                    // non-digits throw FormatException.
                    DateTime fechA = new DateTime(Int32.Parse(fechaActual.Substring(0, 4)), Int32.Parse(fechaActual.Substring(4, 2)), Int32.Parse(fechaActual.Substring(6, 2)));
                    DateTime fechE = new DateTime(Int32.Parse(fechaExpiracion.Substring(0, 4)), Int32.Parse(fechaExpiracion.Substring(4, 2)), Int32.Parse(fechaExpiracion.Substring(6, 2)));

                    var ts = fechE - fechA;
                    // Warns when 0 to 3 whole days remain; for example, 2 days gives "expirará en
                    // 2 dias". An already expired dosage (negative days) or one with 4 or more
                    // days left shows nothing. & evaluates both sides, which gives the same result
                    // as && here.
                    if (ts.Days <= 3 & ts.Days >= 0)
                        MessageBox.Show("La Dosificación Actual expirará en " + ts.Days.ToString() + " dias", "Revisar la Dosificación");
                }
            }
        }
        
        /// <summary>
        /// Chooses the payment path from the payment lines in gridFactura, checking the
        /// manual-invoice flag first, and then runs the same post-sale steps as btnAceptar0_Click.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {
            btnAceptar.Enabled = false;

            bool verificaMonto = verificaMontodePago(); 

            if (!verificaMonto)
            {
                VentaConcluida = false;
                btnAceptar.Enabled = true;
                MessageBox.Show("El monto Entregado es Menor al Monto a Facturar");
            }
            else
            {
                if (((txtNit.Text != "") && (txtRazonSocial.Text != "") && (gridDetalle.Rows > 1) && (gridFactura.Rows > 1)) && verificaMonto)
                {
                    nroMesa = Convert.ToInt32(gridDetalle.Cell(1, 14).Text);

                    #region PAGO FACTURA MANUAL

                    if (PagoFacturaManual)
                    {
                        // This branch only prints the manual invoice. It does not set
                        // VentaConcluida or EsFacturaManual.
                        ImprimeFacturaManual();
                    }
                    #endregion PAGO FACTURA MANUAL
                    else
                    {
                        if (gridFactura.Rows > 1)
                        {
                            // verificar si habra 2 formas o solo una
                            if (gridFactura.Rows > 2)
                            {
                                for (int i = 1; i < gridFactura.Rows; i++)
                                {
                                    string codFormaPago = gridFactura.Cell(i, 1).Text;
                                    if (codFormaPago == "CUENTAS POR COBRAR")
                                        venta_mixta = true;
                                }
                            }

                            if (venta_mixta)
                            {
                                double vales = sumaMontoVales();
                                double tarjeta = sumaMontoTarjeta();
                                double efectivo = sumaMontoEfectivo();
                                double cuentasxCobrar = sumaMontoCuentasxCobrar();
                                double totalFactura = Convert.ToDouble(txtTotal.Text);
                                // ci is the account-receivable share of the total and de is the
                                // rest. For example, a total of 200 with 50 on account gives ci
                                // 0.25 and de 0.75. A zero total makes these NaN or infinity
                                // instead of throwing.
                                double ci = (cuentasxCobrar * 1) / totalFactura;
                                double de = 1 - ci;
                                if (gridDetalle.Rows > 1 && TipoDouble(txtEntregadoBs.Text) >= TipoDouble(txtNetoPagar.Text))
                                {
                                    FindMostrarMensajeCompra();
                                    valesEmpresas = vales;
                                    tarjetaEmpresa = tarjeta;
                                    // The company fields first hold the non-credit share (150 in
                                    // the example) while the invoice prints, then are overwritten
                                    // with the credit share (50) before the account call. The
                                    // assignment order decides which share each call finds in
                                    // these fields.
                                    anotadoEmpresa = (totalFactura * de);
                                    cobradoEmpresas = (totalFactura * de);
                                    ImprimeFacturaVale(de);
                                    ValesMesas.ValorVale = 0;
                                    anotadoEmpresa = (totalFactura * ci);
                                    cobradoEmpresas = (totalFactura * ci);
                                    cxCobrarEmpresa = (totalFactura * ci);

                                    // contadorEmpresas is set to 1 before the account-receivable
                                    // call.
                                    contadorEmpresas = 1;
                                    if (CuentasporCobrar.ClienteoPersonal)
                                    {
                                        // The WL_FACTCXC setting chooses between the
                                        // account-receivable routine that invoices the credit
                                        // share and the one without an invoice.
                                        bool cfCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                                        if (cfCxC)
                                        {
                                            CxCCliente(ci);
                                        }
                                        else
                                        {
                                            CxCClienteSinFac(ci);
                                        }
                                    }
                                    else
                                    {
                                        bool cfCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                                        if (cfCxC)
                                        {
                                            CxCPersonal(ci);
                                        }
                                        else
                                        {
                                            CxCPersonalSinFac(ci);
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("Introduzca Toda la Información Necesaria");
                                    btnAceptar.Enabled = true;
                                    VentaConcluida = false;
                                }
                            }
                            else
                            {
                                string codFormaPago = "";
                                // With a single payment form, only the label of the first payment
                                // line decides the path.
                                codFormaPago = gridFactura.Cell(1, 1).Text;
                                // The cash and card path matches the one in btnAceptar0_Click: a
                                // voucher amount when the total fits the voucher value, otherwise
                                // an invoice for the whole amount.
                                if (codFormaPago == "EFECTIVO" || codFormaPago == "TARJETA")
                                {
                                    if (gridDetalle.Rows > 1 && TipoDouble(txtEntregadoBs.Text) >= TipoDouble(txtNetoPagar.Text))
                                    {
                                        FindMostrarMensajeCompra();
                                        if (TipoDouble(txtTotal.Text) <= ValesMesas.ValorVale)
                                        {
                                            ImprimeValeMonto();
                                        }
                                        else
                                        {
                                            ImprimeFacturaVale(1);
                                        }
                                        ValesMesas.ValorVale = 0;
                                    }
                                    else
                                    {
                                        MessageBox.Show("Introduzca Toda la Información Necesaria");
                                        btnAceptar.Enabled = true;
                                        VentaConcluida = false;
                                    }
                                }

                                // A single account-receivable line sends share 1, the whole
                                // amount, to the client or staff account. WL_FACTCXC again chooses
                                // invoiced or not.
                                if (codFormaPago == "CUENTAS POR COBRAR")
                                {
                                    if (CuentasporCobrarMesas.ClienteoPersonal)
                                    {
                                        bool cfCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                                        if (cfCxC)
                                        {
                                            CxCCliente(1);
                                        }
                                        else
                                        {
                                            CxCClienteSinFac(1);
                                        }
                                    }
                                    else
                                    {
                                        bool cfCxC = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig));
                                        if (cfCxC)
                                        {
                                            CxCPersonal(1);
                                        }
                                        else
                                        {
                                            CxCPersonalSinFac(1);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    VentaConcluida = false;
                    btnAceptar.Enabled = true;
                    MessageBox.Show("Introduzca Toda la Informacion Necesaria");
                }
            }

            #region otras opciones

            //codigo para guardar CLIENTES            
            if (VentaConcluida)
            {
                // From here on the steps match btnAceptar0_Click, apart from the client insert
                // call.
                bool limpiaProdEliminados = IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);

                duplicado = false;
                txtNit.Visible = true;
                bool limpiaProd = FacturarC.LimpiaTablaProductosAcumulados(Principal.idUsuarioPrincipal);
                DataTable dtclientes = FacturarC.ObtieneClientesEventual(txtNit.Text);
                DataTable tablaCliente = tran.CLIENTES_EVENTUALESDataTable();
                // Fewer than three walk-in clients with this NIT leads to the plain insert; three
                // or more leads to InsertaClientesEventual2.
                if (dtclientes.Rows.Count < 3)
                {
                    for (int i = 1; i <= dtclientes.Rows.Count; i++)
                    {
                        if (dtclientes.Rows[i - 1][1].ToString() == txtNit.Text)
                        {
                            duplicado = true;
                            break;
                        }
                    }                    
                    if (!duplicado)
                    {
                        DataRow fila = tablaCliente.NewRow();
                        fila["CI"] = txtNit.Text;
                        fila["COD_CLIENTE"] = CodCliente;
                        fila["NOMBRE"] = txtRazonSocial.Text;
                        fila["NIT"] = txtNit.Text;
                        fila["RAZON_SOCIAL"] = txtRazonSocial.Text;
                        tablaCliente.Rows.Add(fila);
                        // This insert passes no branch code, unlike the one in btnAceptar0_Click.
                        CxC.InsertaClientesEventual(tablaCliente);
                    }
                    else
                    {
                        CxC.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, String.Empty);
                    }                    
                }
                else
                {
                    for (int i = 1; i <= dtclientes.Rows.Count; i++)
                    {
                        if (dtclientes.Rows[i - 1][1].ToString() == txtNit.Text)
                        {
                            duplicado = true;
                            break;
                        }
                    }                    
                    if (!duplicado)
                    {
                        DataRow fila = tablaCliente.NewRow();
                        fila["CI"] = txtNit.Text;
                        fila["COD_CLIENTE"] = CodCliente;
                        fila["NOMBRE"] = txtRazonSocial.Text;
                        fila["NIT"] = txtNit.Text;
                        fila["RAZON_SOCIAL"] = txtRazonSocial.Text;
                        tablaCliente.Rows.Add(fila);
                        CxC.InsertaClientesEventual2(tablaCliente, txtNit.Text);
                    }
                    else
                    {
                        CxC.ActualizaClientesEventual(txtRazonSocial.Text, txtNit.Text, txtNit.Text, String.Empty);
                    }
                }

                // The cashier name from Rows[0] is used on the ticket and the comanda, and
                // indexing throws if no row is found.
                DataTable dtNombreCajero = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                DataTable dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
                string direccion = String.Empty;
                if (dtDatosCajero.Rows.Count > 0)
                {
                    direccion = dtDatosCajero.Rows[0][2].ToString();
                }

                if (!EsFacturaManual)
                {
                    if (FacturacionMesas.ExisteInsumosFaltantes)
                    {
                        CommonClass.Funciones.CreaTicket ticket = new CommonClass.Funciones.CreaTicket(true, String.Empty);
                        ticket.TextoCentro("Insumos Faltantes");
                        ticket.TextoIzquierda("Cajero: " + dtNombreCajero.Rows[0][0].ToString());
                        ticket.TextoIzquierda("Fecha: " + FechaHoraServidor.ToString());
                        ticket.TextoIzquierda("Punto de Venta: " + PuntoV);
                        ticket.TextoIzquierda("");
                        ticket.TextoIzquierda("INSUMOS");
                        // Slots 1 to 99 are printed until the first null.
                        for (int i = 1; i <= 99; i++)
                        {
                            if (FacturacionMesas.InsumosFaltantes[i] != null)
                                ticket.TextoIzquierda(FacturacionMesas.InsumosFaltantes[i]);
                            else break;
                        }
                        ticket.ImprimirTodo();
                        ticket.CortaTicket();
                    }
                }

                double efectivoBs, totalAPagar, descuento;
                efectivoBs = TipoDouble(txtCambio.Text);
                totalAPagar = TipoDouble(txtTotal.Text);
                // The discount is the difference between total and net, and totalFactura ends up
                // equal to the net.
                descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
                double totalFactura = totalAPagar - descuento;


                double efectivo = 0;
                double tarjeta = 0;
                double cortesia = 0;
                double vales = 0;
                double cxc = 0;
                double refrigerio = 0;

                // Payment lines are added into buckets by exact label match in column 1, skipping
                // the header row.
                for (int i = 1; i <= gridFactura.Rows - 1; i++)
                {
                    if ((gridFactura.Cell(i, 1).Text) == "EFECTIVO")
                    {
                        efectivo += (gridFactura.Cell(i, 4).SingleValue);
                    }
                    if ((gridFactura.Cell(i, 1).Text) == "TARJETA")
                    {
                        tarjeta += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "CORTESIA")
                    {
                        cortesia += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "VALES")
                    {
                        vales += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "CUENTAS POR COBRAR")
                    {
                        cxc += (gridFactura.Cell(i, 4).SingleValue);
                    }

                    if ((gridFactura.Cell(i, 1).Text) == "REFRIGERIO")
                    {
                        refrigerio += (gridFactura.Cell(i, 4).SingleValue);
                    }
                }

                ReporteVentaMesas ver = new ReporteVentaMesas();
                ver.txtTotalaPagar.Text = totalAPagar.ToString("##,##0.00");
                ver.txtDescuento.Text = descuento.ToString("##,##0.00");
                ver.TxtTotalFactura.Text = totalFactura.ToString("##,##0.00");
                ver.txtEfectivo.Text = efectivo.ToString("##,##0.00");
                ver.txtTarjeta.Text = tarjeta.ToString("##,##0.00");
                ver.txtCortesia.Text = cortesia.ToString("##,##0.00");
                ver.txtVales.Text = vales.ToString("##,##0.00");
                ver.txtCxC.Text = cxc.ToString("##,##0.00");
                ver.txtCambio.Text = efectivoBs.ToString("##,##0.00");
                ver.txtRefrigerio.Text = refrigerio.ToString("##,##0.00");

                // The summary report opens as a child of this form's MDI parent.
                Funciones.EjecutarForm(this.MdiParent, ver, false);

                // A delivery held for later skips the comanda and the package threads.
                DataTable dtPrioridad = RyDControlador.ObtienePrioridadDelivery(FacturacionMesas.NumeroPedidoDelivery);
                if (dtPrioridad.Rows.Count > 0)
                {
                    if (dtPrioridad.Rows[0][0].ToString() == "True")
                        FacturacionMesas.EsParaDespuesElPedidoDelivery = true;
                    else
                        FacturacionMesas.EsParaDespuesElPedidoDelivery = false;
                }
                else
                {
                    FacturacionMesas.EsParaDespuesElPedidoDelivery = false;
                }

                if (!FacturacionMesas.EsParaDespuesElPedidoDelivery)
                {
                    if (!EsFacturaManual)
                    {
                        // The comanda prints only when the sale has no table.
                        if (nroMesa == 0)
                        {
                            if (FacturacionMesas.varDelivery)
                                ModuloImpresion(Grilla, NumComanda.ToString(), dtNombreCajero.Rows[0][0].ToString(), PuntoV, false, String.Empty, false, String.Empty, true, FacturacionMesas.varNombre);
                            else
                                ModuloImpresion(Grilla, NumComanda.ToString(), dtNombreCajero.Rows[0][0].ToString(), PuntoV, FacturacionMesas.EsVale, FacturacionMesas.CodigoClienteVale, txtNetoPagar.Text != String.Empty, txtRazonSocial.Text, false, String.Empty);
                        }
                        FacturacionMesas.NumComandaDelivery = null;
                        FacturacionMesas.EsVale = false;
                        FacturacionMesas.CodigoClienteVale = null;
                    }
                    // The package thread starts only when both WL_PAQUETE is true and PaqueteVales
                    // is set. PaqueteVales is then cleared.
                    if (PaqueteVales)
                    {
                        bool paquetes = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim());
                        if (paquetes)
                        {
                            bool paqPorFTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim());
                            if (paqPorFTP)
                            {
                                tareaVales = true;
                                Thread m = new Thread(cuentasxCobrarSSISFTP);
                                m.Start();
                                PaqueteVales = false;
                            }
                            else
                            {
                                tareaVales = true;
                                Thread m = new Thread(cuentasxCobrarSSIS);
                                m.Start();
                                PaqueteVales = false;
                            }
                        }
                    }
                }
                // Second package run for a total within the voucher value; PaqueteVales is left as
                // it is.
                if (TipoDouble(txtTotal.Text) <= ValesMesas.ValorVale)
                {
                    bool paquetes = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim());
                    if (paquetes)
                    {
                        bool paqPorFTP = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim());
                        if (paqPorFTP)
                        {
                            tareaVales = true;
                            Thread m = new Thread(cuentasxCobrarSSISFTP);
                            m.Start();
                        }
                        else
                        {
                            tareaVales = true;
                            Thread m = new Thread(cuentasxCobrarSSIS);
                            m.Start();
                        }
                    }
                }

                // Clears the delivery flags and order number for the next sale.
                FacturacionMesas.CajeroVendeDelivery = false;
                if (FacturacionMesas.NumeroPedidoDelivery != 0)
                    FacturacionMesas.varDelivery = false;
                FacturacionMesas.NumeroPedidoDelivery = 0;

                VentaConcluida = true;
                // Clears the table selection on this form and on both shared form references.
                if (nroMesa != 0)
                {
                    nroMesa = 0;
                    dtMesa = null;
                    if (FacturacionMesas.frmFacturacionMesas != null)
                    {
                        FacturacionMesas.frmFacturacionMesas.nroMesa = 0;
                        FacturacionMesas.frmFacturacionMesas.dtMesa = null;
                    }
                    if (frmFacturarMesas != null)
                    {
                        frmFacturarMesas.nroMesa = 0;
                        frmFacturarMesas.dtMesa = null;
                    }
                }
            }
            #endregion otras opciones
            // The dosage warning runs after every non-manual click and warns when 0 to 3 days
            // remain before expiry.
            DataTable dtDatosDosificacion = IFacturacion.ObtieneDosificacion(CodSuc, false);
            if (!EsFacturaManual)
            {
                foreach (DataRow fila in dtDatosDosificacion.Rows)
                {
                    String fechaActual = fila["FECHA_ACTUAL"].ToString();
                    String fechaExpiracion = fila["EXPIRACION"].ToString();
                    // Parses the digit dates as four digits of year, two of month and two of day.
                    // A malformed value throws.
                    DateTime fechA = new DateTime(Int32.Parse(fechaActual.Substring(0, 4)), Int32.Parse(fechaActual.Substring(4, 2)), Int32.Parse(fechaActual.Substring(6, 2)));
                    DateTime fechE = new DateTime(Int32.Parse(fechaExpiracion.Substring(0, 4)), Int32.Parse(fechaExpiracion.Substring(4, 2)), Int32.Parse(fechaExpiracion.Substring(6, 2)));

                    var ts = fechE - fechA;
                    if (ts.Days <= 3 & ts.Days >= 0)
                        MessageBox.Show("La Dosificación Actual expirará en " + ts.Days.ToString() + " dias", "Revisar la Dosificación");
                }
            }
        }
        private void btnSalir_Click(object sender, EventArgs e)
        {
            // Closes the form without touching the sale state.
            Close();
        }
        /// <summary>
        /// Adds column columna over data rows 1 to Rows - 1, skipping header row 0. An empty grid
        /// gives 0.
        /// </summary>
        public double SumaColumna(Grid grid, int columna)
        {
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            // The sum is turned into a string and parsed back through TipoDouble, so the returned
            // value follows TipoDouble's parsing.
            total = TipoDouble(Convert.ToString(total));
            return total;
        }
        /// <summary>
        /// For example, payment lines of 100 and 50 against a net of 140 return true. A grid with
        /// only its header returns false without reading the net.
        /// </summary>
        private bool verificaMontodePago()
        {
            bool estado = false;
            if (gridFactura.Rows > 1)
            {                
                double totalFactura = SumaColumna(gridFactura, 4);
                if (totalFactura >= TipoDouble(txtNetoPagar.Text))
                {
                    estado = true;
                }
            }
            return estado;
        }

        /// <summary>
        /// Recomputes change, net and delivered amount from the typed cash, the discount and the
        /// payment lines.
        /// </summary>
        private void sumarTotal()
        {
            double tipoCambioDolar = 1;
            #region cotizacion dolar
            // The dollar rate comes from column 2 of the first row. With no quotation the rate
            // stays 1 and a message is shown, so dollars are counted at face value.
            DataTable dtCotizacion = IFacturacion.ObtieneUltimaCotizacionDolar();

            if (dtCotizacion.Rows.Count > 0)
            {
                tipoCambioDolar = Convert.ToDouble(dtCotizacion.Rows[0][2].ToString());
            }
            else
                MessageBox.Show("No hay cotizaciones de dolar existentes");
            #endregion cotizacion dolar

            double efectivoBs, efectivoSus, posBs, posSus, entregado;
            entregado = 0;
            efectivoBs = efectivoSus = posBs = posSus = 0;
            if (txtEfectivoBs.Text != "")
            {
                efectivoBs = Convert.ToDouble(txtEfectivoBs.Text);
            }
            if (txtEfectivoSus.Text != "")
            {
                efectivoSus = Convert.ToDouble(txtEfectivoSus.Text) * tipoCambioDolar;
            }

            // posBs and posSus stay 0 in this method, so the delivered amount is cash only.
            entregado = efectivoBs + efectivoSus + posBs + posSus;
            double totalAPagar = Convert.ToDouble(txtTotal.Text);
            double descuento = 0;
            if (txtDescuento.Text != "")
            {
                descuento = Convert.ToDouble(txtDescuento.Text);
            }
            // Example: a total of 100, a discount of 10, 50 in Bs and 10 dollars at a rate of 7
            // give a delivered amount of 120, change of 30 and a net of 90.
            double cambio = (entregado - totalAPagar) + descuento;
            txtCambio.Text = cambio + "";

            double total1 = totalAPagar - descuento;
            txtNetoPagar.Text = (totalAPagar - descuento) + "";

            double totalFac = 0;
            if (gridFactura.Rows > 1)
            {
                totalFac = SumaColumna(gridFactura, 4);
            }
            // The delivered text is the payment-line total plus the typed cash, which is what the
            // accept handlers compare with the net.
            txtEntregadoBs.Text = (totalFac + entregado) + "";
        }
        /// <summary>
        /// Enables payment entry when the detail grid has data rows and returns whether it does.
        /// </summary>
        private bool verificaMesa()
        {
            bool estado = false;
            if (gridDetalle.Rows > 1)
            {
                gbxEfectivo.Enabled = true;
                btnAceptar.Enabled = true;
                estado = true;
            }
            else
            {
                gbxEfectivo.Enabled = false;
                // With no detail rows, WL_FAC_SEPARA decides between asking for a table number and
                // closing the form. A config value other than "True" or "False" throws here.
                bool cfPagoFac = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FAC_SEPARA", Principal.ListaConfig).ToString().Trim());
                if (cfPagoFac)
                    MessageBox.Show("Seleccione un numero de mesa a facturar");
                else
                    Close();
                estado = false;
            }

            // A manual invoice enables the cash group even when the detail grid is empty.
            if (EsFacturaManual)
                gbxEfectivo.Enabled = true;

            return estado;
        }
    }
}
