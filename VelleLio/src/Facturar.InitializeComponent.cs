using System;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class Facturar : Form
    {
        /// <summary>
        /// Crea los controles que usa el código de Facturar (cobro, totales y teclado numérico)
        /// y los enlaza con sus manejadores.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grid1 = new FlexCell.Grid();
            this.ButtonEfectivo = new System.Windows.Forms.Button();
            this.ButtonTarjeta = new System.Windows.Forms.Button();
            this.ButtonQR = new System.Windows.Forms.Button();
            this.buttonGifcard = new System.Windows.Forms.Button();
            this.buttonDelivery = new System.Windows.Forms.Button();
            this.buttonCuentasPorCobrar = new System.Windows.Forms.Button();
            this.butValesAdd = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.numero_1 = new System.Windows.Forms.TextBox();
            this.cmbNIT = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.txtRazonSocial = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.txtComplementoCi = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.cmbTipoDocumento = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtNombre = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.gbxNroTarjeta = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtNroTarjetaInicial = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.txtNroTarjetaFinal = new System.Windows.Forms.TextBox();
            this.CostoE = new System.Windows.Forms.Label();
            this.txtCostodeEnvio = new System.Windows.Forms.TextBox();
            this.registrar = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.txtsaldo = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTotal = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.txtIce = new System.Windows.Forms.TextBox();
            this.label18 = new System.Windows.Forms.Label();
            this.txtSinIceTotal = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.Porcentaje = new System.Windows.Forms.TextBox();
            this.lblDescuentoAdicional = new System.Windows.Forms.Label();
            this.txtDescuentoAdicional = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Total_Neto = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numero_2 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.numero_3 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.numero_5 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Cambio_Descuento = new System.Windows.Forms.TextBox();
            this.lblMoneda = new System.Windows.Forms.Label();
            this.txtCambio = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numero_4 = new System.Windows.Forms.TextBox();
            this.btn_7 = new System.Windows.Forms.Button();
            this.btn_8 = new System.Windows.Forms.Button();
            this.btn_9 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.btn_4 = new System.Windows.Forms.Button();
            this.btn_5 = new System.Windows.Forms.Button();
            this.btn_6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.btn_1 = new System.Windows.Forms.Button();
            this.btn_2 = new System.Windows.Forms.Button();
            this.btn_3 = new System.Windows.Forms.Button();
            this.button10 = new System.Windows.Forms.Button();
            this.btn_10 = new System.Windows.Forms.Button();
            this.btn_11 = new System.Windows.Forms.Button();
            this.btn_12 = new System.Windows.Forms.Button();
            this.numero_6 = new System.Windows.Forms.TextBox();
            this.button9 = new System.Windows.Forms.Button();
            this.button12 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.lblFacComputarizada = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.p1 = new System.Windows.Forms.RadioButton();
            this.p2 = new System.Windows.Forms.RadioButton();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.gbxTipoImpresion = new System.Windows.Forms.GroupBox();
            this.chkFacturaCorta = new System.Windows.Forms.CheckBox();
            this.gbxNroTarjeta.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.gbxTipoImpresion.SuspendLayout();
            this.SuspendLayout();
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
            // ButtonQR
            // 
            this.ButtonQR.Location = new System.Drawing.Point(220, 240);
            this.ButtonQR.Name = "ButtonQR";
            this.ButtonQR.Size = new System.Drawing.Size(100, 50);
            this.ButtonQR.TabIndex = 3;
            this.ButtonQR.Text = "PAGO QR";
            this.ButtonQR.UseVisualStyleBackColor = true;
            this.Controls.Add(this.ButtonQR);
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
            // buttonDelivery
            // 
            this.buttonDelivery.Location = new System.Drawing.Point(430, 240);
            this.buttonDelivery.Name = "buttonDelivery";
            this.buttonDelivery.Size = new System.Drawing.Size(100, 50);
            this.buttonDelivery.TabIndex = 5;
            this.buttonDelivery.Text = "DELIVERY";
            this.buttonDelivery.UseVisualStyleBackColor = true;
            this.Controls.Add(this.buttonDelivery);
            // 
            // buttonCuentasPorCobrar
            // 
            this.buttonCuentasPorCobrar.Location = new System.Drawing.Point(10, 295);
            this.buttonCuentasPorCobrar.Name = "buttonCuentasPorCobrar";
            this.buttonCuentasPorCobrar.Size = new System.Drawing.Size(150, 40);
            this.buttonCuentasPorCobrar.TabIndex = 6;
            this.buttonCuentasPorCobrar.Text = "CUENTAS POR COBRAR";
            this.buttonCuentasPorCobrar.UseVisualStyleBackColor = true;
            this.buttonCuentasPorCobrar.Click += new System.EventHandler(this.buttonCuentasPorCobrar_Click);
            this.Controls.Add(this.buttonCuentasPorCobrar);
            // 
            // butValesAdd
            // 
            this.butValesAdd.Location = new System.Drawing.Point(165, 295);
            this.butValesAdd.Name = "butValesAdd";
            this.butValesAdd.Size = new System.Drawing.Size(100, 40);
            this.butValesAdd.TabIndex = 7;
            this.butValesAdd.Text = "VALES";
            this.butValesAdd.UseVisualStyleBackColor = true;
            this.Controls.Add(this.butValesAdd);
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
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(355, 295);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(85, 40);
            this.button3.TabIndex = 9;
            this.button3.Text = "AGREGAR";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            this.Controls.Add(this.button3);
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
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(10, 345);
            this.label13.Name = "label13";
            this.label13.TabIndex = 11;
            this.label13.Text = "N.I.T / C.I. Nº";
            this.Controls.Add(this.label13);
            // 
            // numero_1
            // 
            this.numero_1.Location = new System.Drawing.Point(120, 342);
            this.numero_1.Name = "numero_1";
            this.numero_1.Size = new System.Drawing.Size(140, 22);
            this.numero_1.TabIndex = 12;
            this.Controls.Add(this.numero_1);
            // 
            // cmbNIT
            // 
            this.cmbNIT.Location = new System.Drawing.Point(265, 342);
            this.cmbNIT.Name = "cmbNIT";
            this.cmbNIT.Size = new System.Drawing.Size(160, 22);
            this.cmbNIT.TabIndex = 13;
            this.Controls.Add(this.cmbNIT);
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
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(10, 372);
            this.label14.Name = "label14";
            this.label14.TabIndex = 15;
            this.label14.Text = "Razón Social";
            this.Controls.Add(this.label14);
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
            // txtComplementoCi
            // 
            this.txtComplementoCi.Location = new System.Drawing.Point(120, 396);
            this.txtComplementoCi.Name = "txtComplementoCi";
            this.txtComplementoCi.Size = new System.Drawing.Size(80, 22);
            this.txtComplementoCi.TabIndex = 18;
            this.Controls.Add(this.txtComplementoCi);
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(205, 399);
            this.label24.Name = "label24";
            this.label24.TabIndex = 19;
            this.label24.Text = "Documento";
            this.Controls.Add(this.label24);
            // 
            // cmbTipoDocumento
            // 
            this.cmbTipoDocumento.Location = new System.Drawing.Point(285, 396);
            this.cmbTipoDocumento.Name = "cmbTipoDocumento";
            this.cmbTipoDocumento.Size = new System.Drawing.Size(140, 22);
            this.cmbTipoDocumento.TabIndex = 20;
            this.Controls.Add(this.cmbTipoDocumento);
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
            // txtNombre
            // 
            this.txtNombre.Location = new System.Drawing.Point(120, 423);
            this.txtNombre.Name = "txtNombre";
            this.txtNombre.Size = new System.Drawing.Size(305, 22);
            this.txtNombre.TabIndex = 22;
            this.txtNombre.Click += new System.EventHandler(this.txtNombre_Click);
            this.txtNombre.Enter += new System.EventHandler(this.txtNombre_Enter);
            this.txtNombre.Leave += new System.EventHandler(this.txtNombre_Leave);
            this.txtNombre.TextChanged += new System.EventHandler(this.txtNombre_TextChanged);
            this.Controls.Add(this.txtNombre);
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
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(10, 20);
            this.label22.Name = "label22";
            this.label22.TabIndex = 26;
            this.label22.Text = "Inicial";
            this.gbxNroTarjeta.Controls.Add(this.label22);
            // 
            // txtNroTarjetaInicial
            // 
            this.txtNroTarjetaInicial.Location = new System.Drawing.Point(60, 17);
            this.txtNroTarjetaInicial.Name = "txtNroTarjetaInicial";
            this.txtNroTarjetaInicial.Size = new System.Drawing.Size(100, 22);
            this.txtNroTarjetaInicial.TabIndex = 27;
            this.gbxNroTarjeta.Controls.Add(this.txtNroTarjetaInicial);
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
            // txtNroTarjetaFinal
            // 
            this.txtNroTarjetaFinal.Location = new System.Drawing.Point(220, 17);
            this.txtNroTarjetaFinal.Name = "txtNroTarjetaFinal";
            this.txtNroTarjetaFinal.Size = new System.Drawing.Size(100, 22);
            this.txtNroTarjetaFinal.TabIndex = 29;
            this.gbxNroTarjeta.Controls.Add(this.txtNroTarjetaFinal);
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
            // registrar
            // 
            this.registrar.Location = new System.Drawing.Point(230, 535);
            this.registrar.Name = "registrar";
            this.registrar.Size = new System.Drawing.Size(100, 26);
            this.registrar.TabIndex = 32;
            this.registrar.Text = "REGISTRAR";
            this.registrar.UseVisualStyleBackColor = true;
            this.registrar.Click += new System.EventHandler(this.registrar_Click);
            this.Controls.Add(this.registrar);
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
            // txtsaldo
            // 
            this.txtsaldo.Location = new System.Drawing.Point(420, 537);
            this.txtsaldo.Name = "txtsaldo";
            this.txtsaldo.Size = new System.Drawing.Size(110, 22);
            this.txtsaldo.TabIndex = 34;
            this.Controls.Add(this.txtsaldo);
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
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 25);
            this.label4.Name = "label4";
            this.label4.TabIndex = 36;
            this.label4.Text = "Total";
            this.groupBox4.Controls.Add(this.label4);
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
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(10, 50);
            this.label17.Name = "label17";
            this.label17.TabIndex = 38;
            this.label17.Text = "ICE";
            this.groupBox4.Controls.Add(this.label17);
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
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(10, 75);
            this.label18.Name = "label18";
            this.label18.TabIndex = 40;
            this.label18.Text = "Total sin ICE";
            this.groupBox4.Controls.Add(this.label18);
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
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(10, 100);
            this.label12.Name = "label12";
            this.label12.TabIndex = 42;
            this.label12.Text = "Porcentaje (%)";
            this.groupBox4.Controls.Add(this.label12);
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
            // lblDescuentoAdicional
            // 
            this.lblDescuentoAdicional.AutoSize = true;
            this.lblDescuentoAdicional.Location = new System.Drawing.Point(10, 125);
            this.lblDescuentoAdicional.Name = "lblDescuentoAdicional";
            this.lblDescuentoAdicional.TabIndex = 44;
            this.lblDescuentoAdicional.Text = "Descuento adicional";
            this.groupBox4.Controls.Add(this.lblDescuentoAdicional);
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
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(10, 150);
            this.label3.Name = "label3";
            this.label3.TabIndex = 46;
            this.label3.Text = "Total neto";
            this.groupBox4.Controls.Add(this.label3);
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
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(10, 175);
            this.label11.Name = "label11";
            this.label11.TabIndex = 48;
            this.label11.Text = "Cotización $us";
            this.groupBox4.Controls.Add(this.label11);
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
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 200);
            this.label5.Name = "label5";
            this.label5.TabIndex = 50;
            this.label5.Text = "Bolivianos";
            this.groupBox4.Controls.Add(this.label5);
            // 
            // numero_2
            // 
            this.numero_2.Location = new System.Drawing.Point(170, 197);
            this.numero_2.Name = "numero_2";
            this.numero_2.Size = new System.Drawing.Size(150, 22);
            this.numero_2.TabIndex = 51;
            this.groupBox4.Controls.Add(this.numero_2);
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
            // numero_3
            // 
            this.numero_3.Location = new System.Drawing.Point(170, 222);
            this.numero_3.Name = "numero_3";
            this.numero_3.Size = new System.Drawing.Size(150, 22);
            this.numero_3.TabIndex = 53;
            this.groupBox4.Controls.Add(this.numero_3);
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
            // numero_5
            // 
            this.numero_5.Location = new System.Drawing.Point(170, 247);
            this.numero_5.Name = "numero_5";
            this.numero_5.Size = new System.Drawing.Size(150, 22);
            this.numero_5.TabIndex = 55;
            this.numero_5.Text = "0.00";
            this.numero_5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.groupBox4.Controls.Add(this.numero_5);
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
            // lblMoneda
            // 
            this.lblMoneda.AutoSize = true;
            this.lblMoneda.Location = new System.Drawing.Point(10, 300);
            this.lblMoneda.Name = "lblMoneda";
            this.lblMoneda.TabIndex = 58;
            this.lblMoneda.Text = "BOLIVIANOS";
            this.groupBox4.Controls.Add(this.lblMoneda);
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
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(545, 345);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(330, 250);
            this.groupBox1.TabIndex = 60;
            this.groupBox1.Text = "Monto";
            this.Controls.Add(this.groupBox1);
            // 
            // numero_4
            // 
            this.numero_4.Location = new System.Drawing.Point(10, 20);
            this.numero_4.Name = "numero_4";
            this.numero_4.Size = new System.Drawing.Size(310, 26);
            this.numero_4.TabIndex = 61;
            this.groupBox1.Controls.Add(this.numero_4);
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
            this.btn_5.Click += new System.EventHandler(this.btn_5_Click);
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
            // button10
            // 
            this.button10.Location = new System.Drawing.Point(205, 142);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(115, 40);
            this.button10.TabIndex = 73;
            this.button10.Text = "TECLADO";
            this.button10.UseVisualStyleBackColor = true;
            this.button10.Click += new System.EventHandler(this.button10_Click);
            this.groupBox1.Controls.Add(this.button10);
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
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(765, 600);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(110, 50);
            this.button8.TabIndex = 80;
            this.button8.Text = "FACTURAR";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.button8_Click);
            this.Controls.Add(this.button8);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(765, 655);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(110, 40);
            this.button5.TabIndex = 81;
            this.button5.Text = "CANCELAR";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            this.Controls.Add(this.button5);
            // 
            // lblFacComputarizada
            // 
            this.lblFacComputarizada.AutoSize = true;
            this.lblFacComputarizada.Location = new System.Drawing.Point(10, 600);
            this.lblFacComputarizada.Name = "lblFacComputarizada";
            this.lblFacComputarizada.TabIndex = 82;
            this.lblFacComputarizada.Text = "FACTURA COMPUTARIZADA";
            this.Controls.Add(this.lblFacComputarizada);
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
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(180, 625);
            this.label10.Name = "label10";
            this.label10.TabIndex = 85;
            this.Controls.Add(this.label10);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(265, 625);
            this.label19.Name = "label19";
            this.label19.TabIndex = 86;
            this.Controls.Add(this.label19);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(350, 625);
            this.label20.Name = "label20";
            this.label20.TabIndex = 87;
            this.Controls.Add(this.label20);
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
            // p1
            // 
            this.p1.Location = new System.Drawing.Point(10, 18);
            this.p1.Name = "p1";
            this.p1.Size = new System.Drawing.Size(110, 20);
            this.p1.TabIndex = 89;
            this.p1.Text = "Cliente";
            this.groupBox2.Controls.Add(this.p1);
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
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(275, 650);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(160, 45);
            this.groupBox3.TabIndex = 91;
            this.Controls.Add(this.groupBox3);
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
            // gbxTipoImpresion
            // 
            this.gbxTipoImpresion.Location = new System.Drawing.Point(545, 655);
            this.gbxTipoImpresion.Name = "gbxTipoImpresion";
            this.gbxTipoImpresion.Size = new System.Drawing.Size(215, 40);
            this.gbxTipoImpresion.TabIndex = 95;
            this.gbxTipoImpresion.Text = "Impresión";
            this.Controls.Add(this.gbxTipoImpresion);
            // 
            // chkFacturaCorta
            // 
            this.chkFacturaCorta.Location = new System.Drawing.Point(10, 15);
            this.chkFacturaCorta.Name = "chkFacturaCorta";
            this.chkFacturaCorta.Size = new System.Drawing.Size(190, 20);
            this.chkFacturaCorta.TabIndex = 96;
            this.chkFacturaCorta.Text = "Factura corta";
            this.gbxTipoImpresion.Controls.Add(this.chkFacturaCorta);
            // 
            // Facturar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(885, 705);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Facturar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Facturar";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Facturar_FormClosing);
            this.Load += new System.EventHandler(this.Facturar_Load);
            this.gbxNroTarjeta.ResumeLayout(false);
            this.gbxNroTarjeta.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.gbxTipoImpresion.ResumeLayout(false);
            this.gbxTipoImpresion.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
