using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class MenuVentaVistaPrevia : System.Windows.Forms.Form
    {
        #region "Windows Form Designer generated code"

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MenuVentaVistaPrevia));
            this.btn_1 = new System.Windows.Forms.Button();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.btn_2 = new System.Windows.Forms.Button();
            this.btn_3 = new System.Windows.Forms.Button();
            this.btn_4 = new System.Windows.Forms.Button();
            this.btn_5 = new System.Windows.Forms.Button();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblTituloIce = new System.Windows.Forms.Label();
            this.Ice = new System.Windows.Forms.Label();
            this.gbxCantidadMayorista = new System.Windows.Forms.GroupBox();
            this.lblDetalle = new System.Windows.Forms.Label();
            this.lblCodigoProductoDetalle = new System.Windows.Forms.Label();
            this.lblProductoDetalle = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtCantUnitaria = new System.Windows.Forms.TextBox();
            this.AceptarCantMayoris = new System.Windows.Forms.Button();
            this.txtCantMayorista = new System.Windows.Forms.TextBox();
            this.gbxCantidadComboEspecial = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.AceptarCantCombo = new System.Windows.Forms.Button();
            this.txtCantComboEspecial = new System.Windows.Forms.TextBox();
            this.RetornaDelivery = new System.Windows.Forms.Button();
            this.Saldo = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Literal = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Bs = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grid1 = new FlexCell.Grid();
            this.gbxCombo = new System.Windows.Forms.GroupBox();
            this.lblCodPadre2 = new System.Windows.Forms.Label();
            this.lblCodigoPadre = new System.Windows.Forms.Label();
            this.lblProducto2 = new System.Windows.Forms.Label();
            this.lblProducto1 = new System.Windows.Forms.Label();
            this.bsalircombo = new System.Windows.Forms.Button();
            this.trackBar3 = new System.Windows.Forms.TrackBar();
            this.btn_40 = new System.Windows.Forms.Button();
            this.btn_39 = new System.Windows.Forms.Button();
            this.btn_38 = new System.Windows.Forms.Button();
            this.btn_37 = new System.Windows.Forms.Button();
            this.btn_36 = new System.Windows.Forms.Button();
            this.btn_35 = new System.Windows.Forms.Button();
            this.btn_34 = new System.Windows.Forms.Button();
            this.btn_33 = new System.Windows.Forms.Button();
            this.btn_32 = new System.Windows.Forms.Button();
            this.btn_31 = new System.Windows.Forms.Button();
            this.button26 = new System.Windows.Forms.Button();
            this.b6 = new System.Windows.Forms.Button();
            this.b5 = new System.Windows.Forms.Button();
            this.b1 = new System.Windows.Forms.Button();
            this.ButtonExtras = new System.Windows.Forms.Button();
            this.btn_46 = new System.Windows.Forms.Button();
            this.btn_14 = new System.Windows.Forms.Button();
            this.btn_13 = new System.Windows.Forms.Button();
            this.btn_12 = new System.Windows.Forms.Button();
            this.btn_10 = new System.Windows.Forms.Button();
            this.btn_9 = new System.Windows.Forms.Button();
            this.btn_8 = new System.Windows.Forms.Button();
            this.btn_7 = new System.Windows.Forms.Button();
            this.trackBar2 = new System.Windows.Forms.TrackBar();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.btn_11 = new System.Windows.Forms.Button();
            this.btn_6 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.LOCAL = new System.Windows.Forms.Button();
            this.LLEVAR = new System.Windows.Forms.Button();
            this.btnCambiarDestino = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.gbxComboEspecial = new System.Windows.Forms.GroupBox();
            this.trackBar4 = new System.Windows.Forms.TrackBar();
            this.btn_45 = new System.Windows.Forms.Button();
            this.btn_44 = new System.Windows.Forms.Button();
            this.btn_43 = new System.Windows.Forms.Button();
            this.btn_42 = new System.Windows.Forms.Button();
            this.btn_41 = new System.Windows.Forms.Button();
            this.btn_26 = new System.Windows.Forms.Button();
            this.btn_21 = new System.Windows.Forms.Button();
            this.btn_29 = new System.Windows.Forms.Button();
            this.btn_30 = new System.Windows.Forms.Button();
            this.btn_28 = new System.Windows.Forms.Button();
            this.btn_27 = new System.Windows.Forms.Button();
            this.btn_17 = new System.Windows.Forms.Button();
            this.btn_25 = new System.Windows.Forms.Button();
            this.btn_18 = new System.Windows.Forms.Button();
            this.btn_24 = new System.Windows.Forms.Button();
            this.btn_19 = new System.Windows.Forms.Button();
            this.btn_23 = new System.Windows.Forms.Button();
            this.btn_20 = new System.Windows.Forms.Button();
            this.btn_22 = new System.Windows.Forms.Button();
            this.btn_16 = new System.Windows.Forms.Button();
            this.btn_15 = new System.Windows.Forms.Button();
            this.Hora = new System.Windows.Forms.Label();
            this.Fecha = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.cachedcrtZonas1 = new VelleLio.Reportes.CachedcrtZonas();
            this.cachedCrystalReport11 = new VelleLio.Reportes.CachedCrystalReport1();
            this.cachedCrystalReport12 = new VelleLio.Reportes.CachedCrystalReport1();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.gbxCantidadMayorista.SuspendLayout();
            this.gbxCantidadComboEspecial.SuspendLayout();
            this.gbxCombo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.gbxComboEspecial.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_1
            // 
            this.btn_1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_1.Location = new System.Drawing.Point(12, 29);
            this.btn_1.Name = "btn_1";
            this.btn_1.Size = new System.Drawing.Size(80, 80);
            this.btn_1.TabIndex = 0;
            this.btn_1.UseVisualStyleBackColor = true;
            this.btn_1.Click += new System.EventHandler(this.btn_1_Click);
            // 
            // trackBar1
            // 
            this.trackBar1.LargeChange = 1;
            this.trackBar1.Location = new System.Drawing.Point(12, 118);
            this.trackBar1.Minimum = 1;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trackBar1.Size = new System.Drawing.Size(449, 45);
            this.trackBar1.TabIndex = 3;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar1.Value = 1;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            // 
            // btn_2
            // 
            this.btn_2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_2.Location = new System.Drawing.Point(103, 29);
            this.btn_2.Name = "btn_2";
            this.btn_2.Size = new System.Drawing.Size(80, 80);
            this.btn_2.TabIndex = 4;
            this.btn_2.UseVisualStyleBackColor = true;
            // 
            // btn_3
            // 
            this.btn_3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_3.Location = new System.Drawing.Point(194, 29);
            this.btn_3.Name = "btn_3";
            this.btn_3.Size = new System.Drawing.Size(80, 80);
            this.btn_3.TabIndex = 5;
            this.btn_3.UseVisualStyleBackColor = true;
            // 
            // btn_4
            // 
            this.btn_4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_4.Location = new System.Drawing.Point(285, 29);
            this.btn_4.Name = "btn_4";
            this.btn_4.Size = new System.Drawing.Size(80, 80);
            this.btn_4.TabIndex = 6;
            this.btn_4.UseVisualStyleBackColor = true;
            // 
            // btn_5
            // 
            this.btn_5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_5.Location = new System.Drawing.Point(376, 29);
            this.btn_5.Name = "btn_5";
            this.btn_5.Size = new System.Drawing.Size(80, 80);
            this.btn_5.TabIndex = 7;
            this.btn_5.UseVisualStyleBackColor = true;
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(3, 16);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 567);
            this.splitter1.TabIndex = 0;
            this.splitter1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.SteelBlue;
            this.groupBox1.Controls.Add(this.lblTituloIce);
            this.groupBox1.Controls.Add(this.Ice);
            this.groupBox1.Controls.Add(this.gbxCantidadMayorista);
            this.groupBox1.Controls.Add(this.gbxCantidadComboEspecial);
            this.groupBox1.Controls.Add(this.RetornaDelivery);
            this.groupBox1.Controls.Add(this.Saldo);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.Literal);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.Bs);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.grid1);
            this.groupBox1.Controls.Add(this.splitter1);
            this.groupBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupBox1.Location = new System.Drawing.Point(-8, -11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(487, 586);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // lblTituloIce
            // 
            this.lblTituloIce.AutoSize = true;
            this.lblTituloIce.BackColor = System.Drawing.Color.SteelBlue;
            this.lblTituloIce.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTituloIce.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblTituloIce.Location = new System.Drawing.Point(218, 530);
            this.lblTituloIce.Name = "lblTituloIce";
            this.lblTituloIce.Size = new System.Drawing.Size(33, 22);
            this.lblTituloIce.TabIndex = 156;
            this.lblTituloIce.Text = "Ice";
            // 
            // Ice
            // 
            this.Ice.AutoSize = true;
            this.Ice.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Ice.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Ice.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.Ice.Location = new System.Drawing.Point(257, 530);
            this.Ice.Name = "Ice";
            this.Ice.Size = new System.Drawing.Size(33, 22);
            this.Ice.TabIndex = 155;
            this.Ice.Text = "ice";
            // 
            // gbxCantidadMayorista
            // 
            this.gbxCantidadMayorista.BackColor = System.Drawing.Color.Transparent;
            this.gbxCantidadMayorista.Controls.Add(this.lblDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.lblCodigoProductoDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.lblProductoDetalle);
            this.gbxCantidadMayorista.Controls.Add(this.label6);
            this.gbxCantidadMayorista.Controls.Add(this.label5);
            this.gbxCantidadMayorista.Controls.Add(this.txtCantUnitaria);
            this.gbxCantidadMayorista.Controls.Add(this.AceptarCantMayoris);
            this.gbxCantidadMayorista.Controls.Add(this.txtCantMayorista);
            this.gbxCantidadMayorista.Location = new System.Drawing.Point(102, 183);
            this.gbxCantidadMayorista.Name = "gbxCantidadMayorista";
            this.gbxCantidadMayorista.Size = new System.Drawing.Size(336, 179);
            this.gbxCantidadMayorista.TabIndex = 154;
            this.gbxCantidadMayorista.TabStop = false;
            this.gbxCantidadMayorista.Visible = false;
            // 
            // lblDetalle
            // 
            this.lblDetalle.AutoSize = true;
            this.lblDetalle.BackColor = System.Drawing.Color.SteelBlue;
            this.lblDetalle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDetalle.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblDetalle.Location = new System.Drawing.Point(17, 38);
            this.lblDetalle.Name = "lblDetalle";
            this.lblDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblDetalle.TabIndex = 50;
            this.lblDetalle.Text = "Label0";
            // 
            // lblCodigoProductoDetalle
            // 
            this.lblCodigoProductoDetalle.AutoSize = true;
            this.lblCodigoProductoDetalle.BackColor = System.Drawing.Color.SteelBlue;
            this.lblCodigoProductoDetalle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodigoProductoDetalle.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblCodigoProductoDetalle.Location = new System.Drawing.Point(17, 13);
            this.lblCodigoProductoDetalle.Name = "lblCodigoProductoDetalle";
            this.lblCodigoProductoDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblCodigoProductoDetalle.TabIndex = 49;
            this.lblCodigoProductoDetalle.Text = "Label0";
            // 
            // lblProductoDetalle
            // 
            this.lblProductoDetalle.AutoSize = true;
            this.lblProductoDetalle.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProductoDetalle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProductoDetalle.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblProductoDetalle.Location = new System.Drawing.Point(74, 13);
            this.lblProductoDetalle.Name = "lblProductoDetalle";
            this.lblProductoDetalle.Size = new System.Drawing.Size(51, 18);
            this.lblProductoDetalle.TabIndex = 48;
            this.lblProductoDetalle.Text = "Label0";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label6.Location = new System.Drawing.Point(189, 59);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(117, 17);
            this.label6.TabIndex = 6;
            this.label6.Text = "Cantidad Unitaria";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label5.Location = new System.Drawing.Point(16, 59);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(129, 17);
            this.label5.TabIndex = 5;
            this.label5.Text = "Cantidad Mayorista";
            // 
            // txtCantUnitaria
            // 
            this.txtCantUnitaria.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCantUnitaria.Location = new System.Drawing.Point(192, 84);
            this.txtCantUnitaria.MaxLength = 10;
            this.txtCantUnitaria.Name = "txtCantUnitaria";
            this.txtCantUnitaria.Size = new System.Drawing.Size(128, 45);
            this.txtCantUnitaria.TabIndex = 2;
            this.txtCantUnitaria.Text = "0";
            this.txtCantUnitaria.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCantUnitaria_KeyPress);
            this.txtCantUnitaria.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCantUnitaria_KeyUp);
            // 
            // AceptarCantMayoris
            // 
            this.AceptarCantMayoris.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.AceptarCantMayoris.Location = new System.Drawing.Point(120, 140);
            this.AceptarCantMayoris.Name = "AceptarCantMayoris";
            this.AceptarCantMayoris.Size = new System.Drawing.Size(92, 27);
            this.AceptarCantMayoris.TabIndex = 3;
            this.AceptarCantMayoris.Text = "&Aceptar";
            this.AceptarCantMayoris.UseVisualStyleBackColor = true;
            this.AceptarCantMayoris.Click += new System.EventHandler(this.AceptarCantMayoris_Click);
            // 
            // txtCantMayorista
            // 
            this.txtCantMayorista.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCantMayorista.Location = new System.Drawing.Point(19, 84);
            this.txtCantMayorista.MaxLength = 10;
            this.txtCantMayorista.Name = "txtCantMayorista";
            this.txtCantMayorista.Size = new System.Drawing.Size(128, 45);
            this.txtCantMayorista.TabIndex = 1;
            this.txtCantMayorista.Text = "0";
            this.txtCantMayorista.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCantMayorista_KeyPress);
            this.txtCantMayorista.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCantMayorista_KeyUp);
            // 
            // gbxCantidadComboEspecial
            // 
            this.gbxCantidadComboEspecial.BackColor = System.Drawing.Color.Transparent;
            this.gbxCantidadComboEspecial.Controls.Add(this.label12);
            this.gbxCantidadComboEspecial.Controls.Add(this.AceptarCantCombo);
            this.gbxCantidadComboEspecial.Controls.Add(this.txtCantComboEspecial);
            this.gbxCantidadComboEspecial.Location = new System.Drawing.Point(235, 256);
            this.gbxCantidadComboEspecial.Name = "gbxCantidadComboEspecial";
            this.gbxCantidadComboEspecial.Size = new System.Drawing.Size(183, 152);
            this.gbxCantidadComboEspecial.TabIndex = 153;
            this.gbxCantidadComboEspecial.TabStop = false;
            this.gbxCantidadComboEspecial.Visible = false;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.label12.Location = new System.Drawing.Point(41, 21);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(79, 13);
            this.label12.TabIndex = 3;
            this.label12.Text = "Digite Cantidad";
            // 
            // AceptarCantCombo
            // 
            this.AceptarCantCombo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.AceptarCantCombo.Location = new System.Drawing.Point(45, 112);
            this.AceptarCantCombo.Name = "AceptarCantCombo";
            this.AceptarCantCombo.Size = new System.Drawing.Size(75, 23);
            this.AceptarCantCombo.TabIndex = 1;
            this.AceptarCantCombo.Text = "&Aceptar";
            this.AceptarCantCombo.UseVisualStyleBackColor = true;
            this.AceptarCantCombo.Click += new System.EventHandler(this.AceptarCantCombo_Click);
            // 
            // txtCantComboEspecial
            // 
            this.txtCantComboEspecial.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCantComboEspecial.Location = new System.Drawing.Point(26, 53);
            this.txtCantComboEspecial.MaxLength = 10;
            this.txtCantComboEspecial.Name = "txtCantComboEspecial";
            this.txtCantComboEspecial.Size = new System.Drawing.Size(128, 53);
            this.txtCantComboEspecial.TabIndex = 0;
            this.txtCantComboEspecial.Text = "1.00";
            this.txtCantComboEspecial.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCantComboEspecial_KeyPress);
            this.txtCantComboEspecial.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtCantComboEspecial_KeyUp);
            // 
            // RetornaDelivery
            // 
            this.RetornaDelivery.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.RetornaDelivery.Location = new System.Drawing.Point(20, 15);
            this.RetornaDelivery.Name = "RetornaDelivery";
            this.RetornaDelivery.Size = new System.Drawing.Size(449, 22);
            this.RetornaDelivery.TabIndex = 8;
            this.RetornaDelivery.Text = "<----------------------------------------------------------------------------------------------------------------------------";
            this.RetornaDelivery.UseVisualStyleBackColor = true;
            this.RetornaDelivery.Visible = false;
            this.RetornaDelivery.Click += new System.EventHandler(this.button3_Click_1);
            // 
            // Saldo
            // 
            this.Saldo.AutoSize = true;
            this.Saldo.BackColor = System.Drawing.Color.SteelBlue;
            this.Saldo.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Saldo.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.Saldo.Location = new System.Drawing.Point(108, 535);
            this.Saldo.Name = "Saldo";
            this.Saldo.Size = new System.Drawing.Size(40, 18);
            this.Saldo.TabIndex = 7;
            this.Saldo.Text = "        ";
            this.Saldo.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.SteelBlue;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label3.Location = new System.Drawing.Point(12, 532);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(102, 22);
            this.label3.TabIndex = 6;
            this.label3.Text = "Saldo Vale:";
            this.label3.Visible = false;
            // 
            // Literal
            // 
            this.Literal.AutoSize = true;
            this.Literal.BackColor = System.Drawing.Color.SteelBlue;
            this.Literal.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Literal.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.Literal.Location = new System.Drawing.Point(53, 558);
            this.Literal.Name = "Literal";
            this.Literal.Size = new System.Drawing.Size(30, 18);
            this.Literal.TabIndex = 5;
            this.Literal.Text = "Bs.";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.SteelBlue;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label2.Location = new System.Drawing.Point(12, 554);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(47, 22);
            this.label2.TabIndex = 4;
            this.label2.Text = "Son:";
            // 
            // Bs
            // 
            this.Bs.AutoSize = true;
            this.Bs.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Bs.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Bs.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.Bs.Location = new System.Drawing.Point(399, 530);
            this.Bs.Name = "Bs";
            this.Bs.Size = new System.Drawing.Size(0, 22);
            this.Bs.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.SteelBlue;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.label1.Location = new System.Drawing.Point(342, 530);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 22);
            this.label1.TabIndex = 2;
            this.label1.Text = "Total";
            // 
            // grid1
            // 
            this.grid1.BackColorBkg = System.Drawing.Color.White;
            this.grid1.CheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.CheckedImage")));
            this.grid1.Cols = 21;
            this.grid1.DefaultFont = new System.Drawing.Font("Tahoma", 10F);
            this.grid1.DefaultRowHeight = ((short)(20));
            this.grid1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grid1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.grid1.Location = new System.Drawing.Point(20, 180);
            this.grid1.MultiSelect = false;
            this.grid1.Name = "grid1";
            this.grid1.Rows = 1;
            this.grid1.SelectionMode = FlexCell.SelectionModeEnum.ByRow;
            this.grid1.Size = new System.Drawing.Size(457, 344);
            this.grid1.TabIndex = 1;
            this.grid1.UncheckedImage = ((System.Drawing.Bitmap)(resources.GetObject("grid1.UncheckedImage")));
            this.grid1.Click += new FlexCell.Grid.ClickEventHandler(this.grid1_Click);
            // 
            // gbxCombo
            // 
            this.gbxCombo.BackColor = System.Drawing.Color.Transparent;
            this.gbxCombo.Controls.Add(this.lblCodPadre2);
            this.gbxCombo.Controls.Add(this.lblCodigoPadre);
            this.gbxCombo.Controls.Add(this.lblProducto2);
            this.gbxCombo.Controls.Add(this.lblProducto1);
            this.gbxCombo.Controls.Add(this.bsalircombo);
            this.gbxCombo.Controls.Add(this.trackBar3);
            this.gbxCombo.Controls.Add(this.btn_40);
            this.gbxCombo.Controls.Add(this.btn_39);
            this.gbxCombo.Controls.Add(this.btn_38);
            this.gbxCombo.Controls.Add(this.btn_37);
            this.gbxCombo.Controls.Add(this.btn_36);
            this.gbxCombo.Controls.Add(this.btn_35);
            this.gbxCombo.Controls.Add(this.btn_34);
            this.gbxCombo.Controls.Add(this.btn_33);
            this.gbxCombo.Controls.Add(this.btn_32);
            this.gbxCombo.Controls.Add(this.btn_31);
            this.gbxCombo.Location = new System.Drawing.Point(27, 318);
            this.gbxCombo.Name = "gbxCombo";
            this.gbxCombo.Size = new System.Drawing.Size(515, 266);
            this.gbxCombo.TabIndex = 36;
            this.gbxCombo.TabStop = false;
            this.gbxCombo.Visible = false;
            // 
            // lblCodPadre2
            // 
            this.lblCodPadre2.AutoSize = true;
            this.lblCodPadre2.BackColor = System.Drawing.Color.SteelBlue;
            this.lblCodPadre2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodPadre2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblCodPadre2.Location = new System.Drawing.Point(91, 247);
            this.lblCodPadre2.Name = "lblCodPadre2";
            this.lblCodPadre2.Size = new System.Drawing.Size(64, 22);
            this.lblCodPadre2.TabIndex = 50;
            this.lblCodPadre2.Text = "Label0";
            this.lblCodPadre2.Visible = false;
            // 
            // lblCodigoPadre
            // 
            this.lblCodigoPadre.AutoSize = true;
            this.lblCodigoPadre.BackColor = System.Drawing.Color.SteelBlue;
            this.lblCodigoPadre.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodigoPadre.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblCodigoPadre.Location = new System.Drawing.Point(21, 248);
            this.lblCodigoPadre.Name = "lblCodigoPadre";
            this.lblCodigoPadre.Size = new System.Drawing.Size(64, 22);
            this.lblCodigoPadre.TabIndex = 49;
            this.lblCodigoPadre.Text = "Label0";
            this.lblCodigoPadre.Visible = false;
            // 
            // lblProducto2
            // 
            this.lblProducto2.AutoSize = true;
            this.lblProducto2.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProducto2.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProducto2.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblProducto2.Location = new System.Drawing.Point(20, 219);
            this.lblProducto2.Name = "lblProducto2";
            this.lblProducto2.Size = new System.Drawing.Size(64, 22);
            this.lblProducto2.TabIndex = 48;
            this.lblProducto2.Text = "Label0";
            // 
            // lblProducto1
            // 
            this.lblProducto1.AutoSize = true;
            this.lblProducto1.BackColor = System.Drawing.Color.SteelBlue;
            this.lblProducto1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProducto1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.lblProducto1.Location = new System.Drawing.Point(20, 190);
            this.lblProducto1.Name = "lblProducto1";
            this.lblProducto1.Size = new System.Drawing.Size(64, 22);
            this.lblProducto1.TabIndex = 47;
            this.lblProducto1.Text = "Label0";
            // 
            // bsalircombo
            // 
            this.bsalircombo.BackColor = System.Drawing.SystemColors.Control;
            this.bsalircombo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bsalircombo.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.bsalircombo.Location = new System.Drawing.Point(370, 182);
            this.bsalircombo.Name = "bsalircombo";
            this.bsalircombo.Size = new System.Drawing.Size(80, 80);
            this.bsalircombo.TabIndex = 46;
            this.bsalircombo.Text = "SALIR COMBOS";
            this.bsalircombo.UseVisualStyleBackColor = false;
            this.bsalircombo.Click += new System.EventHandler(this.bsalircombo_Click);
            // 
            // trackBar3
            // 
            this.trackBar3.BackColor = System.Drawing.SystemColors.Control;
            this.trackBar3.LargeChange = 1;
            this.trackBar3.Location = new System.Drawing.Point(461, 12);
            this.trackBar3.Minimum = 1;
            this.trackBar3.Name = "trackBar3";
            this.trackBar3.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBar3.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trackBar3.RightToLeftLayout = true;
            this.trackBar3.Size = new System.Drawing.Size(45, 176);
            this.trackBar3.TabIndex = 45;
            this.trackBar3.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar3.Value = 1;
            this.trackBar3.Scroll += new System.EventHandler(this.trackBar3_Scroll);
            // 
            // btn_40
            // 
            this.btn_40.BackColor = System.Drawing.SystemColors.Control;
            this.btn_40.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_40.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_40.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_40.Location = new System.Drawing.Point(370, 97);
            this.btn_40.Name = "btn_40";
            this.btn_40.Size = new System.Drawing.Size(80, 80);
            this.btn_40.TabIndex = 44;
            this.btn_40.UseVisualStyleBackColor = false;
            // 
            // btn_39
            // 
            this.btn_39.BackColor = System.Drawing.SystemColors.Control;
            this.btn_39.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_39.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_39.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_39.Location = new System.Drawing.Point(277, 97);
            this.btn_39.Name = "btn_39";
            this.btn_39.Size = new System.Drawing.Size(80, 80);
            this.btn_39.TabIndex = 43;
            this.btn_39.UseVisualStyleBackColor = false;
            // 
            // btn_38
            // 
            this.btn_38.BackColor = System.Drawing.SystemColors.Control;
            this.btn_38.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_38.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_38.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_38.Location = new System.Drawing.Point(186, 97);
            this.btn_38.Name = "btn_38";
            this.btn_38.Size = new System.Drawing.Size(80, 80);
            this.btn_38.TabIndex = 42;
            this.btn_38.UseVisualStyleBackColor = false;
            // 
            // btn_37
            // 
            this.btn_37.BackColor = System.Drawing.SystemColors.Control;
            this.btn_37.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_37.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_37.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_37.Location = new System.Drawing.Point(95, 97);
            this.btn_37.Name = "btn_37";
            this.btn_37.Size = new System.Drawing.Size(80, 80);
            this.btn_37.TabIndex = 41;
            this.btn_37.UseVisualStyleBackColor = false;
            // 
            // btn_36
            // 
            this.btn_36.BackColor = System.Drawing.SystemColors.Control;
            this.btn_36.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_36.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_36.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_36.Location = new System.Drawing.Point(6, 97);
            this.btn_36.Name = "btn_36";
            this.btn_36.Size = new System.Drawing.Size(80, 80);
            this.btn_36.TabIndex = 40;
            this.btn_36.UseVisualStyleBackColor = false;
            // 
            // btn_35
            // 
            this.btn_35.BackColor = System.Drawing.SystemColors.Control;
            this.btn_35.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_35.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_35.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_35.Location = new System.Drawing.Point(370, 12);
            this.btn_35.Name = "btn_35";
            this.btn_35.Size = new System.Drawing.Size(80, 80);
            this.btn_35.TabIndex = 39;
            this.btn_35.UseVisualStyleBackColor = false;
            // 
            // btn_34
            // 
            this.btn_34.BackColor = System.Drawing.SystemColors.Control;
            this.btn_34.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_34.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_34.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_34.Location = new System.Drawing.Point(277, 12);
            this.btn_34.Name = "btn_34";
            this.btn_34.Size = new System.Drawing.Size(80, 80);
            this.btn_34.TabIndex = 38;
            this.btn_34.UseVisualStyleBackColor = false;
            // 
            // btn_33
            // 
            this.btn_33.BackColor = System.Drawing.SystemColors.Control;
            this.btn_33.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_33.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_33.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_33.Location = new System.Drawing.Point(186, 12);
            this.btn_33.Name = "btn_33";
            this.btn_33.Size = new System.Drawing.Size(80, 80);
            this.btn_33.TabIndex = 37;
            this.btn_33.UseVisualStyleBackColor = false;
            // 
            // btn_32
            // 
            this.btn_32.BackColor = System.Drawing.SystemColors.Control;
            this.btn_32.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_32.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_32.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_32.Location = new System.Drawing.Point(95, 12);
            this.btn_32.Name = "btn_32";
            this.btn_32.Size = new System.Drawing.Size(80, 80);
            this.btn_32.TabIndex = 36;
            this.btn_32.UseVisualStyleBackColor = false;
            // 
            // btn_31
            // 
            this.btn_31.BackColor = System.Drawing.SystemColors.Control;
            this.btn_31.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_31.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_31.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_31.Location = new System.Drawing.Point(6, 12);
            this.btn_31.Name = "btn_31";
            this.btn_31.Size = new System.Drawing.Size(80, 80);
            this.btn_31.TabIndex = 35;
            this.btn_31.UseVisualStyleBackColor = false;
            // 
            // button26
            // 
            this.button26.Location = new System.Drawing.Point(909, 580);
            this.button26.Name = "button26";
            this.button26.Size = new System.Drawing.Size(80, 80);
            this.button26.TabIndex = 39;
            this.button26.Text = "SALIR";
            this.button26.UseVisualStyleBackColor = true;
            this.button26.Click += new System.EventHandler(this.button26_Click);
            // 
            // b6
            // 
            this.b6.Location = new System.Drawing.Point(453, 581);
            this.b6.Name = "b6";
            this.b6.Size = new System.Drawing.Size(80, 80);
            this.b6.TabIndex = 36;
            this.b6.Text = "LIMPIAR TODO";
            this.b6.UseVisualStyleBackColor = true;
            this.b6.Click += new System.EventHandler(this.button29_Click);
            // 
            // b5
            // 
            this.b5.Location = new System.Drawing.Point(363, 581);
            this.b5.Name = "b5";
            this.b5.Size = new System.Drawing.Size(80, 80);
            this.b5.TabIndex = 35;
            this.b5.Text = "ANULAR ITEM";
            this.b5.UseVisualStyleBackColor = true;
            this.b5.Click += new System.EventHandler(this.button30_Click);
            // 
            // b1
            // 
            this.b1.Location = new System.Drawing.Point(94, 581);
            this.b1.Name = "b1";
            this.b1.Size = new System.Drawing.Size(80, 80);
            this.b1.TabIndex = 41;
            this.b1.Text = "PRUEBA DE IMPRESION";
            this.b1.UseVisualStyleBackColor = true;
            this.b1.Click += new System.EventHandler(this.button34_Click);
            // 
            // ButtonExtras
            // 
            this.ButtonExtras.Enabled = false;
            this.ButtonExtras.Location = new System.Drawing.Point(2, 580);
            this.ButtonExtras.Name = "ButtonExtras";
            this.ButtonExtras.Size = new System.Drawing.Size(80, 80);
            this.ButtonExtras.TabIndex = 40;
            this.ButtonExtras.Text = "PRESAS Y SABORES";
            this.ButtonExtras.UseVisualStyleBackColor = true;
            this.ButtonExtras.Click += new System.EventHandler(this.ButtonExtras_Click);
            // 
            // btn_46
            // 
            this.btn_46.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_46.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_46.Location = new System.Drawing.Point(390, 440);
            this.btn_46.Name = "btn_46";
            this.btn_46.Size = new System.Drawing.Size(85, 85);
            this.btn_46.TabIndex = 39;
            this.btn_46.UseVisualStyleBackColor = true;
            this.btn_46.Visible = false;
            // 
            // btn_14
            // 
            this.btn_14.BackColor = System.Drawing.SystemColors.Control;
            this.btn_14.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_14.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_14.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_14.Location = new System.Drawing.Point(299, 160);
            this.btn_14.Name = "btn_14";
            this.btn_14.Size = new System.Drawing.Size(80, 80);
            this.btn_14.TabIndex = 17;
            this.btn_14.UseVisualStyleBackColor = false;
            // 
            // btn_13
            // 
            this.btn_13.BackColor = System.Drawing.SystemColors.Control;
            this.btn_13.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_13.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_13.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_13.Location = new System.Drawing.Point(208, 160);
            this.btn_13.Name = "btn_13";
            this.btn_13.Size = new System.Drawing.Size(80, 80);
            this.btn_13.TabIndex = 16;
            this.btn_13.UseVisualStyleBackColor = false;
            // 
            // btn_12
            // 
            this.btn_12.BackColor = System.Drawing.SystemColors.Control;
            this.btn_12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_12.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_12.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_12.Location = new System.Drawing.Point(117, 160);
            this.btn_12.Name = "btn_12";
            this.btn_12.Size = new System.Drawing.Size(80, 80);
            this.btn_12.TabIndex = 15;
            this.btn_12.UseVisualStyleBackColor = false;
            // 
            // btn_10
            // 
            this.btn_10.BackColor = System.Drawing.SystemColors.Control;
            this.btn_10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_10.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_10.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_10.Location = new System.Drawing.Point(390, 76);
            this.btn_10.Name = "btn_10";
            this.btn_10.Size = new System.Drawing.Size(80, 80);
            this.btn_10.TabIndex = 13;
            this.btn_10.UseVisualStyleBackColor = false;
            // 
            // btn_9
            // 
            this.btn_9.BackColor = System.Drawing.SystemColors.Control;
            this.btn_9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_9.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_9.Location = new System.Drawing.Point(299, 76);
            this.btn_9.Name = "btn_9";
            this.btn_9.Size = new System.Drawing.Size(80, 80);
            this.btn_9.TabIndex = 12;
            this.btn_9.UseVisualStyleBackColor = false;
            // 
            // btn_8
            // 
            this.btn_8.BackColor = System.Drawing.SystemColors.Control;
            this.btn_8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_8.Location = new System.Drawing.Point(208, 76);
            this.btn_8.Name = "btn_8";
            this.btn_8.Size = new System.Drawing.Size(80, 80);
            this.btn_8.TabIndex = 11;
            this.btn_8.UseVisualStyleBackColor = false;
            // 
            // btn_7
            // 
            this.btn_7.BackColor = System.Drawing.SystemColors.Control;
            this.btn_7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_7.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_7.Location = new System.Drawing.Point(117, 76);
            this.btn_7.Name = "btn_7";
            this.btn_7.Size = new System.Drawing.Size(80, 80);
            this.btn_7.TabIndex = 10;
            this.btn_7.UseVisualStyleBackColor = false;
            // 
            // trackBar2
            // 
            this.trackBar2.LargeChange = 1;
            this.trackBar2.Location = new System.Drawing.Point(481, 76);
            this.trackBar2.Minimum = 1;
            this.trackBar2.Name = "trackBar2";
            this.trackBar2.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBar2.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trackBar2.Size = new System.Drawing.Size(45, 449);
            this.trackBar2.TabIndex = 9;
            this.trackBar2.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar2.Value = 1;
            this.trackBar2.Scroll += new System.EventHandler(this.trackBar2_Scroll);
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(3, 16);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 568);
            this.splitter2.TabIndex = 0;
            this.splitter2.TabStop = false;
            // 
            // btn_11
            // 
            this.btn_11.BackColor = System.Drawing.SystemColors.Control;
            this.btn_11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_11.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_11.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_11.Location = new System.Drawing.Point(26, 160);
            this.btn_11.Name = "btn_11";
            this.btn_11.Size = new System.Drawing.Size(80, 80);
            this.btn_11.TabIndex = 35;
            this.btn_11.UseVisualStyleBackColor = false;
            // 
            // btn_6
            // 
            this.btn_6.BackColor = System.Drawing.SystemColors.Control;
            this.btn_6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_6.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_6.Location = new System.Drawing.Point(26, 76);
            this.btn_6.Name = "btn_6";
            this.btn_6.Size = new System.Drawing.Size(80, 80);
            this.btn_6.TabIndex = 34;
            this.btn_6.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.Control;
            this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button1.Location = new System.Drawing.Point(460, 24);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(66, 38);
            this.button1.TabIndex = 40;
            this.button1.Text = "TECLADO";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.btnTeclado_Click);
            // 
            // LOCAL
            // 
            this.LOCAL.BackColor = System.Drawing.Color.DodgerBlue;
            this.LOCAL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LOCAL.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.LOCAL.Location = new System.Drawing.Point(20, 19);
            this.LOCAL.Name = "LOCAL";
            this.LOCAL.Size = new System.Drawing.Size(68, 38);
            this.LOCAL.TabIndex = 41;
            this.LOCAL.Text = "LOCAL";
            this.LOCAL.UseVisualStyleBackColor = false;
            // 
            // LLEVAR
            // 
            this.LLEVAR.BackColor = System.Drawing.Color.Red;
            this.LLEVAR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LLEVAR.ForeColor = System.Drawing.Color.White;
            this.LLEVAR.Location = new System.Drawing.Point(20, 19);
            this.LLEVAR.Name = "LLEVAR";
            this.LLEVAR.Size = new System.Drawing.Size(68, 38);
            this.LLEVAR.TabIndex = 42;
            this.LLEVAR.Text = "PARA LLEVAR";
            this.LLEVAR.UseVisualStyleBackColor = false;
            this.LLEVAR.Visible = false;
            // 
            // btnCambiarDestino
            // 
            this.btnCambiarDestino.BackColor = System.Drawing.SystemColors.Control;
            this.btnCambiarDestino.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnCambiarDestino.Location = new System.Drawing.Point(94, 19);
            this.btnCambiarDestino.Name = "btnCambiarDestino";
            this.btnCambiarDestino.Size = new System.Drawing.Size(75, 39);
            this.btnCambiarDestino.TabIndex = 45;
            this.btnCambiarDestino.Text = "Cambiar Destino";
            this.btnCambiarDestino.UseVisualStyleBackColor = false;
            this.btnCambiarDestino.Click += new System.EventHandler(this.btnCambiarDestino_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.SteelBlue;
            this.groupBox2.Controls.Add(this.gbxCombo);
            this.groupBox2.Controls.Add(this.gbxComboEspecial);
            this.groupBox2.Controls.Add(this.btn_26);
            this.groupBox2.Controls.Add(this.btn_21);
            this.groupBox2.Controls.Add(this.btn_29);
            this.groupBox2.Controls.Add(this.btn_30);
            this.groupBox2.Controls.Add(this.btn_28);
            this.groupBox2.Controls.Add(this.btn_27);
            this.groupBox2.Controls.Add(this.btn_17);
            this.groupBox2.Controls.Add(this.btn_25);
            this.groupBox2.Controls.Add(this.btn_18);
            this.groupBox2.Controls.Add(this.btn_24);
            this.groupBox2.Controls.Add(this.btn_19);
            this.groupBox2.Controls.Add(this.btn_23);
            this.groupBox2.Controls.Add(this.btn_20);
            this.groupBox2.Controls.Add(this.btn_22);
            this.groupBox2.Controls.Add(this.btn_16);
            this.groupBox2.Controls.Add(this.btn_15);
            this.groupBox2.Controls.Add(this.Hora);
            this.groupBox2.Controls.Add(this.Fecha);
            this.groupBox2.Controls.Add(this.btnCambiarDestino);
            this.groupBox2.Controls.Add(this.LLEVAR);
            this.groupBox2.Controls.Add(this.LOCAL);
            this.groupBox2.Controls.Add(this.button1);
            this.groupBox2.Controls.Add(this.btn_6);
            this.groupBox2.Controls.Add(this.btn_11);
            this.groupBox2.Controls.Add(this.splitter2);
            this.groupBox2.Controls.Add(this.trackBar2);
            this.groupBox2.Controls.Add(this.btn_7);
            this.groupBox2.Controls.Add(this.btn_8);
            this.groupBox2.Controls.Add(this.btn_9);
            this.groupBox2.Controls.Add(this.btn_10);
            this.groupBox2.Controls.Add(this.btn_12);
            this.groupBox2.Controls.Add(this.btn_13);
            this.groupBox2.Controls.Add(this.btn_14);
            this.groupBox2.Controls.Add(this.btn_46);
            this.groupBox2.Controls.Add(this.pictureBox1);
            this.groupBox2.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupBox2.Location = new System.Drawing.Point(459, -12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(530, 587);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Enter += new System.EventHandler(this.groupBox2_Enter);
            // 
            // gbxComboEspecial
            // 
            this.gbxComboEspecial.BackColor = System.Drawing.Color.Transparent;
            this.gbxComboEspecial.Controls.Add(this.trackBar4);
            this.gbxComboEspecial.Controls.Add(this.btn_45);
            this.gbxComboEspecial.Controls.Add(this.btn_44);
            this.gbxComboEspecial.Controls.Add(this.btn_43);
            this.gbxComboEspecial.Controls.Add(this.btn_42);
            this.gbxComboEspecial.Controls.Add(this.btn_41);
            this.gbxComboEspecial.Location = new System.Drawing.Point(25, 213);
            this.gbxComboEspecial.Name = "gbxComboEspecial";
            this.gbxComboEspecial.Size = new System.Drawing.Size(515, 110);
            this.gbxComboEspecial.TabIndex = 50;
            this.gbxComboEspecial.TabStop = false;
            this.gbxComboEspecial.Visible = false;
            // 
            // trackBar4
            // 
            this.trackBar4.BackColor = System.Drawing.SystemColors.Control;
            this.trackBar4.LargeChange = 1;
            this.trackBar4.Location = new System.Drawing.Point(461, 12);
            this.trackBar4.Minimum = 1;
            this.trackBar4.Name = "trackBar4";
            this.trackBar4.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBar4.RightToLeftLayout = true;
            this.trackBar4.Size = new System.Drawing.Size(45, 80);
            this.trackBar4.TabIndex = 45;
            this.trackBar4.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBar4.Value = 1;
            this.trackBar4.Scroll += new System.EventHandler(this.trackBar4_Scroll);
            // 
            // btn_45
            // 
            this.btn_45.BackColor = System.Drawing.SystemColors.Control;
            this.btn_45.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_45.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_45.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_45.Location = new System.Drawing.Point(370, 12);
            this.btn_45.Name = "btn_45";
            this.btn_45.Size = new System.Drawing.Size(80, 80);
            this.btn_45.TabIndex = 39;
            this.btn_45.UseVisualStyleBackColor = false;
            // 
            // btn_44
            // 
            this.btn_44.BackColor = System.Drawing.SystemColors.Control;
            this.btn_44.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_44.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_44.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_44.Location = new System.Drawing.Point(277, 12);
            this.btn_44.Name = "btn_44";
            this.btn_44.Size = new System.Drawing.Size(80, 80);
            this.btn_44.TabIndex = 38;
            this.btn_44.UseVisualStyleBackColor = false;
            // 
            // btn_43
            // 
            this.btn_43.BackColor = System.Drawing.SystemColors.Control;
            this.btn_43.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_43.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_43.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_43.Location = new System.Drawing.Point(186, 12);
            this.btn_43.Name = "btn_43";
            this.btn_43.Size = new System.Drawing.Size(80, 80);
            this.btn_43.TabIndex = 37;
            this.btn_43.UseVisualStyleBackColor = false;
            // 
            // btn_42
            // 
            this.btn_42.BackColor = System.Drawing.SystemColors.Control;
            this.btn_42.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_42.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_42.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_42.Location = new System.Drawing.Point(95, 12);
            this.btn_42.Name = "btn_42";
            this.btn_42.Size = new System.Drawing.Size(80, 80);
            this.btn_42.TabIndex = 36;
            this.btn_42.UseVisualStyleBackColor = false;
            // 
            // btn_41
            // 
            this.btn_41.BackColor = System.Drawing.SystemColors.Control;
            this.btn_41.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_41.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_41.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_41.Location = new System.Drawing.Point(6, 12);
            this.btn_41.Name = "btn_41";
            this.btn_41.Size = new System.Drawing.Size(80, 80);
            this.btn_41.TabIndex = 35;
            this.btn_41.UseVisualStyleBackColor = false;
            // 
            // btn_26
            // 
            this.btn_26.BackColor = System.Drawing.SystemColors.Control;
            this.btn_26.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_26.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_26.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_26.Location = new System.Drawing.Point(26, 413);
            this.btn_26.Name = "btn_26";
            this.btn_26.Size = new System.Drawing.Size(80, 80);
            this.btn_26.TabIndex = 64;
            this.btn_26.UseVisualStyleBackColor = false;
            // 
            // btn_21
            // 
            this.btn_21.BackColor = System.Drawing.SystemColors.Control;
            this.btn_21.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_21.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_21.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_21.Location = new System.Drawing.Point(26, 329);
            this.btn_21.Name = "btn_21";
            this.btn_21.Size = new System.Drawing.Size(80, 80);
            this.btn_21.TabIndex = 63;
            this.btn_21.UseVisualStyleBackColor = false;
            // 
            // btn_29
            // 
            this.btn_29.BackColor = System.Drawing.SystemColors.Control;
            this.btn_29.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_29.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_29.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_29.Location = new System.Drawing.Point(299, 413);
            this.btn_29.Name = "btn_29";
            this.btn_29.Size = new System.Drawing.Size(80, 80);
            this.btn_29.TabIndex = 61;
            this.btn_29.UseVisualStyleBackColor = false;
            // 
            // btn_30
            // 
            this.btn_30.BackColor = System.Drawing.SystemColors.Control;
            this.btn_30.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_30.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_30.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_30.Location = new System.Drawing.Point(390, 413);
            this.btn_30.Name = "btn_30";
            this.btn_30.Size = new System.Drawing.Size(80, 80);
            this.btn_30.TabIndex = 62;
            this.btn_30.UseVisualStyleBackColor = false;
            // 
            // btn_28
            // 
            this.btn_28.BackColor = System.Drawing.SystemColors.Control;
            this.btn_28.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_28.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_28.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_28.Location = new System.Drawing.Point(208, 413);
            this.btn_28.Name = "btn_28";
            this.btn_28.Size = new System.Drawing.Size(80, 80);
            this.btn_28.TabIndex = 60;
            this.btn_28.UseVisualStyleBackColor = false;
            // 
            // btn_27
            // 
            this.btn_27.BackColor = System.Drawing.SystemColors.Control;
            this.btn_27.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_27.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_27.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_27.Location = new System.Drawing.Point(117, 413);
            this.btn_27.Name = "btn_27";
            this.btn_27.Size = new System.Drawing.Size(80, 80);
            this.btn_27.TabIndex = 59;
            this.btn_27.UseVisualStyleBackColor = false;
            // 
            // btn_17
            // 
            this.btn_17.BackColor = System.Drawing.SystemColors.Control;
            this.btn_17.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_17.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_17.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_17.Location = new System.Drawing.Point(117, 245);
            this.btn_17.Name = "btn_17";
            this.btn_17.Size = new System.Drawing.Size(80, 80);
            this.btn_17.TabIndex = 51;
            this.btn_17.UseVisualStyleBackColor = false;
            // 
            // btn_25
            // 
            this.btn_25.BackColor = System.Drawing.SystemColors.Control;
            this.btn_25.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_25.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_25.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_25.Location = new System.Drawing.Point(390, 329);
            this.btn_25.Name = "btn_25";
            this.btn_25.Size = new System.Drawing.Size(80, 80);
            this.btn_25.TabIndex = 58;
            this.btn_25.UseVisualStyleBackColor = false;
            // 
            // btn_18
            // 
            this.btn_18.BackColor = System.Drawing.SystemColors.Control;
            this.btn_18.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_18.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_18.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_18.Location = new System.Drawing.Point(208, 245);
            this.btn_18.Name = "btn_18";
            this.btn_18.Size = new System.Drawing.Size(80, 80);
            this.btn_18.TabIndex = 52;
            this.btn_18.UseVisualStyleBackColor = false;
            // 
            // btn_24
            // 
            this.btn_24.BackColor = System.Drawing.SystemColors.Control;
            this.btn_24.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_24.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_24.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_24.Location = new System.Drawing.Point(299, 329);
            this.btn_24.Name = "btn_24";
            this.btn_24.Size = new System.Drawing.Size(80, 80);
            this.btn_24.TabIndex = 57;
            this.btn_24.UseVisualStyleBackColor = false;
            // 
            // btn_19
            // 
            this.btn_19.BackColor = System.Drawing.SystemColors.Control;
            this.btn_19.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_19.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_19.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_19.Location = new System.Drawing.Point(299, 245);
            this.btn_19.Name = "btn_19";
            this.btn_19.Size = new System.Drawing.Size(80, 80);
            this.btn_19.TabIndex = 53;
            this.btn_19.UseVisualStyleBackColor = false;
            // 
            // btn_23
            // 
            this.btn_23.BackColor = System.Drawing.SystemColors.Control;
            this.btn_23.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_23.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_23.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_23.Location = new System.Drawing.Point(208, 329);
            this.btn_23.Name = "btn_23";
            this.btn_23.Size = new System.Drawing.Size(80, 80);
            this.btn_23.TabIndex = 56;
            this.btn_23.UseVisualStyleBackColor = false;
            // 
            // btn_20
            // 
            this.btn_20.BackColor = System.Drawing.SystemColors.Control;
            this.btn_20.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_20.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_20.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_20.Location = new System.Drawing.Point(390, 245);
            this.btn_20.Name = "btn_20";
            this.btn_20.Size = new System.Drawing.Size(80, 80);
            this.btn_20.TabIndex = 54;
            this.btn_20.UseVisualStyleBackColor = false;
            // 
            // btn_22
            // 
            this.btn_22.BackColor = System.Drawing.SystemColors.Control;
            this.btn_22.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_22.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_22.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_22.Location = new System.Drawing.Point(117, 329);
            this.btn_22.Name = "btn_22";
            this.btn_22.Size = new System.Drawing.Size(80, 80);
            this.btn_22.TabIndex = 55;
            this.btn_22.UseVisualStyleBackColor = false;
            // 
            // btn_16
            // 
            this.btn_16.BackColor = System.Drawing.SystemColors.Control;
            this.btn_16.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_16.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_16.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_16.Location = new System.Drawing.Point(26, 244);
            this.btn_16.Name = "btn_16";
            this.btn_16.Size = new System.Drawing.Size(80, 80);
            this.btn_16.TabIndex = 50;
            this.btn_16.UseVisualStyleBackColor = false;
            // 
            // btn_15
            // 
            this.btn_15.BackColor = System.Drawing.SystemColors.Control;
            this.btn_15.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_15.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.7F);
            this.btn_15.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btn_15.Location = new System.Drawing.Point(390, 160);
            this.btn_15.Name = "btn_15";
            this.btn_15.Size = new System.Drawing.Size(80, 80);
            this.btn_15.TabIndex = 46;
            this.btn_15.UseVisualStyleBackColor = false;
            // 
            // Hora
            // 
            this.Hora.AutoSize = true;
            this.Hora.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Hora.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Hora.Location = new System.Drawing.Point(389, 33);
            this.Hora.Name = "Hora";
            this.Hora.Size = new System.Drawing.Size(39, 17);
            this.Hora.TabIndex = 49;
            this.Hora.Text = "Hora";
            // 
            // Fecha
            // 
            this.Fecha.AutoSize = true;
            this.Fecha.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Fecha.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Fecha.Location = new System.Drawing.Point(175, 33);
            this.Fecha.Name = "Fecha";
            this.Fecha.Size = new System.Drawing.Size(47, 17);
            this.Fecha.TabIndex = 48;
            this.Fecha.Text = "Fecha";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(20, 76);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(455, 449);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // MenuVentaVistaPrevia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(989, 662);
            this.Controls.Add(this.b1);
            this.Controls.Add(this.ButtonExtras);
            this.Controls.Add(this.button26);
            this.Controls.Add(this.b6);
            this.Controls.Add(this.b5);
            this.Controls.Add(this.btn_5);
            this.Controls.Add(this.btn_4);
            this.Controls.Add(this.btn_3);
            this.Controls.Add(this.btn_2);
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.btn_1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MenuVentaVistaPrevia";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Ventas Pre y Post - Pago";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MenuVentaVistaPrevia_FormClosing);
            this.Load += new System.EventHandler(this.MenuVentaVistaPrevia_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbxCantidadMayorista.ResumeLayout(false);
            this.gbxCantidadMayorista.PerformLayout();
            this.gbxCantidadComboEspecial.ResumeLayout(false);
            this.gbxCantidadComboEspecial.PerformLayout();
            this.gbxCombo.ResumeLayout(false);
            this.gbxCombo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar2)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbxComboEspecial.ResumeLayout(false);
            this.gbxComboEspecial.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
