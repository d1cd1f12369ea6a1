using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class FacturacionBarras : Form
    {
        /// <summary>
        /// Crea los controles que usa el código de FacturacionBarras y los enlaza con sus manejadores
        /// (disposición de Facturacion.InitializeComponent.cs; la grilla de la venta es dgwProductos).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.txtBuscaProductos = new System.Windows.Forms.TextBox();
            this.dgwProductos = new System.Windows.Forms.DataGridView();
            this.gbxCantidadMayorista = new System.Windows.Forms.GroupBox();
            this.lblCodigoProductoDetalle = new System.Windows.Forms.Label();
            this.lblProductoDetalle = new System.Windows.Forms.Label();
            this.lblDetalle = new System.Windows.Forms.Label();
            this.lblCodigoProductoDetalleBarra = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtCantMayorista = new System.Windows.Forms.TextBox();
            this.txtCantUnitaria = new System.Windows.Forms.TextBox();
            this.AceptarCantMayoris = new System.Windows.Forms.Button();
            this.gbxCantidadComboEspecial = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.txtCantComboEspecial = new System.Windows.Forms.TextBox();
            this.AceptarCantCombo = new System.Windows.Forms.Button();
            this.lblSaldoInstitucional = new System.Windows.Forms.Label();
            this.lblSaldoDisponible = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Saldo = new System.Windows.Forms.Label();
            this.lblTituloIce = new System.Windows.Forms.Label();
            this.Ice = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.Bs = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Literal = new System.Windows.Forms.Label();
            this.lbldescuento = new System.Windows.Forms.Label();
            this.lblMontoDesc = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.LOCAL = new System.Windows.Forms.Button();
            this.LLEVAR = new System.Windows.Forms.Button();
            this.btnCambiarDestino = new System.Windows.Forms.Button();
            this.OpcionAtencionMesas = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.lblCodigoProd = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.lblCodBarra = new System.Windows.Forms.Label();
            this.lblCodigoSap = new System.Windows.Forms.Label();
            this.lblPrecio = new System.Windows.Forms.Label();
            this.lblEquiMayor = new System.Windows.Forms.Label();
            this.dgwProdBarras = new System.Windows.Forms.DataGridView();
            this.grid2 = new FlexCell.Grid();
            this.gbxMensaje = new System.Windows.Forms.GroupBox();
            this.btnAcepMensaje = new System.Windows.Forms.Button();
            this.Fecha = new System.Windows.Forms.Label();
            this.Hora = new System.Windows.Forms.Label();
            this.bottoncerrar = new System.Windows.Forms.Button();
            this.ButtonExtras = new System.Windows.Forms.Button();
            this.b1 = new System.Windows.Forms.Button();
            this.b3 = new System.Windows.Forms.Button();
            this.b2 = new System.Windows.Forms.Button();
            this.b4 = new System.Windows.Forms.Button();
            this.b5 = new System.Windows.Forms.Button();
            this.b6 = new System.Windows.Forms.Button();
            this.b7 = new System.Windows.Forms.Button();
            this.bCortesia = new System.Windows.Forms.Button();
            this.b9 = new System.Windows.Forms.Button();
            this.btVentaInstitucional = new System.Windows.Forms.Button();
            this.b8 = new System.Windows.Forms.Button();
            this.button26 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.CodigoBarra = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Codigo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cant = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Descripcion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PrecioUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Debe = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodReferencia = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodVales = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Presa = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Soda = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Producto = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Locallevar = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Extras = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nrocomboespecial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nivelcombo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Nrocomboespecial2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Mayorunitario = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Equivalenciadetalle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Montoice = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IceProductoEquival = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodigoProd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Articulo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Unidad = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CodBarra = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgwProductos)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwProdBarras)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxCantidadMayorista.SuspendLayout();
            this.gbxCantidadComboEspecial.SuspendLayout();
            this.gbxMensaje.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.splitter1);
            this.groupBox1.Controls.Add(this.txtBuscaProductos);
            this.groupBox1.Controls.Add(this.dgwProductos);
            this.groupBox1.Controls.Add(this.gbxCantidadMayorista);
            this.groupBox1.Controls.Add(this.gbxCantidadComboEspecial);
            this.groupBox1.Controls.Add(this.lblSaldoInstitucional);
            this.groupBox1.Controls.Add(this.lblSaldoDisponible);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.Saldo);
            this.groupBox1.Controls.Add(this.lblTituloIce);
            this.groupBox1.Controls.Add(this.Ice);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.Bs);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.Literal);
            this.groupBox1.Controls.Add(this.lbldescuento);
            this.groupBox1.Controls.Add(this.lblMontoDesc);
            this.groupBox1.Location = new System.Drawing.Point(-6, 22);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(487, 586);
            this.groupBox1.Text = "";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(3, 16);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 567);
            // 
            // txtBuscaProductos
            // 
            this.txtBuscaProductos.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtBuscaProductos.Location = new System.Drawing.Point(20, 150);
            this.txtBuscaProductos.Name = "txtBuscaProductos";
            this.txtBuscaProductos.Size = new System.Drawing.Size(457, 26);
            this.txtBuscaProductos.Text = "";
            this.txtBuscaProductos.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBuscaProductos_KeyPress);
            // 
            // dgwProductos
            // 
            this.dgwProductos.AllowUserToDeleteRows = false;
            this.dgwProductos.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwProductos.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.CodigoBarra,
            this.Codigo,
            this.Cant,
            this.Descripcion,
            this.PrecioUnit,
            this.Debe,
            this.CodReferencia,
            this.CodVales,
            this.Presa,
            this.Soda,
            this.Producto,
            this.Locallevar,
            this.Extras,
            this.Nit,
            this.Nrocomboespecial,
            this.Nivelcombo,
            this.Nrocomboespecial2,
            this.Mayorunitario,
            this.Equivalenciadetalle,
            this.Montoice,
            this.IceProductoEquival,
            this.CodigoProd,
            this.Articulo,
            this.Unidad,
            this.CodBarra});
            this.dgwProductos.RowHeadersVisible = false;
            this.dgwProductos.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgwProductos.Location = new System.Drawing.Point(20, 180);
            this.dgwProductos.Name = "dgwProductos";
            this.dgwProductos.Size = new System.Drawing.Size(457, 344);
            // 
            // gbxCantidadMayorista
            // 
            this.gbxCantidadMayorista.Controls.Add(this.lblCodigoProductoDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.lblProductoDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.lblDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.lblCodigoProductoDetalleBarra);
            this.gbxCantidadMayorista.Controls.Add(this.label5);
            this.gbxCantidadMayorista.Controls.Add(this.label6);
            this.gbxCantidadMayorista.Controls.Add(this.txtCantMayorista);
            this.gbxCantidadMayorista.Controls.Add(this.txtCantUnitaria);
            this.gbxCantidadMayorista.Controls.Add(this.AceptarCantMayoris);
            this.gbxCantidadMayorista.Visible = false;
            this.gbxCantidadMayorista.Location = new System.Drawing.Point(102, 183);
            this.gbxCantidadMayorista.Name = "gbxCantidadMayorista";
            this.gbxCantidadMayorista.Size = new System.Drawing.Size(337, 179);
            this.gbxCantidadMayorista.Text = "";
            // 
            // lblCodigoProductoDetalle
            // 
            this.lblCodigoProductoDetalle.AutoSize = true;
            this.lblCodigoProductoDetalle.Location = new System.Drawing.Point(17, 13);
            this.lblCodigoProductoDetalle.Name = "lblCodigoProductoDetalle";
            this.lblCodigoProductoDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblCodigoProductoDetalle.Text = "Label0";
            // 
            // lblProductoDetalle
            // 
            this.lblProductoDetalle.AutoSize = true;
            this.lblProductoDetalle.Location = new System.Drawing.Point(74, 13);
            this.lblProductoDetalle.Name = "lblProductoDetalle";
            this.lblProductoDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblProductoDetalle.Text = "Label0";
            // 
            // lblDetalle
            // 
            this.lblDetalle.AutoSize = true;
            this.lblDetalle.Location = new System.Drawing.Point(17, 38);
            this.lblDetalle.Name = "lblDetalle";
            this.lblDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblDetalle.Text = "Label0";
            // 
            // lblCodigoProductoDetalleBarra
            // 
            this.lblCodigoProductoDetalleBarra.AutoSize = true;
            this.lblCodigoProductoDetalleBarra.Location = new System.Drawing.Point(180, 38);
            this.lblCodigoProductoDetalleBarra.Name = "lblCodigoProductoDetalleBarra";
            this.lblCodigoProductoDetalleBarra.Size = new System.Drawing.Size(51, 18);
            this.lblCodigoProductoDetalleBarra.Text = "";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 59);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(129, 17);
            this.label5.Text = "Cantidad Mayorista";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(189, 59);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(117, 17);
            this.label6.Text = "Cantidad Unitaria";
            // 
            // txtCantMayorista
            // 
            this.txtCantMayorista.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtCantMayorista.Location = new System.Drawing.Point(19, 84);
            this.txtCantMayorista.Name = "txtCantMayorista";
            this.txtCantMayorista.Size = new System.Drawing.Size(128, 45);
            this.txtCantMayorista.Text = "0";
            // 
            // txtCantUnitaria
            // 
            this.txtCantUnitaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtCantUnitaria.Location = new System.Drawing.Point(192, 84);
            this.txtCantUnitaria.Name = "txtCantUnitaria";
            this.txtCantUnitaria.Size = new System.Drawing.Size(128, 45);
            this.txtCantUnitaria.Text = "0";
            // 
            // AceptarCantMayoris
            // 
            this.AceptarCantMayoris.Location = new System.Drawing.Point(120, 140);
            this.AceptarCantMayoris.Name = "AceptarCantMayoris";
            this.AceptarCantMayoris.Size = new System.Drawing.Size(92, 27);
            this.AceptarCantMayoris.Text = "&Aceptar";
            this.AceptarCantMayoris.UseVisualStyleBackColor = true;
            // 
            // gbxCantidadComboEspecial
            // 
            this.gbxCantidadComboEspecial.Controls.Add(this.label12);
            this.gbxCantidadComboEspecial.Controls.Add(this.txtCantComboEspecial);
            this.gbxCantidadComboEspecial.Controls.Add(this.AceptarCantCombo);
            this.gbxCantidadComboEspecial.Visible = false;
            this.gbxCantidadComboEspecial.Location = new System.Drawing.Point(192, 268);
            this.gbxCantidadComboEspecial.Name = "gbxCantidadComboEspecial";
            this.gbxCantidadComboEspecial.Size = new System.Drawing.Size(183, 152);
            this.gbxCantidadComboEspecial.Text = "";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(55, 25);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(79, 13);
            this.label12.Text = "Digite Cantidad";
            // 
            // txtCantComboEspecial
            // 
            this.txtCantComboEspecial.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold);
            this.txtCantComboEspecial.Location = new System.Drawing.Point(26, 53);
            this.txtCantComboEspecial.Name = "txtCantComboEspecial";
            this.txtCantComboEspecial.Size = new System.Drawing.Size(128, 53);
            this.txtCantComboEspecial.Text = "1.00";
            // 
            // AceptarCantCombo
            // 
            this.AceptarCantCombo.Location = new System.Drawing.Point(54, 111);
            this.AceptarCantCombo.Name = "AceptarCantCombo";
            this.AceptarCantCombo.Size = new System.Drawing.Size(75, 23);
            this.AceptarCantCombo.Text = "&Aceptar";
            this.AceptarCantCombo.UseVisualStyleBackColor = true;
            // 
            // lblSaldoInstitucional
            // 
            this.lblSaldoInstitucional.AutoSize = true;
            this.lblSaldoInstitucional.Visible = false;
            this.lblSaldoInstitucional.Location = new System.Drawing.Point(12, 505);
            this.lblSaldoInstitucional.Name = "lblSaldoInstitucional";
            this.lblSaldoInstitucional.Size = new System.Drawing.Size(160, 22);
            this.lblSaldoInstitucional.Text = "Saldo Institucional:";
            // 
            // lblSaldoDisponible
            // 
            this.lblSaldoDisponible.AutoSize = true;
            this.lblSaldoDisponible.Visible = false;
            this.lblSaldoDisponible.Location = new System.Drawing.Point(167, 505);
            this.lblSaldoDisponible.Name = "lblSaldoDisponible";
            this.lblSaldoDisponible.Size = new System.Drawing.Size(40, 18);
            this.lblSaldoDisponible.Text = "        ";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 532);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 22);
            this.label3.Text = "Saldo Vale:";
            // 
            // Saldo
            // 
            this.Saldo.AutoSize = true;
            this.Saldo.Location = new System.Drawing.Point(108, 535);
            this.Saldo.Name = "Saldo";
            this.Saldo.Size = new System.Drawing.Size(40, 18);
            this.Saldo.Text = "        ";
            // 
            // lblTituloIce
            // 
            this.lblTituloIce.AutoSize = true;
            this.lblTituloIce.Location = new System.Drawing.Point(248, 530);
            this.lblTituloIce.Name = "lblTituloIce";
            this.lblTituloIce.Size = new System.Drawing.Size(33, 22);
            this.lblTituloIce.Text = "Ice";
            // 
            // Ice
            // 
            this.Ice.AutoSize = true;
            this.Ice.Location = new System.Drawing.Point(287, 530);
            this.Ice.Name = "Ice";
            this.Ice.Size = new System.Drawing.Size(33, 22);
            this.Ice.Text = "ice";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(342, 530);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 22);
            this.label1.Text = "Total";
            // 
            // Bs
            // 
            this.Bs.AutoSize = true;
            this.Bs.Location = new System.Drawing.Point(399, 530);
            this.Bs.Name = "Bs";
            this.Bs.Size = new System.Drawing.Size(60, 22);
            this.Bs.Text = "0.00";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 554);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 22);
            this.label2.Text = "Son:";
            // 
            // Literal
            // 
            this.Literal.AutoSize = true;
            this.Literal.Location = new System.Drawing.Point(53, 558);
            this.Literal.Name = "Literal";
            this.Literal.Size = new System.Drawing.Size(26, 18);
            this.Literal.Text = "";
            // 
            // lbldescuento
            // 
            this.lbldescuento.AutoSize = true;
            this.lbldescuento.Location = new System.Drawing.Point(406, 554);
            this.lbldescuento.Name = "lbldescuento";
            this.lbldescuento.Size = new System.Drawing.Size(67, 13);
            this.lbldescuento.Text = "0.00";
            // 
            // lblMontoDesc
            // 
            this.lblMontoDesc.AutoSize = true;
            this.lblMontoDesc.Location = new System.Drawing.Point(405, 568);
            this.lblMontoDesc.Name = "lblMontoDesc";
            this.lblMontoDesc.Size = new System.Drawing.Size(72, 13);
            this.lblMontoDesc.Text = "0.00";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.splitter2);
            this.groupBox2.Controls.Add(this.LOCAL);
            this.groupBox2.Controls.Add(this.LLEVAR);
            this.groupBox2.Controls.Add(this.btnCambiarDestino);
            this.groupBox2.Controls.Add(this.OpcionAtencionMesas);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.lblCodigoProd);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.lblCodBarra);
            this.groupBox2.Controls.Add(this.lblCodigoSap);
            this.groupBox2.Controls.Add(this.lblPrecio);
            this.groupBox2.Controls.Add(this.lblEquiMayor);
            this.groupBox2.Controls.Add(this.dgwProdBarras);
            this.groupBox2.Controls.Add(this.grid2);
            this.groupBox2.Controls.Add(this.gbxMensaje);
            this.groupBox2.Location = new System.Drawing.Point(487, 22);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(510, 586);
            this.groupBox2.Text = "";
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(3, 16);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 567);
            // 
            // LOCAL
            // 
            this.LOCAL.BackColor = System.Drawing.Color.Blue;
            this.LOCAL.ForeColor = System.Drawing.Color.White;
            this.LOCAL.Location = new System.Drawing.Point(28, 20);
            this.LOCAL.Name = "LOCAL";
            this.LOCAL.Size = new System.Drawing.Size(68, 38);
            this.LOCAL.Text = "LOCAL";
            this.LOCAL.UseVisualStyleBackColor = true;
            // 
            // LLEVAR
            // 
            this.LLEVAR.BackColor = System.Drawing.Color.Red;
            this.LLEVAR.ForeColor = System.Drawing.Color.White;
            this.LLEVAR.Visible = false;
            this.LLEVAR.Location = new System.Drawing.Point(28, 20);
            this.LLEVAR.Name = "LLEVAR";
            this.LLEVAR.Size = new System.Drawing.Size(68, 38);
            this.LLEVAR.Text = "PARA LLEVAR";
            this.LLEVAR.UseVisualStyleBackColor = true;
            // 
            // btnCambiarDestino
            // 
            this.btnCambiarDestino.Location = new System.Drawing.Point(101, 20);
            this.btnCambiarDestino.Name = "btnCambiarDestino";
            this.btnCambiarDestino.Size = new System.Drawing.Size(71, 38);
            this.btnCambiarDestino.Text = "Cambiar Destino";
            this.btnCambiarDestino.UseVisualStyleBackColor = true;
            this.btnCambiarDestino.Click += new System.EventHandler(this.btnCambiarDestino_Click);
            // 
            // OpcionAtencionMesas
            // 
            this.OpcionAtencionMesas.Location = new System.Drawing.Point(178, 20);
            this.OpcionAtencionMesas.Name = "OpcionAtencionMesas";
            this.OpcionAtencionMesas.Size = new System.Drawing.Size(90, 38);
            this.OpcionAtencionMesas.Text = "ATENCION MESAS";
            this.OpcionAtencionMesas.UseVisualStyleBackColor = true;
            this.OpcionAtencionMesas.Click += new System.EventHandler(this.OpcionAtencionMesas_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(60, 17);
            this.label4.Text = "Codigo:";
            // 
            // lblCodigoProd
            // 
            this.lblCodigoProd.AutoSize = true;
            this.lblCodigoProd.Location = new System.Drawing.Point(110, 80);
            this.lblCodigoProd.Name = "lblCodigoProd";
            this.lblCodigoProd.Size = new System.Drawing.Size(60, 17);
            this.lblCodigoProd.Text = "";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(28, 105);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 17);
            this.label7.Text = "Barras:";
            // 
            // lblCodBarra
            // 
            this.lblCodBarra.AutoSize = true;
            this.lblCodBarra.Location = new System.Drawing.Point(110, 105);
            this.lblCodBarra.Name = "lblCodBarra";
            this.lblCodBarra.Size = new System.Drawing.Size(60, 17);
            this.lblCodBarra.Text = "";
            // 
            // lblCodigoSap
            // 
            this.lblCodigoSap.AutoSize = true;
            this.lblCodigoSap.Location = new System.Drawing.Point(28, 130);
            this.lblCodigoSap.Name = "lblCodigoSap";
            this.lblCodigoSap.Size = new System.Drawing.Size(60, 17);
            this.lblCodigoSap.Text = "";
            // 
            // lblPrecio
            // 
            this.lblPrecio.AutoSize = true;
            this.lblPrecio.Location = new System.Drawing.Point(110, 130);
            this.lblPrecio.Name = "lblPrecio";
            this.lblPrecio.Size = new System.Drawing.Size(60, 17);
            this.lblPrecio.Text = "";
            // 
            // lblEquiMayor
            // 
            this.lblEquiMayor.AutoSize = true;
            this.lblEquiMayor.Visible = false;
            this.lblEquiMayor.Location = new System.Drawing.Point(28, 155);
            this.lblEquiMayor.Name = "lblEquiMayor";
            this.lblEquiMayor.Size = new System.Drawing.Size(60, 17);
            this.lblEquiMayor.Text = "1";
            // 
            // dgwProdBarras
            // 
            this.dgwProdBarras.AllowUserToAddRows = false;
            this.dgwProdBarras.ReadOnly = true;
            this.dgwProdBarras.Visible = false;
            this.dgwProdBarras.Location = new System.Drawing.Point(28, 180);
            this.dgwProdBarras.Name = "dgwProdBarras";
            this.dgwProdBarras.Size = new System.Drawing.Size(460, 344);
            // 
            // grid2
            // 
            this.grid2.Cols = 21;
            this.grid2.Rows = 1;
            this.grid2.Visible = false;
            this.grid2.Location = new System.Drawing.Point(28, 180);
            this.grid2.Name = "grid2";
            this.grid2.Size = new System.Drawing.Size(460, 344);
            this.grid2.Click += new FlexCell.Grid.ClickEventHandler(this.grid1_Click);
            // 
            // gbxMensaje
            // 
            this.gbxMensaje.Controls.Add(this.btnAcepMensaje);
            this.gbxMensaje.Visible = false;
            this.gbxMensaje.Location = new System.Drawing.Point(100, 250);
            this.gbxMensaje.Name = "gbxMensaje";
            this.gbxMensaje.Size = new System.Drawing.Size(300, 120);
            this.gbxMensaje.Text = "";
            // 
            // btnAcepMensaje
            // 
            this.btnAcepMensaje.Location = new System.Drawing.Point(110, 80);
            this.btnAcepMensaje.Name = "btnAcepMensaje";
            this.btnAcepMensaje.Size = new System.Drawing.Size(80, 27);
            this.btnAcepMensaje.Text = "&Aceptar";
            this.btnAcepMensaje.UseVisualStyleBackColor = true;
            // 
            // Fecha
            // 
            this.Fecha.AutoSize = true;
            this.Fecha.Location = new System.Drawing.Point(175, 3);
            this.Fecha.Name = "Fecha";
            this.Fecha.Size = new System.Drawing.Size(47, 17);
            this.Fecha.Text = "Fecha";
            // 
            // Hora
            // 
            this.Hora.AutoSize = true;
            this.Hora.Location = new System.Drawing.Point(389, 3);
            this.Hora.Name = "Hora";
            this.Hora.Size = new System.Drawing.Size(39, 17);
            this.Hora.Text = "Hora";
            // 
            // bottoncerrar
            // 
            this.bottoncerrar.Visible = false;
            this.bottoncerrar.Location = new System.Drawing.Point(975, 0);
            this.bottoncerrar.Name = "bottoncerrar";
            this.bottoncerrar.Size = new System.Drawing.Size(22, 22);
            this.bottoncerrar.Text = "X";
            this.bottoncerrar.UseVisualStyleBackColor = true;
            // 
            // ButtonExtras
            // 
            this.ButtonExtras.Enabled = false;
            this.ButtonExtras.Location = new System.Drawing.Point(4, 613);
            this.ButtonExtras.Name = "ButtonExtras";
            this.ButtonExtras.Size = new System.Drawing.Size(85, 80);
            this.ButtonExtras.Text = "PRESAS Y SABORES";
            this.ButtonExtras.UseVisualStyleBackColor = true;
            this.ButtonExtras.Click += new System.EventHandler(this.ButtonExtras_Click);
            // 
            // b1
            // 
            this.b1.Enabled = false;
            this.b1.Location = new System.Drawing.Point(93, 613);
            this.b1.Name = "b1";
            this.b1.Size = new System.Drawing.Size(85, 80);
            this.b1.Text = "FACTURACION";
            this.b1.UseVisualStyleBackColor = true;
            this.b1.Click += new System.EventHandler(this.button34_Click);
            // 
            // b3
            // 
            this.b3.Location = new System.Drawing.Point(192, 613);
            this.b3.Name = "b3";
            this.b3.Size = new System.Drawing.Size(85, 80);
            this.b3.Text = "CAMBIAR CANTIDAD";
            this.b3.UseVisualStyleBackColor = true;
            this.b3.Click += new System.EventHandler(this.button3_Click);
            // 
            // b2
            // 
            this.b2.Visible = false;
            this.b2.Location = new System.Drawing.Point(192, 613);
            this.b2.Name = "b2";
            this.b2.Size = new System.Drawing.Size(85, 80);
            this.b2.Text = "REIMPRIMIR";
            this.b2.UseVisualStyleBackColor = true;
            this.b2.Click += new System.EventHandler(this.b2_Click);
            // 
            // b4
            // 
            this.b4.Location = new System.Drawing.Point(282, 613);
            this.b4.Name = "b4";
            this.b4.Size = new System.Drawing.Size(85, 80);
            this.b4.Text = "ANULAR FACTURA";
            this.b4.UseVisualStyleBackColor = true;
            this.b4.Click += new System.EventHandler(this.b4_Click);
            // 
            // b5
            // 
            this.b5.Location = new System.Drawing.Point(372, 613);
            this.b5.Name = "b5";
            this.b5.Size = new System.Drawing.Size(85, 80);
            this.b5.Text = "ANULAR ITEM";
            this.b5.UseVisualStyleBackColor = true;
            this.b5.Click += new System.EventHandler(this.button30_Click);
            // 
            // b6
            // 
            this.b6.Location = new System.Drawing.Point(463, 613);
            this.b6.Name = "b6";
            this.b6.Size = new System.Drawing.Size(85, 80);
            this.b6.Text = "LIMPIAR TODO";
            this.b6.UseVisualStyleBackColor = true;
            this.b6.Click += new System.EventHandler(this.button29_Click);
            // 
            // b7
            // 
            this.b7.Location = new System.Drawing.Point(552, 613);
            this.b7.Name = "b7";
            this.b7.Size = new System.Drawing.Size(85, 80);
            this.b7.Text = "POST PAGO";
            this.b7.UseVisualStyleBackColor = true;
            this.b7.Click += new System.EventHandler(this.button28_Click);
            // 
            // bCortesia
            // 
            this.bCortesia.Enabled = false;
            this.bCortesia.Location = new System.Drawing.Point(640, 613);
            this.bCortesia.Name = "bCortesia";
            this.bCortesia.Size = new System.Drawing.Size(85, 80);
            this.bCortesia.Text = "CORTESIAS";
            this.bCortesia.UseVisualStyleBackColor = true;
            // 
            // b9
            // 
            this.b9.Visible = false;
            this.b9.Location = new System.Drawing.Point(734, 613);
            this.b9.Name = "b9";
            this.b9.Size = new System.Drawing.Size(85, 80);
            this.b9.Text = "CANCELAR RESERVA";
            this.b9.UseVisualStyleBackColor = true;
            this.b9.Click += new System.EventHandler(this.b9_Click);
            // 
            // btVentaInstitucional
            // 
            this.btVentaInstitucional.Visible = false;
            this.btVentaInstitucional.Location = new System.Drawing.Point(734, 613);
            this.btVentaInstitucional.Name = "btVentaInstitucional";
            this.btVentaInstitucional.Size = new System.Drawing.Size(85, 80);
            this.btVentaInstitucional.Text = "VENTA INSTITUCIONAL";
            this.btVentaInstitucional.UseVisualStyleBackColor = true;
            // 
            // b8
            // 
            this.b8.Location = new System.Drawing.Point(823, 613);
            this.b8.Name = "b8";
            this.b8.Size = new System.Drawing.Size(85, 80);
            this.b8.Text = "MAS OPCIONES";
            this.b8.UseVisualStyleBackColor = true;
            this.b8.Click += new System.EventHandler(this.button27_Click);
            // 
            // button26
            // 
            this.button26.Location = new System.Drawing.Point(912, 613);
            this.button26.Name = "button26";
            this.button26.Size = new System.Drawing.Size(85, 80);
            this.button26.Text = "SALIR";
            this.button26.UseVisualStyleBackColor = true;
            this.button26.Click += new System.EventHandler(this.button26_Click);
            // 
            // button1
            // 
            this.button1.Visible = false;
            this.button1.Location = new System.Drawing.Point(912, 613);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(85, 80);
            this.button1.Text = "TECLADO";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.btnTeclado_Click);
            // 
            // CodigoBarra
            // 
            this.CodigoBarra.HeaderText = "Codigo Barras";
            this.CodigoBarra.Name = "CodigoBarra";
            this.CodigoBarra.ReadOnly = true;
            this.CodigoBarra.Width = 110;
            // 
            // Codigo
            // 
            this.Codigo.HeaderText = "Codigo";
            this.Codigo.Name = "Codigo";
            this.Codigo.ReadOnly = true;
            this.Codigo.Visible = false;
            this.Codigo.Width = 60;
            // 
            // Cant
            // 
            this.Cant.HeaderText = "Cant.";
            this.Cant.Name = "Cant";
            this.Cant.ReadOnly = true;
            this.Cant.Width = 45;
            // 
            // Descripcion
            // 
            this.Descripcion.HeaderText = "Descripción";
            this.Descripcion.Name = "Descripcion";
            this.Descripcion.ReadOnly = true;
            this.Descripcion.Width = 150;
            // 
            // PrecioUnit
            // 
            this.PrecioUnit.HeaderText = "Precio Unit.";
            this.PrecioUnit.Name = "PrecioUnit";
            this.PrecioUnit.ReadOnly = true;
            this.PrecioUnit.Width = 70;
            // 
            // Debe
            // 
            this.Debe.HeaderText = "Debe";
            this.Debe.Name = "Debe";
            this.Debe.ReadOnly = true;
            this.Debe.Width = 70;
            // 
            // CodReferencia
            // 
            this.CodReferencia.HeaderText = "Cod Referencia";
            this.CodReferencia.Name = "CodReferencia";
            this.CodReferencia.ReadOnly = true;
            this.CodReferencia.Visible = false;
            this.CodReferencia.Width = 60;
            // 
            // CodVales
            // 
            this.CodVales.HeaderText = "Cod Vale";
            this.CodVales.Name = "CodVales";
            this.CodVales.ReadOnly = true;
            this.CodVales.Visible = false;
            this.CodVales.Width = 60;
            // 
            // Presa
            // 
            this.Presa.HeaderText = "Presa";
            this.Presa.Name = "Presa";
            this.Presa.ReadOnly = true;
            this.Presa.Visible = false;
            this.Presa.Width = 60;
            // 
            // Soda
            // 
            this.Soda.HeaderText = "Soda";
            this.Soda.Name = "Soda";
            this.Soda.ReadOnly = true;
            this.Soda.Visible = false;
            this.Soda.Width = 60;
            // 
            // Producto
            // 
            this.Producto.HeaderText = "Producto";
            this.Producto.Name = "Producto";
            this.Producto.ReadOnly = true;
            this.Producto.Visible = false;
            this.Producto.Width = 60;
            // 
            // Locallevar
            // 
            this.Locallevar.HeaderText = "Local/LLevar";
            this.Locallevar.Name = "Locallevar";
            this.Locallevar.ReadOnly = true;
            this.Locallevar.Visible = false;
            this.Locallevar.Width = 60;
            // 
            // Extras
            // 
            this.Extras.HeaderText = "Extras";
            this.Extras.Name = "Extras";
            this.Extras.ReadOnly = true;
            this.Extras.Visible = false;
            this.Extras.Width = 60;
            // 
            // Nit
            // 
            this.Nit.HeaderText = "nit";
            this.Nit.Name = "Nit";
            this.Nit.ReadOnly = true;
            this.Nit.Visible = false;
            this.Nit.Width = 60;
            // 
            // Nrocomboespecial
            // 
            this.Nrocomboespecial.HeaderText = "nroComboEspecial";
            this.Nrocomboespecial.Name = "Nrocomboespecial";
            this.Nrocomboespecial.ReadOnly = true;
            this.Nrocomboespecial.Visible = false;
            this.Nrocomboespecial.Width = 60;
            // 
            // Nivelcombo
            // 
            this.Nivelcombo.HeaderText = "nivelCombo";
            this.Nivelcombo.Name = "Nivelcombo";
            this.Nivelcombo.ReadOnly = true;
            this.Nivelcombo.Visible = false;
            this.Nivelcombo.Width = 60;
            // 
            // Nrocomboespecial2
            // 
            this.Nrocomboespecial2.HeaderText = "nroComboEspecial2";
            this.Nrocomboespecial2.Name = "Nrocomboespecial2";
            this.Nrocomboespecial2.ReadOnly = true;
            this.Nrocomboespecial2.Visible = false;
            this.Nrocomboespecial2.Width = 60;
            // 
            // Mayorunitario
            // 
            this.Mayorunitario.HeaderText = "Mayor/Unitario";
            this.Mayorunitario.Name = "Mayorunitario";
            this.Mayorunitario.ReadOnly = true;
            this.Mayorunitario.Visible = false;
            this.Mayorunitario.Width = 60;
            // 
            // Equivalenciadetalle
            // 
            this.Equivalenciadetalle.HeaderText = "EquivalenciaDetalle";
            this.Equivalenciadetalle.Name = "Equivalenciadetalle";
            this.Equivalenciadetalle.ReadOnly = true;
            this.Equivalenciadetalle.Visible = false;
            this.Equivalenciadetalle.Width = 60;
            // 
            // Montoice
            // 
            this.Montoice.HeaderText = "MontoIce";
            this.Montoice.Name = "Montoice";
            this.Montoice.ReadOnly = true;
            this.Montoice.Visible = false;
            this.Montoice.Width = 60;
            // 
            // IceProductoEquival
            // 
            this.IceProductoEquival.HeaderText = "IceProductoEquival";
            this.IceProductoEquival.Name = "IceProductoEquival";
            this.IceProductoEquival.ReadOnly = true;
            this.IceProductoEquival.Visible = false;
            this.IceProductoEquival.Width = 60;
            // 
            // CodigoProd
            // 
            this.CodigoProd.HeaderText = "CodigoProd";
            this.CodigoProd.Name = "CodigoProd";
            this.CodigoProd.ReadOnly = true;
            this.CodigoProd.Visible = false;
            this.CodigoProd.Width = 60;
            // 
            // Articulo
            // 
            this.Articulo.HeaderText = "Articulo";
            this.Articulo.Name = "Articulo";
            this.Articulo.ReadOnly = true;
            this.Articulo.Visible = false;
            this.Articulo.Width = 60;
            // 
            // Unidad
            // 
            this.Unidad.HeaderText = "Unidad";
            this.Unidad.Name = "Unidad";
            this.Unidad.ReadOnly = true;
            this.Unidad.Visible = false;
            this.Unidad.Width = 60;
            // 
            // CodBarra
            // 
            this.CodBarra.HeaderText = "CodBarra";
            this.CodBarra.Name = "CodBarra";
            this.CodBarra.ReadOnly = true;
            this.CodBarra.Visible = false;
            this.CodBarra.Width = 60;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FacturacionBarras
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1001, 699);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.Fecha);
            this.Controls.Add(this.Hora);
            this.Controls.Add(this.bottoncerrar);
            this.Controls.Add(this.ButtonExtras);
            this.Controls.Add(this.b1);
            this.Controls.Add(this.b3);
            this.Controls.Add(this.b2);
            this.Controls.Add(this.b4);
            this.Controls.Add(this.b5);
            this.Controls.Add(this.b6);
            this.Controls.Add(this.b7);
            this.Controls.Add(this.bCortesia);
            this.Controls.Add(this.b9);
            this.Controls.Add(this.btVentaInstitucional);
            this.Controls.Add(this.b8);
            this.Controls.Add(this.button26);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FacturacionBarras";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ventas por Codigo de Barras";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Facturacion_FormClosing);
            this.Load += new System.EventHandler(this.Facturacion_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgwProductos)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgwProdBarras)).EndInit();
            this.gbxMensaje.ResumeLayout(false);
            this.gbxMensaje.PerformLayout();
            this.gbxCantidadComboEspecial.ResumeLayout(false);
            this.gbxCantidadComboEspecial.PerformLayout();
            this.gbxCantidadMayorista.ResumeLayout(false);
            this.gbxCantidadMayorista.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
