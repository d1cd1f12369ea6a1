/*
 * Button and event handlers of a table-service billing form, plus the helpers they use. grid1
 * holds the current sale: row 0 has the headers, rows 1 to Rows-1 hold items, and Bs, Ice and
 * Literal are recomputed from its columns 5 and 19 whenever items change. Handlers fill grid1 from
 * post-paid orders or QR vouchers. btnimprimir_Click turns the grid into a voucher sale made of
 * header, detail and inventory tables, may start a background package run, then prints and resets.
 * Shared flags such as MasOpciones, EsVale, LocalLLevar and Estado decide which button layout and
 * which branch each later click takes.
 */
using BusinessLogic;
using CommonClass;
using System;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class FacturacionMesasEstandar : Form
	{
      
        /// <summary>
        /// Loads the orders of the post-paid entry selected in frmPostPago into an empty grid1. It
        /// then recalculates the totals, enables the billing buttons and locks the rest. Nothing
        /// happens when no entry is selected.
        /// </summary>
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            // Cleared first, so the shared name stays null whenever no entry is selected.
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int codPP;
                int indice = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[indice].ToString();
                // The code is the two characters at index 7 of the item text. Item text shorter
                // than 9 characters makes Substring throw, and non-digit characters make
                // Int32.Parse throw.
                codPP = Int32.Parse((frmPostPago.cadenaNombreListBox).Substring(7, 2));

                // The "0#" format pads to two digits: a code of 7 is sent as "07" and a code of 12
                // as "12".
                DataTable ListaProductos = PostPagoC.ObtienePedidosPostPago(codPP.ToString("0#"));
                // Rows == 1 means only the header row exists. Loading into a grid that already has
                // items would overwrite them, so the user is asked to clear it first.
                if (grid1.Rows == 1)
                {
                    // One grid row per result row plus the header, so result row i-1 lands in grid
                    // row i. An empty result leaves the grid at 1 row, and none of the buttons
                    // below change state.
                    grid1.Rows = ListaProductos.Rows.Count + 1;
                    for (int i = 1; i <= ListaProductos.Rows.Count; i++)
                    {
                        //codigo/////
                        grid1.Cell(i, 1).Text = ListaProductos.Rows[i - 1][1].ToString();
                        // cantidad//
                        grid1.Cell(i, 2).Text = ListaProductos.Rows[i - 1][2].ToString();
                        //producto//////
                        grid1.Cell(i, 3).Text = ListaProductos.Rows[i - 1][3].ToString();
                        // Grid columns 1 to 7 take result columns 1 to 7 in the same positions;
                        // result column 0 is not used.
                        grid1.Cell(i, 4).Text = ListaProductos.Rows[i - 1][4].ToString();
                        //monto//
                        grid1.Cell(i, 5).Text = ListaProductos.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = ListaProductos.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = ListaProductos.Rows[i - 1][7].ToString();

                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                        // Totals are recomputed on every iteration, so after the last row they
                        // cover the whole grid. Column 5 is the "Debe" amount and column 19 the
                        // "MontoIce" amount, as set in ConstruyendoGrilla.
                        Bs.Text = (SumaColumna(grid1, 5)).ToString("##,##0.00");
                        Ice.Text = (SumaColumna(grid1, 19)).ToString("##,##0.00");
                        // The formatted total goes through QuitarComas before Numalet.ToCardinal,
                        // and the resulting words are shown in upper case.
                        Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
                        Literal.Text = Literalbs.ToUpper();
                    }
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                    button34_Click(sender, e);              
                    b5.Enabled = false;
                    b6.Enabled = false;
                    b9.Visible = true;
                    DeshabilitaBotones();

                }
                else
                {
                    MessageBox.Show("Primero Debe Limpiar la Tabla de Pedidos");
                }
            }

        }
              /// <summary>
              /// Handler for the yes answer of the confirmation form. In delivery mode it empties
              /// the grid, recalculates and closes frmSiNo; otherwise DevuelveyLimpiaItemsdeGrilla
              /// does the clearing. Both paths re-enable the main form.
              /// </summary>
              private void btnsi(object sender, EventArgs e)
        {
            if (varDelivery)
            {
                // Setting Rows to 1 keeps only the header, so FuncionRecalculo runs on an empty
                // sale.
                grid1.Rows = 1;
                FuncionRecalculo();
                frmSiNo.Close();
            }
            else
            {
                DevuelveyLimpiaItemsdeGrilla();
            }
            frmFacturacionMesasEstandar.Enabled = true;
        }

        private void button28_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches b1–b8 between two layouts, using MasOpciones as the toggle. When true, it shows
        /// the extra options (vouchers, quick cash count, cash advances) and hides the sale
        /// buttons. When false, it restores the sale layout and cancels a pending product voucher.
        /// </summary>
        private void button27_Click(object sender, EventArgs e)
        {
            HabilitaBotones();
            this.Enabled = true;
            if (MasOpciones == true)
            {
				// In delivery mode the vouchers option is offered but disabled.
				if(varDelivery)
					b1.Enabled = false;
				else
					b1.Enabled = true;

				b1.Text = "VALES";
                b2.Text = "ARQUEO RAPIDO";
                b3.Text = "ANTICIPOS DE CAJA";
                btVentaInstitucional.Visible = false;
                b4.Visible = false;
                b5.Visible = false;
                b6.Visible = false;
                b7.Visible = false;
                b8.Text = "RETORNAR";
                MasOpciones = false;
                // b2's enabled state is saved before being forced on, and the else branch restores
                // it. Saving after the assignment would lose the original state.
                Estado = b2.Enabled;
                b2.Enabled = true;
                bCortesia.Visible = false;


                // The vouchers button stays visible only for those two wcoi values, even though it
                // was enabled above.
                b1.Visible = wcoi == 221 || wcoi == 232 ? true : false;
            }
            else
            {
                
                // A product voucher in progress (EsVale without EsValeValor) is undone on return.
                // Unsold products go back, the grid is emptied and the accumulated products are
                // inserted again.
                if (EsVale == true && EsValeValor == false)
                {
                    EsVale = false;
                    DevuelveProductosnoVendidos();
                    grid1.Rows = 1;
                    InsertaProductosAcumulados();
                    MessageBox.Show("EL VALE POR PRODUCTO FUE CANCELADO", "ATENCION");
                }

                // Billing and courtesy buttons are usable only when the grid has at least one item
                // row.
                if (grid1.Rows > 1)
                {
                    b1.Enabled = true;
                    bCortesia.Enabled = true;
                }
                else
                {
                    b1.Enabled = false;
                    bCortesia.Enabled = false;
                }
                b1.Text = "PREPARAR";
                b2.Text = "REIMPRIMIR";
                b3.Text = "CAMBIAR CANTIDAD";
                // The institutional sale button follows the same two wcoi values as the vouchers
                // button.
                btVentaInstitucional.Visible = wcoi == 221 || wcoi == 232 ? true : false;
                b1.Visible = true;
                b4.Visible = true;
                b5.Visible = true;
                b6.Visible = true;
                b7.Visible = true;
                b8.Text = "MAS OPCIONES";
                MasOpciones = true;
                b2.Enabled = Estado;
                bCortesia.Text = "CORTESIAS";
                bCortesia.Visible = true;
            }
        }
		/// <summary>
		/// Accepts the vouchers read in frmValesQR, and only acts when ValesQR.ValesLeidos is set.
		/// Product vouchers add their products to grid1. Value vouchers compute a discount and the
		/// remaining balance against the current total. Both copy the read rows into GridValesQR,
		/// which btnimprimir_Click later reads.
		/// </summary>
		private void btnAceptarQR_Click(object sender, EventArgs e)
		{
			if (ValesQR.ValesLeidos == true)
			{
				if(ValesQR.TipoValeValor==false)
				{
					for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
					{
						// Column 11 is how many times the code in column 12 is added. A row with 3
						// calls ArmaGrillaVenta three times, and a 0 adds nothing.
						for (int j = 1; j <= frmValesQR.grdDatos.Cell(i, 11).SingleValue; j++)
						{

							ArmaGrillaVenta(frmValesQR.grdDatos.Cell(i, 12).Text);
						}

						// Totals and button states are refreshed after each voucher row. If
						// grdDatos has only its header, none of this runs and b1 keeps its text.
						Bs.Text = (SumaColumna(grid1, 5)).ToString("##,##0.00");
							Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
						Literal.Text = Literalbs.ToUpper();
						DeshabilitaBotones();
						bCortesia.Enabled = true;
                        b1.Enabled = true;
						b1.Text = "IMPRIMIR VALE";
					}

					// Wrapping and row heights are applied once, after every product has been
					// added.
					for (int i = 1; i <= grid1.Rows - 1; i++)
					{
						grid1.Cell(i, 3).WrapText = true;
						grid1.Row(i).AutoFit();
					}
				}
				else
				{
					// A fresh grid of the same size receives cells from row 1 and column 1 onward;
					// the header row and column 0 are not copied.
					GrillaValesQR = new FlexCell.Grid();
					GrillaValesQR.Rows = frmValesQR.grdDatos.Rows;
					GrillaValesQR.Cols = frmValesQR.grdDatos.Cols;

					for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
					{
						for (int j = 1; j <= frmValesQR.grdDatos.Cols - 1; j++)
						{
							GrillaValesQR.Cell(i, j).Text = frmValesQR.grdDatos.Cell(i, j).Text;
						}
					}
					// All three values stay 0 unless EsValeValor, so the labels then show 0.00.
					double porcDesc = 0;
					double montDesc = 0;
					double saldosDesp = 0;
					if (EsValeValor)
					{
						// Example: a discount of 10, a total of 200 and a voucher value of 150
						// give porcDesc 0.1, montDesc 20 and saldosDesp 150 + 20 - 200 = -30.
						// lbldescuento shows the fraction, 0.10, not the percentage.
						porcDesc = ValesQR.DescuentoValeQR / 100;
						montDesc = TipoDouble(Bs.Text) * porcDesc;
						saldosDesp = ValesQR.ValorValeQR + montDesc - (TipoDouble(Bs.Text));
					}
					Saldo.Text = saldosDesp.ToString("##,##0.00");
					lbldescuento.Text = porcDesc.ToString("##,##0.00");
					lblMontoDesc.Text = montDesc.ToString("##,##0.00");
					Saldo.Visible = true;
					lblSaldoDisponible.Visible = false;
					lblSaldoInstitucional.Visible = false;
					label3.Visible = true;
					FacturarMesas.NombreDescuento = "VALE";

				}
				// Copied in both branches and before frmValesQR is closed, so the voucher rows
				// remain available to btnimprimir_Click.
				GridValesQR.Rows = frmValesQR.grdDatos.Rows;
				GridValesQR.Cols = frmValesQR.grdDatos.Cols;
				for (int i = 1; i <= frmValesQR.grdDatos.Rows - 1; i++)
				{
					for (int j = 1; j <= frmValesQR.grdDatos.Cols - 1; j++)
					{
						GridValesQR.Cell(i, j).Text = frmValesQR.grdDatos.Cell(i, j).Text;
					}
				}
				frmValesQR.Close();
			}
		}

		/// <summary>
		/// Prints the vouchers and records them as one voucher sale. It builds a header table with
		/// a single row, one detail row per grid item and one inventory row per ingredient of each
		/// item. All of them go to Menu2.InsertaFacturValeProducto in one call. Each voucher is
		/// then marked, a background package may be started, the comanda is printed and the form
		/// returns to its sale layout.
		/// </summary>
		private void btnimprimir_Click(object sender, EventArgs e)
        {
            DataTable tabla = CrearDetalle(GridValesQR);
            DataTable Usuarios = Menu2.ObtieneNombre(Principal.idUsuarioPrincipal);
            bool flag;
            
            //Cambio Dolar//
            bool flagm = false;
            flag = false;

            // Reads the first item row, so at least one item is expected; a non-empty "Cod
            // Referencia" marks the vouchers as TipoVale.
            TipoVale = grid1.Cell(1, 6).Text != "" ? true : false;


            // Expects the user lookup to return at least one row.
            string nombre = Usuarios.Rows[0][0].ToString();


            string wcoi2 = Funciones.ObtieneValorConfig("WC_TITULO2", Principal.ListaConfig).ToString().Trim();

            // Vouchers are printed before any database write takes place.
            Funciones.Impresionvales(tabla, nombre, ConfigControlador.ObtieneFechaHoraServidor(), TipoVale, Facturacion.CodigoClienteVale, wcoi2);



            DataTable doscajeros = null;
            /////datos cajero punto de venta///
            DataTable datoscajero = FacturarC.ObtieneDatosCajeros(Principal.idUsuarioPrincipal,
                                                                            CodSuc);
            String nroPuntoVenta = "";
            // When the cashier has no row, nroPuntoVenta stays empty and is printed that way by
            // ModuloImpresion.
            if (datoscajero.Rows.Count > 0)
            {
                nroPuntoVenta = datoscajero.Rows[0][2].ToString();
            }


            string cadenaPuntoVenta = "";
            // Defaults to "0" so that int.Parse for NRO_HABILITACION_CAJERO yields 0 when the
            // cashier lookup is empty.
            string nroHabilitacionCajero = "0";

            doscajeros = Menu2.ObtieneDatosCajeros(Principal.idUsuarioPrincipal, CodSuc);
            if (doscajeros.Rows.Count > 0)
            {
                cadenaPuntoVenta = doscajeros.Rows[0][0].ToString();
                nroHabilitacionCajero = doscajeros.Rows[0][1].ToString();
            }

            ///dolar///
            doscajeros = IFacturacion.ObtieneUltimaCotizacionDolar();
            // The third column of the latest dollar quotation is the rate used for COBRADO_USD. A
            // total of 696 at a rate of 6.96 gives 100.
            double tipocambio = TipoDouble(doscajeros.Rows[0][2].ToString());

            string dig1 = "";
            string dig2 = "";
            string dig3 = "";
            // The first voucher code is split: characters 0–3 go to COD_REFERENCIA and characters
            // from index 7 to the end go to COD_VALE, and characters 4–6 are dropped. A
            // 10-character code gives a 4-character reference and a 3-character voucher part.
            // Codes shorter than 7 characters make Substring throw.
            dig1 = tabla.Rows[0][0].ToString();
            dig2 = dig1.Substring(0, 4);

            dig3 = dig1.Substring(7, dig1.Length - 7);
            ////Movimiento Inventario

            DataTable tablaserializada = (DataTable)tran.FACTURDataTable();

			// ANOTADO, DESCUENTO and VALES all carry the full total and COBRADO is 0, so the whole
			// amount is booked as discounted and paid by vouchers.
			DataRow nuevaVenta	   = tablaserializada.NewRow();
			nuevaVenta["NUM_AUTORIZACION"] = "0";
			nuevaVenta["FACTURA"]			= 0;
			nuevaVenta["COMANDA"]			= 0;
			nuevaVenta["FECHA"]			= FechaHoraServidor;
			nuevaVenta["COD_SUCURSAL"]		= CodSuc;
			nuevaVenta["COD_CLIENTE"]		= Cod_ClienteValeProducto;
			nuevaVenta["COD_CONTROL"]		= "";
			nuevaVenta["ANOTADO"]			= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["DESCUENTO"]		= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["COBRADO"]			= 0;
			nuevaVenta["NOMBRE"]			= frmDatosValeProd.txtnombre.Text;

			// "L" when LocalLLevar is true, otherwise "P".
			nuevaVenta["TIPO_CONSUMO"] = Facturacion.LocalLLevar ? "L" : "P";
			
			nuevaVenta["VALE"]				= true;
			nuevaVenta["NUM_CANJE"]		= 0;
			nuevaVenta["COD_DESCUENTO"]	= "";
			nuevaVenta["COD_USUARIO"]		= Principal.idUsuarioPrincipal;
			nuevaVenta["NIT"]				= "";
			nuevaVenta["JORNALIZACION"]	= 0;
			nuevaVenta["FECHA_HORA_JORNALIZACION"]	= FechaHoraServidor;
			nuevaVenta["FECHA_HORA_REGISTRO"]		= FechaHoraServidor;
			nuevaVenta["ESTADO"]					= "";
			nuevaVenta["JORNALIZADO"]			= false;
			nuevaVenta["COD_REFERENCIA"]		= dig2;
			nuevaVenta["COD_VALE"]				= dig3;
			nuevaVenta["COD_PUNTO_DE_VENTA"]	= cadenaPuntoVenta;
			nuevaVenta["NRO_HABILITACION_CAJERO"]	= int.Parse(nroHabilitacionCajero);
			nuevaVenta["MONEDA"]					= flagm;
			nuevaVenta["CUENTAS_X_COBRAR"]		= 0;
			nuevaVenta["VALES"]					= (decimal)TipoDouble(Bs.Text);
			nuevaVenta["TARJETA"]				= 0;
			nuevaVenta["COBRADO_USD"]			= (decimal)(TipoDouble(Bs.Text) / tipocambio);
			nuevaVenta["COD_USUARIO_VENTA"]       = "";
			nuevaVenta["CAMBIO"]					= 0;
			nuevaVenta["EFECTIVO"]				= 0;
			
            
            // Delivery sales carry the current delivery code and address number; others get an
            // empty code and 0.
            if (Facturacion.varDelivery)
            {
                nuevaVenta["COD_DELIVERY"] = varCodigo;
                nuevaVenta["N_DIRECCION"] = varNDireccion;
            }
            else
            {
                nuevaVenta["COD_DELIVERY"] = "";
                nuevaVenta["N_DIRECCION"] = 0;
            }
            
            tablaserializada.Rows.Add(nuevaVenta);

            DataTable tablaserializada2 = (DataTable)tran.FACTUR_DETALLEDataTable();

            // One detail row per grid item. The quantity in column 2 must be integer text for
            // Int32.Parse, and the three amount fields all take the line amount from column 5.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
				int idReceta = MenuVentas.ObtieneIdReceta(grid1.Cell(i, 1).Text);

				DataRow nuevaVenta1	= tablaserializada2.NewRow();
				nuevaVenta1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
				nuevaVenta1["CANTIDAD"] = Int32.Parse(grid1.Cell(i, 2).Text);
				nuevaVenta1["ANOTADO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["DESCUENTO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["COBRADO"] = (decimal)TipoDouble(grid1.Cell(i, 5).Text);
				nuevaVenta1["NUM_AUTORIZACION"] = "0";
				nuevaVenta1["FACTURA"] = 0;
				nuevaVenta1["COMANDA"] = 0;
            	nuevaVenta1["ID_RECETA"] = idReceta;

				tablaserializada2.Rows.Add(nuevaVenta1);
            }

            ///dataTable Movimiento Inventario
            DataTable tablaserializada3 = (DataTable)tran.MATERIAL_USO_PRODUCCION_TEMPORALDataTable();
            // Read once and reused for every inventory row; it must return at least one row
            // whenever any item has ingredients.
            DataTable CajeroNrohabilitacion = MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                // The ingredient list is computed for the item's quantity. Each result row gives
                // an inventory row with its column 1 as the ingredient code, its column 2 as the
                // quantity, and production type "V".
                DataTable InvMov = MenuVentas.ObtieneInsumosNecesariosSinCondicion(
                                        TipoDouble(grid1.Cell(i, 2).Text),
                                        grid1.Cell(i, 1).Text);
                for (int jk = 1; jk <= InvMov.Rows.Count; jk++)
                {
                    DataRow nuevaVenta1 = tablaserializada3.NewRow();
                    nuevaVenta1["NRO_HABILITACION_CAJERO"] = int.Parse(CajeroNrohabilitacion.Rows[0][0].ToString());
                    nuevaVenta1["FACTURA"] = 0;
                    nuevaVenta1["COD_PRODUCTO"] = grid1.Cell(i, 1).Text;
                    nuevaVenta1["COD_INSUMO"] = InvMov.Rows[jk - 1][1].ToString();
                    nuevaVenta1["CANTIDAD"] = (decimal)TipoDouble(InvMov.Rows[jk - 1][2].ToString());
                    nuevaVenta1["COD_TIPO_PRODUCCION"] = "V";
                    tablaserializada3.Rows.Add(nuevaVenta1);
                }
            }
            // Header, details, inventory and EstadisticaPresas of the grid are written together by
            // a single call, and its result carries the comanda number.
            DataTable res = Menu2.InsertaFacturValeProducto(tablaserializada,
                                                            tablaserializada2,
                                                            tablaserializada3,
                                                            EstadisticaPresas(grid1, "", 0),
                                                            null);

            // Every voucher in the printed table is marked with the same voucher customer and
            // branch. flag keeps only the last call's result, and it stays false when the table is
            // empty.
            for (int i = 1; i <= tabla.Rows.Count; i++)
            {
                dig1 = tabla.Rows[i - 1][0].ToString();
                dig2 = dig1.Substring(0, 4);
                dig3 = dig1.Substring(7, dig1.Length - 7);
                flag = FacControlador.ModificaValesSinFactura(dig2, dig3, Cod_ClienteValeProducto, CodSuc);
            }

            // The package run starts only if the last voucher was marked and WL_PAQUETE is true;
            // WL_FTP then picks which method the thread runs.
            if (flag)
            {
                bool wl_paquete = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
                if (wl_paquete == true)
                {
                    bool wl_ftp = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                    if (wl_ftp == true)
                    {
                        // The thread is started and not joined, so the form goes on while the
                        // package runs. As a foreground thread by default, it keeps the process
                        // alive until it ends.
                        Thread vsc = new Thread(valesSSISFTP);
                        vsc.Start();
                    }
                    else
                    {
                        Thread vse = new Thread(valesSSIS);
                        vse.Start();
                    }
                }
            }
            // Column 1 of the first result row is the comanda number. With no result rows, nothing
            // is cleared or printed, but the reset below still runs.
            if (res.Rows.Count > 0)
            {
                NumComanda = Convert.ToInt32(res.Rows[0][1].ToString());
                bool pr = IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
                ModuloImpresion(grid1,
                                NumComanda.ToString(),
                                Usuarios.Rows[0][0].ToString(),
                                nroPuntoVenta,
                                Facturacion.EsVale,
                                frmDatosValeProd.txtnombre.Text,
                                false,
                                "");


                MessageBox.Show("Transacción realizada exitosamente");
            }
            // The grid and button layout are reset whatever the outcome, and the voucher data form
            // is closed.
            grid1.Rows = 1;
            b1.Text = "FACTURACION";
            b2.Text = "REIMPRIMIR";
            b3.Visible = true;
            b4.Visible = true;
            b5.Visible = true;
            b6.Visible = true;
            b7.Visible = true;
            b8.Text = "MAS OPCIONES";
            bCortesia.Text = "CORTESIAS";
            MasOpciones = true;
            HabilitaBotones();
            frmDatosValeProd.Close();
            EsVale = false;
        }
        /// <summary>
        /// Runs on its own thread. It reads the branch's path from column 3 of the branch data,
        /// re-reads WL_PAQUETE and WL_FTP, and runs the package named for the FTP or non-FTP case
        /// with that path.
        /// </summary>
        private void valesSSIS()
        {

            DataTable tipo = null;
            succontrol = new SucursalesControlador();
            tipo = succontrol.FiltrardatosSucursales(CodSuc, true);
            string rutaHistorial = tipo.Rows[0][3].ToString();
            object ssisResul = null;
            bool wl_paquete = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (wl_paquete == true)
            {
                bool wl_ftp = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (wl_ftp == true)
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", @rutaHistorial);
                }
                else
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", @rutaHistorial);
                }
            }
        }
        /// <summary>
        /// Same steps as valesSSIS. The package name is again chosen from WL_FTP when the thread
        /// runs, not from which method was started.
        /// </summary>
        private void valesSSISFTP()
        {
            DataTable tipo = null;
            succontrol = new SucursalesControlador();
            tipo = succontrol.FiltrardatosSucursales(CodSuc, true);
            string rutaHistorial = tipo.Rows[0][3].ToString();
            object ssisResul = null;
            bool wl_paquete = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_PAQUETE", Principal.ListaConfig));
            if (wl_paquete == true)
            {
                bool wl_ftp = Convert.ToBoolean(Funciones.ObtieneValorConfig("WL_FTP", Principal.ListaConfig));
                if (wl_ftp == true)
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", @rutaHistorial);
                }
                else
                {
                    ssisResul = FacControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", @rutaHistorial);
                }
            }
        }

        /// <summary>
        /// Toggles between eat-in and take-away. The visible label always shows the new choice, and
        /// b7 is enabled only while LocalLLevar is false.
        /// </summary>
        private void btnCambiarDestino_Click(object sender, EventArgs e)
        {
            if (LocalLLevar == true)
            {
                LLEVAR.Visible = true;
                LOCAL.Visible = false;
                LocalLLevar = false;
                b7.Enabled = true;
            }
            else
            {
                LLEVAR.Visible = false;
                LOCAL.Visible = true;
                LocalLLevar = true;
                b7.Enabled = false;
            }
        }

        private void groupBox2_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// b4 has two roles, chosen by its text. As "ANULAR FACTURA" it asks how to annul and opens
        /// one of three forms. Otherwise it opens manual invoicing for the current grid.
        /// </summary>
        private void b4_Click(object sender, EventArgs e)
        {
            if (b4.Text == "ANULAR FACTURA")
            {
                EligeOpcionAnulacion frmEligeOpcion = new EligeOpcionAnulacion();
                // Handlers are attached before ShowDialog. The flags read below are set while the
                // dialog is open, and ShowDialog returns only after it closes.
                frmEligeOpcion.btnAceptar.Click += (snd, ea) =>
                {
                    frmEligeOpcion.validarTipoDeEliminacion();
                };
                frmEligeOpcion.FormClosing+=(send,evarg)=> 
                {
                    frmEligeOpcion.salirActivarForm();
                };

                frmEligeOpcion.ShowDialog();
                if (CancelaEliminacion != true)
                {
                    
                    if (EliminaRegistro != true)
                    {
                        // doscasos picks the form that annuls a previously printed invoice instead
                        // of the normal annulment form.
                        if (doscasos != true)
                        {
                            AnulacionFactura frmAFactura = new AnulacionFactura();
                            frmAFactura.FormClosing += (send, evArg) =>
                              {
                                  frmAFactura.cerrarFormulario();
                              };
                            Funciones.EjecutarForm(MdiParent, frmAFactura, false);
                            this.Enabled = false;
                        }
                        else//si doscasos es verdadero
                        {
                            //manda al segundo form de anulariin pero donde solo se anulara la factura impresa anteriormente
                            AnulacionFacturaTurnoPasado frmAFactura = new AnulacionFacturaTurnoPasado();
                            frmAFactura.FormClosing += (send,evArgs) => 
                            {
                                frmAFactura.cerrarFormulario();
                            };
                            Funciones.EjecutarForm(MdiParent, frmAFactura, false);
                            this.Enabled = false;
                            // Reset so the next annulment takes the normal path unless the dialog
                            // sets it again.
                            doscasos = false;
                        }
                        
                    }
                    else
                    {
                        // The form stays disabled until the record-deletion form closes and its
                        // closing handler re-enables frmFacturacionMesasEstandar.
                        this.Enabled = false;
                        EliminacionRegistroFactura frmEliminacionRegFactura = new EliminacionRegistroFactura();
                        frmEliminacionRegFactura.FormClosing += (send, evArgs) => 
                        {
                            frmFacturacionMesasEstandar.Enabled = true;
                        };
                        Funciones.EjecutarForm(MdiParent, frmEliminacionRegFactura, false);
                    }
                }
            }
            else
            {
                if (grid1.Rows > 1)
                {
                    FacturaManual frmF = new FacturaManual();
                    Funciones.EjecutarForm(this.MdiParent, frmF, false);

                    // The total and the grid are handed to the manual invoice through static
                    // members after that form is launched, and this form is then disabled.
                    FacturaManual.Costo = TipoDouble(Bs.Text);
                    Facturar.Grilla = grid1;
                    Facturar.Grilla.Rows = grid1.Rows;
                    Facturar.Grilla.Cols = grid1.Cols;

                    this.Enabled = false;
                }
                else
                {
                    MessageBox.Show("Primero debe selecionar al menos un producto", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }

        /// <summary>
        /// Date and time labels show the server clock on every tick, not the local one.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            DateTime d = ConfigControlador.ObtieneFechaHoraServidor();
            Fecha.Text = d.ToLongDateString();
            Hora.Text = d.ToLongTimeString();
        }

        private void b9_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the delivery client editor for the current delivery address and code, with no
        /// control box. It hides the sales submenu and this form; neither is closed.
        /// </summary>
        private void button3_Click_1(object sender, EventArgs e)
        {
            ClientesDeliveryModif cl = new ClientesDeliveryModif();
            cl.ControlBox = false;
            cl.NDireccion = Facturacion.varNDireccion;
            cl.CodDelivery = Facturacion.varCodigo;
            Funciones.EjecutarForm(MdiParent, cl, false);
            SubMenuVentas.SMVentas.Visible = false;
            BanderitaDelivery = false;
            BanderitaDelivery = true;
            this.Hide();
        }

        private void btn_21_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// "REIMPRIMIR" does nothing here. In the extra-options layout it prints a quick cash count
        /// ticket, with sales, transactions and average taken from columns 0–2 of the first result
        /// row.
        /// </summary>
        private void b2_Click(object sender, EventArgs e)
        {
            if (b2.Text == "REIMPRIMIR")
            {

            }
            else
            {
                DataTable ArqueoRapido = FacControlador.ArqueoRapido(Principal.idUsuarioPrincipal, CodSuc);
                Funciones.CreaTicket tickProd = new Funciones.CreaTicket(true, "");
                tickProd.TextoCentro(Principal.nombreEmpresa);
                tickProd.TextoCentro("Sucursal #: " + CodSuc);
                tickProd.TextoCentro("Fecha: " + FechaHoraServidor);
                tickProd.TextoCentro("Cajero: " + Principal.idUsuarioPrincipal);
                tickProd.TextoIzquierda("Venta Bs.       " + ArqueoRapido.Rows[0][0]);
                tickProd.TextoIzquierda("Transacciones   " + ArqueoRapido.Rows[0][1]);
                tickProd.TextoIzquierda("Promedio        " + ArqueoRapido.Rows[0][2]);
                tickProd.ImprimirTodo();
                tickProd.CortaTicket();
            }
        }

        /// <summary>
        /// Only cashiers verified for table service may continue, and only while b1 reads
        /// "FACTURACION", the normal sale layout. An existing AtencionMesas.AteMesa instance is
        /// reused when it is flagged for modification; otherwise a new one is launched.
        /// </summary>
        private void OpcionAtencionMesas_Click(object sender, EventArgs e)
        {

            if (HabCajeroCOntrolador.verificaCajeroEnMesa(Principal.idUsuarioPrincipal.ToString()))
            {
                if (b1.Text == "FACTURACION")
                {

                    if (AtencionMesas.AteMesa == null)
                    {
                        AtencionMesas FrmATMesa = new AtencionMesas();
                        Funciones.EjecutarForm(this.MdiParent, FrmATMesa, false);
                        this.Enabled = false;
                    }
                    else
                    {
                        // The existing form reloads its product grid and table products and is
                        // shown again. modificar is then cleared so the next click creates a new
                        // form.
                        if (AtencionMesas.AteMesa.modificar == true)
                        {

                            AtencionMesas.AteMesa.Enabled = true;
                            AtencionMesas.AteMesa.llenaGridProdutos();
                            AtencionMesas.AteMesa.asignaProductosMesa();
                            this.Enabled = false;
                            AtencionMesas.AteMesa.Visible = true;
                            AtencionMesas.AteMesa.modificar = false;
                        }
                        else
                        {
                            AtencionMesas.AteMesa.Enabled = true;
                            this.Enabled = false;
                            AtencionMesas FrmATMesa = new AtencionMesas();
                            Funciones.EjecutarForm(this.MdiParent, FrmATMesa, false);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Esta realizando un proceso extra por favor cierre el mismo y vuelva intentar", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            else
            {
                MessageBox.Show("Usted no esta haibiltado para esta opción.", "mensaje al usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }

        /// <summary>
        /// Re-enables the form unless a sale is being finished, and shows the table control form
        /// again in every case.
        /// </summary>
        private void Facturacion_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!FinalizandoVenta)
            {
                FinalizandoVenta = false;
                this.Enabled = true;
            }
			ControlMesas.frmControlMesas.Visible = true;
		}

        /// <summary>
        /// Splits a list of extras into Completo[1..contCompleto-1], then splits each piece into
        /// Cantidad and Nombre. A piece starting with a digit splits at its first space. For
        /// example, "2 AB - CD" gives "2" with "AB " and "1" with "CD". The arrays hold at most 99
        /// pieces.
        /// </summary>
        private void SeparaExtras(String cadena)
        {
            int posini = 0;
            String cadenaaux = "";
            contCompleto = 1;
            Completo = new String[100];
            Cantidad = new String[100];
            Nombre = new String[100];
            bool flag;
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                // At each "-" the text before it becomes a piece, and posini skips the dash and
                // the one character after it, which is expected to be a space.
                if (cadena.Substring(i, 1) == "-")
                {
                    cadenaaux = cadena.Substring(posini, i - posini);
                    Completo[contCompleto++] = cadenaaux;
                    posini = i + 2;
                }
                // The last piece is added when the final character is reached. An empty string
                // adds nothing and leaves contCompleto at 1.
                if (i == (cadena.Length - 1) && posini <= i + 1)
                {
                    cadenaaux = cadena.Substring(posini, i - posini + 1);
                    Completo[contCompleto++] = cadenaaux;
                }
            }
            flag = true;
            for (int j = 1; j <= contCompleto - 1; j++)
            {
                cadenaaux = Completo[j];
                for (int k = 0; k <= cadenaaux.Length - 1; k++)
                {
                    // A piece that does not start with a digit counts as quantity "1" with the
                    // whole piece as the name. An empty piece, or a digit-led piece with no space,
                    // leaves both entries null.
                    char c = Convert.ToChar(cadenaaux.Substring(0, 1));
                    if (!Char.IsNumber(c))
                    {
                        Cantidad[j] = "1";
                        Nombre[j] = Completo[j];
                        break;
                    }
                    else
                    {
                        if ((cadenaaux.Substring(k, 1) == " ") && (flag))
                        {
                            Cantidad[j] = cadenaaux.Substring(0, k);
                            Nombre[j] = cadenaaux.Substring(k + 1, cadenaaux.Length - (k + 1));
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Replaces each comma with " -". "2 AB, CD" becomes "2 AB - CD", the form SeparaExtras
        /// splits, since the space after the comma lands after the dash.
        /// </summary>
        private String ConvierteCadena(String cadena)
        {
            String Completo = "";
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == ",")
                    Completo = Completo + " -";
                else
                    Completo = Completo + cadena.Substring(i, 1);
            }
            return Completo;
        }

        /// <summary>
        /// Sets the 20 header texts in row 0, hides column 0 by giving it zero width, and sets the
        /// widths and alignment of the amount columns. Of columns 1–20, only 2–5 and 13 are left
        /// visible here. Column 5 and column 19 are the ones SumaColumna totals into Bs and Ice.
        /// </summary>
        private void ConstruyendoGrilla()
        {
            grid1.Column(0).Width = 0;
            grid1.Cell(0, 1).Text = "Codigo";
            grid1.Cell(0, 2).Text = "Cant.";
            grid1.Cell(0, 3).Text = "Descripción";
            grid1.Cell(0, 4).Text = "Precio Unit.";
            grid1.Cell(0, 5).Text = "Debe";
            grid1.Cell(0, 6).Text = "Cod Referencia";
            grid1.Cell(0, 7).Text = "Cod Vale";
            grid1.Cell(0, 8).Text = "Presa";
            grid1.Cell(0, 9).Text = "Soda";
            grid1.Cell(0, 10).Text = "Producto";
            grid1.Cell(0, 11).Text = "Local/LLevar";
            grid1.Cell(0, 12).Text = "Extras";
            grid1.Cell(0, 13).Text = "nit";

            // Parar PEDIDOS A DISTANCIA //            
            grid1.Cell(0, 14).Text = "nroComboEspecial";
            grid1.Cell(0, 15).Text = "nivelCombo";
            grid1.Cell(0, 16).Text = "nroComboEspecial2";
            grid1.Cell(0, 17).Text = "Mayor/Unitario";
            grid1.Cell(0, 18).Text = "EquivalenciaDetalle";
            grid1.Cell(0, 19).Text = "MontoIce";
            grid1.Cell(0, 20).Text = "IceProductoEquival";
            

            grid1.Column(2).Width = 40;
            grid1.Column(3).Width = 245;
            grid1.Column(4).Width = 75;
            grid1.Column(5).Width = 75;
            grid1.Column(1).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Column(8).Visible = false;
            grid1.Column(9).Visible = false;
            grid1.Column(10).Visible = false;
            grid1.Column(11).Visible = false;
            grid1.Column(12).Visible = false;

            //parav pedidos a distancia//
            grid1.Column(14).Visible = false;
            grid1.Column(15).Visible = false;
            grid1.Column(16).Visible = false;
            grid1.Column(17).Visible = false;
            grid1.Column(18).Visible = false;
            grid1.Column(19).Visible = false;
            grid1.Column(20).Visible = false;
            grid1.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(19).Alignment = FlexCell.AlignmentEnum.RightCenter;

            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }

        /// <summary>
        /// Fills the 1-based parallel arrays nombre, imagen and hijo with the entries of the sales
        /// menu table whose parent column equals padre and whose column 4 is "1". contador ends as
        /// the number of entries, and at most 199 fit.
        /// </summary>
        private void ArmaMenuPrincipal(String padre)
        {


            DataTable Tabla = Menu3.ObtieneTablaMenuVentas();

            DataTable servidor = Menu3.ObtieneServidor();
            contador = 0;
            imagen = new Bitmap[200];
            nombre = new string[200];
            hijo = new string[200];

            for (int i = 1; i <= Tabla.Rows.Count; i++)
            {
                if (Tabla.Rows[i - 1][1].ToString() == padre && Tabla.Rows[i - 1][4].ToString() == "1")
                {
                    // Entries with an image file name load it from the Imagenes share on the
                    // server returned by Menu3.ObtieneServidor. Entries without one keep a null
                    // image.
                    if (Tabla.Rows[i - 1][10].ToString() != "")
                    {
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        String ker = "\\\\" + servidor.Rows[0][0].ToString() + "\\Imagenes\\" + Tabla.Rows[i - 1][10].ToString();

                        // Names shorter than 12 characters get a 75×63 image; longer names get
                        // 75×53.
                        if (nombre[contador + 1].Length < 12)
                        {
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ker), 75, 63); 
                        }
                        else
                        {
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ker), 75, 53); 
                        }
                        hijo[contador + 1] = Tabla.Rows[i - 1][2].ToString();

                    }
                    else
                    {
                        nombre[contador + 1] = Tabla.Rows[i - 1][0].ToString();
                        hijo[contador + 1] = Tabla.Rows[i - 1][2].ToString();
                    }

                    // The count is advanced only for matching rows, so the arrays stay packed from
                    // index 1 without gaps.
                    contador++;
                }
            }
        }
    }
}
