/*
 * Records a table's sale in in-memory tables. It copies the grid lines billed to one company NIT
 * into a second grid and adds their totals into company fields, split into gross, discount, net
 * and payment buckets. It then builds the header row from those fields, plus detail rows,
 * special-combo component rows and ingredient-usage rows from a grid.
 * llenarDatosProductosporEmpresa must run before llenarFactur and llenarMaterialUsoProduccion,
 * which read the fields it adds to. It also writes a PDF copy of printed invoice text with a QR
 * image, and builds a formatted receivables detail table, both driven by a share factor
 * porcentaje.
 */
using BusinessLogic;
using CommonClass;
using FlexCell;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Microsoft.PointOfService;
using Funciones = CommonClass.Funciones;

namespace VelleLio
{
    public partial class FacturarMesas : Form
    {
        /// <summary>
        /// Copies each Grilla row whose column 13 equals nit into dgwDatos and adds that row's
        /// total (column 5) into the company fields. Those fields are only added to here, so they
        /// hold sums over every call until reset elsewhere. Each line's net goes into at most one
        /// bucket, chosen in order: receivables if cxcobrar &gt; 0, else card if tarjeta &gt; 0,
        /// else vouchers if vales &gt; 0. Example: total 100 with txtPorcentaje 10 adds 10 to
        /// descuentoEmpresa, 100 to anotadoEmpresa and 90 to cobradoEmpresas, and 90 to
        /// cxCobrarEmpresa when cxcobrar &gt; 0.
        /// </summary>
        private void llenarDatosProductosporEmpresa(string nit, double tarjeta, double cxcobrar, double vales)
        {
            // index moves only on matching rows, so matches are packed into consecutive dgwDatos
            // rows starting at 1.
            int index = 1;
            // With a table number set, every line is first tagged with nit, so the filter below
            // takes all rows; with nroMesa 0 only rows already tagged with this nit are taken.
            if (nroMesa != 0)
            {
                for (int x = 1; x < Grilla.Rows; x++)
                    Grilla.Cell(x, 13).Text = nit;
            }
            for (int i = 1; i < Grilla.Rows; i++)
            {
                if (Grilla.Cell(i, 13).Text == nit)
                {
                    // The target grid grows by one row before row index is written.
                    dgwDatos.Rows += 1;
                    dgwDatos.Cell(index, 1).Text = Grilla.Cell(i, 1).Text; //cod producto
                    dgwDatos.Cell(index, 2).Text = Grilla.Cell(i, 2).Text; //cantidad
                    dgwDatos.Cell(index, 3).Text = Grilla.Cell(i, 3).Text; //unit
                    dgwDatos.Cell(index, 4).Text = Grilla.Cell(i, 4).Text; //precio
                    dgwDatos.Cell(index, 5).Text = Grilla.Cell(i, 5).Text; //total
                    dgwDatos.Cell(index, 6).Text = Grilla.Cell(i, 6).Text; //% descuent
                    dgwDatos.Cell(index, 7).Text = Grilla.Cell(i, 7).Text; //mesa
                    dgwDatos.Cell(index, 8).Text = Grilla.Cell(i, 8).Text; //cod usuario
                    dgwDatos.Cell(index, 9).Text = Grilla.Cell(i, 9).Text; //fecha hora registro
                    dgwDatos.Cell(index, 10).Text = Grilla.Cell(i, 10).Text; //nombre producto 
                    dgwDatos.Cell(index, 11).Text = Grilla.Cell(i, 11).Text; //1 cm 2 litro
                    dgwDatos.Cell(index, 12).Text = Grilla.Cell(i, 12).Text; //1 imprime -- 2 no imprime
                    dgwDatos.Cell(index, 13).Text = Grilla.Cell(i, 13).Text; //empresa 
                    dgwDatos.Cell(index, 14).Text = Grilla.Cell(i, 14).Text; //combo especial
                    dgwDatos.Cell(index, 15).Text = Grilla.Cell(i, 15).Text; //es combo
                    dgwDatos.Cell(index, 16).Text = Grilla.Cell(i, 16).Text; //nro factura pedido
                    dgwDatos.Cell(index, 17).Text = Grilla.Cell(i, 17).Text; //es fracc
                    // txtPorcentaje is parsed again for each line, so the discount is that
                    // percentage of the line total, not of the sum.
                    descuentoEmpresa += Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100;
                    anotadoEmpresa += Grilla.Cell(i, 5).SingleValue;
                    cobradoEmpresas += (Grilla.Cell(i, 5).SingleValue - Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                    // The voucher bucket takes the gross line total, while receivables and card
                    // take the total net of the percentage.
                    if (cxcobrar > 0)
                        cxCobrarEmpresa += (Grilla.Cell(i, 5).SingleValue - Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                    else if (tarjeta > 0)
                        tarjetaEmpresa += (Grilla.Cell(i, 5).SingleValue - Grilla.Cell(i, 5).SingleValue * TipoDouble(txtPorcentaje.Text) / 100);
                    else if (vales > 0)
                        valesEmpresas += Grilla.Cell(i, 5).SingleValue;
                    index++;
                }
            }
        }

        /// <summary>
        /// Builds one header row and appends it to dtFACTUR. FACTURA and COMANDA come from columns
        /// 16 and 15 of Grilla's first line, so Grilla needs at least one line and those cells must
        /// parse as integers; Convert.ToInt32 throws on empty or non-numeric text. The amounts come
        /// from the company fields filled by llenarDatosProductosporEmpresa.
        /// </summary>
        private void llenarFactur(double DESCUENTO, string COD_DESCUENTO, double EFECTIVO, string num_autorizacion, DataTable dtFACTUR, int nromesa)
        {
            DataRow row = dtFACTUR.NewRow();
            row["NUM_AUTORIZACION"] = num_autorizacion; //clave
            row["FACTURA"] = Convert.ToInt32(Grilla.Cell(1, 16).Text); //clave
            row["COMANDA"] = Convert.ToInt32(Grilla.Cell(1, 15).Text); //clave
            row["FECHA"] = FechaHoraServidor;
            row["COD_SUCURSAL"] = CodSuc;
            row["COD_CLIENTE"] = COD_CLIENTE;
            row["COD_CONTROL"] = "";
            // With more than one company, CAMBIO is always 0. EFECTIVO is 0 when any receivable or
            // card amount was added up; otherwise it is the amount passed in.
            if (contadorEmpresas > 1)
            {
                if (cxCobrarEmpresa > 0 || tarjetaEmpresa > 0)
                {
                    row["EFECTIVO"] = 0;
                    row["CAMBIO"] = 0;
                }
                else
                {
                    row["EFECTIVO"] = (decimal)EFECTIVO;
                    row["CAMBIO"] = 0;
                }
            }
            else
            {
                // For a single company, change comes from txtCambio unless the sale is on account
                // and no cash was given.
                if (cxCobrarEmpresa > 0 && EFECTIVO == 0)
                    row["CAMBIO"] = 0;
                else
                    row["CAMBIO"] = (decimal)TipoDouble(txtCambio.Text);
                row["EFECTIVO"] = (decimal)EFECTIVO;
            }
            row["ANOTADO"] = (decimal)anotadoEmpresa;
            // DESCUENTO is subtracted from anotadoEmpresa, the gross amount: cobradoEmpresas may
            // already have the percentage discount removed.
            row["COBRADO"] = (decimal)anotadoEmpresa - (decimal)DESCUENTO;
            // With a receivable amount present, VALES and TARJETA are set to 0, so the header
            // shows the sale only as on account.
            if (cxCobrarEmpresa > 0)
            {
                row["CUENTAS_X_COBRAR"] = (decimal)cxCobrarEmpresa;
                row["VALES"] = 0;
                row["TARJETA"] = 0;
            }
            else
            {
                row["CUENTAS_X_COBRAR"] = (decimal)cxCobrarEmpresa;
                row["VALES"] = (decimal)valesEmpresas;
                row["TARJETA"] = (decimal)tarjetaEmpresa;
            }
            row["DESCUENTO"] = (decimal)DESCUENTO;
            row["NOMBRE"] = txtRazonSocial.Text;
            // LocalLLevar picks between the two consumption codes "L" and "P".
            if (FacturacionMesas.LocalLLevar)
                row["TIPO_CONSUMO"] = "L"; //local
            else
                row["TIPO_CONSUMO"] = "P"; //para llevar
            row["VALE"] = VALE;
            row["NUM_CANJE"] = 0;
            row["COD_DESCUENTO"] = COD_DESCUENTO;
            row["COD_USUARIO"] = Principal.idUsuarioPrincipal;
            row["NIT"] = txtNit.Text;
            row["JORNALIZACION"] = 0;
            row["FECHA_HORA_JORNALIZACION"] = FechaHoraServidor;
            row["FECHA_HORA_REGISTRO"] = FechaHoraServidor;
            row["ESTADO"] = "";
            row["JORNALIZADO"] = false;
            row["COD_REFERENCIA"] = COD_REFERENCIA;
            row["COD_VALE"] = COD_VALE;
            row["COD_PUNTO_DE_VENTA"] = codPuntoVenta;
            row["NRO_HABILITACION_CAJERO"] = int.Parse(numHabilitacionCajero);
            row["MONEDA"] = Moneda;
            // Net amount in dollars, computed in double and then cast. Example: anotado 700,
            // DESCUENTO 0 and CotizacionDolar 7 give 100. A CotizacionDolar of 0 gives infinity or
            // NaN, and the decimal cast then throws OverflowException.
            row["COBRADO_USD"] = (decimal)((anotadoEmpresa - DESCUENTO) / CotizacionDolar);
            // CodCxC is stored only when a receivable amount exists; otherwise the code is empty.
            if (cxCobrarEmpresa == 0)
                row["COD_USUARIO_VENTA"] = "";
            else
                row["COD_USUARIO_VENTA"] = CodCxC;
            // Delivery code and address number come from FacturacionMesas' static fields; without
            // delivery they get "" and 0.
            if (FacturacionMesas.varDelivery == true)
            {
                row["COD_DELIVERY"] = FacturacionMesas.varCodigo;
                row["N_DIRECCION"] = FacturacionMesas.varNDireccion;
            }
            else
            {
                row["COD_DELIVERY"] = "";
                row["N_DIRECCION"] = 0;
            }
            row["ICE"] = 0;
            row["MESA"] = nroMesa;
            dtFACTUR.Rows.Add(row);
        }


        /// <summary>
        /// Adds one detail row per grid line (rows 1 to Rows - 1), with quantity and gross amount
        /// scaled by porcentaje, the share of each line being billed. Example: quantity 2, price
        /// 15, porcentaje 0.5 and txtPorcentaje 10 give CANTIDAD 1, ANOTADO 15, DESCUENTO 1.5 and
        /// COBRADO 13.5. FACTURA is 0 in these rows.
        /// </summary>
        private void llenaFacturDetalle(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE, Grid grilla, double porcentaje)
        {
            for (int i = 1; i <= (grilla.Rows - 1); i++)
            {
                // Looks up the recipe id from the line's product code, one call per line.
                int ID_RECETA = MenuVentas.ObtieneIdReceta(grilla.Cell(i, 1).Text);
                DataRow row = dtFACTUR_DETALLE.NewRow();
                row["ID_RECETA"] = ID_RECETA;
                row["COD_PRODUCTO"] = grilla.Cell(i, 1).Text;
                row["CANTIDAD"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)porcentaje;
                row["ANOTADO"] = (decimal)grilla.Cell(i, 2).SingleValue * (decimal)grilla.Cell(i, 4).SingleValue * (decimal)porcentaje;
                // The discount is the percentage of the line's share (ANOTADO), recorded whenever a
                // percentage is present, as the net to pay takes it, even with cbxDescuento unchecked.
                if (cbxDescuento.Checked || TipoDouble(txtPorcentaje.Text) > 0)
                {
                    if (txtPorcentaje.Text != "")
                    {
                        row["DESCUENTO"] = (decimal)row["ANOTADO"] * (decimal)TipoDouble(txtPorcentaje.Text) / 100;
                    }
                    if (txtMonto.Text != "")
                    {
                        row["DESCUENTO"] = (decimal)row["ANOTADO"] * (decimal)TipoDouble(txtPorcentaje.Text) / 100;
                    }
                }
                else
                {
                    row["DESCUENTO"] = decimal.Zero;
                }
                // COBRADO always subtracts txtPorcentaje of ANOTADO. When the percentage is 0 and
                // the box is unchecked, it equals ANOTADO, in line with the zero DESCUENTO set
                // above.
                row["COBRADO"] = (decimal)row["ANOTADO"] - (decimal)row["ANOTADO"] * (decimal)TipoDouble(txtPorcentaje.Text) / 100;
                row["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                row["FACTURA"] = 0;
                row["FECHA"] = FechaHoraServidor;
                // COMANDA takes column 15, the order number of the line.
                row["COMANDA"] = Convert.ToInt32(grilla.Cell(i, 15).Text);
                row["ICE"] = 0;
                dtFACTUR_DETALLE.Rows.Add(row);
            }
        }


        /// <summary>
        /// For each line marked "1" in column 15 (a combo), scans every line for those marked "2"
        /// whose column 14 matches the combo's column 14. It adds one row per match linking the
        /// combo code to that component. Lines with any other mark add nothing, and two combos with
        /// the same column-14 value both get rows for all matching components. The work grows with
        /// the square of the line count.
        /// </summary>
        private void llenaFacturDetalleComboEspecial(string NUM_AUTORIZACION, DataTable dtFACTUR_DETALLE_COMBO_ESPECIAL, Grid grilla, double porcentaje)
        {
            String CODIGO_COMBO = "";
            decimal CANTIDAD_COMBO = 0;
            String COD_DESCRIPCION = "";
            for (int i = 1; i <= (grilla.Rows - 1); i++)
            {
                // Cleared on each line so only a combo line starts the inner scan. CANTIDAD_COMBO
                // and COD_DESCRIPCION are read only in the same pass that set them.
                CODIGO_COMBO = "";
                if (grilla.Cell(i, 15).Text.Trim() == "1")
                {
                    CODIGO_COMBO = grilla.Cell(i, 1).Text;
                    CANTIDAD_COMBO = (decimal)grilla.Cell(i, 2).SingleValue;
                    COD_DESCRIPCION = grilla.Cell(i, 14).Text;
                }

                if (CODIGO_COMBO != "")
                {
                    for (int j = 1; j <= (grilla.Rows - 1); j++)
                    {
                        if (grilla.Cell(j, 15).Text.Trim() == "2" && grilla.Cell(j, 14).Text.Trim() == COD_DESCRIPCION)
                        {
                            DataRow row = dtFACTUR_DETALLE_COMBO_ESPECIAL.NewRow();
                            row["COD_PRODUCTO_COMBO"] = CODIGO_COMBO;
                            row["COD_PRODUCTO"] = grilla.Cell(j, 1).Text;
                            // CANTIDAD_COMBO is the combo line's quantity, not scaled by
                            // porcentaje.
                            row["CANTIDAD_COMBO"] = CANTIDAD_COMBO;
                            // CANTIDAD is the component row j's own quantity, scaled by the share.
                            row["CANTIDAD"] = (decimal)grilla.Cell(j, 2).SingleValue * (decimal)porcentaje;
                            row["NUM_AUTORIZACION"] = NUM_AUTORIZACION;
                            row["FACTURA"] = 0;
                            row["COMANDA"] = 0;
                            row["COD_SUCURSAL"] = CodSuc;
                            row["ID_RECETA"] = MenuVentas.ObtieneIdReceta(grilla.Cell(j, 1).Text);
                            dtFACTUR_DETALLE_COMBO_ESPECIAL.Rows.Add(row);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds ingredient-usage rows. A plain line (column 15 empty) gets the ingredients for its
        /// own quantity and product. A combo line ("1") expands to its "2" components with the same
        /// column-14 value, and each component's ingredients are recorded under the combo code. A
        /// "2" line adds nothing on its own, so components are counted only through their combo.
        /// The same index i is used in datagrid, gridDetalle and Grilla, so all three must share
        /// row order.
        /// </summary>
        private void llenarMaterialUsoProduccion(DataTable dtMATERIAL_USO_PRODUCCION_TEMPORAL, Grid datagrid)
        {
            // The cashier's opening number is fetched once and read from the first cell of its
            // first row; an empty result makes that read throw.
            DataTable NumeroHabilitacion = MenuVentas.ObtieneCajeroNroHabilitacion(Principal.idUsuarioPrincipal, CodSuc);
            String CODIGO_COMBO = "";
            String COD_DESCRIPCION = "";
            for (int i = 1; i <= (gridDetalle.Rows - 1); i++)
            {
                CODIGO_COMBO = "";
                if (datagrid.Cell(i, 15).Text.Trim() == "")
                {
                    DataTable INSUMOSPRODUCTO = null;
                    // In the returned ingredients table, column 1 is the ingredient code and
                    // column 2 its quantity. The call receives the line's quantity.
                    INSUMOSPRODUCTO = MenuVentas.ObtieneInsumosNecesariosSinCondicion(Convert.ToDouble(gridDetalle.Cell(i, 2).Text), gridDetalle.Cell(i, 1).Text);
                    for (int j = 1; j <= INSUMOSPRODUCTO.Rows.Count; j++)
                    {
                        DataRow row = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                        row["NRO_HABILITACION_CAJERO"] = int.Parse(NumeroHabilitacion.Rows[0][0].ToString());
                        row["FACTURA"] = Convert.ToInt32(Grilla.Cell(i, 16).Text); //clave
                        row["COD_PRODUCTO"] = Grilla.Cell(i, 1).Text;
                        row["COD_INSUMO"] = INSUMOSPRODUCTO.Rows[j - 1][1].ToString();
                        row["CANTIDAD"] = (decimal)TipoDouble(INSUMOSPRODUCTO.Rows[j - 1][2].ToString());
                        // Production type is "P" when there is a receivable, else "V" for a
                        // voucher sale, else "F". The combo branch below uses the same rule.
                        if (cxCobrarEmpresa > 0)
                            row["COD_TIPO_PRODUCCION"] = "P"; //Pedido
                        else if (VALE == true)
                            row["COD_TIPO_PRODUCCION"] = "V"; //Vale
                        else
                            row["COD_TIPO_PRODUCCION"] = "F";
                        dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(row);
                    }
                }
                else if (datagrid.Cell(i, 15).Text.Trim() == "1")
                {
                    CODIGO_COMBO = datagrid.Cell(i, 1).Text;
                    COD_DESCRIPCION = datagrid.Cell(i, 14).Text;
                }
                if (CODIGO_COMBO != "")
                {
                    for (int j = 1; j <= (datagrid.Rows - 1); j++)
                    {
                        if (datagrid.Cell(j, 15).Text.Trim() == "2" && datagrid.Cell(j, 14).Text.Trim() == COD_DESCRIPCION)
                        {
                            DataTable INSUMOSPRODUCTO = null;
                            INSUMOSPRODUCTO = MenuVentas.ObtieneInsumosNecesariosSinCondicion(Funciones.TipoDouble(datagrid.Cell(j, 2).Text), datagrid.Cell(j, 1).Text);
                            for (int x = 1; x <= INSUMOSPRODUCTO.Rows.Count; x++)
                            {
                                DataRow row = dtMATERIAL_USO_PRODUCCION_TEMPORAL.NewRow();
                                row["NRO_HABILITACION_CAJERO"] = int.Parse(NumeroHabilitacion.Rows[0][0].ToString());
                                row["FACTURA"] = Convert.ToInt32(Grilla.Cell(i, 16).Text); //clave
                                row["COD_PRODUCTO"] = CODIGO_COMBO;
                                row["COD_INSUMO"] = INSUMOSPRODUCTO.Rows[x - 1][1].ToString();
                                row["CANTIDAD"] = (decimal)TipoDouble(INSUMOSPRODUCTO.Rows[x - 1][2].ToString());
                                if (cxCobrarEmpresa > 0)
                                    row["COD_TIPO_PRODUCCION"] = "P"; //Pedido
                                else if (VALE == true)
                                    row["COD_TIPO_PRODUCCION"] = "V"; //Vale
                                else
                                    row["COD_TIPO_PRODUCCION"] = "F";
                                dtMATERIAL_USO_PRODUCCION_TEMPORAL.Rows.Add(row);
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes a PDF under the folder named by config key WC_DIR_COPIA, in a subfolder for the
        /// date in column 3 of dt's first row. The file name uses num_autoriz and column 2 of dt's
        /// first row. The PDF holds dtimp's first-row column 0 text, the QR image, then columns 2
        /// and 3. Returns true when the document is written. Any exception, including a missing
        /// config value, bad date or missing image, shows its message and returns false.
        /// </summary>
        private bool generaCopiaDigital(DataTable dt, string num_autoriz, DataTable dtimp)
        {
            try
            {
                string numFact = dt.Rows[0][2].ToString();
                String numAutoriz = num_autoriz.ToString();
                string pathArch = Convert.ToString(Funciones.ObtieneValorConfig("WC_DIR_COPIA", Principal.ListaConfig));
                // c:\xmlpos is created here because the QR image is read from that folder. If
                // codigoqr.jpg is not there, Image.GetInstance throws and the method returns
                // false.
                if (!Directory.Exists("c:\\xmlpos"))
                {
                    Directory.CreateDirectory("c:\\xmlpos");
                }
                if (!Directory.Exists(pathArch))
                {
                    Directory.CreateDirectory(pathArch);
                }

                // Builds the folder name as year followed by month and day, each padded to two
                // digits; month 3 becomes "03" and day 12 stays "12". The date string is parsed
                // again for every part.
                string fecha = DateTime.Parse(dt.Rows[0][3].ToString()).Year.ToString() + (DateTime.Parse(dt.Rows[0][3].ToString()).Month < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Month.ToString()) + (DateTime.Parse(dt.Rows[0][3].ToString()).Day < 10 ? "0" + DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString() : DateTime.Parse(dt.Rows[0][3].ToString()).Day.ToString());
                // The literal "\\\\" puts two backslash characters between path parts.
                if (!Directory.Exists(pathArch + "\\\\" + fecha))
                {
                    Directory.CreateDirectory(pathArch + "\\\\" + fecha);
                }
                Paragraph paragraph = new Paragraph();
                Document document = new Document();   //designo el tipo de archivo que voy ha emplear (pdf)

                // The file name is authorization number, underscore, invoice number.
                // FileMode.Create truncates, so a shorter PDF written over an older file with the
                // same name leaves none of the old file's bytes after the new content.
                PdfWriter.GetInstance(document, new FileStream(pathArch + "\\\\" + fecha + "\\\\" + numAutoriz.Trim() + "_" + numFact.Trim() + ".PDF", FileMode.Create));

                // The document must be open before content is added; Close ends the PDF.
                document.Open();
                paragraph.Clear();          //limpiar el parrafo
                paragraph.Alignment = Element.ALIGN_LEFT;
                paragraph.Font = FontFactory.GetFont("Lucida", 9);   //desifno el tipo de letra y tamaño
                // One Paragraph object is reused: it is cleared and given its alignment and font
                // again before each block is added.
                paragraph.Add(new Chunk(dtimp.Rows[0][0].ToString()));
                document.Add(paragraph);

                //codigo qr
                iTextSharp.text.Image imagen = iTextSharp.text.Image.GetInstance("C:\\xmlpos\\codigoqr.jpg"); //imagen para el QR

                imagen.Alignment = Element.ALIGN_LEFT;
                document.Add(imagen); //insertamos la imagen en el documento
                paragraph.Clear();
                paragraph.Alignment = Element.ALIGN_LEFT;
                paragraph.Font = FontFactory.GetFont("Lucida", 9);   //desifno el tipo de letra y tamaño
                paragraph.Add(new Chunk(dtimp.Rows[0][2].ToString()));
                document.Add(paragraph);

                paragraph.Clear();
                paragraph.Alignment = Element.ALIGN_LEFT;
                paragraph.Font = FontFactory.GetFont("Lucida", 9);   //designo el tipo de letra y tamaño
                paragraph.Add(new Chunk(dtimp.Rows[0][3].ToString()));
                document.Add(paragraph);

                //cerramos documento
                document.Close();
                document.Dispose();

                paragraph.Clear();

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Mensaje al Usuario");
                return false;
            }
        }

        private DataTable CrearDetalleCxC(Grid flex, double porcentaje)
        {
            DataTable dtDET = new DataTable();
            dtDET.Columns.Add("DESCRIPCION"); //DESCRIPCION
            dtDET.Columns.Add("CANTIDAD");    //CANTIDAD
            dtDET.Columns.Add("UNIT");        //P.UNIVTTA
            dtDET.Columns.Add("IMPORTE");     //IMPORTE
            for (int i = 1; i <= flex.Rows - 1; i++)
            {
                DataRow row = dtDET.NewRow();
                row["DESCRIPCION"] = flex.Cell(i, 10).Text;
                row["CANTIDAD"] = (Convert.ToDouble(flex.Cell(i, 2).Text) * porcentaje).ToString("##,##0.00");
                row["UNIT"] = flex.Cell(i, 4).Text;
                row["IMPORTE"] = (Convert.ToDouble(flex.Cell(i, 5).Text) * porcentaje).ToString("##,##0.00");
                dtDET.Rows.Add(row);
            }
            return dtDET;
        }
    }
}
