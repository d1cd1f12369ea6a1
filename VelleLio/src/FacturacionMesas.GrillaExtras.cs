/*
 * Adds products to the table-order grid grid1, checks and moves ingredient stock through Menu3,
 * changes a line's quantity from the calculator form, and drives the menu tabs and track bars. For
 * a product code, ArmaGrillaVentaExtras looks the product up, asks BuscaRepetidos whether a
 * matching line exists, deducts stock when recipes are on, then adds or increments the line and
 * refreshes the total in Bs and its words in Literal. Grid columns are shared by every method
 * here: 1 code, 2 quantity, 3 name, 4 unit price, 5 line total, 10 name copy, 11 L/P flag, 13 NIT.
 * Stock is deducted before the grid changes, and on a quantity change the old quantity is returned
 * before the new one is taken.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using CommonClass;

using FlexCell;
using BusinessLogic;
using DataAccessLayer;

namespace VelleLio
{
	public partial class FacturacionMesas : System.Windows.Forms.Form
	{
		/// <summary>
		/// Adds one unit of CodigoProducto to the order, either as a new grid line or by raising
		/// the quantity of a matching line, then recomputes the total and calls
		/// HabilitacionFacturacion and InsertaProductosAcumulados.
		/// </summary>
		public void ArmaGrillaVentaExtras(string CodigoProducto)
		{
			
			//***************Busca si existe articulos de otra empresa en el pedido
			if(Vales.ValorVale!=0)
			{
				// Rows greater than 1 means at least one item line beyond row 0, so the product is
				// compared with the company already recorded; otherwise this first item sets
				// empresa.
				if(grid1.Rows>1)
				{
					if(IFacturacion.CheckNombreEmrpesa(CodigoProducto)!=empresa)
						swEmpresas= true;
				}else
				empresa=IFacturacion.CheckNombreEmrpesa(CodigoProducto);
				
				if(swEmpresas)
				{
					MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise","Mensaje al Usuario",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
					// The flag is cleared so the next call starts fresh; the product is rejected
					// before anything is looked up or added.
					swEmpresas=false;
					return;
				}
			}
			
			DataTable swMenu3 = Menu3.ConsultaProductos(CodigoProducto);

			// When the lookup returns no row, the grid is left as it is, but
			// HabilitacionFacturacion and InsertaProductosAcumulados below still run.
			if (swMenu3.Rows.Count > 0)
			{
				//MANEJO DE LA EMPRESA DEL PRODUCTO
				string NIT;
				NIT= swMenu3.Rows[0]["NIT"].ToString();

				string Producto,ProductoC;
				Producto = swMenu3.Rows[0]["ARTICULO"].ToString();
				ProductoC = Producto;

				string Precio;
				Precio = swMenu3.Rows[0]["PRECIO"].ToString();
				string llevar = "";
				// The L/P flag goes into column 11 and is part of the match in BuscaRepetidos, so
				// the same product for take-away and for eating in stays on two separate lines.
				if (LocalLLevar)
				{
					llevar = "L";
					
				}
				else
				{
					llevar = "P";
				}
				// Zero means no matching line, since BuscaRepetidos never returns the row 0 it
				// does not scan.
				int row = BuscaRepetidos(CodigoProducto,llevar);

				double Cantidad;
				double Total;
				// When WL_RECETA is on, each unit sold must draw its recipe ingredients from
				// stock; when off, the final else below adds the line with no stock movement.
				bool Pelnotia = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig));
				if (Pelnotia)
				{
					// A non-empty result for quantity 1 is taken as enough stock for one more
					// unit.
					DataTable insumos = Menu3.ObtieneInsumosNecesarios(1,CodigoProducto,CodSuc);
					if (insumos.Rows.Count > 0)
					{
						//MODIFICA STOCKS AAQUI
						bool varbool = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1,CodigoProducto);
						// A failed deduction ends the call before the grid, the totals or the
						// accumulated products change.
						if (!varbool) return;
						if (row == 0)
						{
							// New line: quantity "1" and line total equal to the unit price; the
							// text colour and column 11 then mark take-away (DodgerBlue, L) or
							// eat-in (Red, P).
							grid1.Rows = grid1.Rows + 1;
							grid1.Cell(grid1.Rows - 1, 10).Text = ProductoC;
							grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
							grid1.Cell(grid1.Rows - 1, 2).Text = "1";
							grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
							grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
							grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
							grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
							grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;						
							
							grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

							grid1.Row(grid1.Rows - 1).AutoFit();
							ActualizaBotonExtras();
							if (LocalLLevar)
							{
								grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
								grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
								grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
								grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
								grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
								grid1.Cell(grid1.Rows - 1, 11).Text = "L";
							}
							else
							{
								grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
								grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
								grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
								grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
								grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
								grid1.Cell(grid1.Rows - 1, 11).Text = "P";
							}
						}
						else
						{
							// Existing line: quantity grows by one and the total is rebuilt from
							// the unit price, e.g. "2.00" at price 15 becomes "3.00" and "45.00".
							Cantidad = TipoDouble(grid1.Cell(row, 2).Text) + 1;
							grid1.Cell(row, 2).Text = Cantidad.ToString("##,##0.00"); 

							Total = TipoDouble(Precio) * Cantidad;
							grid1.Cell(row, 5).Text = Total.ToString("##,##0.00");

							grid1.Cell(row, 13).Text = NIT;

							grid1.Cell(row, 3).Text = Producto;
							grid1.Range(row, 1, row, 2).SelectCells();
							ActualizaBotonExtras();

							grid1.Cell(row, 3).WrapText = true;

							grid1.Row(row).AutoFit();						
							if (LocalLLevar)
							{
								grid1.Cell(row, 1).ForeColor = Color.DodgerBlue;
								grid1.Cell(row, 2).ForeColor = Color.DodgerBlue;
								grid1.Cell(row, 3).ForeColor = Color.DodgerBlue;
								grid1.Cell(row, 4).ForeColor = Color.DodgerBlue;
								grid1.Cell(row, 5).ForeColor = Color.DodgerBlue;
								grid1.Cell(row, 11).Text = "L";
							}
							else
							{
								grid1.Cell(row, 1).ForeColor = Color.Red;
								grid1.Cell(row, 2).ForeColor = Color.Red;
								grid1.Cell(row, 3).ForeColor = Color.Red;
								grid1.Cell(row, 4).ForeColor = Color.Red;
								grid1.Cell(row, 5).ForeColor = Color.Red;
								grid1.Cell(row, 11).Text = "P";
							}
						}
					}
					else
					{
						// With not enough stock, the missing ingredients are listed for the
						// message and kept in InsumosFaltantes.
						DataTable Insumosfaltantes = Menu3.ObtieneInsumosFaltantes(1, CodigoProducto, CodSuc);
						string Faltantes = "";
						// InsumosFaltantes is filled from index 1, and ContadorInsumosFaltantes
						// ends equal to the number of missing rows; with none it keeps its earlier
						// value.
						for (int i = 1; i <= Insumosfaltantes.Rows.Count;i++ )
						{
							Faltantes = Faltantes + "- " + Insumosfaltantes.Rows[i - 1][2].ToString() + "\n";
							InsumosFaltantes[i] = Insumosfaltantes.Rows[i - 1][2].ToString();
							ContadorInsumosFaltantes = i;
						}
						if (Insumosfaltantes.Rows.Count > 0)
						{
                            // The shortage list is shown only when WL_SALDOINSUMO is on.
                            bool varbool = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                            if (varbool)
                            {
                                MessageBox.Show("Los siguientes insumos son insuficientes para completar el pedido:\n" + Faltantes);
                            }
						}
						else
						{
							// No needed and no missing ingredients means the product has no
							// recipe; the call ends before the totals refresh.
							MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
							return;
						}

                        // The answer defaults to Yes, so with WL_SALDOINSUMO off, or when
                        // CajeroVendeDelivery is set, the sale goes on without asking.
                        DialogResult a = DialogResult.Yes;
                        var varbool1 = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
                        if (varbool1)
                        {
                           if (!CajeroVendeDelivery) a = MessageBox.Show("Desea Continuar con la Venta", "Insumos Insuficientes", Funciones.BotonesG);
                        }
						// On No nothing is deducted or added, but the code still falls through to
						// the totals refresh and the two calls at the end.
						if (a == DialogResult.Yes)
						{
							// Marks that the order holds an item sold short of stock; nothing in
							// this method clears it.
							ExisteInsumosFaltantes = true;
							DataTable insumosSinCondicion = Menu3.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);
							//MODIFICA STOCKS AAQUI
							bool varbool = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(1, CodigoProducto);
							if (!varbool) return;
							if (row == 0)
							{
								grid1.Rows = grid1.Rows + 1;
								grid1.Cell(grid1.Rows - 1, 10).Text = ProductoC;
								grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
								grid1.Cell(grid1.Rows - 1, 2).Text = "1";
								grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
								grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
								grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
								grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
								grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

								grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

								grid1.Row(grid1.Rows - 1).AutoFit();
								ActualizaBotonExtras();
								if (LocalLLevar)
								{
									grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
									grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
									grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
									grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
									grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
									grid1.Cell(grid1.Rows - 1, 11).Text = "L";
								}
								else
								{
									grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
									grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
									grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
									grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
									grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
									grid1.Cell(grid1.Rows - 1, 11).Text = "P";
								}
							}
							else
							{
								Cantidad = TipoDouble(grid1.Cell(row, 2).Text) + 1;
								grid1.Cell(row, 2).Text = Cantidad.ToString("##,##0.00");

								Total = TipoDouble(Precio) * Cantidad;
								grid1.Cell(row, 5).Text = Total.ToString("##,##0.00");

								grid1.Cell(row, 13).Text = NIT;

								grid1.Cell(row, 3).Text = Producto;
								grid1.Range(row, 1, row, 2).SelectCells();
								ActualizaBotonExtras();

								grid1.Cell(row, 3).WrapText = true;

								grid1.Row(row).AutoFit();
								if (LocalLLevar)
								{
									grid1.Cell(row, 1).ForeColor = Color.DodgerBlue;
									grid1.Cell(row, 2).ForeColor = Color.DodgerBlue;
									grid1.Cell(row, 3).ForeColor = Color.DodgerBlue;
									grid1.Cell(row, 4).ForeColor = Color.DodgerBlue;
									grid1.Cell(row, 5).ForeColor = Color.DodgerBlue;
									grid1.Cell(row, 11).Text = "L";
								}
								else
								{
									grid1.Cell(row, 1).ForeColor = Color.Red;
									grid1.Cell(row, 2).ForeColor = Color.Red;
									grid1.Cell(row, 3).ForeColor = Color.Red;
									grid1.Cell(row, 4).ForeColor = Color.Red;
									grid1.Cell(row, 5).ForeColor = Color.Red;
									grid1.Cell(row, 11).Text = "P";
								}
							}
						}
					}
				}
				else
				{
					// Recipes off: the same add-or-increment steps with no stock check or
					// deduction.
					if (row == 0)
					{
						grid1.Rows = grid1.Rows + 1;
						grid1.Cell(grid1.Rows - 1, 10).Text = ProductoC;
						grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
						grid1.Cell(grid1.Rows - 1, 2).Text = "1";
						grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
						grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
						grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
						grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
						grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;

						grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();

						grid1.Row(grid1.Rows - 1).AutoFit();
						ActualizaBotonExtras();
						if (LocalLLevar)
						{
							grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
							grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
							grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
							grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
							grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
							grid1.Cell(grid1.Rows - 1, 11).Text = "L";
						}
						else
						{
							grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
							grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
							grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
							grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
							grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
							grid1.Cell(grid1.Rows - 1, 11).Text = "P";
						}
					}
					else
					{
						Cantidad = TipoDouble(grid1.Cell(row, 2).Text) + 1;
						grid1.Cell(row, 2).Text = Cantidad.ToString("##,##0.00"); 

						Total = TipoDouble(Precio) * Cantidad;
						grid1.Cell(row, 5).Text = Total.ToString("##,##0.00");

						grid1.Cell(row, 13).Text = NIT;

						grid1.Cell(row, 3).Text = Producto;
						grid1.Range(row, 1, row, 2).SelectCells();
						ActualizaBotonExtras();

						grid1.Cell(row, 3).WrapText = true;

						grid1.Row(row).AutoFit();
						if (LocalLLevar)
						{
							grid1.Cell(row, 1).ForeColor = Color.DodgerBlue;
							grid1.Cell(row, 2).ForeColor = Color.DodgerBlue;
							grid1.Cell(row, 3).ForeColor = Color.DodgerBlue;
							grid1.Cell(row, 4).ForeColor = Color.DodgerBlue;
							grid1.Cell(row, 5).ForeColor = Color.DodgerBlue;
							grid1.Cell(row, 11).Text = "L";
						}
						else
						{
							grid1.Cell(row, 1).ForeColor = Color.Red;
							grid1.Cell(row, 2).ForeColor = Color.Red;
							grid1.Cell(row, 3).ForeColor = Color.Red;
							grid1.Cell(row, 4).ForeColor = Color.Red;
							grid1.Cell(row, 5).ForeColor = Color.Red;
							grid1.Cell(row, 11).Text = "P";
						}
					}
				}
				
				// The total is the sum of column 5; QuitarComas removes the group separators the
				// format adds before the value is turned into words.
				Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
				Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
				Literal.Text = Literalbs.ToUpper();
				// The total turns red once it is above a non-zero voucher amount, e.g. voucher 100
				// and total 120.00; otherwise it is WhiteSmoke.
				if (TipoDouble(Bs.Text) > Vales.ValorVale & Vales.ValorVale != 0)
				{
					Bs.ForeColor = Color.Red;
					Literal.ForeColor = Color.Red;
					label1.ForeColor = Color.Red;
					label2.ForeColor = Color.Red;
				}
				else
				{
					Bs.ForeColor = Color.WhiteSmoke;
					Literal.ForeColor = Color.WhiteSmoke;
					label1.ForeColor = Color.WhiteSmoke;
					label2.ForeColor = Color.WhiteSmoke;
				}
			}
			HabilitacionFacturacion();
			
			InsertaProductosAcumulados();
		}

		/// <summary>
		/// Returns the grid row whose code (column 1) and L/P flag (column 11) both match, or 0
		/// when none does; row 0 is not scanned.
		/// </summary>
		private int BuscaRepetidos(string Producto, string llevar)
		{
			int encontro = 0;
			for (int i = 1; i <= grid1.Rows - 1; i++)
			{
				if ((grid1.Cell(i, 1).Text == Producto)&&(grid1.Cell(i,11).Text == llevar))
				{
					// The loop does not stop at a match, so with several matching lines the last
					// one is returned.
					encontro = i;
				}
			}
			return encontro;
		}

		/// <summary>
		/// Applies the quantity typed in the calculator form to the active grid line and updates
		/// the line total, Bs and Literal.
		/// </summary>
		private void button2_Click(object sender, EventArgs e)
		{
			// In delivery mode the quantity and totals change with no stock movement, and the
			// calculator closes.
			if (varDelivery)
			{
				// Empty text and the exact text "0." are refused, and any value above 9999 is
				// refused with a message.
				if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0.")
				{
					if (Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
					{
						// fila and filaRecalculada both hold the active row, so every read and
						// write below targets one line.
						int fila = int.Parse(grid1.ActiveCell.Row.ToString());
						grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");

						string PrecioUni = grid1.Cell(fila, 4).Text;
						double cantidad1 = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
						double TotalItem = TipoDouble(PrecioUni) * cantidad1;

						grid1.Cell(fila, 5).Text = TotalItem.ToString("##,##0.00");
						Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
						Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
						Literal.Text = Literalbs.ToUpper();
						FuncionRecalculo();
						frmFacturacionMesas.Enabled = true;
						frmCalculadoraMesas.Close();
					}
					else
					{
						MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
					}
				}
				else
				{
					MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
				}
			}
			else
			{
				if (frmCalculadoraMesas.txtnumeros.Text != "" && frmCalculadoraMesas.txtnumeros.Text != "0.")
				{
					if (Funciones.TipoDouble(frmCalculadoraMesas.txtnumeros.Text) <= 9999)
					{
						int fila = int.Parse(grid1.ActiveCell.Row.ToString());
						int filaRecalculada = int.Parse(grid1.ActiveCell.Row.ToString());
						// The ingredients for the line's current quantity and product are looked
						// up first, so they can be handed back to stock before the new quantity is
						// checked.
						DataTable insumos = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(filaRecalculada, 2).Text), grid1.Cell(filaRecalculada, 1).Text);
						if (insumos.Rows.Count > 0)
						{
							//MODIFICA STOCKS AAQUI
							bool varbool = Menu3.IncrementainsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(filaRecalculada, 2).Text), grid1.Cell(filaRecalculada, 1).Text);
							// A failed return leaves the grid unchanged, the calculator open and
							// frmFacturacionMesas not re-enabled.
							if (!varbool) return;
						}

						//DADO QUE SE ACTUALIZA SOLO CUANDO EL BOTON ES PULSADO ESTO REPRESENTA UN INCONVENIENTE PORQUE
						//SI LA CANTIDAD NO CAMBIA PERO SI CAMBIA EL PRODUCTO SE RESTARAN AL STOCK LOS INSUMONS DEL NUEVO PRODUCTO
						//PERO NO SE SUMARAN LOS INSUMONS DEL ANTIGUO PRODUCTO.

						DataTable insumos2 = Menu3.ObtieneInsumosNecesarios(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(filaRecalculada, 1).Text, CodSuc);
						// Stock covers the new quantity: the line is updated, then the new
						// quantity is deducted and the calculator closes.
						if (insumos2.Rows.Count > 0)
						{
							grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");

							frmCalculadoraMesas.quitarEventos();
							string PrecioUni = grid1.Cell(fila, 4).Text;
							double cantidad1 = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
							double TotalItem = TipoDouble(PrecioUni) * cantidad1;

							grid1.Cell(fila, 5).Text = TotalItem.ToString("##,##0.00");

							Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
							Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
							Literal.Text = Literalbs.ToUpper();
							FuncionRecalculo();

							//*******************ACTUALIZA STOCK
							DataTable insumos3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(filaRecalculada, 1).Text);
							bool varbool = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(filaRecalculada, 1).Text);
							if (!varbool) return;
							frmCalculadoraMesas.Close();
						}
						else
						{
							// VERIFICA LOS SALDOS DE INSUMOS 
							double insumosdispoitems = 0;

							double ReCantidad = System.Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text);
							// The new quantity rounded up gives the number of probe passes, e.g.
							// 3.5 gives 4.
							int enteroRecantidad =
								System.Convert.ToInt32(System.Convert.ToDecimal(Math.Ceiling(System.Convert.ToDecimal(frmCalculadoraMesas.txtnumeros.Text))));

							// Probe how much of the new quantity stock can cover, one unit per
							// pass, stopping at the first pass that fails. On the last pass the
							// probed amount is ReCantidad, the full new quantity. For 3.5 the
							// passes test 1, 2, 3 and then 3.5; for 3 they test 1, 2 and then 3.
							// insumosdispoitems keeps the last amount
							// that passed, and stays 0 if the first pass fails.
							for (int i = 1; i <= enteroRecantidad; i++)
							{
								double itemprueba = System.Convert.ToDouble(i);
								if (i == enteroRecantidad)
								{
									itemprueba = ReCantidad;
									insumos2 = Menu3.ObtieneInsumosNecesarios(itemprueba, grid1.Cell(filaRecalculada, 1).Text, CodSuc);
									if (insumos2.Rows.Count > 0)// se lleva en la variable itemprueba la cantidad aproximada disponible al stock 
									{
										insumosdispoitems = itemprueba;
									}
									else
									{
										break; //se aborta el ciclo for
									}
								}
								else
								{
									insumos2 = Menu3.ObtieneInsumosNecesarios(itemprueba, grid1.Cell(filaRecalculada, 1).Text, CodSuc);
									if (insumos2.Rows.Count > 0)// se lleva en la variable itemprueba la cantidad aproximada disponible al stock 
									{
										insumosdispoitems = itemprueba;
									}
									else
									{
										break; //se aborta el ciclo for
									}
								}
							}

							// The prompt reports the largest amount the probe found stock for;
							// with WL_SALDOINSUMO off the answer stays Yes and the change goes
							// ahead silently.
							DialogResult a = DialogResult.Yes;
							var varbool2 = System.Convert.ToBoolean(CommonClass.Funciones.ObtieneValorConfig("WL_SALDOINSUMO", Principal.ListaConfig));
							if (varbool2)
							{
							    a= MessageBox.Show("La cantidad maxima disponible en stock es de " + insumosdispoitems.ToString() +
								"\n¿Desea Continuar con la venta de todas formas?", "Insumos Insuficientes", Funciones.BotonesG);
							}
							// On Yes the new quantity is written and deducted in full even though
							// stock falls short of it.
							if (a == DialogResult.Yes)
							{
								grid1.Cell(fila, 2).Text = Convert.ToDouble(frmCalculadoraMesas.txtnumeros.Text).ToString("##,##0.00");

								frmCalculadoraMesas.quitarEventos();
								string PrecioUni = grid1.Cell(fila, 4).Text;
								double cantidad1 = TipoDouble(frmCalculadoraMesas.txtnumeros.Text);
								double TotalItem = TipoDouble(PrecioUni) * cantidad1;

								grid1.Cell(fila, 5).Text = TotalItem.ToString("##,##0.00");

								Bs.Text = SumaColumna(grid1, 5).ToString("##,##0.00");
								Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text));
								Literal.Text = Literalbs.ToUpper();
								FuncionRecalculo();

								DataTable insumos3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(filaRecalculada, 1).Text);
								//*******************ACTUALIZA STOCK
								bool varbool = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(frmCalculadoraMesas.txtnumeros.Text), grid1.Cell(filaRecalculada, 1).Text);
								if (!varbool) return;
								frmCalculadoraMesas.Close();
							}
							else
							{
								// On No the grid keeps its old quantity, whose ingredients were
								// returned above. The deduction here uses the row at fila, with
								// that row's product and quantity.
								int fila2 = fila;
								DataTable insumos3 = Menu3.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(fila2, 2).Text), grid1.Cell(fila2, 1).Text);
								//*******************ACTUALIZA STOCK
								bool varbool = Menu3.DisminuyeinsumosdeStockInsumoSaldoActual(TipoDouble(grid1.Cell(fila2, 2).Text), grid1.Cell(fila2, 1).Text);
								if (!varbool) return;
							}
						}
						// ToTAL STANDARD MESA
						InsertaProductosAcumulados();
						frmFacturacionMesas.Enabled = true;
					}
					else
					{
						MessageBox.Show("CANTIDAD NO VALIDA PARA EL SISTEMA");
					}
				}
				else
				{
					MessageBox.Show("LA CANTIDAD NO PUEDE SER NULA");
				}
			}
		}

		/// <summary>
		/// On each move of the first track bar, ArmaMenuPrincipal runs with "0" and
		/// ConstruccionMenuPrincipal follows, between ApareceBotones2 and DesapareceBotones2.
		/// </summary>
		private void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			ApareceBotones2();

			ArmaMenuPrincipal("0");

			if (trackBar1.Value == trackBar1.Value)
			{
				ConstruccionMenuPrincipal();
			}

			DesapareceBotones2();
		}

		#region Pestañas
		/// <summary>
		/// Handles a category tab: highlights the pressed button, loads its secondary menu from the
		/// button's Tag and sets up paging through trackBar2.
		/// </summary>
		private void Button_Click1(object sender, System.EventArgs e)
		{
			//Aqui resaltamos de color amarillo el boton activo y reseteamos el color de los demás
			LimpiaColorBotones();
			((Button)sender).BackColor = Color.Yellow;
            CambiarDestino.Enabled = true;
			limpiarBotonNivel(0);
			
			// Tag must be non-null here, since ToString is called on it directly.
			if (((Button)sender).Tag.ToString() == "02")//los productos que empiezan con 02 son las hamburguesas
				EsHamburguesa = true;
			else
				EsHamburguesa = false;
			
			// With the value set to the maximum, TrackBar always becomes 1, the first page,
			// whatever the old maximum was.
			trackBar2.Value = trackBar2.Maximum;
			TrackBar = (trackBar2.Maximum - trackBar2.Value) + 1;
			ApareceBotones();
			ArmaMenuSecundario(((Button)sender).Tag.ToString());

			// contador2, read after ArmaMenuSecundario has run, shows the paging bar only when it
			// is above 36; its new maximum comes from Redondea(contador2, 36).
			if (contador2 > 36)
			{
				trackBar2.Maximum = Redondea(contador2, 36);
				trackBar2.Value = trackBar2.Maximum;
				trackBar2.Visible = true;				
			}
			else
				trackBar2.Visible = false;
			
			ConstruccionMenuSecundario();
			
			DesapareceBotones();
		}
		#endregion

		/// <summary>
		/// Turns off the six level controls Nivel1 to Nivel6 together.
		/// </summary>
		private void desactivaNiveles()
		{
			
			Nivel1.Enabled = false;
			Nivel2.Enabled = false;
			Nivel3.Enabled = false;
			Nivel4.Enabled = false;
			Nivel5.Enabled = false;
			Nivel6.Enabled = false;
		}
	}
}
