namespace VelleLio
{
    public partial class FacturarMesas : System.Windows.Forms.Form
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FacturarMesas));
            label1 = new System.Windows.Forms.Label();
            lblFechaEmision = new System.Windows.Forms.Label();
            txtMesaBuscar = new System.Windows.Forms.TextBox();
            gridMesas = new FlexCell.Grid();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label3 = new System.Windows.Forms.Label();
            lblEfectivo = new System.Windows.Forms.Label();
            cbxDescuento = new System.Windows.Forms.CheckBox();
            gbxDescuento = new System.Windows.Forms.GroupBox();
            txtPorcentaje = new System.Windows.Forms.TextBox();
            label16 = new System.Windows.Forms.Label();
            txtMonto = new System.Windows.Forms.TextBox();
            label15 = new System.Windows.Forms.Label();
            txtRazonSocial = new System.Windows.Forms.TextBox();
            label14 = new System.Windows.Forms.Label();
            txtNit = new System.Windows.Forms.TextBox();
            gbxValoresFinales = new System.Windows.Forms.GroupBox();
            label12 = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            txtNetoPagar = new System.Windows.Forms.TextBox();
            label10 = new System.Windows.Forms.Label();
            txtCambio = new System.Windows.Forms.TextBox();
            label9 = new System.Windows.Forms.Label();
            txtDescuento = new System.Windows.Forms.TextBox();
            label8 = new System.Windows.Forms.Label();
            txtTotal = new System.Windows.Forms.TextBox();
            label7 = new System.Windows.Forms.Label();
            txtEntregadoBs = new System.Windows.Forms.TextBox();
            label6 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            gbxEfectivo = new System.Windows.Forms.GroupBox();
            btnCambioMoneda = new System.Windows.Forms.Button();
            btnAgregar = new System.Windows.Forms.Button();
            txtEfectivoSus = new System.Windows.Forms.TextBox();
            txtEfectivoBs = new System.Windows.Forms.TextBox();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            groupBox2 = new System.Windows.Forms.GroupBox();
            btnUltimaFactura = new System.Windows.Forms.Button();
            btnFacturaManual = new System.Windows.Forms.Button();
            btnEfectivo = new System.Windows.Forms.Button();
            btnPersonal = new System.Windows.Forms.Button();
            btnCashTarjeta = new System.Windows.Forms.Button();
            lblModalidadPago = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            txtFactura = new System.Windows.Forms.TextBox();
            btnSalir = new System.Windows.Forms.Button();
            gridDetalle = new FlexCell.Grid();
            btnAceptar = new System.Windows.Forms.Button();
            fac = new System.Windows.Forms.Label();
            gridFactura = new FlexCell.Grid();
            cachedCrystalReport11 = new Reportes.CachedCrystalReport1();
            button4 = new System.Windows.Forms.Button();
            cachedCrystalReport12 = new Reportes.CachedCrystalReport1();
            cachedCrystalReport13 = new Reportes.CachedCrystalReport1();
            cachedCrystalReport14 = new Reportes.CachedCrystalReport1();
            groupBox1.SuspendLayout();
            gbxDescuento.SuspendLayout();
            gbxValoresFinales.SuspendLayout();
            gbxEfectivo.SuspendLayout();
            groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F);
            label1.Location = new System.Drawing.Point(13, 13);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(168, 16);
            label1.TabIndex = 0;
            label1.Text = "Número de Mesa a Buscar";
            // 
            // lblFechaEmision
            // 
            lblFechaEmision.AutoSize = true;
            lblFechaEmision.BackColor = System.Drawing.Color.Transparent;
            lblFechaEmision.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F);
            lblFechaEmision.Location = new System.Drawing.Point(258, 13);
            lblFechaEmision.Name = "lblFechaEmision";
            lblFechaEmision.Size = new System.Drawing.Size(171, 16);
            lblFechaEmision.TabIndex = 1;
            lblFechaEmision.Text = "Fecha Emisión de Facturas";
            // 
            // txtMesaBuscar
            // 
            txtMesaBuscar.Font = new System.Drawing.Font("Microsoft Sans Serif", 17F);
            txtMesaBuscar.Location = new System.Drawing.Point(12, 32);
            txtMesaBuscar.Name = "txtMesaBuscar";
            txtMesaBuscar.Size = new System.Drawing.Size(64, 33);
            txtMesaBuscar.TabIndex = 2;
            txtMesaBuscar.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtMesaBuscar.KeyPress += txtMesaBuscar_KeyPress;
            // 
            // gridMesas
            // 
            gridMesas.BackColorBkg = System.Drawing.Color.White;
            gridMesas.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridMesas.CheckedImage");
            gridMesas.Cols = 14;
            gridMesas.DefaultFont = new System.Drawing.Font("Tahoma", 10F);
            gridMesas.DefaultRowHeight = 20;
            gridMesas.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gridMesas.GridColor = System.Drawing.Color.FromArgb(192, 192, 192);
            gridMesas.Location = new System.Drawing.Point(3, 71);
            gridMesas.MultiSelect = false;
            gridMesas.Name = "gridMesas";
            gridMesas.Rows = 1;
            gridMesas.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            gridMesas.Size = new System.Drawing.Size(411, 178);
            gridMesas.TabIndex = 2;
            gridMesas.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridMesas.UncheckedImage");
            gridMesas.MouseClick += gridMesas_MouseClick;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(lblEfectivo);
            groupBox1.Controls.Add(cbxDescuento);
            groupBox1.Controls.Add(gbxDescuento);
            groupBox1.Controls.Add(txtRazonSocial);
            groupBox1.Controls.Add(label14);
            groupBox1.Controls.Add(txtNit);
            groupBox1.Controls.Add(gbxValoresFinales);
            groupBox1.Controls.Add(label13);
            groupBox1.Controls.Add(gbxEfectivo);
            groupBox1.Controls.Add(groupBox2);
            groupBox1.Controls.Add(lblModalidadPago);
            groupBox1.Location = new System.Drawing.Point(420, 71);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(576, 429);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            label3.Location = new System.Drawing.Point(397, 163);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(102, 16);
            label3.TabIndex = 18;
            label3.Text = "Valores Finales";
            // 
            // lblEfectivo
            // 
            lblEfectivo.AutoSize = true;
            lblEfectivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            lblEfectivo.Location = new System.Drawing.Point(64, 148);
            lblEfectivo.Name = "lblEfectivo";
            lblEfectivo.Size = new System.Drawing.Size(74, 16);
            lblEfectivo.TabIndex = 16;
            lblEfectivo.Text = "EFECTIVO";
            // 
            // cbxDescuento
            // 
            cbxDescuento.AutoSize = true;
            cbxDescuento.Location = new System.Drawing.Point(18, 356);
            cbxDescuento.Name = "cbxDescuento";
            cbxDescuento.Size = new System.Drawing.Size(78, 17);
            cbxDescuento.TabIndex = 15;
            cbxDescuento.Text = "Descuento";
            cbxDescuento.UseVisualStyleBackColor = true;
            cbxDescuento.Visible = false;
            cbxDescuento.Click += cbxDescuento_Click;
            // 
            // gbxDescuento
            // 
            gbxDescuento.Controls.Add(txtPorcentaje);
            gbxDescuento.Controls.Add(label16);
            gbxDescuento.Controls.Add(txtMonto);
            gbxDescuento.Controls.Add(label15);
            gbxDescuento.Enabled = false;
            gbxDescuento.Location = new System.Drawing.Point(18, 370);
            gbxDescuento.Name = "gbxDescuento";
            gbxDescuento.Size = new System.Drawing.Size(307, 51);
            gbxDescuento.TabIndex = 12;
            gbxDescuento.TabStop = false;
            gbxDescuento.Visible = false;
            // 
            // txtPorcentaje
            // 
            txtPorcentaje.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtPorcentaje.Location = new System.Drawing.Point(31, 16);
            txtPorcentaje.Name = "txtPorcentaje";
            txtPorcentaje.Size = new System.Drawing.Size(66, 26);
            txtPorcentaje.TabIndex = 9;
            txtPorcentaje.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtPorcentaje.TextChanged += txtPorcentaje_TextChanged;
            txtPorcentaje.KeyPress += txtPorcentaje_KeyPress;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label16.Location = new System.Drawing.Point(7, 16);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(26, 22);
            label16.TabIndex = 14;
            label16.Text = "%";
            label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtMonto
            // 
            txtMonto.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtMonto.Location = new System.Drawing.Point(185, 16);
            txtMonto.Name = "txtMonto";
            txtMonto.Size = new System.Drawing.Size(111, 26);
            txtMonto.TabIndex = 10;
            txtMonto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtMonto.TextChanged += txtMonto_TextChanged;
            txtMonto.KeyPress += txtMonto_KeyPress;
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label15.Location = new System.Drawing.Point(125, 18);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(59, 22);
            label15.TabIndex = 12;
            label15.Text = "Monto";
            label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRazonSocial
            // 
            txtRazonSocial.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtRazonSocial.Location = new System.Drawing.Point(15, 305);
            txtRazonSocial.Name = "txtRazonSocial";
            txtRazonSocial.Size = new System.Drawing.Size(306, 26);
            txtRazonSocial.TabIndex = 8;
            txtRazonSocial.KeyPress += txtRazonSocial_KeyPress;
            txtRazonSocial.KeyUp += txtRazonSocial_KeyUp;
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            label14.Location = new System.Drawing.Point(12, 288);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(103, 17);
            label14.TabIndex = 9;
            label14.Text = "Razón Social";
            // 
            // txtNit
            // 
            txtNit.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtNit.Location = new System.Drawing.Point(15, 259);
            txtNit.Name = "txtNit";
            txtNit.Size = new System.Drawing.Size(214, 26);
            txtNit.TabIndex = 7;
            txtNit.KeyPress += txtNit_KeyPress;
            txtNit.KeyUp += txtNit_KeyUp;
            txtNit.Leave += txtNit_Leave;
            // 
            // gbxValoresFinales
            // 
            gbxValoresFinales.Controls.Add(label12);
            gbxValoresFinales.Controls.Add(label11);
            gbxValoresFinales.Controls.Add(txtNetoPagar);
            gbxValoresFinales.Controls.Add(label10);
            gbxValoresFinales.Controls.Add(txtCambio);
            gbxValoresFinales.Controls.Add(label9);
            gbxValoresFinales.Controls.Add(txtDescuento);
            gbxValoresFinales.Controls.Add(label8);
            gbxValoresFinales.Controls.Add(txtTotal);
            gbxValoresFinales.Controls.Add(label7);
            gbxValoresFinales.Controls.Add(txtEntregadoBs);
            gbxValoresFinales.Controls.Add(label6);
            gbxValoresFinales.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gbxValoresFinales.Location = new System.Drawing.Point(328, 187);
            gbxValoresFinales.Name = "gbxValoresFinales";
            gbxValoresFinales.Size = new System.Drawing.Size(243, 234);
            gbxValoresFinales.TabIndex = 6;
            gbxValoresFinales.TabStop = false;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 4.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label12.Location = new System.Drawing.Point(17, 168);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(220, 7);
            label12.TabIndex = 13;
            label12.Text = "______________________________________________________";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 4.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            label11.Location = new System.Drawing.Point(17, 118);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(220, 7);
            label11.TabIndex = 12;
            label11.Text = "______________________________________________________";
            // 
            // txtNetoPagar
            // 
            txtNetoPagar.Enabled = false;
            txtNetoPagar.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtNetoPagar.Location = new System.Drawing.Point(126, 186);
            txtNetoPagar.Name = "txtNetoPagar";
            txtNetoPagar.Size = new System.Drawing.Size(111, 26);
            txtNetoPagar.TabIndex = 11;
            txtNetoPagar.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label10.Location = new System.Drawing.Point(6, 187);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(116, 22);
            label10.TabIndex = 10;
            label10.Text = "Neto a Pagar";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtCambio
            // 
            txtCambio.Enabled = false;
            txtCambio.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtCambio.Location = new System.Drawing.Point(126, 139);
            txtCambio.Name = "txtCambio";
            txtCambio.Size = new System.Drawing.Size(111, 26);
            txtCambio.TabIndex = 9;
            txtCambio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label9.Location = new System.Drawing.Point(50, 143);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(71, 22);
            label9.TabIndex = 8;
            label9.Text = "Cambio";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDescuento
            // 
            txtDescuento.Enabled = false;
            txtDescuento.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtDescuento.Location = new System.Drawing.Point(126, 89);
            txtDescuento.Name = "txtDescuento";
            txtDescuento.Size = new System.Drawing.Size(111, 26);
            txtDescuento.TabIndex = 7;
            txtDescuento.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label8.Location = new System.Drawing.Point(6, 90);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(119, 22);
            label8.TabIndex = 6;
            label8.Text = "(-) Descuento";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtTotal
            // 
            txtTotal.Enabled = false;
            txtTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtTotal.Location = new System.Drawing.Point(126, 52);
            txtTotal.Name = "txtTotal";
            txtTotal.Size = new System.Drawing.Size(111, 26);
            txtTotal.TabIndex = 5;
            txtTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label7.Location = new System.Drawing.Point(51, 56);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(74, 22);
            label7.TabIndex = 4;
            label7.Text = "(-) Total";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtEntregadoBs
            // 
            txtEntregadoBs.Enabled = false;
            txtEntregadoBs.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtEntregadoBs.Location = new System.Drawing.Point(126, 15);
            txtEntregadoBs.Name = "txtEntregadoBs";
            txtEntregadoBs.Size = new System.Drawing.Size(111, 26);
            txtEntregadoBs.TabIndex = 3;
            txtEntregadoBs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 13.25F);
            label6.Location = new System.Drawing.Point(6, 16);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(124, 22);
            label6.TabIndex = 1;
            label6.Text = "Entregado Bs.";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.25F, System.Drawing.FontStyle.Bold);
            label13.Location = new System.Drawing.Point(12, 240);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(104, 17);
            label13.TabIndex = 7;
            label13.Text = "N.I.T / C.I. Nº";
            // 
            // gbxEfectivo
            // 
            gbxEfectivo.Controls.Add(btnCambioMoneda);
            gbxEfectivo.Controls.Add(btnAgregar);
            gbxEfectivo.Controls.Add(txtEfectivoSus);
            gbxEfectivo.Controls.Add(txtEfectivoBs);
            gbxEfectivo.Controls.Add(label5);
            gbxEfectivo.Controls.Add(label2);
            gbxEfectivo.Enabled = false;
            gbxEfectivo.Location = new System.Drawing.Point(9, 163);
            gbxEfectivo.Name = "gbxEfectivo";
            gbxEfectivo.Size = new System.Drawing.Size(312, 72);
            gbxEfectivo.TabIndex = 2;
            gbxEfectivo.TabStop = false;
            // 
            // btnCambioMoneda
            // 
            btnCambioMoneda.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnCambioMoneda.ForeColor = System.Drawing.SystemColors.ControlText;
            btnCambioMoneda.Location = new System.Drawing.Point(240, 12);
            btnCambioMoneda.Name = "btnCambioMoneda";
            btnCambioMoneda.Size = new System.Drawing.Size(65, 54);
            btnCambioMoneda.TabIndex = 29;
            btnCambioMoneda.Text = "Cambio Moneda";
            btnCambioMoneda.UseVisualStyleBackColor = true;
            btnCambioMoneda.Click += btnCambioMoneda_Click;
            // 
            // btnAgregar
            // 
            btnAgregar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnAgregar.ForeColor = System.Drawing.SystemColors.ControlText;
            btnAgregar.Location = new System.Drawing.Point(169, 12);
            btnAgregar.Name = "btnAgregar";
            btnAgregar.Size = new System.Drawing.Size(65, 54);
            btnAgregar.TabIndex = 6;
            btnAgregar.Text = "Agregar ↓";
            btnAgregar.UseVisualStyleBackColor = true;
            btnAgregar.Click += btnAgregar_Click;
            // 
            // txtEfectivoSus
            // 
            txtEfectivoSus.Enabled = false;
            txtEfectivoSus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtEfectivoSus.Location = new System.Drawing.Point(48, 41);
            txtEfectivoSus.Name = "txtEfectivoSus";
            txtEfectivoSus.Size = new System.Drawing.Size(99, 26);
            txtEfectivoSus.TabIndex = 5;
            txtEfectivoSus.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtEfectivoSus.KeyPress += txtEfectivoSus_KeyPress;
            txtEfectivoSus.KeyUp += txtEfectivoSus_KeyUp;
            // 
            // txtEfectivoBs
            // 
            txtEfectivoBs.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F);
            txtEfectivoBs.Location = new System.Drawing.Point(48, 8);
            txtEfectivoBs.Name = "txtEfectivoBs";
            txtEfectivoBs.Size = new System.Drawing.Size(99, 26);
            txtEfectivoBs.TabIndex = 4;
            txtEfectivoBs.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            txtEfectivoBs.KeyPress += txtEfectivoBs_KeyPress;
            txtEfectivoBs.KeyUp += txtEfectivoBs_KeyUp;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            label5.Location = new System.Drawing.Point(2, 44);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(45, 24);
            label5.TabIndex = 1;
            label5.Text = "$us.";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            label2.Location = new System.Drawing.Point(2, 11);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(36, 24);
            label2.TabIndex = 0;
            label2.Text = "Bs.";
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(btnUltimaFactura);
            groupBox2.Controls.Add(btnFacturaManual);
            groupBox2.Controls.Add(btnEfectivo);
            groupBox2.Controls.Add(btnPersonal);
            groupBox2.Controls.Add(btnCashTarjeta);
            groupBox2.Location = new System.Drawing.Point(18, 39);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(547, 100);
            groupBox2.TabIndex = 1;
            groupBox2.TabStop = false;
            // 
            // btnUltimaFactura
            // 
            btnUltimaFactura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnUltimaFactura.ForeColor = System.Drawing.SystemColors.ControlText;
            btnUltimaFactura.Location = new System.Drawing.Point(457, 9);
            btnUltimaFactura.Name = "btnUltimaFactura";
            btnUltimaFactura.Size = new System.Drawing.Size(84, 85);
            btnUltimaFactura.TabIndex = 33;
            btnUltimaFactura.Text = "&Ultima Factura";
            btnUltimaFactura.UseVisualStyleBackColor = true;
            btnUltimaFactura.Click += btnUltimaFactura_Click;
            // 
            // btnFacturaManual
            // 
            btnFacturaManual.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnFacturaManual.ForeColor = System.Drawing.SystemColors.ControlText;
            btnFacturaManual.Location = new System.Drawing.Point(273, 10);
            btnFacturaManual.Name = "btnFacturaManual";
            btnFacturaManual.Size = new System.Drawing.Size(84, 85);
            btnFacturaManual.TabIndex = 32;
            btnFacturaManual.Text = "&Factura Manual";
            btnFacturaManual.UseVisualStyleBackColor = true;
            btnFacturaManual.Click += btnFacturaManual_Click;
            // 
            // btnEfectivo
            // 
            btnEfectivo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnEfectivo.ForeColor = System.Drawing.SystemColors.ControlText;
            btnEfectivo.Location = new System.Drawing.Point(6, 10);
            btnEfectivo.Name = "btnEfectivo";
            btnEfectivo.Size = new System.Drawing.Size(84, 85);
            btnEfectivo.TabIndex = 30;
            btnEfectivo.Text = "&Efectivo";
            btnEfectivo.UseVisualStyleBackColor = true;
            btnEfectivo.Click += btnEfectivo_Click;
            // 
            // btnPersonal
            // 
            btnPersonal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnPersonal.ForeColor = System.Drawing.SystemColors.ControlText;
            btnPersonal.Location = new System.Drawing.Point(185, 10);
            btnPersonal.Name = "btnPersonal";
            btnPersonal.Size = new System.Drawing.Size(84, 85);
            btnPersonal.TabIndex = 29;
            btnPersonal.Text = "&Personal o Cliente";
            btnPersonal.UseVisualStyleBackColor = true;
            btnPersonal.Click += btnPersonal_Click;
            // 
            // btnCashTarjeta
            // 
            btnCashTarjeta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnCashTarjeta.ForeColor = System.Drawing.SystemColors.ControlText;
            btnCashTarjeta.Location = new System.Drawing.Point(95, 10);
            btnCashTarjeta.Name = "btnCashTarjeta";
            btnCashTarjeta.Size = new System.Drawing.Size(84, 85);
            btnCashTarjeta.TabIndex = 27;
            btnCashTarjeta.Text = "Cas&h/Tarjeta";
            btnCashTarjeta.UseVisualStyleBackColor = true;
            btnCashTarjeta.Click += btnCashTarjeta_Click;
            // 
            // lblModalidadPago
            // 
            lblModalidadPago.AutoSize = true;
            lblModalidadPago.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F, System.Drawing.FontStyle.Bold);
            lblModalidadPago.Location = new System.Drawing.Point(185, 19);
            lblModalidadPago.Name = "lblModalidadPago";
            lblModalidadPago.Size = new System.Drawing.Size(145, 16);
            lblModalidadPago.TabIndex = 0;
            lblModalidadPago.Text = "Modalidad de Pago";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.BackColor = System.Drawing.Color.Transparent;
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.5F);
            label4.Location = new System.Drawing.Point(622, 16);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(173, 16);
            label4.TabIndex = 5;
            label4.Text = "Número de Factura a Emitir:";
            // 
            // txtFactura
            // 
            txtFactura.Enabled = false;
            txtFactura.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.25F);
            txtFactura.Location = new System.Drawing.Point(801, 13);
            txtFactura.Name = "txtFactura";
            txtFactura.Size = new System.Drawing.Size(131, 21);
            txtFactura.TabIndex = 1;
            txtFactura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // btnSalir
            // 
            btnSalir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnSalir.ForeColor = System.Drawing.SystemColors.ControlText;
            btnSalir.Location = new System.Drawing.Point(907, 515);
            btnSalir.Name = "btnSalir";
            btnSalir.Size = new System.Drawing.Size(84, 68);
            btnSalir.TabIndex = 32;
            btnSalir.Text = "Salir";
            btnSalir.UseVisualStyleBackColor = true;
            btnSalir.Click += btnSalir_Click;
            // 
            // gridDetalle
            // 
            gridDetalle.BackColorBkg = System.Drawing.Color.White;
            gridDetalle.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridDetalle.CheckedImage");
            gridDetalle.Cols = 25;
            gridDetalle.DefaultFont = new System.Drawing.Font("Tahoma", 10F);
            gridDetalle.DefaultRowHeight = 20;
            gridDetalle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gridDetalle.GridColor = System.Drawing.Color.FromArgb(192, 192, 192);
            gridDetalle.Location = new System.Drawing.Point(3, 258);
            gridDetalle.MultiSelect = false;
            gridDetalle.Name = "gridDetalle";
            gridDetalle.Rows = 1;
            gridDetalle.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            gridDetalle.Size = new System.Drawing.Size(411, 186);
            gridDetalle.TabIndex = 3;
            gridDetalle.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridDetalle.UncheckedImage");
            // 
            // btnAceptar
            // 
            btnAceptar.Enabled = false;
            btnAceptar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.5F);
            btnAceptar.ForeColor = System.Drawing.SystemColors.ControlText;
            btnAceptar.Location = new System.Drawing.Point(625, 515);
            btnAceptar.Name = "btnAceptar";
            btnAceptar.Size = new System.Drawing.Size(84, 68);
            btnAceptar.TabIndex = 11;
            btnAceptar.Text = "Aceptar";
            btnAceptar.UseVisualStyleBackColor = true;
            btnAceptar.Click += btnAceptar_Click;
            // 
            // fac
            // 
            fac.AutoSize = true;
            fac.BackColor = System.Drawing.Color.Transparent;
            fac.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            fac.Location = new System.Drawing.Point(562, 579);
            fac.Name = "lblFacComputarizada";
            fac.Size = new System.Drawing.Size(17, 20);
            fac.TabIndex = 35;
            fac.Text = "  ";
            // 
            // gridFactura
            // 
            gridFactura.BackColorBkg = System.Drawing.Color.White;
            gridFactura.CheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridFactura.CheckedImage");
            gridFactura.Cols = 16;
            gridFactura.DefaultFont = new System.Drawing.Font("Tahoma", 10F);
            gridFactura.DefaultRowHeight = 20;
            gridFactura.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            gridFactura.GridColor = System.Drawing.Color.FromArgb(192, 192, 192);
            gridFactura.Location = new System.Drawing.Point(3, 450);
            gridFactura.MultiSelect = false;
            gridFactura.Name = "gridFactura";
            gridFactura.Rows = 1;
            gridFactura.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            gridFactura.Size = new System.Drawing.Size(411, 102);
            gridFactura.TabIndex = 35;
            gridFactura.UncheckedImage = (System.Drawing.Bitmap)resources.GetObject("gridFactura.UncheckedImage");
            // 
            // button4
            // 
            button4.Location = new System.Drawing.Point(12, 558);
            button4.Name = "button4";
            button4.Size = new System.Drawing.Size(190, 28);
            button4.TabIndex = 36;
            button4.Text = "Eliminar Tipo de Pago";
            button4.UseVisualStyleBackColor = true;
            button4.Click += button4_Click;
            // 
            // FacturarMesas
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1008, 595);
            Controls.Add(button4);
            Controls.Add(gridFactura);
            Controls.Add(btnAceptar);
            Controls.Add(gridDetalle);
            Controls.Add(btnSalir);
            Controls.Add(txtFactura);
            Controls.Add(label4);
            Controls.Add(groupBox1);
            Controls.Add(gridMesas);
            Controls.Add(txtMesaBuscar);
            Controls.Add(lblFechaEmision);
            Controls.Add(label1);
            Name = "FacturarMesas";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Formulario de Cobranzas y Facturación";
            FormClosing += FacturarMesas_FormClosing;
            Load += FacturarMesas_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            gbxDescuento.ResumeLayout(false);
            gbxDescuento.PerformLayout();
            gbxValoresFinales.ResumeLayout(false);
            gbxValoresFinales.PerformLayout();
            gbxEfectivo.ResumeLayout(false);
            gbxEfectivo.PerformLayout();
            groupBox2.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
