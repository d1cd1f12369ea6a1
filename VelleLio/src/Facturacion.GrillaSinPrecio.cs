/*
 * Adds a product to the grid1 sales grid at a fixed price of zero, or raises the quantity of a
 * matching line already in the grid. Each call first runs the product checks. While a QR voucher
 * amount is set, it also keeps every line to the company of the first product. It then reads the
 * product from the sales controller and, when Principal.WL_RECETA is on, checks recipe ingredients
 * before adding; a shortfall blocks the item or lets it through flagged, depending on
 * Principal.WL_SALDOINSUMO. Afterwards totals are recalculated, the total labels are coloured
 * against the voucher amount, and HabilitacionFacturacion and InsertaProductosAcumulados run.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using FlexCell;

using BusinessLogic;
using ControlesUsuarioWindows;
using CommonClass;

namespace VelleLio
{
public partial class Facturacion : Form {

    /// <summary>
    /// Grid columns written here are 1 product code, 2 quantity, 3 product name, 4 unit price, 5
    /// line amount, 10 the name again, 11 "L" or "P", 13 NIT, 14 codigoPadre, 15
    /// _ComboEspecialnivel2 and 16 codigoPadre2. codigoPadre and codigoPadre2 are also passed to
    /// BuscaRepetidosSabores, so they take part in deciding whether an existing line is reused.
    /// </summary>
    public void ArmaGrillaVentaSinPrecio(string CodigoProducto, string codigoPadre, string codigoPadre2) {
           // A false result ends the call before anything else runs, including the closing
           // HabilitacionFacturacion and InsertaProductosAcumulados calls.
           if (!ValidaProductoSin(CodigoProducto))
                return;
            // A product that fails the controller's third-party check gets a warning, and the call
            // ends with the grid unchanged.
            if (!_InicioFacturacionControlador.validaProductoTerceros(CodigoProducto))
            {
                MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para su venta, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }else
            {
                // A nonzero ValesQR.ValorValeQR turns on the one-company rule, so every line sold
                // against the voucher must share the company stored in _Empresa.
                if (ValesQR.ValorValeQR != 0)
                {
                    // With more than one grid row the grid already holds a line, so this product's
                    // company is compared with _Empresa. Otherwise this product is the first, and
                    // its company becomes _Empresa for the calls that follow.
                    if (grid1.Rows > 1)
                    {
                        if (_InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto) != _Empresa)
                            _SwEmpresas = true;
                    }
                    else
                        _Empresa = _InicioFacturacionControlador.CheckNombreEmrpesa(CodigoProducto);
                    // _SwEmpresas is cleared before returning so the next product starts without
                    // the mismatch flag; the rejected product is not added and the closing calls
                    // are skipped.
                    if (_SwEmpresas)
                    {
                        MessageBox.Show("El Producto pertenece a otra Empresa no se puede elegir para vales por monto, por favor revise", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        _SwEmpresas = false;
                        return;
                    }
                }
                
            }

        // Only the first returned row is read. If the query returns no rows, nothing is added, but
        // the closing calls at the end of the method still run.
        DataTable ProductosySubs = _MenuVentasControlador.ConsultaProductos(CodigoProducto);
            
            if(ProductosySubs.Rows.Count>0)
            {
                String m;
                String NIT = ProductosySubs.Rows[0]["NIT"].ToString();
                String Producto = ProductosySubs.Rows[0]["ARTICULO"].ToString();
                m = Producto;
                // The price stays at "0.00", so columns 4 and 5 of a new line hold zero. A
                // repeated product's line amount also works out to zero whatever its quantity.
                String Precio = "0.00";
                String subTotal = "";
								
                // subTotal carries the L/P mode taken from LocalLLevar; it goes to the repeat
                // search, and the same letter is written to column 11 of the line.
                if (LocalLLevar)
                    subTotal = "L";
                else
                    subTotal = "P";

                String wEspecial = codigoPadre;
                String wEspecial2 = codigoPadre2;
                  
                // A result of 0 means a new line is appended; any other value is taken as the grid
                // row index of the line to update.
                int wVariosIguales = BuscaRepetidosSabores(CodigoProducto, subTotal, wEspecial, _ComboEspecialnivel2,"",wEspecial2);
                
                 // When _Wcoi equals 231 the repeat result is discarded, so every call appends its
                 // own line instead of raising a quantity.
                 if(_Wcoi == 231)
                    wVariosIguales = 0;

                // With recipes enabled, the item is added at once only if the controller returns
                // needed-ingredient rows for this product and branch (_CodSucursal). Otherwise the
                // missing ingredients are looked up.
                if (Principal.WL_RECETA)
                {
                  DataTable Insumos = _MenuVentasControlador.ObtieneInsumosNecesarios(1, CodigoProducto,_CodSucursal);
                    if (Insumos.Rows.Count > 0)
                    {                       
                        if (wVariosIguales == 0)
                        {     
                        // Growing Rows by one makes Rows - 1 the index of the new empty line, and
                        // every cell write that follows targets it.
                        grid1.Rows++;
                        grid1.Cell(grid1.Rows - 1, 10).Text = m;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;    
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = Precio;                                 
                        grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = wEspecial;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                        grid1.Cell(grid1.Rows - 1, 16).Text = wEspecial2;
                        grid1.Cell(grid1.Rows - 1, 1).Text = CodigoProducto;                                                                                                              
                        // Selecting columns 1 and 2 of the line leaves the selection on the item
                        // just added.
                        grid1.Range(grid1.Rows - 1, 1, grid1.Rows - 1, 2).SelectCells();                       
                        // The row height is refitted after WrapText was set on the name cell, so a
                        // long name shows on several lines.
                        grid1.Row(grid1.Rows - 1).AutoFit();
                        ActualizaBotonExtras();
                        // Colour and italics mark the line's mode. Lines get DodgerBlue and "L" in
                        // column 11 when LocalLLevar is true, and red with "P" otherwise.
                        if (LocalLLevar)
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.DodgerBlue;
                            // Each italic font is built from the grid's own font, so only the
                            // style differs from the rest of the grid.
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }

                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                        }
                        
                        else
                        {
                            double wnuevaCantidad;
                            double wCantidadFormateada;
                            double wnuevoPrecio;
                            // The quantity is read back from the column 2 text and raised by one;
                            // for example "2.00" becomes 3 and is written as "3.00". The
                            // "##,##0.00" format groups thousands, so 1234 shows as "1,234.00".
                            wnuevaCantidad = TipoDouble(grid1.Cell(wVariosIguales, 2).Text) + 1;
                            wCantidadFormateada = Convert.ToDouble(wnuevaCantidad);
                            grid1.Cell(wVariosIguales, 2).Text = wCantidadFormateada.ToString("##,##0.00");
                            // The line amount is unit price times the new quantity; with Precio at
                            // "0.00" this gives 0 * 3 = 0, written as "0.00".
                            wnuevoPrecio = TipoDouble(Precio) * wCantidadFormateada;
                            grid1.Cell(wVariosIguales, 5).Text = wnuevoPrecio.ToString("##,##0.00");
                            // NIT and name are rewritten on the reused line, while columns 14 to
                            // 16 keep the values stored when the line was created.
                            grid1.Cell(wVariosIguales, 13).Text = NIT;
                            grid1.Cell(wVariosIguales, 3).Text = Producto;
                            grid1.Range(wVariosIguales, 1, wVariosIguales, 2).SelectCells();                            
                            ActualizaBotonExtras();
                            grid1.Cell(wVariosIguales, 3).WrapText = true;
                            grid1.Row(wVariosIguales).AutoFit();
                            if (LocalLLevar)
                            {
                                grid1.Cell(wVariosIguales, 1).ForeColor = Color.DodgerBlue;
                                grid1.Cell(wVariosIguales, 2).ForeColor = Color.DodgerBlue;
                                grid1.Cell(wVariosIguales, 3).ForeColor = Color.DodgerBlue;
                                grid1.Cell(wVariosIguales, 4).ForeColor = Color.DodgerBlue;
                                grid1.Cell(wVariosIguales, 5).ForeColor = Color.DodgerBlue;
                                grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(wVariosIguales, 11).Text = "L";
                            }
                            else
                            {
                                grid1.Cell(wVariosIguales, 1).ForeColor = Color.Red;
                                grid1.Cell(wVariosIguales, 2).ForeColor = Color.Red;
                                grid1.Cell(wVariosIguales, 3).ForeColor = Color.Red;
                                grid1.Cell(wVariosIguales, 4).ForeColor = Color.Red;
                                grid1.Cell(wVariosIguales, 5).ForeColor = Color.Red;
                                grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                grid1.Cell(wVariosIguales, 11).Text = "P";
                            }

                        }
                    }
                    else
                    {
                        // This branch is reached when no needed-ingredient rows came back. The
                        // shortfall query decides between a stock warning and a missing-recipe
                        // message.
                        DataTable Faltantes = _MenuVentasControlador.ObtieneInsumosFaltantes(1, CodigoProducto,_CodSucursal);
                        string INSUMOSFALTANTES = "";

                        // Entries go into InsumosFaltantes starting at index 1, and
                        // ContadorInsumosFaltantes ends equal to the row count. With two shortfall
                        // rows, slots 1 and 2 are filled and the counter is 2.
                        for (int I = 1; I <= Faltantes.Rows.Count; I++)
                        {
                            // CANTSALDO goes through Convert.ToDecimal, so a non-numeric balance
                            // throws here. Column 2 of the row is the name listed before the
                            // balance.
                            decimal MostrarSaldo = Convert.ToDecimal(Faltantes.Rows[I-1]["CANTSALDO"].ToString());
                            INSUMOSFALTANTES = INSUMOSFALTANTES + Faltantes.Rows[I - 1][2].ToString() + "  \n  SaldoActual: "+MostrarSaldo.ToString("##,##0.00")+"\n";
                            InsumosFaltantes[I] = Faltantes.Rows[I - 1][2].ToString();
                            ContadorInsumosFaltantes = I;
                        }

                       // The stock warning is shown only when Principal.WL_SALDOINSUMO is on; with
                       // it off, the shortfall is recorded without a message.
                       if (Faltantes.Rows.Count > 0)
                        {
                         if (Principal.WL_SALDOINSUMO)
                            {
                                MessageBox.Show("Los siguientes PRODUCTOS no tienen la cantidad suficientes para completar el pedido. Verifique su Saldo.\n\n" + INSUMOSFALTANTES + "\n",
                               "Mensaje Control de Saldos", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            // No shortfall rows after no needed rows means the product has no
                            // recipe. The call ends here and skips the totals and closing calls.
                            MessageBox.Show("La receta para el Producto no existe", "Atencion!!");
                            return;
                        }

                        // No dialog is shown. DocPregunta is set by the setting alone: Yes when
                        // WL_SALDOINSUMO is off, No when it is on.
                        DialogResult DocPregunta = DialogResult.Yes;
                        if (Principal.WL_SALDOINSUMO)
                        {
                            DocPregunta = DialogResult.No;
                        }
                         
                        // With No, nothing is added, but the totals and the closing calls below
                        // still run. With Yes, the item is added despite the shortfall, and
                        // ExisteInsumosFaltantes is set to true for code outside this method.
                        if (DocPregunta == DialogResult.Yes)
                        {
                            ExisteInsumosFaltantes = true;   
                            DataTable InsumosSinSaldo = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(1, CodigoProducto);

                            // The same append-or-update logic follows as in the branch where stock
                            // is sufficient, with the same columns, colours and mode letter.
                            if (wVariosIguales == 0)
                            {
                                grid1.Rows++;
                                grid1.Cell(grid1.Rows - 1, 10).Text = m;
                                grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                                grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                                grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                                grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                                grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                                grid1.Cell(grid1.Rows - 1, 14).Text = wEspecial;
                                grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                                grid1.Cell(grid1.Rows - 1, 16).Text = wEspecial2;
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
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                                }

                                else
                                {
                                    grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                                    grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                                }
                            }

                            else
                            {
                                double wnuevaCantidad;
                                double wCantidadFormateada;
                                double wnuevoPrecio;
                                wnuevaCantidad = TipoDouble(grid1.Cell(wVariosIguales, 2).Text) + 1;
                                wCantidadFormateada = Convert.ToDouble(wnuevaCantidad);
                                grid1.Cell(wVariosIguales, 2).Text = wCantidadFormateada.ToString("##,##0.00");
                                wnuevoPrecio = TipoDouble(Precio) * wCantidadFormateada;
                                grid1.Cell(wVariosIguales, 5).Text = wnuevoPrecio.ToString("##,##0.00");
                                grid1.Cell(wVariosIguales, 13).Text = NIT;
                                grid1.Cell(wVariosIguales, 3).Text = Producto;
                                grid1.Range(wVariosIguales, 1, wVariosIguales, 2).SelectCells();
                                ActualizaBotonExtras();
                                grid1.Cell(wVariosIguales, 3).WrapText = true;
                                grid1.Row(wVariosIguales).AutoFit();
                                if (LocalLLevar)
                                {
                                    grid1.Cell(wVariosIguales, 1).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(wVariosIguales, 2).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(wVariosIguales, 3).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(wVariosIguales, 4).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(wVariosIguales, 5).ForeColor = Color.DodgerBlue;
                                    grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(wVariosIguales, 11).Text = "L";
                                }
                                else
                                {
                                    grid1.Cell(wVariosIguales, 1).ForeColor = Color.Red;
                                    grid1.Cell(wVariosIguales, 2).ForeColor = Color.Red;
                                    grid1.Cell(wVariosIguales, 3).ForeColor = Color.Red;
                                    grid1.Cell(wVariosIguales, 4).ForeColor = Color.Red;
                                    grid1.Cell(wVariosIguales, 5).ForeColor = Color.Red;
                                    grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                                    grid1.Cell(wVariosIguales, 11).Text = "P";
                                }
                            }

                        }
                    }

                }
                else
                {
                    // Without recipes, the item is added or updated the same way with no stock
                    // check at all.
                    if (wVariosIguales == 0)
                    {
                        grid1.Rows++;
                        grid1.Cell(grid1.Rows - 1, 10).Text = m;
                        grid1.Cell(grid1.Rows - 1, 3).WrapText = true;
                        grid1.Cell(grid1.Rows - 1, 2).Text = "1.00";
                        grid1.Cell(grid1.Rows - 1, 3).Text = Producto;
                        grid1.Cell(grid1.Rows - 1, 4).Text = Precio;
                        grid1.Cell(grid1.Rows - 1, 5).Text = Precio;
                        grid1.Cell(grid1.Rows - 1, 13).Text = NIT;
                        grid1.Cell(grid1.Rows - 1, 14).Text = wEspecial;
                        grid1.Cell(grid1.Rows - 1, 15).Text = _ComboEspecialnivel2;
                        grid1.Cell(grid1.Rows - 1, 16).Text = wEspecial2;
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
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(grid1.Rows - 1, 1).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 3).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 4).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 5).ForeColor = Color.Red;
                            grid1.Cell(grid1.Rows - 1, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(grid1.Rows - 1, 11).Text = "P";
                        }
                    }
                    else
                    {
                        double wnuevaCantidad;
                        double wCantidadFormateada;
                        double wnuevoPrecio;
                        // Quantity grows by one from the text already in column 2; for example
                        // "1.00" becomes "2.00", and the line amount stays "0.00" because Precio
                        // is zero.
                        wnuevaCantidad = TipoDouble(grid1.Cell(wVariosIguales, 2).Text) + 1;
                        wCantidadFormateada = Convert.ToDouble(wnuevaCantidad);
                        grid1.Cell(wVariosIguales, 2).Text = wCantidadFormateada.ToString("##,##0.00");
                        wnuevoPrecio = TipoDouble(Precio) * wCantidadFormateada;
                        grid1.Cell(wVariosIguales, 5).Text = wnuevoPrecio.ToString("##,##0.00");
                        grid1.Cell(wVariosIguales, 13).Text = NIT;
                        grid1.Cell(wVariosIguales, 3).Text = Producto;                        
                        grid1.Range(wVariosIguales, 1, wVariosIguales, 2).SelectCells();                        
                        ActualizaBotonExtras();
                        grid1.Cell(wVariosIguales, 3).WrapText = true;
                        grid1.Row(wVariosIguales).AutoFit();
                        if (LocalLLevar)
                        {
                            grid1.Cell(wVariosIguales, 1).ForeColor = Color.DodgerBlue;
                            grid1.Cell(wVariosIguales, 2).ForeColor = Color.DodgerBlue;
                            grid1.Cell(wVariosIguales, 3).ForeColor = Color.DodgerBlue;
                            grid1.Cell(wVariosIguales, 4).ForeColor = Color.DodgerBlue;
                            grid1.Cell(wVariosIguales, 5).ForeColor = Color.DodgerBlue;
                            grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(wVariosIguales, 11).Text = "L";
                        }
                        else
                        {
                            grid1.Cell(wVariosIguales, 1).ForeColor = Color.Red;
                            grid1.Cell(wVariosIguales, 2).ForeColor = Color.Red;
                            grid1.Cell(wVariosIguales, 3).ForeColor = Color.Red;
                            grid1.Cell(wVariosIguales, 4).ForeColor = Color.Red;
                            grid1.Cell(wVariosIguales, 5).ForeColor = Color.Red;
                            grid1.Cell(wVariosIguales, 2).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(wVariosIguales, 3).Font = new Font(grid1.Font, FontStyle.Italic);
                            grid1.Cell(wVariosIguales, 11).Text = "P";
                        }
                       
                    }
                }

                // Totals are recalculated before Bs.Text is read, so the comparison below uses a
                // total that includes this item.
                RecalculoTotalesFacturacion();
                // With a voucher set, a total above its amount turns the total labels red; for
                // example a voucher of 50 and a total of 60. With no voucher, or a total at or
                // under it, they go back to WhiteSmoke.
                if (TipoDouble(Bs.Text) > ValesQR.ValorValeQR && ValesQR.ValorValeQR != 0)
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
         // These two calls run on every path that reaches this point, including an empty product
         // query and a shortfall blocked by WL_SALDOINSUMO. They are skipped after the earlier
         // returns.
         HabilitacionFacturacion();
        InsertaProductosAcumulados();
        }
}
}
