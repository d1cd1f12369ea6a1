/*
 * Finishes a credit-account table sale. It issues one invoice per company row of dtDosificacion,
 * prints it, and once per sale prints the account receipt and may decrement the buyer's balance.
 * CxCCliente and CxCPersonal follow the same path. Before the company loop, each loads voucher
 * data and the collected amount. For each company it then rebuilds dgwDatos, fills the invoice
 * tables, stores the invoice through FacturarC, prints it, and may make a digital copy. The static
 * Grilla holds the whole order, while dgwDatos and the per-company amount fields are rebuilt for
 * each company. The static VentaConcluida carries the outcome back to the caller.
 */
using System;
using System.Data;
using System.Windows.Forms;
using FlexCell;
using CommonClass;
using BusinessLogic;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {

        /// <summary>
        /// Set when the form instance is created, not when the invoice is issued. Every invoice
        /// printed here passes it together with ImprimeHoraFactura.
        /// </summary>
        public DateTime HoraFactura = DateTime.Now;
     
        /// <summary>
        /// Copied into CodCliente at the start of CxCCliente and CxCPersonal, so each credit sale
        /// starts from this code whatever CodCliente held before.
        /// </summary>
        private string COD_CLIENTE = "00000";
        /// <summary>
        /// Passed unchanged as the VALE argument of every InsertaFacturMesas call in these methods,
        /// and nothing here sets it.
        /// </summary>
        private bool VALE = false;
        /// <summary>
        /// Static, so every FacturarMesas instance shares it. A credit sale sets it true after a
        /// successful invoice (in CxCCliente, only on the receipt company) and false when no
        /// control code comes back. The last such write in the company loop is what the caller
        /// sees.
        /// </summary>
        public static bool VentaConcluida = false;
        private string CodCliente;
        /// <summary>
        /// Compared with the server date. When it is on or before today, the invoice detail is
        /// built with CrearDetalle(..., true) and a digital copy is generated after printing.
        /// </summary>
        private DateTime fechaImplementacionSFV;
        /// <summary>
        /// Static and printed on every invoice as the discount name; the credit-sale methods read
        /// it but never change it.
        /// </summary>
        public static string NombreDescuento = "";
        /// <summary>
        /// Overwritten on each successful invoice. CxCCliente reads it from gridDetalle cell
        /// (1,15), while CxCPersonal parses the second column of the control-code result.
        /// </summary>
        public int NumComanda;
        public TextBox txtNetoPagar;
        public TextBox txtTotal;
        public TextBox txtRazonSocial;
        public TextBox txtNit;
        public TextBox txtPorcentaje;
        /// <summary>
        /// Row 1 supplies the invoice id (column 17, empty means 0) and, in CxCCliente, the order
        /// number (column 15). The whole grid feeds CrearDetalleCxC for the account receipt.
        /// </summary>
        public Grid gridDetalle;
        /// <summary>
        /// One row per invoicing company, read by column name (NIT, NUM_AUTORIZACION, EMPRESA). The
        /// credit-sale loops issue at most one invoice per row.
        /// </summary>
        public DataTable dtDosificacion;
        private bool UsarICE = false;
        private bool ImprimeHoraFactura = false;
        /// <summary>
        /// FacturarC stores invoices and looks up branch, dosification and user name. tran hands
        /// out the empty table layouts that the llenar methods fill, and PostPagoC decrements
        /// account balances.
        /// </summary>
        FacturarControlador FacturarC = new FacturarControlador();
        TransferenciaControlador tran = new TransferenciaControlador();
        PostPagoControlador PostPagoC = new PostPagoControlador();
        private string CodSuc;
        private string PuntoV;
        /// <summary>
        /// Parsed with Int32.Parse for every printed invoice, so it must hold integer text.
        /// </summary>
        private string numHabilitacionCajero;
        private string actvidadEconomica;
        private DateTime FechaHoraServidor;
        /// <summary>
        /// Scratch grid rebuilt at the start of every loop iteration as 25 columns and one row
        /// before the current company's products are loaded. A row count above 1 afterwards means
        /// that company has products.
        /// </summary>
        private Grid dgwDatos;
        /// <summary>
        /// A value of 1 selects the single-company path: Grilla plus the sale-level totals from the
        /// text boxes. Above 1 selects dgwDatos and the per-company amounts below.
        /// </summary>
        public int contadorEmpresas;
        /// <summary>
        /// The per-company amounts are zeroed at the top of each loop iteration unless venta_mixta
        /// is set; in a mixed sale they are not reset between companies.
        /// </summary>
        private double descuentoEmpresa;
        private double anotadoEmpresa;
        private double tarjetaEmpresa;
        private double cxCobrarEmpresa;
        private double valesEmpresas;
        /// <summary>
        /// In a multi-company sale this amount, not txtNetoPagar, is the one sent to
        /// InsertaFacturMesas.
        /// </summary>
        private double cobradoEmpresas;
        /// <summary>
        /// 0 makes InsertaFacturMesas receive null as its table argument; any other value sends
        /// dtMesa.
        /// </summary>
        public int nroMesa;
        public DataTable dtMesa;
        /// <summary>
        /// true prints through Funciones.ImprimirFactura, false through
        /// Funciones.ImprimirFactura36, with identical arguments in both cases.
        /// </summary>
        private bool impTermica;
        /// <summary>
        /// When set, each company is loaded by llenarDatosProductosporEmpresaMixta with the
        /// percentage, and the per-company reset is skipped.
        /// </summary>
        private bool venta_mixta;

        /// <summary>
        /// Static grid with the whole order, shared by all instances. The single-company path reads
        /// its products, and EmpresaDelRecibo searches it for the receipt company.
        /// </summary>
        public static Grid Grilla = new Grid();

        /// <summary>
        /// The company of dtDosificacion whose sale takes the once-per-sale credit receipt and
        /// balance: the active one (WC_TITULO1) when the order holds products of it, otherwise the
        /// first one that does.
        /// </summary>
        private string EmpresaDelRecibo() =>
            Facturar.EmpresaDelRecibo(dtDosificacion, Grilla, Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig)));

        /// <summary>
        /// Invoices a sale charged to a client account: one invoice per company with products,
        /// then, on the single or receipt company, the account receipt, the optional client balance
        /// decrement and the optional upload. The porcentaje argument is passed to the mixed loader
        /// and the detail builders.
        /// </summary>
        private void CxCCliente(double porcentaje)
        {
            // Sale-level discount. For example, total 120 and net 108 give 12, which is used in
            // the single-company invoice header and printed added to vales.
            double descuentoVenta = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            string codigo = "";
            // The percentage is truncated to int for the lookup, so 12.5 looks up code 12. With no
            // matching row the code stays "".
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable CodigoDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (CodigoDes.Rows.Count > 0)
                    codigo = CodigoDes.Rows[0][0].ToString();
            }
            // Voucher data is loaded from the WC_CONTA config value before any invoice is built;
            // CxCPersonal uses WC_VENTAPERS instead.
            datosVales(Convert.ToString(Funciones.ObtieneValorConfig("WC_CONTA", Principal.ListaConfig)));
            CodCliente = COD_CLIENTE;
            // These three locals go to the loaders by value and are not reassigned in this method,
            // so they stay 0 for every invoice printed here.
            double TarjetaCredito = 0;
            double vales = 0;
            double anotado = 0;
            // Computed once for the whole sale and reused for every company row.
            double cobrado = sumaMontoCuentasxCobrar();
            // Each row is one company with its own NIT and authorization number. The body builds,
            // stores and prints that company's invoice without waiting on the others.
            foreach (DataRow Fila in dtDosificacion.Rows)
            {
                // Without venta_mixta, amounts left from the previous company must not leak into
                // this one.
                if (!venta_mixta)
                {
                    this.descuentoEmpresa = 0;
                    this.anotadoEmpresa = 0;
                    this.cobradoEmpresas = 0;
                    this.cxCobrarEmpresa = 0;
                    this.tarjetaEmpresa = 0;
                    this.valesEmpresas = 0;
                }
                string NIT = Fila["NIT"].ToString();
                string nroAutorizacion = Fila["NUM_AUTORIZACION"].ToString();
                String empresa = Fila["EMPRESA"].ToString();
                // The same config title for every company row. It is also the title that
                // EmpresaDelRecibo uses to pick the receipt company.
                String nombreEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // Shrinking to one row discards the previous company's products before this
                // company's are loaded.
                this.dgwDatos.Cols = 25;
                this.dgwDatos.Rows = 1;
                if (!venta_mixta)
                {
                    // TarjetaCredito, cobrado and vales are passed by value, so the loader cannot
                    // change them here.
                    llenarDatosProductosporEmpresa(NIT, TarjetaCredito, cobrado, vales);
                    // With one company, the per-company amounts mirror the sale totals, so the
                    // later checks on cxCobrarEmpresa and tarjetaEmpresa see the whole sale.
                    if (contadorEmpresas == 1)
                    {
                        this.cxCobrarEmpresa = cobrado;
                        this.tarjetaEmpresa = TarjetaCredito;
                        this.valesEmpresas = vales;
                    }
                }
                else
                {
                    llenarDatosProductosporEmpresaMixta(NIT, TarjetaCredito, cobrado, vales, porcentaje);
                }

                // The empty header table comes from tran and is filled by llenarFactur. One
                // company gets the sale discount; several companies each get their own
                // descuentoEmpresa.
                DataTable dtfactur = tran.FACTURDataTable();
                if (this.contadorEmpresas == 1)
                    llenarFactur(descuentoVenta, codigo, anotado, nroAutorizacion, dtfactur, nroMesa);
                else
                    llenarFactur(this.descuentoEmpresa, codigo, anotado, nroAutorizacion, dtfactur, nroMesa);

                // The detail, combo and material tables all read the same source: dgwDatos when
                // several companies share the order, Grilla when only one does.
                DataTable dt = tran.FACTUR_DETALLEDataTable();

                if (contadorEmpresas > 1)
                    llenaFacturDetalle(nroAutorizacion, dt, dgwDatos, porcentaje);
                else
                    llenaFacturDetalle(nroAutorizacion, dt, Grilla, porcentaje);

                DataTable dtCE = tran.FACTUR_DETALLE_COMBO_ESPECIALDataTable();

                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(nroAutorizacion, dtCE, dgwDatos, porcentaje);
                else
                    llenaFacturDetalleComboEspecial(nroAutorizacion, dtCE, Grilla, porcentaje);

                DataTable dtMP = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

                if (this.contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(dtMP, this.dgwDatos);
                else
                    llenarMaterialUsoProduccion(dtMP, Grilla);

                // Skips a company with no products. For example, in a two-company sale where
                // dgwDatos stays at one row for company B, B gets no invoice. With one company,
                // products in Grilla are enough.
                if (dgwDatos.Rows > 1 || (this.contadorEmpresas == 1 && Grilla.Rows > 1))
                {
                    DataTable codControl = null;
                    int idFactura = 0;

                    // An empty cell gives invoice id 0. Otherwise the text must parse as Int32.
                    if(this.gridDetalle.Cell(1,17).Text != "")
                    {
                        idFactura = Convert.ToInt32(this.gridDetalle.Cell(1, 17).Text);
                    }

                    // The stored amount is the sale's net payable for one company and
                    // cobradoEmpresas for each company in a split sale. The trailing table
                    // argument is null when nroMesa is 0.
                    if (this.contadorEmpresas == 1)
                    {
                        if (this.nroMesa == 0)
                            codControl = FacturarC.InsertaFacturMesas(idFactura,dtfactur, dt, nroAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dtMP, EstadisticaPresas(Grilla, "", 0), 0, null, true);
                        else
                            codControl = FacturarC.InsertaFacturMesas(idFactura, dtfactur, dt, nroAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dtMP, EstadisticaPresas(Grilla, "", 0), 0, this.dtMesa, true);
                    }
                    else
                    {
                        if (this.nroMesa == 0)
                            codControl = FacturarC.InsertaFacturMesas(idFactura,dtfactur, dt, nroAutorizacion, CodSuc, this.cobradoEmpresas, txtNit.Text, VALE, dtMP, EstadisticaPresas(dgwDatos, "", 0), 0, null, true);
                        else
                            codControl = FacturarC.InsertaFacturMesas(idFactura,dtfactur, dt, nroAutorizacion, CodSuc, this.cobradoEmpresas, txtNit.Text, VALE, dtMP, EstadisticaPresas(dgwDatos, "", 0), 0, this.dtMesa, true);
                    }
                    // An empty result means the invoice got no control code: a message is shown,
                    // VentaConcluida becomes false, and the loop moves on to the next company.
                    if (codControl.Rows.Count > 0)
                    {
                        // In this method the order number comes from gridDetalle, not from
                        // codControl.
                        this.NumComanda = Int32.Parse(this.gridDetalle.Cell(1, 15).Text);

                        DataTable sucursalInfo;
                        DataTable DosificacionInfo;
                        DataTable NombreInfo;

                        DataTable dtDetalle;
                        // Row 0 of each lookup is read without a check, so each lookup must return
                        // at least one row.
                        sucursalInfo = this.FacturarC.ObtieneSucII(CodSuc);
                        DosificacionInfo = this.FacturarC.ObtieneDosificacion(CodSuc, nroAutorizacion);
                        NombreInfo = this.FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                        // The SFV date decides the detail format here and, after printing, whether
                        // a digital copy is made. The detail is always built from dgwDatos.
                        if (fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                            dtDetalle = CrearDetalle(dgwDatos, true);
                        else
                            dtDetalle = CrearDetalle(dgwDatos, false);
                        DataTable dtSucII = new DataTable();

                        // WN_FACFUEN must hold an integer after trimming.
                        int facturaConFuentePersonalizada = Convert.ToInt32(((Object)Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig)).ToString().Trim());
                        string lineaCUF = ((Object)Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim();
                        string DireccionGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string TelefonoGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));
                        
                        // Each printer type has three branches. One company prints sale-level
                        // amounts, with the discount added to vales. Several companies with an
                        // account or card amount print anotado as 0. Otherwise anotadoEmpresa is
                        // printed. For example, two companies with cxCobrarEmpresa 50 take the
                        // middle branch.
                        if (impTermica)
                        {
                            if (contadorEmpresas == 1)
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, anotado, vales + (TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text)), TarjetaCredito, 0, cobrado, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else if (this.cxCobrarEmpresa > 0 || this.tarjetaEmpresa > 0)
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, 0, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                 DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                 false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                 Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, this.anotadoEmpresa, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                 empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                 Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                        }
                        else
                        {

                            if (contadorEmpresas == 1)
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, anotado, vales + (TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text)), TarjetaCredito, 0, cobrado, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else if (this.cxCobrarEmpresa > 0 || this.tarjetaEmpresa > 0)
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, 0, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                 DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                 false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                 Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, this.anotadoEmpresa, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                 empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                 Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            
                        }

                        // dtSucII, returned by the print call, feeds the digital copy.
                        if (fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                            generaCopiaDigital(codControl, nroAutorizacion, dtSucII);

                        // The account receipt, balance decrement and upload run once per sale:
                        // with one company, or for the company of EmpresaDelRecibo (the one whose
                        // name matches the WC_TITULO1 title when the order holds products of it).
                        // Other companies in a multi-company sale only get their invoice.
                        if (this.contadorEmpresas == 1 || empresa == EmpresaDelRecibo())
                        {
                            // The account receipt lists the whole order from gridDetalle, not only
                            // this company's share.
                            DataTable dtCuentasxCobrar = CrearDetalleCxC(this.gridDetalle, porcentaje);
                            DataTable idCXC = PostPagoC.ObtieneComandaCxC();
                            string tipoVenta;
                            // This static flag of FacturacionMesas picks the sale type printed on
                            // the receipt.
                            if (FacturacionMesas.LocalLLevar)
                                tipoVenta = "LOCAL";
                            else
                                tipoVenta = "LLEVAR";

                            bool cxcDescrementa = false;
                            // Convert.ToBoolean accepts only true/false text in any case, so any
                            // other WL_SALDCXC value throws a FormatException.
                            bool config_descrementa = Convert.ToBoolean(((Object)Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig)).ToString().Trim());
                            if (config_descrementa)
                            {
                                // The full net payable is decremented, even in a multi-company
                                // sale, because this block runs for only one company.
                                cxcDescrementa = PostPagoC.DecrementaSaldoCliente(CuentasporCobrarMesas.Cod_Usuario_Venta, Funciones.TipoDouble(txtNetoPagar.Text));
                            }


                            // The receipt gets a freshly read server date-time, not
                            // FechaHoraServidor or HoraFactura.
                            DateTime fechaCxC = ConfigControlador.ObtieneFechaHoraServidor();
                            Funciones.ImpresionCuentasPorCobrarMesas(dtCuentasxCobrar, this.txtRazonSocial.Text, Int32.Parse(codControl.Rows[0][1].ToString()), tipoVenta, NombreInfo.Rows[0][0].ToString(), fechaCxC, Int32.Parse(codControl.Rows[0][2].ToString()), FacturacionMesas.NombreClienteCxC, ((Object)Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig)).ToString());
                            // The upload runs only when the decrement succeeded and WL_PAQUETE is
                            // exactly "True". Then WL_FTP equal to "True" picks the FTP variant.
                            if (cxcDescrementa)
                            {
                                string paquete = ((Object)Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig)).ToString().Trim();
                                if (paquete == "True")
                                {
                                    string ftp = ((Object)Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig)).ToString().Trim();
                                    if (ftp == "True")
                                    {
                                        // A new Thread is a foreground thread by default, so the
                                        // process stays alive until the upload ends, while the
                                        // sale goes on without waiting.
                                        System.Threading.Thread tDataSSISFTP = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        tDataSSISFTP.Start();
                                    }
                                    else
                                    {
                                        System.Threading.Thread tDataSSIS = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        tDataSSIS.Start();
                                    }
                                }
                            }
                            // Set inside the receipt block, so in this method the flag turns true
                            // only for the single or receipt company, not for other companies'
                            // invoices.
                            VentaConcluida = true;
                        }
                    }
                    else
                    {
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }

        /// <summary>
        /// Invoices a sale charged to a personal account, along the same per-company path as
        /// CxCClient. It differs in four ways: voucher data comes from WC_VENTAPERS, NumComanda
        /// comes from codControl, the balance is decremented with DecrementaSaldoPersonal, and
        /// VentaConcluida is set after every successful invoice.
        /// </summary>
        private void CxCPersonal(double porcentaje)
        {
            // For example, total 80 and net 72 give 8, which goes into the single-company header
            // and is printed added to vales.
            double descuentoVenta = TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text);
            string codigo = "";
            if (TipoDouble(txtPorcentaje.Text) > 0)
            {
                DataTable CodigoDes = FacturarC.ObtieneCodigoDescuento((int)TipoDouble(txtPorcentaje.Text));
                if (CodigoDes.Rows.Count > 0)
                    codigo = CodigoDes.Rows[0][0].ToString();
            }
            // This personal-account variant loads voucher data from WC_VENTAPERS before the
            // company loop.
            datosVales(Convert.ToString(Funciones.ObtieneValorConfig("WC_VENTAPERS", Principal.ListaConfig)));
            CodCliente = COD_CLIENTE;
            double TarjetaCredito = 0;
            double vales = 0;
            double anotado = 0;
            // The collected amount is read once and shared by all companies of the sale.
            double cobrado = sumaMontoCuentasxCobrar();
            // One iteration per company row. A company with no products is skipped without
            // touching VentaConcluida.
            foreach (DataRow Fila in dtDosificacion.Rows)
            {
                // Zeroes the per-company amounts so each company starts clean, except in a mixed
                // sale, which keeps them across rows.
                if (!venta_mixta)
                {
                this.descuentoEmpresa = 0;
                this.anotadoEmpresa = 0;
                this.cobradoEmpresas = 0;
                this.cxCobrarEmpresa = 0;
                this.tarjetaEmpresa = 0;
                this.valesEmpresas = 0;
                }
                string NIT = Fila["NIT"].ToString();
                string nroAutorizacion = Fila["NUM_AUTORIZACION"].ToString();
                String empresa = Fila["EMPRESA"].ToString();
                String nombreEmpresa = Convert.ToString(Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig));
                // Discards the previous company's products so dgwDatos holds only this company's.
                this.dgwDatos.Cols = 25;
                this.dgwDatos.Rows = 1;
                if (!venta_mixta)
                {
                    // In the single-company case the per-company fields right after this call take
                    // the sale totals.
                    llenarDatosProductosporEmpresa(NIT, TarjetaCredito, cobrado, vales);
                    if (contadorEmpresas == 1)
                    {
                        this.cxCobrarEmpresa = cobrado;
                        this.tarjetaEmpresa = TarjetaCredito;
                        this.valesEmpresas = vales;
                    }
                }
                else
                {
                    llenarDatosProductosporEmpresaMixta(NIT, TarjetaCredito, cobrado, vales, porcentaje);
                }
                // Header discount: the sale discount for one company, or that company's own
                // descuentoEmpresa in a split sale.
                DataTable dtfactur = tran.FACTURDataTable();
                if (this.contadorEmpresas == 1)
                    llenarFactur(descuentoVenta, codigo, anotado, nroAutorizacion, dtfactur, nroMesa);
                else
                    llenarFactur(this.descuentoEmpresa, codigo, anotado, nroAutorizacion, dtfactur, nroMesa);
                // Detail, combo and material rows come from dgwDatos for a split sale and from
                // Grilla for one company.
                DataTable dt = tran.FACTUR_DETALLEDataTable();

                if (contadorEmpresas > 1)
                    llenaFacturDetalle(nroAutorizacion, dt, dgwDatos, porcentaje);
                else
                    llenaFacturDetalle(nroAutorizacion, dt, Grilla, porcentaje);

                DataTable dtCE = tran.FACTUR_DETALLE_COMBO_ESPECIALDataTable();

                if (contadorEmpresas > 1)
                    llenaFacturDetalleComboEspecial(nroAutorizacion, dtCE, dgwDatos, porcentaje);
                else
                    llenaFacturDetalleComboEspecial(nroAutorizacion, dtCE, Grilla, porcentaje);

                DataTable dtMP = tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();

                if (this.contadorEmpresas > 1)
                    llenarMaterialUsoProduccion(dtMP, this.dgwDatos);
                else
                    llenarMaterialUsoProduccion(dtMP, Grilla);

                // An invoice is made only when this company has products in dgwDatos, or, with one
                // company, in Grilla.
                if (dgwDatos.Rows > 1 || (this.contadorEmpresas == 1 && Grilla.Rows > 1))
                {
                    DataTable codControl = null;

                    // Column 17 of gridDetalle row 1 gives the invoice id. Empty text means 0, and
                    // other text must parse as Int32.
                    int idFactura = 0;
                    if (this.gridDetalle.Cell(1, 17).Text != "")
                    {
                        idFactura = Convert.ToInt32(this.gridDetalle.Cell(1, 17).Text);
                    }
                    // One company stores the net payable of the whole sale; several store
                    // cobradoEmpresas. nroMesa 0 sends null in place of dtMesa.
                    if (this.contadorEmpresas == 1)
                    {
                        if (this.nroMesa == 0)
                            codControl = FacturarC.InsertaFacturMesas(idFactura, dtfactur, dt, nroAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dtMP, EstadisticaPresas(Grilla, "", 0), 0, null, true);
                        else
                            codControl = FacturarC.InsertaFacturMesas(idFactura, dtfactur, dt, nroAutorizacion, CodSuc, TipoDouble(txtNetoPagar.Text), txtNit.Text, VALE, dtMP, EstadisticaPresas(Grilla, "", 0), 0, this.dtMesa, true);
                    }
                    else
                    {
                        if (this.nroMesa == 0)
                            codControl = FacturarC.InsertaFacturMesas(idFactura,dtfactur, dt, nroAutorizacion, CodSuc, this.cobradoEmpresas, txtNit.Text, VALE, dtMP, EstadisticaPresas(dgwDatos, "", 0), 0, null, true);
                        else
                            codControl = FacturarC.InsertaFacturMesas(idFactura, dtfactur, dt, nroAutorizacion, CodSuc, this.cobradoEmpresas, txtNit.Text, VALE, dtMP, EstadisticaPresas(dgwDatos, "", 0), 0, this.dtMesa, true);
                    }
                    // No rows back means no control code, so the user is told and the loop
                    // continues with the next company.
                    if (codControl.Rows.Count > 0)
                    {
                        // Here the order number is the second column of the control-code result,
                        // which is the same value printed on the invoice and receipt.
                        this.NumComanda = Int32.Parse(codControl.Rows[0][1].ToString());
                        DataTable sucursalInfo;
                        DataTable DosificacionInfo;
                        DataTable NombreInfo;
                        DataTable dtDetalle;
                        // Branch, dosification and user-name lookups are read at row 0 unchecked,
                        // so each must return at least one row.
                        sucursalInfo = this.FacturarC.ObtieneSucII(CodSuc);
                        DosificacionInfo = this.FacturarC.ObtieneDosificacion(CodSuc, nroAutorizacion);
                        NombreInfo = this.FacturarC.ObtieneNombre(Principal.idUsuarioPrincipal);
                        // Once the SFV date is reached, the detail is built in the format that the
                        // digital copy step below also depends on.
                        if (fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                            dtDetalle = CrearDetalle(dgwDatos, true);
                        else
                            dtDetalle = CrearDetalle(dgwDatos, false);
                        DataTable dtSucII = new DataTable();

                        // WN_FACFUEN must be integer text, and WL_GLOSA_MULT is passed on trimmed.
                        int facturaConFuentePersonalizada = Convert.ToInt32(((Object)Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig)).ToString().Trim());
                        string lineaCUF = ((Object)Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim();
                        string DireccionGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig));
                        string TelefonoGrafica = Convert.ToString(Funciones.ObtieneValorConfig("WC_TEL_EMPRESA", Principal.ListaConfig));

                        // Branch choice matches CxCCliente. For example, one company prints
                        // anotado 0, vales = discount, and cobrado. A split sale with
                        // cxCobrarEmpresa or tarjetaEmpresa above 0 prints anotado 0; otherwise it
                        // prints anotadoEmpresa.
                        if (impTermica)
                        {
                            if (contadorEmpresas == 1)
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, anotado, vales + (TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text)), TarjetaCredito, 0, cobrado, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else if (this.cxCobrarEmpresa > 0 || this.tarjetaEmpresa > 0)
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, 0, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else
                            {
                                dtSucII = Funciones.ImprimirFactura(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                 DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                 false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                 Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, this.anotadoEmpresa, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                 empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                 Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                        }
                        else
                        {

                            if (contadorEmpresas == 1)
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, anotado, vales + (TipoDouble(txtTotal.Text) - TipoDouble(txtNetoPagar.Text)), TarjetaCredito, 0, cobrado, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else if (this.cxCobrarEmpresa > 0 || this.tarjetaEmpresa > 0)
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                  DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                  false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                  Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, 0, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                  empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                  Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                            else
                            {
                                dtSucII = Funciones.ImprimirFactura36(sucursalInfo.Rows[0][0].ToString(), sucursalInfo.Rows[0][1].ToString(), sucursalInfo.Rows[0][2].ToString(),
                                 DosificacionInfo.Rows[0][0].ToString(), NIT, Int32.Parse(codControl.Rows[0][2].ToString()), nroAutorizacion, Convert.ToDateTime(codControl.Rows[0][3].ToString()), txtRazonSocial.Text, txtNit.Text,
                                 false, this.FechaHoraServidor, codControl.Rows[0][0].ToString(), Convert.ToDateTime(DosificacionInfo.Rows[0][1].ToString()), NombreInfo.Rows[0][0].ToString(),
                                 Int32.Parse(codControl.Rows[0][1].ToString()), dtDetalle, this.anotadoEmpresa, this.valesEmpresas + this.descuentoEmpresa, this.tarjetaEmpresa, 0, this.cxCobrarEmpresa, PuntoV, NombreDescuento,
                                 empresa, nombreEmpresa, this.actvidadEconomica, DireccionGrafica, TelefonoGrafica, DosificacionInfo.Rows[0][3].ToString(),
                                 Int32.Parse(this.numHabilitacionCajero), facturaConFuentePersonalizada, lineaCUF, false, UsarICE, 0, this.HoraFactura, ImprimeHoraFactura, 0, false);
                            }
                        }
                        // The digital copy reuses the control-code result and the table returned
                        // by the print call.
                        if (fechaImplementacionSFV <= ConfigControlador.ObtieneFechaServidor())
                            generaCopiaDigital(codControl, nroAutorizacion, dtSucII);

                        // The account receipt, balance decrement and upload run once per sale:
                        // with one company, or for the company of EmpresaDelRecibo (the one whose
                        // name matches the WC_TITULO1 title when the order holds products of it).
                        // Other companies in a multi-company sale only get their invoice.
                        if (this.contadorEmpresas == 1 || empresa == EmpresaDelRecibo())
                        {
                            // The receipt is built from the whole gridDetalle order, so it is
                            // printed once per sale on the single or receipt company.
                            DataTable dtCuentasxCobrar = CrearDetalleCxC(this.gridDetalle, porcentaje);
                            DataTable idCXC = PostPagoC.ObtieneComandaCxC();
                            string tipoVenta;
                            if (FacturacionMesas.LocalLLevar)
                                tipoVenta = "LOCAL";
                            else
                                tipoVenta = "LLEVAR";

                            bool cxcDescrementa = false;
                            // WL_SALDCXC must be true/false text, or Convert.ToBoolean throws.
                            bool config_descrementa = Convert.ToBoolean(((Object)Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig)).ToString().Trim());
                            if (config_descrementa)
                            {
                                // Decrements the personal balance of
                                // CuentasporCobrarMesas.Cod_Usuario_Venta by the whole net
                                // payable. Its result gates the upload below.
                                cxcDescrementa = PostPagoC.DecrementaSaldoPersonal(CuentasporCobrarMesas.Cod_Usuario_Venta, Funciones.TipoDouble(txtNetoPagar.Text));
                            }


                            DateTime fechaCxC = ConfigControlador.ObtieneFechaHoraServidor();
                            // The receipt carries the invoice's two numeric control-code columns,
                            // the WC_TITULO2 title and a newly read server date-time.
                            Funciones.ImpresionCuentasPorCobrarMesas(dtCuentasxCobrar, this.txtRazonSocial.Text, Int32.Parse(codControl.Rows[0][1].ToString()), tipoVenta, NombreInfo.Rows[0][0].ToString(), fechaCxC, Int32.Parse(codControl.Rows[0][2].ToString()), FacturacionMesas.NombreClienteCxC, ((Object)Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig)).ToString());
                            // The upload needs a successful decrement plus WL_PAQUETE equal to
                            // "True". WL_FTP then chooses between the FTP and plain variants.
                            if (cxcDescrementa)
                            {
                                string paquete = ((Object)Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig)).ToString().Trim();
                                if (paquete == "True")
                                {
                                    string ftp = ((Object)Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig)).ToString().Trim();
                                    if (ftp == "True")
                                    {
                                        // The upload runs on its own foreground thread, and this
                                        // method returns without joining it.
                                        System.Threading.Thread tDataSSISFTP = new System.Threading.Thread(cuentasxCobrarSSISFTP);
                                        tDataSSISFTP.Start();
                                    }
                                    else
                                    {
                                        System.Threading.Thread tDataSSIS = new System.Threading.Thread(cuentasxCobrarSSIS);
                                        tDataSSIS.Start();
                                    }
                                }
                            }
                        }
                        // Outside the receipt block, so every company whose invoice got a control
                        // code sets the flag true, and a later failure can set it back to false.
                        VentaConcluida = true;
                    }
                    else
                    {
                        // VentaConcluida becomes false, but companies later in dtDosificacion are
                        // still processed.
                        MessageBox.Show("No se pudo generar el codigo de control Intente Nuevamente");
                        VentaConcluida = false;
                    }
                }
            }
        }
    }
}
