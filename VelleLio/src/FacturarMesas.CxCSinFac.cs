using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using DataAccessLayer;
using CommonClass;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Charges the order to the customer account identified by
        /// CuentasporCobrar.Cod_Usuario_Venta. porcentaje is not used in arithmetic here. It is
        /// passed unchanged to the mixed-split filler and to the detail, combo and account-slip
        /// builders, which apply it to each line.
        /// </summary>
        private void CxCClienteSinFac(double porcentaje)
        {
            // The order discount is the gap between the gross and net text boxes; for example,
            // 120.00 and 108.00 give 12.00. It becomes the header discount only when a single
            // company takes part, but it is printed on the slip in every case.
            double Descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);

            string Cod_Des = "";
            // Cod_Des stays empty unless the percentage is positive and the lookup finds a row.
            // The percentage is truncated to an int for the lookup, so 12.5 is looked up as 12.
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable dtDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (dtDes.Rows.Count > 0) Cod_Des = dtDes.Rows[0][0].ToString();
            }
            // Vouchers are set up for the account configured under WC_CONTA, and the client code
            // is fixed to 0001 for customer accounts. The Personal method below uses WC_VENTAPERS
            // and 0002 instead.
            datosVales(Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig)));
            COD_CLIENTE = "0001";
            CodCliente = COD_CLIENTE;

            double vales;
            double tarjeta;
            double efectivo;
            double cuentasxCobrar;

            // Card, voucher and cash stay at zero, and only the receivable total is summed from
            // the payments. The fillers and the header therefore receive zero for every payment
            // kind except the account charge.
            vales = 0;
            tarjeta = 0;
            efectivo = 0;
            cuentasxCobrar = sumaMontoCuentasxCobrar();

            // One pass per dosification row, that is, per company whose products may appear in the
            // order. Each pass rebuilds dgwDatos and may insert, and possibly print, its own
            // record, so one order can produce several stored records.
            foreach (DataRow dtIni in dtDosificacion.Rows)
            {
                // In a plain sale, the per-company totals start from zero on each pass. In a mixed
                // sale, they are not reset here and keep whatever the previous pass left.
                if (!venta_mixta)
                {
                    descuentoEmpresa = 0;
                    anotadoEmpresa = 0;
                    cobradoEmpresas = 0;
                    cxCobrarEmpresa = 0;
                    tarjetaEmpresa = 0;
                    valesEmpresas = 0;
                }

                string NIT = dtIni["NIT"].ToString();
                string NumAutorizacion = dtIni["NUM_AUTORIZACION"].ToString();
                string mesa = dtIni["EMPRESA"].ToString();
                // The company of EmpresaDelRecibo (the local title's when the order holds products
                // of it) is compared below with the company name to decide whether this company's
                // receipt is printed when the sale spans several companies.
                string mesaLocal = EmpresaDelRecibo();

                // dgwDatos is cut back to its header row with 25 columns. A Rows value above 1
                // after filling therefore means this company has product lines.
                dgwDatos.Cols = 25;
                dgwDatos.Rows = 1;

                if (!venta_mixta)
                {
                    llenarDatosProductosporEmpresa(NIT, tarjeta, cuentasxCobrar, vales);
                    // With a single company, the whole order belongs to it, so the order's
                    // receivable, card and voucher figures are copied into the company fields
                    // unchanged.
                    if (contadorEmpresas == 1)
                    {
                        cxCobrarEmpresa = cuentasxCobrar;
                        tarjetaEmpresa = tarjeta;
                        valesEmpresas = vales;
                    }
                }
                else
                {
                    // The mixed filler also receives porcentaje. The single-company copy of totals
                    // done in the other branch is not repeated here.
                    llenarDatosProductosporEmpresaMixta(NIT, tarjeta, cuentasxCobrar, vales, porcentaje);//funcion para division mixta
                }



                DataTable dt_Factur = tran.FACTURDataTable();
                // A single company uses the order discount Descuento in its header, while several
                // companies use descuentoEmpresa, this company's own figure. efectivo is always
                // zero in this method.
                if (contadorEmpresas == 1) llenarFactur(Descuento, Cod_Des, efectivo, NumAutorizacion, dt_Factur, nroMesa);//de venta final
                else llenarFactur(descuentoEmpresa, Cod_Des, efectivo, NumAutorizacion, dt_Factur, nroMesa);

                DataTable dt_Fact_Det = tran.FACTUR_DETALLEDataTable();
                // The detail, combo and material tables read dgwDatos, which holds only this
                // company's lines, when several companies share the order. Otherwise they read
                // Grilla, the whole order.
                if (contadorEmpresas > 1) llenaFacturDetalle(NumAutorizacion, dt_Fact_Det, dgwDatos, porcentaje);
                else llenaFacturDetalle(NumAutorizacion, dt_Fact_Det, Grilla, porcentaje);

                //Detalle Combo
                DataTable dt_Fact_Det_CE = tran.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(NumAutorizacion, dt_Fact_Det_CE, dgwDatos, porcentaje);
                else llenaFacturDetalleComboEspecial(NumAutorizacion, dt_Fact_Det_CE, Grilla, porcentaje);

                DataTable dt_M_P_T = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(dt_M_P_T, dgwDatos);
                else llenarMaterialUsoProduccion(dt_M_P_T, Grilla);

                int idMesaObtenido = 0;
                // Column 17 of the first order row holds the table id when there is one. An empty
                // cell leaves the id at 0, and a non-numeric cell makes Convert.ToInt32 throw.
                if (Grilla.Cell(1, 17).Text != "")
                {
                    idMesaObtenido = Convert.ToInt32(Grilla.Cell(1, 17).Text);
                }

                // Nothing is inserted when the company has no product rows beyond the header; the
                // whole-order grid counts only for a single company.
                if (dgwDatos.Rows > 1 || (contadorEmpresas == 1 && Grilla.Rows > 1))
                {
                    DataTable dtGenera = null;
                    // Four call shapes. A single company sends the net from txtNetoPagar with
                    // statistics over Grilla, while several companies send cobradoEmpresas with
                    // statistics over dgwDatos. nroMesa 0 sends null where dtMesa would go. For
                    // example, one company with nroMesa 3 stores txtNetoPagar, Grilla statistics
                    // and dtMesa.
                    if (contadorEmpresas == 1)
                        if (nroMesa == 0)
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(Grilla, "", 0), 0, 0, null, true);
                        else
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(Grilla, "", 0), 0, 0, dtMesa, true);
                    else
                        if (nroMesa == 0)
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, cobradoEmpresas, txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(dgwDatos, "", 0), 0, 0, null, true);
                        else
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, cobradoEmpresas, txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(dgwDatos, "", 0), 0, 0, dtMesa, true);


                    // A returned row means the record was stored. Its columns 1 and 2 are later
                    // parsed as integers for the slip, so both must hold numeric text.
                    if (dtGenera.Rows.Count > 0)
                    {
                        // The command number comes from column 15 of gridDetalle's first row, not
                        // from the insert result, and int.Parse throws if that cell is empty.
                        NumComanda = int.Parse(gridDetalle.Cell(1, 15).Text);

                        DataTable dtEmpresa = FacturarC.ObtieneSucII(CodSuc);
                        DataTable dtNumDocumento = FacturarC.ObtieneDosificacion(CodSuc, NumAutorizacion);
                        DataTable dtCajero = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);


                        DataTable dataTableDatosCabecera;
                        if (fechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                            dataTableDatosCabecera = CrearDetalle(dgwDatos, true);
                        else dataTableDatosCabecera = CrearDetalle(dgwDatos, false);

                        DataTable dataTableTipoPago = new DataTable();
                        string direccionEmpresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string telefonoEmpresa = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));

                        string ticketCarta = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();

                        if (ticketCarta == "True")
                        {
                        }
                        // The receipt, balance update and sync run once for a single company, or
                        // only for the company of EmpresaDelRecibo.
                        if (contadorEmpresas == 1 || mesa == mesaLocal)
                        {
                            // The slip detail is always built from Grilla, the whole order, with
                            // porcentaje, even when only this company's receipt is being printed.
                            DataTable dtdetallecxc = CrearDetalleCxC(Grilla, porcentaje);

                            DataTable dtNumComanda = PostPagoC.ObtieneComandaCxC();
                            string lLocalLLevar;
                            // LocalLLevar true sends LOCAL to the slip and false sends LLEVAR.
                            if (FacturacionMesas.LocalLLevar) lLocalLLevar = "LOCAL";
                            else lLocalLLevar = "LLEVAR";

                            bool DecSaldo = false;
                            bool PostPago;
                            // Convert.ToBoolean accepts only True or False in any letter case, so
                            // any other WL_SALDCXC text throws FormatException. When the setting
                            // is off, DecSaldo stays false and no sync is started.
                            PostPago = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig).ToString().Trim());
                            
                            if (PostPago)
                            {
                                // The customer balance is lowered by the full net amount from
                                // txtNetoPagar, not by this company's share. The result decides
                                // below whether a sync thread starts.
                                DecSaldo = PostPagoC.DecrementaSaldoCliente(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(txtNetoPagar.Text));
                            }

                            string COI = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();

                            DateTime FechaHoraServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();
                            
                            DataTable dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
                            DateTime fechaHabilitacion = FacControlador.FechaHAbCaj(int.Parse(numHabilitacionCajero));
                            // Columns 1 and 2 of the insert result go to the slip as integers.
                            // dtCajero and dtDatosCajero must each have a first row, and column 3
                            // of the cashier data is read as a boolean. The customer variant
                            // titles the slip with WC_TITULO2 and passes false as the last
                            // argument.
                            Funciones.ImpresionCuentasPorCobrar(fechaHabilitacion, dtdetallecxc, txtRazonSocial.Text, int.Parse(dtGenera.Rows[0][1].ToString()), lLocalLLevar, dtCajero.Rows[0][0].ToString(), FechaHoraServidor, int.Parse(dtGenera.Rows[0][2].ToString()), FacturacionMesas.NombreClienteCxC,
                                                              Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString(), Descuento, Convert.ToBoolean(dtDatosCajero.Rows[0][3]), CodCxC, COI, Facturacion.DocumentoNombreClienteCxC, UsarICE, 0.00, WL_RESTAURANTE, false);

                            

                            // The sync starts only when the balance was lowered and WL_PAQUETE
                            // reads exactly True. WL_FTP True selects the FTP routine, and any
                            // other value selects the plain one. The thread is started and not
                            // joined, so this method carries on while it runs.
                            if (DecSaldo)
                            {
                                string BANCO = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
                                if (BANCO == "True")
                                {
                                    string FTP = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                                    if (FTP == "True")
                                    {
                                        System.Threading.Thread thcuentasxCobrarSSIS1 = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        thcuentasxCobrarSSIS1.Start();
                                    }
                                    else
                                    {
                                        System.Threading.Thread thcuentasxCobrarSSIS2 = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        thcuentasxCobrarSSIS2.Start();
                                    }
                                }
                            }
                            // In this variant, the sale is marked concluded only inside the
                            // receipt branch. A company pass that stores its record but skips the
                            // receipt leaves the flag as it was.
                            VentaConcluida = true;
                        }
                    }
                    else
                    {
                        // After this message, the loop still goes on with the next company.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }

        /// <summary>
        /// Follows CxCClienteSinFac step by step. The differences are the voucher setting
        /// WC_VENTAPERS, client code 0002, DecrementaSaldoPersonal in place of the customer
        /// balance, the WC_SUC title with true as the last print argument, and where VentaConcluida
        /// is set.
        /// </summary>
        private void CxCPersonalSinFac(double porcentaje)
        {
            double Descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);

            string Cod_Des = "";

            // As in the customer method, the percentage is truncated to an int for the code
            // lookup, and Cod_Des stays empty when nothing is found.
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable dtDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (dtDes.Rows.Count > 0) Cod_Des = dtDes.Rows[0][0].ToString();
            }

            // Vouchers are set up from WC_VENTAPERS, and the client code becomes 0002 instead of
            // the 0001 used for customer accounts.
            datosVales(Convert.ToString(Funciones.ObtieneValorConfig("WC_VENTAPERS", Principal.ListaConfig)));
            COD_CLIENTE = "0002";
            CodCliente = COD_CLIENTE;

            double vales;
            double tarjeta;
            double efectivo;
            double cuentasxCobrar;

            vales = 0;
            tarjeta = 0;
            efectivo = 0;
            // Only the receivable total comes from the payments, while card, voucher and cash stay
            // 0 for every company pass.
            cuentasxCobrar = sumaMontoCuentasxCobrar();


            // One pass per company row of dtDosificacion, each with its own tables and possibly
            // its own stored record.
            foreach (DataRow dtIni in dtDosificacion.Rows)
            {
                // Per-company totals are reset on each pass except in a mixed sale, where they
                // carry over.
                if (!venta_mixta)
                {
                    descuentoEmpresa = 0;
                    anotadoEmpresa = 0;
                    cobradoEmpresas = 0;
                    cxCobrarEmpresa = 0;
                    tarjetaEmpresa = 0;
                    valesEmpresas = 0;
                }

                string NIT = dtIni["NIT"].ToString();
                string NumAutorizacion = dtIni["NUM_AUTORIZACION"].ToString();
                string mesa = dtIni["EMPRESA"].ToString();
                string mesaLocal = EmpresaDelRecibo();


                dgwDatos.Cols = 25;
                // Back to the header row only, so Rows above 1 after filling means this company
                // has lines.
                dgwDatos.Rows = 1;

                if (!venta_mixta)
                {
                    llenarDatosProductosporEmpresa(NIT, tarjeta, cuentasxCobrar, vales);
                    // A single company takes the order's receivable, card and voucher figures as
                    // its own.
                    if (contadorEmpresas == 1)
                    {
                        cxCobrarEmpresa = cuentasxCobrar;
                        tarjetaEmpresa = tarjeta;
                        valesEmpresas = vales;
                    }
                }
                else
                {
                    llenarDatosProductosporEmpresaMixta(NIT, tarjeta, cuentasxCobrar, vales, porcentaje);//funcion para division mixta
                }

                DataTable dt_Factur = tran.FACTURDataTable();
                // The order discount is used for a single company, and this company's
                // descuentoEmpresa otherwise.
                if (contadorEmpresas == 1) llenarFactur(Descuento, Cod_Des, efectivo, NumAutorizacion, dt_Factur, nroMesa);//de venta final
                else llenarFactur(descuentoEmpresa, Cod_Des, efectivo, NumAutorizacion, dt_Factur, nroMesa);

                DataTable dt_Fact_Det = tran.FACTUR_DETALLEDataTable();
                // Several companies read their own dgwDatos lines, and a single company reads the
                // whole Grilla.
                if (contadorEmpresas > 1) llenaFacturDetalle(NumAutorizacion, dt_Fact_Det, dgwDatos, porcentaje);
                else llenaFacturDetalle(NumAutorizacion, dt_Fact_Det, Grilla, porcentaje);
                
                //Detalle combo especial
                DataTable dt_Fact_Det_CE = tran.FACTUR_DETALLE_COMBO_ESPECIALDataTable();
                if (contadorEmpresas > 1) llenaFacturDetalleComboEspecial(NumAutorizacion, dt_Fact_Det_CE, dgwDatos, porcentaje);
                else llenaFacturDetalleComboEspecial(NumAutorizacion, dt_Fact_Det_CE, Grilla, porcentaje);

                DataTable dt_M_P_T = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
                if (contadorEmpresas > 1) llenarMaterialUsoProduccion(dt_M_P_T, dgwDatos);
                else llenarMaterialUsoProduccion(dt_M_P_T, Grilla);

                DataTable dtGenera = null;
                int idMesaObtenido = 0;
                // The table id comes from column 17 of the first order row, and stays 0 when that
                // cell is empty.
                if (Grilla.Cell(1, 17).Text != "")
                {
                    idMesaObtenido = Convert.ToInt32(Grilla.Cell(1, 17).Text);
                }
                // Nothing is stored unless this company has lines in dgwDatos or, for a single
                // company, the whole order has lines.
                if (dgwDatos.Rows > 1 || (contadorEmpresas == 1 && Grilla.Rows > 1))
                {
                    // The same four call shapes as in the customer method: the net and Grilla for
                    // one company, cobradoEmpresas and dgwDatos for several, and dtMesa only when
                    // nroMesa is not 0.
                    if (contadorEmpresas == 1)
                        if (nroMesa == 0)
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(Grilla, "", 0), 0, 0, null, true);
                        else
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(Grilla, "", 0), 0, 0, dtMesa, true);
                    else
                        if (nroMesa == 0)
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, cobradoEmpresas, txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(dgwDatos, "", 0), 0, 0, null, true);
                        else
                            dtGenera = FacturarC.InsertaFacturSinFacturaMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumAutorizacion,
                                                                          CodSuc, cobradoEmpresas, txtNit.Text, VALE, dt_M_P_T,
                                                                          EstadisticaPresas(dgwDatos, "", 0), 0, 0, dtMesa, true);

                    // A returned row means the record was stored; an empty result shows the
                    // message below.
                    if (dtGenera.Rows.Count > 0)
                    {
                        // The command number comes from gridDetalle, first row, column 15.
                        NumComanda = int.Parse(gridDetalle.Cell(1, 15).Text);

                        DataTable dtEmpresa = FacturarC.ObtieneSucII(CodSuc);
                        DataTable dtNumDocumento = FacturarC.ObtieneDosificacion(CodSuc, NumAutorizacion);
                        DataTable dtCajero = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);

                        DataTable dataTableDatosCabecera;
                        if (fechaImplementacionSFV <= BusinessLogic.ConfigControlador.ObtieneFechaServidor())
                            dataTableDatosCabecera = CrearDetalle(dgwDatos, true);
                        else dataTableDatosCabecera = CrearDetalle(dgwDatos, false);

                        DataTable dataTableTipoPago = new DataTable();
                        string direccionEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string telefonoEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));

                        string ticketCarta = CommonClass.Funciones.ObtieneValorConfig("WL_NOTAVENTA", Principal.ListaConfig).ToString().Trim();

                        if (ticketCarta == "True")
                        {
                        }
                        // The receipt, balance change and sync run for a single company, or for
                        // the company that matches EmpresaDelRecibo.
                        if (contadorEmpresas == 1 || mesa == mesaLocal)
                        {
                            // The slip always lists the whole order from Grilla.
                            DataTable dtdetallecxc = CrearDetalleCxC(Grilla, porcentaje);

                            DataTable dtNumComanda = PostPagoC.ObtieneComandaCxC();
                            string lLocalLLevar;
                            if (FacturacionMesas.LocalLLevar) lLocalLLevar = "LOCAL";
                            else lLocalLLevar = "LLEVAR";

                            bool DecSaldo = false;
                            bool PostPago;
                            // WL_SALDCXC must read True or False, or Convert.ToBoolean throws.
                            PostPago = Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig).ToString().Trim());

                            if (PostPago)
                            {
                                // Lowers the Personal balance, not the customer one, by the full
                                // net amount, and reports whether it did.
                                DecSaldo = PostPagoC.DecrementaSaldoPersonal(CuentasporCobrar.Cod_Usuario_Venta, CommonClass.Funciones.TipoDouble(txtNetoPagar.Text));
                            }

                            DateTime FechaHoraServidor = BusinessLogic.ConfigControlador.ObtieneFechaHoraServidor();

                            string COI = Convert.ToString(CommonClass.Funciones.ObtieneValorConfig("WN_COI", Principal.ListaConfig)).Trim();
                            
                            DataTable dtDatosCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
                            DateTime fechaHabilitacion = FacControlador.FechaHAbCaj(int.Parse(numHabilitacionCajero));
                            // Titled with WC_SUC and passing true as the last print argument,
                            // where the customer method passes WC_TITULO2 and false. The insert
                            // result's columns 1 and 2 are parsed as integers.
                            Funciones.ImpresionCuentasPorCobrar(fechaHabilitacion, dtdetallecxc, txtRazonSocial.Text, int.Parse(dtGenera.Rows[0][1].ToString()), lLocalLLevar, dtCajero.Rows[0][0].ToString(), FechaHoraServidor, int.Parse(dtGenera.Rows[0][2].ToString()), FacturacionMesas.NombreClienteCxC,
                                                              Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig).ToString(), Descuento, Convert.ToBoolean(dtDatosCajero.Rows[0][3]), CodCxC, COI, Facturacion.DocumentoNombreClienteCxC, UsarICE, 0.00, WL_RESTAURANTE, true);

                            

                            // The thread starts only after a balance change, with WL_PAQUETE True,
                            // choosing the FTP routine when WL_FTP is True.
                            if (DecSaldo)
                            {
                                string BANCO = CommonClass.Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig).ToString().Trim();
                                if (BANCO == "True")
                                {
                                    string FTP = CommonClass.Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig).ToString().Trim();
                                    if (FTP == "True")
                                    {
                                        System.Threading.Thread thcuentasxCobrarSSIS1 = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        thcuentasxCobrarSSIS1.Start();
                                    }
                                    else
                                    {
                                        System.Threading.Thread thcuentasxCobrarSSIS2 = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        thcuentasxCobrarSSIS2.Start();
                                    }
                                }
                            }

                        }
                        // Here the flag is set for every pass whose insert returned rows, whether
                        // or not this company printed the receipt.
                        VentaConcluida = true;
                    }
                    else
                    {
                        // The loop continues with the next company after this message.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }
        /// <summary>
        /// Stores the whole order in Grilla as one record under the manually entered
        /// NumerodeAutorizacion and NumerodeFactura, with no per-company split, then prints a short
        /// ticket. It also reads the form's FechaHoraServidor, COD_CLIENTE, COD_REFERENCIA, Moneda
        /// and CotizacionDolar, so these must be set before the call.
        /// </summary>
        private void ImprimeFacturaManualantes()
        {
            DataTable DtCajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            string ctr = "";
            if (DtCajero.Rows.Count > 0)
            {
                ctr = DtCajero.Rows[0][2].ToString();
            }
            // This local table hides the dtDosificacion field used by the account methods. Its
            // first row must exist, or the Rows[0] access throws before anything is stored.
            DataTable dtDosificacion = IFacturacion.ObtieneDosificacion(CodSuc, false);
            string NumDosif = dtDosificacion.Rows[0][1].ToString();


            double Descuento = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);

            string Cod_Des = "";

            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable dtDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (dtDes.Rows.Count > 0) Cod_Des = dtDes.Rows[0][0].ToString();
            }

            // Vouchers are set up for CodUsuarioEventual, and the client code already held in
            // COD_CLIENTE is kept rather than overwritten as in the account methods.
            datosVales(CodUsuarioEventual);
            CodCliente = COD_CLIENTE;

            string Cod_PVenta = "";
            // Nro_H_Cajero defaults to "0", so the int.Parse for the header still succeeds when
            // the cashier lookup returns no row.
            string Nro_H_Cajero = "0";


            DataTable Datoscajeros = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (Datoscajeros.Rows.Count > 0)
            {
                Cod_PVenta = Datoscajeros.Rows[0][0].ToString();
                Nro_H_Cajero = Datoscajeros.Rows[0][1].ToString();
            }

            // Unlike the account methods, every payment kind is summed from the payments, and
            // card, vouchers, cash and receivable are written into the header.
            double tarjeta = sumaMontoTarjeta();
            double efectivo = sumaMontoEfectivo();
            double cortesia = sumaMontoCortesia();
            double vales = sumaMontoVales();
            double cuentasxCobrar = sumaMontoCuentasxCobrar();
            double refrigerio = SumaMontoRefrigerio();


            #region Factura
            DataTable dt_Factur = tran.FACTURDataTable();
            DataRow dr_Factur = dt_Factur.NewRow();

            dr_Factur["NUM_AUTORIZACION"] = NumerodeAutorizacion;
            dr_Factur["FACTURA"] = NumerodeFactura;
            // The command number is read from column 15 of the first order row. Every detail row
            // repeats the same value, and an empty cell makes Convert.ToInt32 throw.
            dr_Factur["COMANDA"] = Convert.ToInt32(Grilla.Cell(1, 15).Text);
            dr_Factur["FECHA"] = FechaHoraServidor;
            dr_Factur["COD_SUCURSAL"] = CodSuc;
            dr_Factur["COD_CLIENTE"] = COD_CLIENTE;
            dr_Factur["COD_CONTROL"] = "";

            dr_Factur["ANOTADO"] = (decimal)(TipoDouble(txtTotal.Text));
            dr_Factur["DESCUENTO"] = (decimal)Descuento;
            // ANOTADO is the gross total and COBRADO is the gross less the discount; for example,
            // 120.00 - 12.00 = 108.00. Since Descuento was itself derived from the net box, this
            // reproduces txtNetoPagar up to double rounding.
            dr_Factur["COBRADO"] = (decimal)TipoDouble(txtTotal.Text) - (decimal)Descuento;

            dr_Factur["NOMBRE"] = txtRazonSocial.Text;
            // The consumption type is L when LocalLLevar is set and P otherwise.
            if (FacturacionMesas.LocalLLevar) dr_Factur["TIPO_CONSUMO"] = "L";
            else dr_Factur["TIPO_CONSUMO"] = "P";
            dr_Factur["VALE"] = 0;
            dr_Factur["NUM_CANJE"] = 0;
            dr_Factur["COD_DESCUENTO"] = Cod_Des;
            dr_Factur["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            dr_Factur["NIT"] = txtNit.Text;
            dr_Factur["JORNALIZACION"] = 0;

            //Para Base de datos
            dr_Factur["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            dr_Factur["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            dr_Factur["ESTADO"] = "";
            dr_Factur["JORNALIZADO"] = false;
            dr_Factur["COD_REFERENCIA"] = COD_REFERENCIA;
            dr_Factur["COD_VALE"] = "";
            dr_Factur["COD_PUNTO_DE_VENTA"] = Cod_PVenta;
            dr_Factur["NRO_HABILITACION_CAJERO"] = int.Parse(Nro_H_Cajero);
            dr_Factur["MONEDA"] = Moneda;
            dr_Factur["CUENTAS_X_COBRAR"] = (decimal)cuentasxCobrar;
            dr_Factur["VALES"] = (decimal)vales;
            dr_Factur["TARJETA"] = (decimal)tarjeta;
            // The charged amount is converted with CotizacionDolar; for example, 108.00 / 9 =
            // 12.00.
            dr_Factur["COBRADO_USD"] = (decimal)((TipoDouble(txtTotal.Text) - Descuento) / this.CotizacionDolar);
            // The receivable user code CodCxC is written only when some part of the payment went
            // to an account, and is left empty otherwise.
            if (cuentasxCobrar == 0) dr_Factur["COD_USUARIO_VENTA"] = "";
            else dr_Factur["COD_USUARIO_VENTA"] = CodCxC;
            dr_Factur["CAMBIO"] = (decimal)TipoDouble(txtCambio.Text);
            dr_Factur["EFECTIVO"] = (decimal)efectivo;
            // Delivery code and address number are taken from FacturacionMesas only for delivery
            // orders; otherwise they are an empty code and 0.
            if (FacturacionMesas.varDelivery)
            {
                dr_Factur["COD_DELIVERY"] = FacturacionMesas.varCodigo;
                dr_Factur["N_DIRECCION"] = FacturacionMesas.varNDireccion;
            }
            else
            {
                dr_Factur["COD_DELIVERY"] = "";
                dr_Factur["N_DIRECCION"] = 0;
            }
            dr_Factur["ICE"] = 0;

            dt_Factur.Rows.Add(dr_Factur);

            #endregion

            #region Agregando Factur_Detalle
            DataTable dt_Fact_Det = tran.FACTUR_DETALLEDataTable();
            // Row 0 of Grilla is the header, so product lines run from 1 to Rows - 1, and each
            // becomes one detail row under the manual numbers.
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                DataRow dr_Ftu_Det = dt_Fact_Det.NewRow();

                // The recipe id is looked up from the product code in column 1.
                int IdReceta = MenuVentas.ObtieneIdReceta(Grilla.Cell(i, 1).Text);
                dr_Ftu_Det["ID_RECETA"] = IdReceta;

                dr_Ftu_Det["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                dr_Ftu_Det["CANTIDAD"] = (decimal)Grilla.Cell(i, 2).SingleValue;
                // The gross line amount is the quantity in column 2 times column 4; for example, 2
                // * 25.00 = 50.00.
                dr_Ftu_Det["ANOTADO"] = (decimal)Grilla.Cell(i, 2).SingleValue * (decimal)Grilla.Cell(i, 4).SingleValue;
                // The line discount applies the percentage to column 5, the line amount that
                // already covers every unit, e.g. 50.00 at 10% gives 5.00; the line is charged
                // its quantity times column 4 less that discount.
                dr_Ftu_Det["DESCUENTO"] = (decimal)(Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                // With column 4 at 25.00, quantity 2, column 5 at 50.00 and 10%: 2 * 25.00 - 5.00
                // = 45.00.
                dr_Ftu_Det["COBRADO"] = (decimal)Grilla.Cell(i, 2).SingleValue * (decimal)Grilla.Cell(i, 4).SingleValue - (decimal)(Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);


                dr_Ftu_Det["NUM_AUTORIZACION"] = NumerodeAutorizacion;
                dr_Ftu_Det["FACTURA"] = NumerodeFactura;
                dr_Ftu_Det["COMANDA"] = Convert.ToInt32(Grilla.Cell(1, 15).Text);

                dr_Ftu_Det["ICE"] = 0;

                dt_Fact_Det.Rows.Add(dr_Ftu_Det);
            }
            #endregion MMPROD
            DataTable dt_M_P_T = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

            // The cashier enabling number comes from the first row of this lookup and is read
            // again for every material row. An empty result throws only once some product has
            // supplies.
            DataTable DtDatosUsuario = this.MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);
            for (int i = 1; i <= Grilla.Rows - 1; i++)
            {
                // Supplies needed for this line's quantity of the product. Each supply becomes one
                // material-usage row with production type F, under the manual invoice number.
                DataTable InsumosCompuestos = this.MenuVentas.ObtieneInsumosNecesariosSinCondicion(Convert.ToDouble(Grilla.Cell(i, 2).Text), Grilla.Cell(i, 1).Text);
                // z starts at 1, so each supply row is read at index z - 1.
                for (int z = 1; z <= InsumosCompuestos.Rows.Count; z++)
                {
                    DataRow dr_M_P_T = dt_M_P_T.NewRow();
                    dr_M_P_T["NRO_HABILITACION_CAJERO"] = int.Parse(DtDatosUsuario.Rows[0][0].ToString());
                    dr_M_P_T["FACTURA"] = NumerodeFactura;
                    dr_M_P_T["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                    dr_M_P_T["COD_INSUMO"] = InsumosCompuestos.Rows[z - 1][1].ToString();
                    dr_M_P_T["CANTIDAD"] = (decimal)TipoDouble(InsumosCompuestos.Rows[z - 1][2].ToString());
                    dr_M_P_T["COD_TIPO_PRODUCCION"] = "F";
                    dt_M_P_T.Rows.Add(dr_M_P_T);
                }
            }

            DataTable dtGenera = null;

            int idMesaObtenido = 0;
            if (Grilla.Cell(1, 17).Text != "")
            {
                idMesaObtenido = Convert.ToInt32(Grilla.Cell(1, 17).Text);
            }
            // A table order (nroMesa not 0) passes dtMesa, and any other order passes null. The
            // statistics are tagged with the manual authorization and invoice numbers, where the
            // account methods pass an empty string and 0.
            if (nroMesa != 0)
                dtGenera = FacturarC.InsertaFacturManualMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumerodeAutorizacion,
                                                            CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE,
                                                            NumerodeFactura, dt_M_P_T, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), dtMesa);
            else
                dtGenera = FacturarC.InsertaFacturManualMesas(idMesaObtenido, dt_Factur, dt_Fact_Det, NumerodeAutorizacion,
                                                            CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE,
                                                            NumerodeFactura, dt_M_P_T, EstadisticaPresas(Grilla, NumerodeAutorizacion, NumerodeFactura), null);

            if (dtGenera.Rows.Count > 0)
            {
                // Here the command number comes from column 1 of the insert result, not from a
                // grid.
                NumComanda = int.Parse(dtGenera.Rows[0][1].ToString());

                DataTable dtEmpresa = FacturarC.ObtieneSucII(CodSuc);
                DataTable dtNumDocumento = FacturarC.ObtieneDosificacion(CodSuc, NumDosif);
                DataTable dtCajero = FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);

                DataTable dataTableDatosCabecera;

                dataTableDatosCabecera = CrearDetalle(Grilla, false);

                // The ticket shows the company, authorization and invoice numbers, cashier, date
                // and time, name and NIT. It then lists each product as its column 2 quantity
                // followed by column 10, and ends with the net amount from txtNetoPagar.
                CommonClass.Funciones.CreaTicket instance = new CommonClass.Funciones.CreaTicket(true, "");
                instance.TextoCentro(Principal.nombreEmpresa);
                instance.TextoCentro("Facturacion Manual");
                instance.TextoCentro("Numero de Autorizacion: " + NumerodeAutorizacion);
                instance.TextoCentro("Numero de Factura: " + NumerodeFactura);
                instance.LineasGuion();
                instance.TextoIzquierda("Cajero: " + dtCajero.Rows[0][0].ToString());
                instance.TextoIzquierda("Fecha: " + FechaHoraServidor.ToShortDateString() + " - " + FechaHoraServidor.ToLongTimeString());
                instance.TextoIzquierda("Nombre: " + txtRazonSocial.Text);
                instance.TextoIzquierda("NIT: " + txtNit.Text);
                instance.TextoCentro("-------PRODUCTOS-------");
                for (int i = 1; i <= Grilla.Rows - 1; i++)
                {
                    instance.TextoIzquierda(Grilla.Cell(i, 2).Text + " " + Grilla.Cell(i, 10).Text);
                }
                instance.TextoExtremos("Monto:", "Bs. " + txtNetoPagar.Text);

                // Printing and cutting both run before the sale is marked concluded.
                instance.ImprimirTodo();
                instance.CortaTicket();
                VentaConcluida = true;
            }
            else
            {
                // A failed insert prints nothing, shows this message and marks the sale as not
                // concluded.
                MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                VentaConcluida = false;
            }
        }
    }
}
