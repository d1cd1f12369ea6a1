using System;
using System.Drawing;
using System.Windows.Forms;
using CommonClass;
using DataAccessLayer;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using FlexCell;
using VelleLio;

namespace VelleLio
{
    public partial class Facturacion : Form
    {
        private void Button_Click2(object sender, EventArgs e)
        {
            if (Principal.WL_FACTSERVS == true)
            {
                if (ContarLineasConS() == true && Principal.WN_COI != 258)
                {
                    MessageBox.Show("No se puede facturar Servicios con Productos por favor verifique.", "Advertencia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            LimpiaColorBotones2();
            ((Button)sender).BackColor = Color.Yellow;
            string strCodigoPadre = ((Button)sender).Tag.ToString();
            DataTable dt_, dt;
            if (Principal.WL_HELADERIA == false)
                dt = _MenuVentasControlador.ObtieneComboMenuVentas(strCodigoPadre);
            else
            {
                dt = _MenuVentasControlador.ObtieneComboMenuVentasHeladeriaAgencia(strCodigoPadre);
                dt_ = dt;
            }
            dt_ = dt;
            string strCombo = "";
            if (dt_.Rows.Count > 0)
            {
                strCombo = Convert.ToString(dt_.Rows[0][0]);
                _ComboEspecial = false;
                _ComboNivel = false;
                _ComboSabor = false;
            }
            DataTable dt_S = _MenuVentasControlador.ObtieneComboEspecialMenuVentas(strCodigoPadre);
            bool blnCombo_Especial = false;
            if (dt_S.Rows.Count > 0)
            {
                blnCombo_Especial = Convert.ToBoolean(Convert.ToInt32(dt_S.Rows[0][0]));
                _ComboEspecial = Convert.ToBoolean(blnCombo_Especial);
                if (_ComboEspecial == true)
                {
                    string strProducto = ArmaTablaconDatos(((Button)sender).Tag.ToString());
                    DataTable dt10 = _MenuVentasControlador.VerificaEmpresaActivaProducto(strProducto);
                    if (Convert.ToBoolean(dt10.Rows[0][0]) == false && _FacturaTercero == true)
                    {
                        MessageBox.Show("El producto " + dt10.Rows[0][1].ToString() + " pertenece a una _Empresa no Activa.\nComuniquese con CENTRAL para el registro.");
                        return;
                    }
                   
                    DataTable dt11 = _MenuVentasControlador.VerificaDosifiProducto(strProducto);
                    if (Convert.ToBoolean(dt11.Rows[0][0]) == false && _FacturaTercero == true)
                    {
                        MessageBox.Show("La _Empresa " + dt11.Rows[0][1].ToString() + " no tiene Dosificacion activa.\nComuniquese con CENTRAL para el registro.");
                        return;
                    }

                    DataTable dt2 = _MenuVentasControlador.VerificaProductoExiste(strProducto);
                    if (dt2.Rows[0][0].ToString() == "1")
                    {
                        DataTable dt1 = _MenuVentasControlador.VerificaProductoActivo(strProducto);
                        if (dt1.Columns.Count == 1)
                        {
                            DataTable dt3 = _MenuVentasControlador.VerificaProductoSinPrecio(strProducto);
                            if (dt3.Columns.Count == 1)
                            {
                                gbxCantidadComboEspecial.Visible = true;
                                txtCantComboEspecial.Text = "1";
                                txtCantComboEspecial.Focus();
                                if (varDelivery)
                                    ArmaGrillaVentaDeliveryComboEspecial(strProducto, strCodigoPadre);
                                else
                                    ArmaGrillaVentaComboEspecial(strProducto, strCodigoPadre);
                                double porcDescuento = 0;
                                double montoDescuento = 0;
                                double saldoVale = 0;
                                if (EsValeValor == true)
                                {
                                    porcDescuento = ValesQR.DescuentoValeQR / 100d;
                                    montoDescuento = TipoDouble(Bs.Text) * porcDescuento;
                                    saldoVale = ValesQR.ValorValeQR + montoDescuento - TipoDouble(Bs.Text);
                                }

                                saldoVale = Math.Round(saldoVale, 5, MidpointRounding.AwayFromZero);
                                porcDescuento = Math.Round(porcDescuento, 5, MidpointRounding.AwayFromZero);
                                montoDescuento = Math.Round(montoDescuento, 5, MidpointRounding.AwayFromZero);

                                Saldo.Text = saldoVale.ToString("##,##0.00");
                                lbldescuento.Text = porcDescuento.ToString("##,##0.00");
                                lblMontoDesc.Text = montoDescuento.ToString("##,##0.00");
                            }
                            else
                            {
                                MessageBox.Show("El Producto " + strProducto + " - " + dt3.Rows[0][1].ToString() + " No tiene PRECIO.\nComuniquese con CENTRAL para Solucionar el Problema.");
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("El Producto " + strProducto + " - " + dt1.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("El Producto " + strProducto + " - " + ((Button)sender).Text + " no esta REGISTRADO para su Venta.\n Comuniquese con CENTRAL para Solucionar el Problema.");
                        return;
                    }
                }
            }
            DataTable dt_2 = _MenuVentasControlador.ObtieneComboNivelMenuVentas(strCodigoPadre);
            bool blnCombo_Nivel = false;
            if (dt_2.Rows.Count > 0)
            {
                blnCombo_Nivel = Convert.ToBoolean(Convert.ToInt32(dt_2.Rows[0][0]));
                _ComboNivel = Convert.ToBoolean(blnCombo_Nivel);
            }
            DataTable dt_3 = _MenuVentasControlador.ObtieneComboSaboresMenuVentas(strCodigoPadre);
            bool blnCombo_Sabor = false;
            if (dt_3.Rows.Count > 0)
            {
                blnCombo_Sabor = Convert.ToBoolean(Convert.ToInt32(dt_3.Rows[0][0]));
                _ComboSabor = Convert.ToBoolean(blnCombo_Sabor);
            }
            string strProductoCod;
            strProductoCod = "";
            if (blnCombo_Sabor == true)
            {
                lblProducto2.Text = ((Button)sender).Text;
                lblCodigoPadre.Text = strCodigoPadre;
                gbxCombo.Visible = true;
                gbxComboEspecial.Visible = true;
                btnCambiarDestino.Enabled = false;
                if (gbxCantidadComboEspecial.Visible == true)
                {
                    gbxCombo.Enabled = false;
                    gbxComboEspecial.Enabled = false;
                }
                ApareceBotonesComboEspecial();
                _Contador4 = 1;
                ArmaSubMenuKombosEspecial(strCodigoPadre);
                if (_Contador4 > 4)
                {
                    trackBar4.Maximum = Redondea(_Contador4, 4);
                    trackBar4.Value = 1;
                    trackBar4.Value = trackBar4.Maximum;
                    trackBar4.Visible = true;
                }
                else
                    trackBar4.Visible = false;
                ConstruccionSubMenuKombosEspecial();
                DesapareceBotonesComboEspecial();

                ApareceBotonesCombo();
                DeshabilitaBotonesFactura();
                _Contador3 = 1;
                ArmaSubMenuKombos("");
                if (_Contador3 > 9)
                {
                    trackBar3.Maximum = Redondea(_Contador3, 9);
                    trackBar3.Value = 1;
                    trackBar3.Value = trackBar3.Maximum;
                    trackBar3.Visible = true;
                }
                else
                    trackBar3.Visible = false;
                ConstruccionSubMenuKombos();
                DesapareceBotonesCombo();
                DeshabilitaBotonesSecundario();

            }
            else
            {
                if (blnCombo_Nivel == true)
                {
                    lblProducto2.Text = ((Button)sender).Text;
                    lblCodigoPadre.Text = strCodigoPadre;
                    gbxCombo.Visible = true;
                    gbxComboEspecial.Visible = true;
                    btnCambiarDestino.Enabled = false;
                    if (gbxCantidadComboEspecial.Visible == true)
                    {
                        gbxCombo.Enabled = false;
                        gbxComboEspecial.Enabled = false;
                    }
                    ApareceBotonesComboEspecial();
                    _Contador4 = 1;
                    ArmaSubMenuKombosEspecial(strCodigoPadre);
                    if (_Contador4 > 4)
                    {
                        trackBar4.Maximum = Redondea(_Contador4, 4);
                        trackBar4.Value = 1;
                        trackBar4.Value = trackBar4.Maximum;
                        trackBar4.Visible = true;
                    }
                    else
                        trackBar4.Visible = false;
                    ConstruccionSubMenuKombosEspecial();
                    DesapareceBotonesComboEspecial();

                    ApareceBotonesCombo();
                    DeshabilitaBotonesFactura();
                    _Contador3 = 1;
                    ArmaSubMenuKombos("");
                    if (_Contador3 > 9)
                    {
                        trackBar3.Maximum = Redondea(_Contador3, 9);
                        trackBar3.Value = 1;
                        trackBar3.Value = trackBar3.Maximum;
                        trackBar3.Visible = true;
                    }
                    else
                        trackBar3.Visible = false;
                    ConstruccionSubMenuKombos();
                    DesapareceBotonesCombo();
                    DeshabilitaBotonesSecundario();

                }
                else
                {
                    if (blnCombo_Especial == true)
                    {
                        lblProducto2.Text = ((Button)sender).Text;
                        lblCodigoPadre.Text = strCodigoPadre;
                        gbxCombo.Visible = true;
                        gbxComboEspecial.Visible = true;
                        btnCambiarDestino.Enabled = false;
                        if (gbxCantidadComboEspecial.Visible == true)
                        {
                            gbxCombo.Enabled = false;
                            gbxComboEspecial.Enabled = false;
                        }
                        ApareceBotonesComboEspecial();
                        _Contador4 = 1;
                        ArmaSubMenuKombosEspecial(strCodigoPadre);
                        if (_Contador4 > 4)
                        {
                            trackBar4.Maximum = Redondea(_Contador4, 4);
                            trackBar4.Value = 1;
                            trackBar4.Value = trackBar4.Maximum;
                            trackBar4.Visible = true;
                        }
                        else
                            trackBar4.Visible = false;
                        ConstruccionSubMenuKombosEspecial();
                        DesapareceBotonesComboEspecial();

                        ApareceBotonesCombo();
                        DeshabilitaBotonesFactura();
                        _Contador3 = 1;
                        ArmaSubMenuKombos("");
                        if (_Contador3 > 9)
                        {
                            trackBar3.Maximum = Redondea(_Contador3, 9);
                            trackBar3.Value = 1;
                            trackBar3.Value = trackBar3.Maximum;
                            trackBar3.Visible = true;
                        }
                        else
                            trackBar3.Visible = false;
                        ConstruccionSubMenuKombos();
                        DesapareceBotonesCombo();
                        DeshabilitaBotonesSecundario();
                    }
                    else
                    {
                        if (strCombo == "True")
                        {
                            lblProducto2.Text = ((Button)sender).Text;
                            lblCodigoPadre.Text = strCodigoPadre;
                            ApareceBotonesCombo();
                            DeshabilitaBotonesFactura();
                            gbxCombo.Visible = true;
                            trackBar3.Value = 1;
                            _Contador3 = 1;
                            ArmaSubMenuKombos(strCodigoPadre);
                            if (_Contador3 > 9)
                            {
                                trackBar3.Maximum = Redondea(_Contador3, 9);
                                trackBar3.Value = 1;
                                trackBar3.Value = trackBar3.Maximum;
                                trackBar3.Visible = true;
                            }
                            else
                                trackBar3.Visible = false;
                            this._TrackBar = 1;
                            ConstruccionSubMenuKombos();
                            DesapareceBotonesCombo();
                            DeshabilitaBotonesSecundario();
                        }
                        else
                        {

                            strProductoCod = ArmaTablaconDatos(((Button)sender).Tag.ToString());



                            if (strProductoCod.Trim() == "")
                            {
                                MessageBox.Show("La Opcion no tiene un Codigo de Producto Asignado.\nComuniquese con CENTRAL para el registro.");
                                return;
                            }
                            else
                            {
                                DataTable dt11 = _MenuVentasControlador.VerificaDosifiProducto(strProductoCod);
                                if (Convert.ToBoolean(dt11.Rows[0][0]) == false && _FacturaTercero == true)
                                {
                                    MessageBox.Show("La _Empresa " + dt11.Rows[0][1].ToString() + " no tiene Dosificacion activa.\nComuniquese con CENTRAL para el registro.");
                                    return;
                                }

                                DataTable dt2 = _MenuVentasControlador.VerificaProductoExiste(strProductoCod);
                                if (dt2.Rows[0][0].ToString() == "1")
                                {
                                    DataTable dt1 = _MenuVentasControlador.VerificaProductoActivo(strProductoCod);
                                    if (dt1.Columns.Count == 1)
                                    {
                                        DataTable dt3 = _MenuVentasControlador.VerificaProductoSinPrecio(strProductoCod);
                                        if (dt3.Columns.Count == 1)
                                        {
                                            if (varDelivery)
                                                ArmaGrillaVentaDelivery(strProductoCod);
                                            else
                                                if (_PrecioDetalle)
                                            {
                                                DataTable dtActivoPreDet = _MenuVentasControlador.VerificaActivoPrecioDetalle(strProductoCod);
                                                if (dtActivoPreDet.Columns.Count == 1)
                                                {
                                                    txtCantMayorista.Enabled = true;
                                                    txtCantUnitaria.Enabled = true;
                                                    gbxCantidadMayorista.Visible = true;
                                                    txtCantMayorista.Focus();
                                                    txtCantMayorista.SelectAll();

                                                    this.lblCodigoProductoDetalle.Text = strProductoCod;
                                                    this.lblProductoDetalle.Text = ((Button)sender).Text.Trim();
                                                    DataTable dtDetalle = this._MenuVentasControlador.ObtenerDetalle(strProductoCod);
                                                    foreach (DataRow row in dtDetalle.Rows)
                                                    {
                                                        if (EsVale == true && Convert.ToDouble(row["ICE"].ToString()) > 0.00)
                                                        {
                                                            txtCantMayorista.Enabled = false;
                                                            txtCantUnitaria.Enabled = false;
                                                            gbxCantidadMayorista.Visible = false;
                                                            MessageBox.Show("No se puede facturar Items con ICE en el Vale, revise el producto.");
                                                            return;
                                                        }
                                                        else
                                                        if (EsVale == false || (EsVale == true && Convert.ToDouble(row["ICE"].ToString()) == 0.00))
                                                        {
                                                            lblDetalle.Text = row["CANT1"].ToString().Trim() + " " + row["UNI1"].ToString().Trim() + " - " + row["CANT2"].ToString().Trim() + " " + row["UNI2"].ToString().Trim();
                                                            lblEquiMayor.Text = row["CANT2"].ToString().Trim();
                                                            if (row["PRECIO_DETALLE"].ToString() == "")
                                                            {
                                                                txtCantMayorista.Enabled = false;
                                                                MessageBox.Show("Precio Mayorista Sin Valor. Realice Recepcion Info Central y/o Comuniquese con central.", "Mensaje al Usuario");
                                                            }
                                                            else
                                                            {
                                                                if (Convert.ToDecimal(row["PRECIO"].ToString()) == Convert.ToDecimal(row["PRECIO_DETALLE"].ToString()))
                                                                {
                                                                    lblPrecio.Text = "Precio May: " + row["PRECIO_DETALLE"].ToString() + "   -   Precio Uni: " + row["PRECIO"].ToString();
                                                                    lblPrecio.Visible = true;
                                                                    txtCantMayorista.Enabled = false;
                                                                }
                                                                else
                                                                {
                                                                    lblPrecio.Text = "Precio May: " + row["PRECIO_DETALLE"].ToString() + "   -   Precio Uni: " + row["PRECIO"].ToString();
                                                                    lblPrecio.Visible = true;
                                                                    txtCantMayorista.Enabled = true;
                                                                }
                                                            }
                                                        }

                                                    }
                                                }
                                                else
                                                {
                                                    txtCantMayorista.Enabled = true;
                                                    txtCantUnitaria.Enabled = true;
                                                    gbxCantidadMayorista.Visible = false;
                                                    ArmaGrillaVenta(strProductoCod);
                                                }
                                            }
                                            else
                                            {
                                                txtCantMayorista.Enabled = true;
                                                txtCantUnitaria.Enabled = true;
                                                gbxCantidadMayorista.Visible = false;
                                                ArmaGrillaVenta(strProductoCod);
                                            }
                                           
                                            double porcDescuento = 0;
                                            double montoDescuento = 0;
                                            double saldoVale = 0;
                                            if (EsValeValor == true)
                                            {
                                                porcDescuento = ValesQR.DescuentoValeQR / 100d;
                                                montoDescuento = TipoDouble(Bs.Text) * porcDescuento;
                                                saldoVale = ValesQR.ValorValeQR + montoDescuento - TipoDouble(Bs.Text);
                                            }

                                            saldoVale = Math.Round(saldoVale, 5, MidpointRounding.AwayFromZero);
                                            porcDescuento = Math.Round(porcDescuento, 5, MidpointRounding.AwayFromZero);
                                            montoDescuento = Math.Round(montoDescuento, 5, MidpointRounding.AwayFromZero);

                                            Saldo.Text = saldoVale.ToString("##,##0.00");
                                            lbldescuento.Text = porcDescuento.ToString("##,##0.00");
                                            lblMontoDesc.Text = montoDescuento.ToString("##,##0.00");
                                        }
                                        else
                                        {
                                            MessageBox.Show("El Producto " + strProductoCod + " - " + dt3.Rows[0][1].ToString() + " No tiene PRECIO.\nRealice Recepcion Info Central y/o Comuniquese con CENTRAL para Solucionar el Problema.");
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show("El Producto " + strProductoCod + " - " + dt1.Rows[0][1].ToString() + " no esta ACTIVO para su Venta.\nRealice Recepcion Info Central y/o  Comuniquese con CENTRAL para Solucionar el Problema.");
                                        return;
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("El Producto " + strProductoCod + " - " + ((Button)sender).Text + " no esta REGISTRADO para su Venta.\nRealice Recepcion Info Central y/o  Comuniquese con CENTRAL para Solucionar el Problema.");
                                    return;
                                }
                            }

                        }
                    }
                }
            }
        }

        private void btnTeclado_Click(object sender, EventArgs e)
        {
            int pid = System.Diagnostics.Process.Start("osk").Id;
        }
        private void button30_Click(object sender, EventArgs e)
        {
            int intfila = int.Parse(grid1.ActiveCell.Row.ToString());
            string strT1 = grid1.Cell(intfila, 1).Text;
            string strT2 = (strT1.Length > 0) ? strT1.Substring(0, 1) : String.Empty;
            if (grid1.Cell(intfila, 15).Text.Trim() == _ComboEspecialnivel2)
            {
                MessageBox.Show("El Producto selecionado es un complemento\n Elimine el producto principal.");
                return;
            }
            else
            {
                DialogResult result = MessageBox.Show("¿Esta Seguro de eliminar el producto?", "Eliminar Registro", Funciones.BotonesG);
                if (result == DialogResult.Yes & grid1.Rows > 1)
                {
                    frmFacturacion.dtEmpresaProductoFactura.Rows.Clear();
                    frmFacturacion.IdProductoQR = 0;
                    frmFacturacion.dtEmpresaproducto.Rows.Clear();
                    grid1.Locked = false;
                    if (varDelivery)
                    {
                        grid1.Selection.DeleteByRow();
                        grid1.Refresh();

                        FuncionRecalculo();
                    }
                    else
                    {
                        int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
                        bool WL_RECETA = Principal.WL_RECETA;
                        if (strT2 == "S" && Principal.WL_FACTSERVS == true)
                        {
                            string strCodigoProductoR = "";
                            decimal dcCantidadeliminada;
                            dcCantidadeliminada = 0;
                            string strnroA = "";
                            if (grid1.Cell(intRow2, 15).Text.Trim() == _ComboEspecialnivel1)
                            {
                                strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                strnroA = grid1.Cell(intRow2, 14).Text;
                                grid1.Selection.DeleteByRow();
                                for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                {
                                    if (grid1.Cell(intCont3, 15).Text.Trim() == _ComboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                    {
                                        this.grid1.RemoveItem(intCont3);
                                        intCont3--;
                                    }
                                }
                            }
                            else
                            {
                                grid1.Selection.DeleteByRow();
                            }
                            grid1.Refresh();
                            FuncionRecalculo();
                        }
                        else
                        {
                            if (WL_RECETA == true)
                            {
                                DataTable dt = _MenuVentasControlador.ObtieneInsumosNecesariosSinCondicion(TipoDouble(grid1.Cell(intRow2, 2).Text), grid1.Cell(intRow2, 1).Text);
                                // The row is removed whether or not the product has recipe supplies.
                                if (dt.Rows.Count >= 0)
                                {
                                    string strCodigoProductoR = "";
                                    decimal dcCantidadeliminada;
                                    dcCantidadeliminada = 0;
                                    string strnroA = "";
                                    if (grid1.Cell(intRow2, 15).Text.Trim() == _ComboEspecialnivel1)
                                    {
                                        strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                        dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                        strnroA = grid1.Cell(intRow2, 14).Text;
                                        grid1.Selection.DeleteByRow();
                                        for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                        {
                                            if (grid1.Cell(intCont3, 15).Text.Trim() == _ComboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                            {
                                                this.grid1.RemoveItem(intCont3);
                                                intCont3--;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        grid1.Selection.DeleteByRow();
                                    }
                                    grid1.Refresh();
                                    FuncionRecalculo();
                                }
                                InsertaProductosAcumulados();
                            }
                            else
                            {
                                string strCodigoProductoR = "";
                                decimal dcCantidadeliminada;
                                dcCantidadeliminada = 0;
                                string strnroA = "";
                                if (grid1.Cell(intRow2, 15).Text.Trim() == _ComboEspecialnivel1)
                                {
                                    strCodigoProductoR = grid1.Cell(intRow2, 1).Text;
                                    dcCantidadeliminada = Convert.ToDecimal(grid1.Cell(intRow2, 2).SingleValue);
                                    strnroA = grid1.Cell(intRow2, 14).Text;
                                    grid1.Selection.DeleteByRow();
                                    for (int intCont3 = 1; intCont3 <= grid1.Rows - 1; intCont3++)
                                    {
                                        if (grid1.Cell(intCont3, 15).Text.Trim() == _ComboEspecialnivel2 && grid1.Cell(intCont3, 16).Text.Trim() == strnroA)
                                        {
                                            this.grid1.RemoveItem(intCont3);
                                            intCont3--;
                                        }
                                    }
                                }
                                else
                                {
                                    grid1.Selection.DeleteByRow();
                                }
                                grid1.Refresh();
                                FuncionRecalculo();
                            }
                        }
                    }
                    grid1.Locked = true;
                }
            }
        }
        private void button3_Click(object sender, EventArgs e)
        {
            if (b3.Text == "CAMBIAR CANTIDAD")
            {

                frmCalculadora = new VelleLio.Calculadora();
                frmCalculadora.button2.Click += new System.EventHandler(this.button2_Click);

                int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
                if (intRow2 > 0)
                {
                    frmFacturacion.Enabled = false;
                    Funciones.EjecutarForm(this.MdiParent, frmCalculadora);
                }
            }
            else
            {
                Anticipos frm = new VelleLio.Anticipos();
                Funciones.EjecutarForm(this.MdiParent, frm);
            }

        }
        public void btn_1_Click(object sender, EventArgs e)
        {
            LimpiaColorBotones();
            lblProducto1.Text = btn_1.Text;
            btn_1.BackColor = Color.Yellow;
            ArmaMenuSecundario(btn_1.Tag.ToString());
            if (_Contador2 > 25)
            {
                trackBar2.Maximum = Redondea(_Contador2, 25);
                trackBar2.Value = trackBar2.Maximum;
                trackBar2.Visible = true;
            }
            else
                trackBar2.Visible = false;
            ConstruccionMenuSecundario();
            DesapareceBotones();
            btn_1.Click -= new EventHandler(btn_1_Click);
        }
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

        private void ButtonExtras_Click(object sender, EventArgs e)
        {
            frmAgregados = new VelleLio.Agregados();
            frmAgregados.Aceptar.Click += new System.EventHandler(this.btnAceptar_Click);

            int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
            frmAgregados.CodigoProducto = grid1.Cell(intRow2, 1).Text;
            int cantidadSodas = 0;
            bool sie3 = false;
            foreach (DataRow dr in _DtProdSodas.Rows)
            {
                if (grid1.Cell(intRow2, 1).Text == dr["COD_PRODUCTO"].ToString() && !sie3)
                {
                    cantidadSodas = Convert.ToInt16(dr["NRO_SODAS"]);
                    sie3 = true;
                }
            }
            if (!sie3)
                cantidadSodas = 1;
            frmAgregados.CantidadProductoPresa = (1000 * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))))- SumaNumerosdeCadena(grid1.Cell(intRow2,8).Text);
            frmAgregados.CantidadProductoSoda = (cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))) - SumaNumerosdeCadena(grid1.Cell(intRow2,9).Text);
            frmAgregados.auxCantidadProductoPresa = 1000 * (Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text)));
            frmAgregados.auxCantidadProductoSoda = (cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text)));
            if (!btn_26.Enabled)
            {
                frmAgregados.btnextras_1.Enabled = false;
                frmAgregados.btnextras_2.Enabled = false;
                frmAgregados.btnextras_3.Enabled = false;
                frmAgregados.btnextras_4.Enabled = false;
                frmAgregados.btnextras_5.Enabled = false;
                frmAgregados.btnextras_6.Enabled = false;
                frmAgregados.btnextras_7.Enabled = false;
                frmAgregados.btnextras_8.Enabled = false;
            }
            else
            {
                frmAgregados.btnextras_1.Enabled = true;
                frmAgregados.btnextras_2.Enabled = true;
                frmAgregados.btnextras_3.Enabled = true;
                frmAgregados.btnextras_4.Enabled = true;
                frmAgregados.btnextras_5.Enabled = true;
                frmAgregados.btnextras_6.Enabled = true;
                frmAgregados.btnextras_7.Enabled = true;
                frmAgregados.btnextras_8.Enabled = true;
            }
            Funciones.EjecutarForm(this.MdiParent, frmAgregados);
            frmAgregados.txt1global = ConvierteEspacios(grid1.Cell(intRow2, 8).Text);
            frmAgregados.txt2global = ConvierteEspacios(grid1.Cell(intRow2, 9).Text);
            frmAgregados.txt1.Text = grid1.Cell(intRow2, 8).Text;
            frmAgregados.txt2.Text = grid1.Cell(intRow2, 9).Text;
            frmAgregados.n2.Text = ((cantidadSodas * Convert.ToInt32(Convert.ToDouble(grid1.Cell(intRow2, 2).Text))) - SumaNumerosdeCadena(grid1.Cell(intRow2, 9).Text)).ToString();
            frmAgregados.txt3.Text = grid1.Cell(intRow2, 12).Text;
        }

        private void button2_Click_1(object sender, EventArgs e)
        {
            int intRow2 = int.Parse(grid1.ActiveCell.Row.ToString());
            grid1.Cell(1, 3).WrapText = true;
            grid1.Refresh();
        }
        private void BTNCONCLUIR_Click(object sender, EventArgs e)
        {
            grid1.Rows = 1;
            frmCxC.Close();
        }
        private void button26_Click(object sender, EventArgs e)
        {
            FindLimpiarLED();
            if (nroMesa != 0)
            {

                grid1.Rows = 1;
                nroMesa = 0;
                
                AtencionMesas.AteMesa.Enabled = true;
                
            }
            this.Close();
        }

        private void button29_Click(object sender, EventArgs e)
        {
            if (b6.Text == "LIMPIAR TODO")
            {
                frmFacturacion.Enabled = false;
                frmSiNo = new VelleLio.SiNo();
                frmSiNo.btnsi.Click += new System.EventHandler(btnsi);
                lblMontoDesc.Text = "0";
                lbldescuento.Text = "0";
                Saldo.Text = "0";
                Funciones.EjecutarForm(this.MdiParent, frmSiNo);
            }
            else
            {
                bool temporalP = false;
                VelleLio.PassReimpresionFactura passreimpresionfactura = new PassReimpresionFactura();
                passreimpresionfactura.ShowDialog();
                temporalP = PassReimpresionFactura.frmPassReimpresionFactura.passFacturaCorrecto;
                if (temporalP == true)
                {
                    if (Principal.ActivaSFE == true)
                    {
                        frmFacturacion.Enabled = false;
                        ReimpresionUltimaFacturaSFE frm = new ReimpresionUltimaFacturaSFE();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(this.MdiParent, frm);
                    }
                    else
                    {
                        frmFacturacion.Enabled = false;
                        ReimpresionUltimaFactura frm = new ReimpresionUltimaFactura();
                        LimpiaGrilla();
                        Funciones.EjecutarForm(this.MdiParent, frm);
                    }
                }
                else
                {
                    return;
                }
            }
        }
        private void botonfacturar_Click(object sender, EventArgs e)
        {
            frmPostPago.cadenaNombreListBox = null;
            if (frmPostPago.listBox1.SelectedItem != null)
            {
                int intFila;
                int posicion = frmPostPago.listBox1.Items.IndexOf(frmPostPago.listBox1.SelectedItem);
                frmPostPago.cadenaNombreListBox = frmPostPago.listBox1.Items[posicion].ToString();
                intFila = int.Parse(frmPostPago.cadenaNombreListBox.Substring(7, 2));
                DataTable dt = new DataTable();
                dt = _PostPagoControlador.ObtienePedidosPostPago(intFila.ToString("0#"));
                if (grid1.Rows == 1)
                {
                    grid1.Rows = dt.Rows.Count + 1;
                    for (int i = 1; i <= dt.Rows.Count; i++)
                    {
                        grid1.Cell(i, 1).Text = dt.Rows[i - 1][1].ToString();
                        grid1.Cell(i, 2).Text = dt.Rows[i - 1][2].ToString();
                        grid1.Cell(i, 3).Text = dt.Rows[i - 1][3].ToString();
                        grid1.Cell(i, 4).Text = dt.Rows[i - 1][4].ToString();
                        grid1.Cell(i, 5).Text = dt.Rows[i - 1][5].ToString();
                        grid1.Cell(i, 6).Text = dt.Rows[i - 1][6].ToString();
                        grid1.Cell(i, 7).Text = dt.Rows[i - 1][7].ToString();
                        grid1.Cell(i, 1).ForeColor = Color.Red;
                        grid1.Cell(i, 2).ForeColor = Color.Red;
                        grid1.Cell(i, 3).ForeColor = Color.Red;
                        grid1.Cell(i, 4).ForeColor = Color.Red;
                        grid1.Cell(i, 5).ForeColor = Color.Red;
                        grid1.Cell(i, 3).WrapText = true;
                        grid1.Row(i).AutoFit();
                        Bs.Text = SumaColumna(grid1,5).ToString("##,##0.00");
                        Ice.Text = SumaColumna(grid1, 19).ToString("##,##0.00");
                        _Literalbs = Numalet.ToCardinal(QuitarComas(Bs.Text)); 
                        Literal.Text = _Literalbs.ToUpper();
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
        private void btnsi(object sender, EventArgs e)
        {
            if (varDelivery)
            {
                grid1.Rows = 1;
                FuncionRecalculo();
                frmSiNo.Close();
            }
            else
            {
                DevuelveyLimpiaItemsdeGrilla();
            }
            frmFacturacion.Enabled = true;
        }
        private void button28_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            ReservasyDelivery frm = new ReservasyDelivery();
            Funciones.EjecutarForm(this.MdiParent, frm);
            Facturar.VentaConcluida = true;
            frmFacturar = new Facturar();

            button8_Click(sender, e);
        }

    }
}
