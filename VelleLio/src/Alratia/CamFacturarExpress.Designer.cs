using System;
using System.Windows.Forms;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Crea los controles que usa el código de CamFacturarExpress y los enlaza con sus manejadores.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn_11 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.btn_10 = new System.Windows.Forms.Button();
            this.btn_1 = new System.Windows.Forms.Button();
            this.btn_2 = new System.Windows.Forms.Button();
            this.btn_3 = new System.Windows.Forms.Button();
            this.btn_4 = new System.Windows.Forms.Button();
            this.btn_5 = new System.Windows.Forms.Button();
            this.btn_6 = new System.Windows.Forms.Button();
            this.btn_7 = new System.Windows.Forms.Button();
            this.btn_8 = new System.Windows.Forms.Button();
            this.btn_9 = new System.Windows.Forms.Button();
            this.btn_12 = new System.Windows.Forms.Button();
            this.numero_6 = new System.Windows.Forms.TextBox();
            this.txtMontoEntregadoUsd = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCambio = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.Cambio_Descuento = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtEntregado = new System.Windows.Forms.TextBox();
            this.buttonAceptar = new System.Windows.Forms.Button();
            this.grid1 = new FlexCell.Grid();
            this.ButtonEfectivo = new System.Windows.Forms.Button();
            this.ButtonTarjeta = new System.Windows.Forms.Button();
            this.txtTotal = new System.Windows.Forms.TextBox();
            this.Total_Neto = new System.Windows.Forms.TextBox();
            this.Porcentaje = new System.Windows.Forms.TextBox();
            this.buttonAgregar = new System.Windows.Forms.Button();
            this.txtRazonSocial = new System.Windows.Forms.TextBox();
            this.numero_4 = new System.Windows.Forms.TextBox();
            this.button9 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.txtMontoEntregadoBs = new System.Windows.Forms.TextBox();
            this.fac = new System.Windows.Forms.Label();
            this.button10 = new System.Windows.Forms.Button();
            this.buttonCancelar = new System.Windows.Forms.Button();
            this.buttonCuentasPorCobrar = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.CostoE = new System.Windows.Forms.Label();
            this.txtCostodeEnvio = new System.Windows.Forms.TextBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.registrar = new System.Windows.Forms.Button();
            this.label16 = new System.Windows.Forms.Label();
            this.txtsaldo = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.p2 = new System.Windows.Forms.RadioButton();
            this.p1 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.cachedCrystalReport11 = new VelleLio.Reportes.CachedCrystalReport1();
            this.cachedCrystalReport12 = new VelleLio.Reportes.CachedCrystalReport1();
            this.cachedCrystalReport13 = new VelleLio.Reportes.CachedCrystalReport1();
            this.cachedCrystalReport14 = new VelleLio.Reportes.CachedCrystalReport1();
            this.txtSinIceTotal = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtIce = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.butcerrar = new System.Windows.Forms.Button();
            this.txtDescuentoAdicional = new System.Windows.Forms.TextBox();
            this.lblDescuentoAdicional = new System.Windows.Forms.Label();
            this.buttonGifcard = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.txtComplementoCi = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.gbxNroTarjeta = new System.Windows.Forms.GroupBox();
            this.txtNroTarjetaInicial = new System.Windows.Forms.TextBox();
            this.txtNroTarjetaFinal = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.rbtTDOdoc = new System.Windows.Forms.RadioButton();
            this.rbtTDCi = new System.Windows.Forms.RadioButton();
            this.rbtTDNit = new System.Windows.Forms.RadioButton();
            this.lblMoneda = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 625);
            this.label1.Name = "label1";
            this.label1.TabIndex = 83;
            this.Controls.Add(this.label1);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(95, 625);
            this.label2.Name = "label2";
            this.label2.TabIndex = 84;
            this.Controls.Add(this.label2);
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(545, 345);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 250);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.Text = "Monto";
            this.Controls.Add(this.groupBox1);
            // 
            // btn_11
            // 
            this.btn_11.Location = new System.Drawing.Point(75, 187);
            this.btn_11.Name = "btn_11";
            this.btn_11.Size = new System.Drawing.Size(60, 40);
            this.btn_11.TabIndex = 75;
            this.btn_11.Text = ".";
            this.btn_11.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_11);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(205, 52);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(115, 40);
            this.button6.TabIndex = 65;
            this.button6.Text = "<-";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            this.groupBox1.Controls.Add(this.button6);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(205, 97);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(115, 40);
            this.button7.TabIndex = 69;
            this.button7.Text = "C";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            this.groupBox1.Controls.Add(this.button7);
            // 
            // btn_10
            // 
            this.btn_10.Location = new System.Drawing.Point(10, 187);
            this.btn_10.Name = "btn_10";
            this.btn_10.Size = new System.Drawing.Size(60, 40);
            this.btn_10.TabIndex = 74;
            this.btn_10.Text = "0";
            this.btn_10.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_10);
            // 
            // btn_1
            // 
            this.btn_1.Location = new System.Drawing.Point(10, 142);
            this.btn_1.Name = "btn_1";
            this.btn_1.Size = new System.Drawing.Size(60, 40);
            this.btn_1.TabIndex = 70;
            this.btn_1.Text = "1";
            this.btn_1.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_1);
            // 
            // btn_2
            // 
            this.btn_2.Location = new System.Drawing.Point(75, 142);
            this.btn_2.Name = "btn_2";
            this.btn_2.Size = new System.Drawing.Size(60, 40);
            this.btn_2.TabIndex = 71;
            this.btn_2.Text = "2";
            this.btn_2.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_2);
            // 
            // btn_3
            // 
            this.btn_3.Location = new System.Drawing.Point(140, 142);
            this.btn_3.Name = "btn_3";
            this.btn_3.Size = new System.Drawing.Size(60, 40);
            this.btn_3.TabIndex = 72;
            this.btn_3.Text = "3";
            this.btn_3.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_3);
            // 
            // btn_4
            // 
            this.btn_4.Location = new System.Drawing.Point(10, 97);
            this.btn_4.Name = "btn_4";
            this.btn_4.Size = new System.Drawing.Size(60, 40);
            this.btn_4.TabIndex = 66;
            this.btn_4.Text = "4";
            this.btn_4.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_4);
            // 
            // btn_5
            // 
            this.btn_5.Location = new System.Drawing.Point(75, 97);
            this.btn_5.Name = "btn_5";
            this.btn_5.Size = new System.Drawing.Size(60, 40);
            this.btn_5.TabIndex = 67;
            this.btn_5.Text = "5";
            this.btn_5.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_5);
            // 
            // btn_6
            // 
            this.btn_6.Location = new System.Drawing.Point(140, 97);
            this.btn_6.Name = "btn_6";
            this.btn_6.Size = new System.Drawing.Size(60, 40);
            this.btn_6.TabIndex = 68;
            this.btn_6.Text = "6";
            this.btn_6.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_6);
            // 
            // btn_7
            // 
            this.btn_7.Location = new System.Drawing.Point(10, 52);
            this.btn_7.Name = "btn_7";
            this.btn_7.Size = new System.Drawing.Size(60, 40);
            this.btn_7.TabIndex = 62;
            this.btn_7.Text = "7";
            this.btn_7.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_7);
            // 
            // btn_8
            // 
            this.btn_8.Location = new System.Drawing.Point(75, 52);
            this.btn_8.Name = "btn_8";
            this.btn_8.Size = new System.Drawing.Size(60, 40);
            this.btn_8.TabIndex = 63;
            this.btn_8.Text = "8";
            this.btn_8.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_8);
            // 
            // btn_9
            // 
            this.btn_9.Location = new System.Drawing.Point(140, 52);
            this.btn_9.Name = "btn_9";
            this.btn_9.Size = new System.Drawing.Size(60, 40);
            this.btn_9.TabIndex = 64;
            this.btn_9.Text = "9";
            this.btn_9.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_9);
            // 
            // btn_12
            // 
            this.btn_12.Location = new System.Drawing.Point(140, 187);
            this.btn_12.Name = "btn_12";
            this.btn_12.Size = new System.Drawing.Size(60, 40);
            this.btn_12.TabIndex = 76;
            this.btn_12.Text = "00";
            this.btn_12.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.btn_12);
            // 
            // numero_6
            // 
            this.numero_6.Location = new System.Drawing.Point(205, 195);
            this.numero_6.Name = "numero_6";
            this.numero_6.Size = new System.Drawing.Size(115, 22);
            this.numero_6.TabIndex = 77;
            this.groupBox1.Controls.Add(this.numero_6);
            this.numero_6.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.numero_6_KeyPress);
            // 
            // txtMontoEntregadoUsd
            // 
            this.txtMontoEntregadoUsd.Location = new System.Drawing.Point(170, 222);
            this.txtMontoEntregadoUsd.Name = "txtMontoEntregadoUsd";
            this.txtMontoEntregadoUsd.Size = new System.Drawing.Size(150, 22);
            this.groupBox4.Controls.Add(this.txtMontoEntregadoUsd);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 150);
            this.label3.Name = "label3";
            this.label3.TabIndex = 46;
            this.label3.Text = "Total neto";
            this.groupBox4.Controls.Add(this.label3);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 225);
            this.label6.Name = "label6";
            this.label6.TabIndex = 52;
            this.label6.Text = "Dólares";
            this.groupBox4.Controls.Add(this.label6);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 250);
            this.label8.Name = "label8";
            this.label8.TabIndex = 54;
            this.label8.Text = "Entregado";
            this.groupBox4.Controls.Add(this.label8);
            // 
            // txtCambio
            // 
            this.txtCambio.Location = new System.Drawing.Point(170, 297);
            this.txtCambio.Name = "txtCambio";
            this.txtCambio.Size = new System.Drawing.Size(150, 22);
            this.txtCambio.TabIndex = 59;
            this.txtCambio.Text = "0.00";
            this.txtCambio.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.txtCambio);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(340, 540);
            this.label9.Name = "label9";
            this.label9.TabIndex = 33;
            this.label9.Text = "Saldo";
            this.Controls.Add(this.label9);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(180, 625);
            this.label10.Name = "label10";
            this.label10.TabIndex = 85;
            this.Controls.Add(this.label10);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 175);
            this.label11.Name = "label11";
            this.label11.TabIndex = 48;
            this.label11.Text = "Cotización $us";
            this.groupBox4.Controls.Add(this.label11);
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 100);
            this.label12.Name = "label12";
            this.label12.TabIndex = 42;
            this.label12.Text = "Porcentaje (%)";
            this.groupBox4.Controls.Add(this.label12);
            // 
            // groupBox4
            // 
            this.groupBox4.Location = new System.Drawing.Point(545, 10);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(330, 330);
            this.groupBox4.TabIndex = 35;
            this.groupBox4.Text = "Totales";
            this.Controls.Add(this.groupBox4);
            // 
            // Cambio_Descuento
            // 
            this.Cambio_Descuento.Location = new System.Drawing.Point(170, 272);
            this.Cambio_Descuento.Name = "Cambio_Descuento";
            this.Cambio_Descuento.Size = new System.Drawing.Size(150, 22);
            this.Cambio_Descuento.TabIndex = 57;
            this.Cambio_Descuento.Text = "0.00";
            this.Cambio_Descuento.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.Cambio_Descuento);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 275);
            this.label7.Name = "label7";
            this.label7.TabIndex = 56;
            this.label7.Text = "Cambio";
            this.groupBox4.Controls.Add(this.label7);
            // 
            // txtEntregado
            // 
            this.txtEntregado.Location = new System.Drawing.Point(170, 247);
            this.txtEntregado.Name = "txtEntregado";
            this.txtEntregado.Size = new System.Drawing.Size(150, 22);
            this.groupBox4.Controls.Add(this.txtEntregado);
            // 
            // buttonAceptar
            // 
            this.buttonAceptar.Location = new System.Drawing.Point(885, 66);
            this.buttonAceptar.Name = "buttonAceptar";
            this.buttonAceptar.Size = new System.Drawing.Size(120, 45);
            this.buttonAceptar.Text = "ACEPTAR";
            this.Controls.Add(this.buttonAceptar);
            this.buttonAceptar.Click += new System.EventHandler(this.buttonAceptar_Click);
            // 
            // grid1
            // 
            this.grid1.Location = new System.Drawing.Point(10, 10);
            this.grid1.Name = "grid1";
            this.grid1.Size = new System.Drawing.Size(520, 220);
            this.grid1.TabIndex = 0;
            this.Controls.Add(this.grid1);
            // 
            // ButtonEfectivo
            // 
            this.ButtonEfectivo.Location = new System.Drawing.Point(10, 240);
            this.ButtonEfectivo.Name = "ButtonEfectivo";
            this.ButtonEfectivo.Size = new System.Drawing.Size(100, 50);
            this.ButtonEfectivo.TabIndex = 1;
            this.ButtonEfectivo.Text = "EFECTIVO";
            this.ButtonEfectivo.UseVisualStyleBackColor = true;
            this.ButtonEfectivo.Click += new System.EventHandler(this.ButtonContado_Click);
            this.Controls.Add(this.ButtonEfectivo);
            // 
            // ButtonTarjeta
            // 
            this.ButtonTarjeta.Location = new System.Drawing.Point(115, 240);
            this.ButtonTarjeta.Name = "ButtonTarjeta";
            this.ButtonTarjeta.Size = new System.Drawing.Size(100, 50);
            this.ButtonTarjeta.TabIndex = 2;
            this.ButtonTarjeta.Text = "TARJETA";
            this.ButtonTarjeta.UseVisualStyleBackColor = true;
            this.ButtonTarjeta.Click += new System.EventHandler(this.ButtonTarjetas_Click);
            this.Controls.Add(this.ButtonTarjeta);
            // 
            // txtTotal
            // 
            this.txtTotal.Location = new System.Drawing.Point(170, 22);
            this.txtTotal.Name = "txtTotal";
            this.txtTotal.Size = new System.Drawing.Size(150, 22);
            this.txtTotal.TabIndex = 37;
            this.txtTotal.Text = "0.00";
            this.txtTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.txtTotal);
            // 
            // Total_Neto
            // 
            this.Total_Neto.Location = new System.Drawing.Point(170, 147);
            this.Total_Neto.Name = "Total_Neto";
            this.Total_Neto.Size = new System.Drawing.Size(150, 22);
            this.Total_Neto.TabIndex = 47;
            this.Total_Neto.Text = "0.00";
            this.Total_Neto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.Total_Neto);
            // 
            // Porcentaje
            // 
            this.Porcentaje.Location = new System.Drawing.Point(170, 97);
            this.Porcentaje.Name = "Porcentaje";
            this.Porcentaje.Size = new System.Drawing.Size(150, 22);
            this.Porcentaje.TabIndex = 43;
            this.Porcentaje.Text = "0.00";
            this.Porcentaje.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.Porcentaje);
            // 
            // buttonAgregar
            // 
            this.buttonAgregar.Location = new System.Drawing.Point(885, 115);
            this.buttonAgregar.Name = "buttonAgregar";
            this.buttonAgregar.Size = new System.Drawing.Size(120, 45);
            this.buttonAgregar.Text = "AGREGAR";
            this.Controls.Add(this.buttonAgregar);
            this.buttonAgregar.Click += new System.EventHandler(this.buttonAgregar_Click);
            // 
            // txtRazonSocial
            // 
            this.txtRazonSocial.Location = new System.Drawing.Point(120, 369);
            this.txtRazonSocial.Name = "txtRazonSocial";
            this.txtRazonSocial.Size = new System.Drawing.Size(305, 22);
            this.txtRazonSocial.TabIndex = 16;
            this.txtRazonSocial.Click += new System.EventHandler(this.txtRazonSocial_Click);
            this.txtRazonSocial.Enter += new System.EventHandler(this.txtRazonSocial_Enter);
            this.txtRazonSocial.TextChanged += new System.EventHandler(this.txtRazonSocial_TextChanged);
            this.Controls.Add(this.txtRazonSocial);
            this.txtRazonSocial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtRazonSocial_KeyPress);
            this.txtRazonSocial.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtRazonSocial_KeyUp);
            this.txtRazonSocial.Leave += new System.EventHandler(this.txtRazonSocial_Leave);
            this.txtRazonSocial.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtRazonSocial_MouseClick);
            // 
            // numero_4
            // 
            this.numero_4.Location = new System.Drawing.Point(120, 342);
            this.numero_4.Name = "numero_4";
            this.numero_4.Size = new System.Drawing.Size(200, 24);
            this.numero_4.TabIndex = 61;
            this.Controls.Add(this.numero_4);
            this.numero_4.TextChanged += new System.EventHandler(this.numero_4_TextChanged);
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(545, 600);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(105, 50);
            this.button9.TabIndex = 78;
            this.button9.Text = "DESCUENTO";
            this.button9.UseVisualStyleBackColor = true;
            this.Controls.Add(this.button9);
            this.button9.Click += new System.EventHandler(this.button9_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(430, 340);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(100, 26);
            this.button1.TabIndex = 14;
            this.button1.Text = "BUSCAR";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.Controls.Add(this.button1);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(270, 295);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(80, 40);
            this.button2.TabIndex = 8;
            this.button2.Text = "Bs / $us";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.Controls.Add(this.button2);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(445, 295);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(85, 40);
            this.button4.TabIndex = 10;
            this.button4.Text = "QUITAR";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            this.Controls.Add(this.button4);
            // 
            // button12
            // 
            this.button12.Location = new System.Drawing.Point(655, 600);
            this.button12.Name = "button12";
            this.button12.Size = new System.Drawing.Size(105, 50);
            this.button12.TabIndex = 79;
            this.button12.Text = "VALES";
            this.button12.UseVisualStyleBackColor = true;
            this.Controls.Add(this.button12);
            this.button12.Click += new System.EventHandler(this.button12_Click);
            // 
            // txtMontoEntregadoBs
            // 
            this.txtMontoEntregadoBs.Location = new System.Drawing.Point(10, 20);
            this.txtMontoEntregadoBs.Name = "txtMontoEntregadoBs";
            this.txtMontoEntregadoBs.Size = new System.Drawing.Size(310, 26);
            this.groupBox1.Controls.Add(this.txtMontoEntregadoBs);
            // 
            // fac
            // 
            this.fac.AutoSize = true;
            this.fac.BackColor = System.Drawing.Color.Transparent;
            this.fac.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.fac.Location = new System.Drawing.Point(562, 579);
            this.fac.Name = "lblFacComputarizada";
            this.fac.Size = new System.Drawing.Size(17, 20);
            this.fac.TabIndex = 35;
            this.fac.Text = "  ";
            this.Controls.Add(this.fac);
            // 
            // button10
            // 
            this.button10.Location = new System.Drawing.Point(205, 142);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(115, 40);
            this.button10.TabIndex = 73;
            this.button10.Text = "TECLADO";
            this.button10.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.button10);
            // 
            // buttonCancelar
            // 
            this.buttonCancelar.Location = new System.Drawing.Point(885, 192);
            this.buttonCancelar.Name = "buttonCancelar";
            this.buttonCancelar.Size = new System.Drawing.Size(120, 45);
            this.buttonCancelar.Text = "CANCELAR";
            this.Controls.Add(this.buttonCancelar);
            this.buttonCancelar.Click += new System.EventHandler(this.buttonCancelar_Click);
            // 
            // buttonCuentasPorCobrar
            // 
            this.buttonCuentasPorCobrar.Location = new System.Drawing.Point(10, 295);
            this.buttonCuentasPorCobrar.Name = "buttonCuentasPorCobrar";
            this.buttonCuentasPorCobrar.Size = new System.Drawing.Size(150, 40);
            this.buttonCuentasPorCobrar.TabIndex = 6;
            this.buttonCuentasPorCobrar.Text = "CUENTAS POR COBRAR";
            this.buttonCuentasPorCobrar.UseVisualStyleBackColor = true;
            this.Controls.Add(this.buttonCuentasPorCobrar);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 345);
            this.label13.Name = "label13";
            this.label13.TabIndex = 11;
            this.label13.Text = "N.I.T / C.I. Nº";
            this.Controls.Add(this.label13);
            // 
            // CostoE
            // 
            this.CostoE.AutoSize = true;
            this.CostoE.Location = new System.Drawing.Point(10, 540);
            this.CostoE.Name = "CostoE";
            this.CostoE.TabIndex = 30;
            this.CostoE.Text = "Costo de envío";
            this.Controls.Add(this.CostoE);
            // 
            // txtCostodeEnvio
            // 
            this.txtCostodeEnvio.Location = new System.Drawing.Point(120, 537);
            this.txtCostodeEnvio.Name = "txtCostodeEnvio";
            this.txtCostodeEnvio.Size = new System.Drawing.Size(100, 22);
            this.txtCostodeEnvio.TabIndex = 31;
            this.Controls.Add(this.txtCostodeEnvio);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(170, 175);
            this.label15.Name = "label15";
            this.label15.TabIndex = 49;
            this.label15.Text = "Monto";
            this.groupBox4.Controls.Add(this.label15);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 372);
            this.label14.Name = "label14";
            this.label14.TabIndex = 15;
            this.label14.Text = "Razón Social";
            this.Controls.Add(this.label14);
            // 
            // registrar
            // 
            this.registrar.Location = new System.Drawing.Point(230, 535);
            this.registrar.Name = "registrar";
            this.registrar.Size = new System.Drawing.Size(100, 26);
            this.registrar.TabIndex = 32;
            this.registrar.Text = "REGISTRAR";
            this.registrar.UseVisualStyleBackColor = true;
            this.Controls.Add(this.registrar);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(10, 426);
            this.label16.Name = "label16";
            this.label16.TabIndex = 21;
            this.label16.Text = "Nombre";
            this.Controls.Add(this.label16);
            // 
            // txtsaldo
            // 
            this.txtsaldo.Location = new System.Drawing.Point(420, 537);
            this.txtsaldo.Name = "txtsaldo";
            this.txtsaldo.Size = new System.Drawing.Size(110, 22);
            this.txtsaldo.TabIndex = 34;
            this.Controls.Add(this.txtsaldo);
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(10, 650);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 45);
            this.groupBox2.TabIndex = 88;
            this.groupBox2.Text = "Cliente";
            this.Controls.Add(this.groupBox2);
            // 
            // p2
            // 
            this.p2.Location = new System.Drawing.Point(130, 18);
            this.p2.Name = "p2";
            this.p2.Size = new System.Drawing.Size(110, 20);
            this.p2.TabIndex = 90;
            this.p2.Text = "Personal";
            this.groupBox2.Controls.Add(this.p2);
            // 
            // p1
            // 
            this.p1.Location = new System.Drawing.Point(10, 18);
            this.p1.Name = "p1";
            this.p1.Size = new System.Drawing.Size(110, 20);
            this.p1.TabIndex = 89;
            this.p1.Text = "Cliente";
            this.groupBox2.Controls.Add(this.p1);
            // 
            // radioButton1
            // 
            this.radioButton1.Location = new System.Drawing.Point(10, 18);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(70, 20);
            this.radioButton1.TabIndex = 92;
            this.radioButton1.Text = "Bs";
            this.groupBox3.Controls.Add(this.radioButton1);
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(275, 650);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(160, 45);
            this.groupBox3.TabIndex = 91;
            this.Controls.Add(this.groupBox3);
            // 
            // radioButton2
            // 
            this.radioButton2.Location = new System.Drawing.Point(80, 18);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(70, 20);
            this.radioButton2.TabIndex = 93;
            this.radioButton2.Text = "$us";
            this.groupBox3.Controls.Add(this.radioButton2);
            // 
            // groupBox5
            // 
            this.groupBox5.Location = new System.Drawing.Point(440, 650);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(100, 45);
            this.groupBox5.TabIndex = 94;
            this.Controls.Add(this.groupBox5);
            // 
            // txtSinIceTotal
            // 
            this.txtSinIceTotal.Location = new System.Drawing.Point(170, 72);
            this.txtSinIceTotal.Name = "txtSinIceTotal";
            this.txtSinIceTotal.Size = new System.Drawing.Size(150, 22);
            this.txtSinIceTotal.TabIndex = 41;
            this.txtSinIceTotal.Text = "0.00";
            this.txtSinIceTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.txtSinIceTotal);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 75);
            this.label18.Name = "label18";
            this.label18.TabIndex = 40;
            this.label18.Text = "Total sin ICE";
            this.groupBox4.Controls.Add(this.label18);
            // 
            // txtIce
            // 
            this.txtIce.Location = new System.Drawing.Point(170, 47);
            this.txtIce.Name = "txtIce";
            this.txtIce.Size = new System.Drawing.Size(150, 22);
            this.txtIce.TabIndex = 39;
            this.txtIce.Text = "0.00";
            this.txtIce.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.txtIce);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(10, 50);
            this.label17.Name = "label17";
            this.label17.TabIndex = 38;
            this.label17.Text = "ICE";
            this.groupBox4.Controls.Add(this.label17);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(350, 625);
            this.label20.Name = "label20";
            this.label20.TabIndex = 87;
            this.Controls.Add(this.label20);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(265, 625);
            this.label19.Name = "label19";
            this.label19.TabIndex = 86;
            this.Controls.Add(this.label19);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(10, 399);
            this.label21.Name = "label21";
            this.label21.TabIndex = 17;
            this.label21.Text = "Complemento";
            this.Controls.Add(this.label21);
            // 
            // butcerrar
            // 
            this.butcerrar.Location = new System.Drawing.Point(885, 241);
            this.butcerrar.Name = "butcerrar";
            this.butcerrar.Size = new System.Drawing.Size(120, 45);
            this.butcerrar.Text = "butcerrar";
            this.butcerrar.Visible = false;
            this.Controls.Add(this.butcerrar);
            // 
            // txtDescuentoAdicional
            // 
            this.txtDescuentoAdicional.Location = new System.Drawing.Point(170, 122);
            this.txtDescuentoAdicional.Name = "txtDescuentoAdicional";
            this.txtDescuentoAdicional.Size = new System.Drawing.Size(150, 22);
            this.txtDescuentoAdicional.TabIndex = 45;
            this.txtDescuentoAdicional.Text = "0.00";
            this.txtDescuentoAdicional.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.txtDescuentoAdicional);
            // 
            // lblDescuentoAdicional
            // 
            this.lblDescuentoAdicional.AutoSize = true;
            this.lblDescuentoAdicional.Location = new System.Drawing.Point(10, 125);
            this.lblDescuentoAdicional.Name = "lblDescuentoAdicional";
            this.lblDescuentoAdicional.TabIndex = 44;
            this.lblDescuentoAdicional.Text = "Descuento adicional";
            this.groupBox4.Controls.Add(this.lblDescuentoAdicional);
            // 
            // buttonGifcard
            // 
            this.buttonGifcard.Location = new System.Drawing.Point(325, 240);
            this.buttonGifcard.Name = "buttonGifcard";
            this.buttonGifcard.Size = new System.Drawing.Size(100, 50);
            this.buttonGifcard.TabIndex = 4;
            this.buttonGifcard.Text = "GIFT CARD";
            this.buttonGifcard.UseVisualStyleBackColor = true;
            this.Controls.Add(this.buttonGifcard);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(10, 20);
            this.label22.Name = "label22";
            this.label22.TabIndex = 26;
            this.label22.Text = "Inicial";
            this.gbxNroTarjeta.Controls.Add(this.label22);
            // 
            // txtComplementoCi
            // 
            this.txtComplementoCi.Location = new System.Drawing.Point(120, 396);
            this.txtComplementoCi.Name = "txtComplementoCi";
            this.txtComplementoCi.Size = new System.Drawing.Size(80, 22);
            this.txtComplementoCi.TabIndex = 18;
            this.Controls.Add(this.txtComplementoCi);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(10, 453);
            this.label25.Name = "label25";
            this.label25.TabIndex = 23;
            this.label25.Text = "Correo";
            this.Controls.Add(this.label25);
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(120, 450);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(305, 22);
            this.txtEmail.TabIndex = 24;
            this.Controls.Add(this.txtEmail);
            // 
            // gbxNroTarjeta
            // 
            this.gbxNroTarjeta.Location = new System.Drawing.Point(10, 480);
            this.gbxNroTarjeta.Name = "gbxNroTarjeta";
            this.gbxNroTarjeta.Size = new System.Drawing.Size(420, 50);
            this.gbxNroTarjeta.TabIndex = 25;
            this.gbxNroTarjeta.Text = "Nº de tarjeta";
            this.Controls.Add(this.gbxNroTarjeta);
            // 
            // txtNroTarjetaInicial
            // 
            this.txtNroTarjetaInicial.Location = new System.Drawing.Point(60, 17);
            this.txtNroTarjetaInicial.Name = "txtNroTarjetaInicial";
            this.txtNroTarjetaInicial.Size = new System.Drawing.Size(100, 22);
            this.txtNroTarjetaInicial.TabIndex = 27;
            this.gbxNroTarjeta.Controls.Add(this.txtNroTarjetaInicial);
            // 
            // txtNroTarjetaFinal
            // 
            this.txtNroTarjetaFinal.Location = new System.Drawing.Point(220, 17);
            this.txtNroTarjetaFinal.Name = "txtNroTarjetaFinal";
            this.txtNroTarjetaFinal.Size = new System.Drawing.Size(100, 22);
            this.txtNroTarjetaFinal.TabIndex = 29;
            this.gbxNroTarjeta.Controls.Add(this.txtNroTarjetaFinal);
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(170, 20);
            this.label23.Name = "label23";
            this.label23.TabIndex = 28;
            this.label23.Text = "Final";
            this.gbxNroTarjeta.Controls.Add(this.label23);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 25);
            this.label4.Name = "label4";
            this.label4.TabIndex = 36;
            this.label4.Text = "Total";
            this.groupBox4.Controls.Add(this.label4);
            // 
            // rbtTDOdoc
            // 
            this.rbtTDOdoc.Location = new System.Drawing.Point(885, 290);
            this.rbtTDOdoc.Name = "rbtTDOdoc";
            this.rbtTDOdoc.Size = new System.Drawing.Size(120, 45);
            this.rbtTDOdoc.Text = "rbtTDOdoc";
            this.Controls.Add(this.rbtTDOdoc);
            // 
            // rbtTDCi
            // 
            this.rbtTDCi.Location = new System.Drawing.Point(885, 339);
            this.rbtTDCi.Name = "rbtTDCi";
            this.rbtTDCi.Size = new System.Drawing.Size(120, 45);
            this.rbtTDCi.Text = "rbtTDCi";
            this.Controls.Add(this.rbtTDCi);
            // 
            // rbtTDNit
            // 
            this.rbtTDNit.Location = new System.Drawing.Point(885, 388);
            this.rbtTDNit.Name = "rbtTDNit";
            this.rbtTDNit.Size = new System.Drawing.Size(120, 45);
            this.rbtTDNit.Text = "rbtTDNit";
            this.Controls.Add(this.rbtTDNit);
            // 
            // lblMoneda
            // 
            this.lblMoneda.AutoSize = true;
            this.lblMoneda.Location = new System.Drawing.Point(10, 300);
            this.lblMoneda.Name = "lblMoneda";
            this.lblMoneda.TabIndex = 58;
            this.lblMoneda.Text = "BOLIVIANOS";
            this.groupBox4.Controls.Add(this.lblMoneda);
            // 
            // CamFacturarExpress
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(1024, 740);
            this.Name = "CamFacturarExpress";
            this.Text = "CamFacturarExpress";
            this.Load += new System.EventHandler(this.Facturar_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Facturar_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
