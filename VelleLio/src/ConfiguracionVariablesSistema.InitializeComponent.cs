/*
 * Builds the borderless five-tab system settings form and wires its handlers.
 */
using System;
using System.Windows.Forms;

namespace VelleLio
{
    public partial class ConfiguracionVariablesSistema : Form
    {
        /// <summary>
        /// Suspends layout until every control is added, then resumes it once.
        /// </summary>
        private void InitializeComponent()
        {
        	this.label1 = new System.Windows.Forms.Label();
            this.btnAceptar = new System.Windows.Forms.Button();
            this.btnCancelar = new System.Windows.Forms.Button();
            this.cachedCrystalReport11 = new VelleLio.Reportes.CachedCrystalReport1();
            this.cachedCrystalReport12 = new VelleLio.Reportes.CachedCrystalReport1();
            this.panelVariablesSistema = new System.Windows.Forms.TabControl();
            this.General = new System.Windows.Forms.TabPage();
            this.gbxDatosEmpresa = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNit = new System.Windows.Forms.TextBox();
            this.txtCiudad = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtDireccionEmpresa = new System.Windows.Forms.TextBox();
            this.txtActEconom = new System.Windows.Forms.TextBox();
            this.txtNombreEmpresa = new System.Windows.Forms.TextBox();
            this.Central = new System.Windows.Forms.TabPage();
            this.txtDiaTransferencia = new System.Windows.Forms.TextBox();
            this.label45 = new System.Windows.Forms.Label();
            this.groupBox13 = new System.Windows.Forms.GroupBox();
            this.txtInterFacGanadora = new System.Windows.Forms.TextBox();
            this.txtMensajePromocion = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.txtAdminSys = new System.Windows.Forms.TextBox();
            this.label42 = new System.Windows.Forms.Label();
            this.txtPassComanda = new System.Windows.Forms.TextBox();
            this.label41 = new System.Windows.Forms.Label();
            this.groupBox20 = new System.Windows.Forms.GroupBox();
            this.groupBox31 = new System.Windows.Forms.GroupBox();
            this.rbtColumInvN = new System.Windows.Forms.RadioButton();
            this.rbtColumInvS = new System.Windows.Forms.RadioButton();
            this.label59 = new System.Windows.Forms.Label();
            this.groupBox27 = new System.Windows.Forms.GroupBox();
            this.rbtPedidoSemanalN = new System.Windows.Forms.RadioButton();
            this.rbtPedidoSemanalS = new System.Windows.Forms.RadioButton();
            this.label50 = new System.Windows.Forms.Label();
            this.gbxVerificaAutomatica = new System.Windows.Forms.GroupBox();
            this.txtPassConteoAutomaticaConf = new System.Windows.Forms.TextBox();
            this.label43 = new System.Windows.Forms.Label();
            this.gbxExistAutomatica = new System.Windows.Forms.GroupBox();
            this.groupBox22 = new System.Windows.Forms.GroupBox();
            this.rbtHabilitaPassExisAutomaticaN = new System.Windows.Forms.RadioButton();
            this.rbtHabilitaPassExisAutomaticaS = new System.Windows.Forms.RadioButton();
            this.label48 = new System.Windows.Forms.Label();
            this.rbtExistenciaAutomaticaN = new System.Windows.Forms.RadioButton();
            this.rbtExistenciaAutomaticaS = new System.Windows.Forms.RadioButton();
            this.txtPassConteoAutomatica = new System.Windows.Forms.TextBox();
            this.label47 = new System.Windows.Forms.Label();
            this.label44 = new System.Windows.Forms.Label();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.button1 = new System.Windows.Forms.Button();
            this.rbtConteoN = new System.Windows.Forms.RadioButton();
            this.dtpHoraInventario = new System.Windows.Forms.DateTimePicker();
            this.rbtConteoS = new System.Windows.Forms.RadioButton();
            this.label32 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.gbxConfExistenciaM = new System.Windows.Forms.GroupBox();
            this.rbtConfExisSucN = new System.Windows.Forms.RadioButton();
            this.rbtConfExisSucS = new System.Windows.Forms.RadioButton();
            this.label26 = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.rbtFamiliaN = new System.Windows.Forms.RadioButton();
            this.label14 = new System.Windows.Forms.Label();
            this.rbtFamiliaS = new System.Windows.Forms.RadioButton();
            this.gbxExistenciaManana = new System.Windows.Forms.GroupBox();
            this.rbtExisMananaN = new System.Windows.Forms.RadioButton();
            this.rbtExisMananaS = new System.Windows.Forms.RadioButton();
            this.label22 = new System.Windows.Forms.Label();
            this.gbxPedidoManana = new System.Windows.Forms.GroupBox();
            this.rbtPedidoMananaN = new System.Windows.Forms.RadioButton();
            this.rbtPedidoMananaS = new System.Windows.Forms.RadioButton();
            this.label27 = new System.Windows.Forms.Label();
            this.groupBox19 = new System.Windows.Forms.GroupBox();
            this.groupBox32 = new System.Windows.Forms.GroupBox();
            this.rbtMenuSucN = new System.Windows.Forms.RadioButton();
            this.rbtMenuSucS = new System.Windows.Forms.RadioButton();
            this.label61 = new System.Windows.Forms.Label();
            this.groupBox28 = new System.Windows.Forms.GroupBox();
            this.rbtSaldoCxcN = new System.Windows.Forms.RadioButton();
            this.rbtSaldoCxcS = new System.Windows.Forms.RadioButton();
            this.label51 = new System.Windows.Forms.Label();
            this.groupBox26 = new System.Windows.Forms.GroupBox();
            this.rbtPagoCompraN = new System.Windows.Forms.RadioButton();
            this.rbtPagoCompraS = new System.Windows.Forms.RadioButton();
            this.label49 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.rbtContableN = new System.Windows.Forms.RadioButton();
            this.rbtContableS = new System.Windows.Forms.RadioButton();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.rbRecetaN = new System.Windows.Forms.RadioButton();
            this.rbRecetaS = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.rbtPrecioxSucN = new System.Windows.Forms.RadioButton();
            this.rbtPrecioxSucS = new System.Windows.Forms.RadioButton();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox17 = new System.Windows.Forms.GroupBox();
            this.rbtBarrasN = new System.Windows.Forms.RadioButton();
            this.rbtBarrasS = new System.Windows.Forms.RadioButton();
            this.label36 = new System.Windows.Forms.Label();
            this.groupBox15 = new System.Windows.Forms.GroupBox();
            this.rbtCodigoSapN = new System.Windows.Forms.RadioButton();
            this.rbtCodigoSapS = new System.Windows.Forms.RadioButton();
            this.label34 = new System.Windows.Forms.Label();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.rbtGastoSucN = new System.Windows.Forms.RadioButton();
            this.rbtGastoSucS = new System.Windows.Forms.RadioButton();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox18 = new System.Windows.Forms.GroupBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.rbtCierreTurnoN = new System.Windows.Forms.RadioButton();
            this.rbtCierreTurnoS = new System.Windows.Forms.RadioButton();
            this.label16 = new System.Windows.Forms.Label();
            this.gbxUnirCierreCajaTurno = new System.Windows.Forms.GroupBox();
            this.rbtUnirCajaTurnoN = new System.Windows.Forms.RadioButton();
            this.rbtUnirCajaTurnoS = new System.Windows.Forms.RadioButton();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBox14 = new System.Windows.Forms.GroupBox();
            this.rbtTurnoHoraN = new System.Windows.Forms.RadioButton();
            this.button2 = new System.Windows.Forms.Button();
            this.rbtTurnoHoraS = new System.Windows.Forms.RadioButton();
            this.dtpHora1 = new System.Windows.Forms.DateTimePicker();
            this.label29 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.Central2 = new System.Windows.Forms.TabPage();
            this.groupBox21 = new System.Windows.Forms.GroupBox();
            this.gbxClientfactcxc = new System.Windows.Forms.GroupBox();
            this.rbFacCXCclienteN = new System.Windows.Forms.RadioButton();
            this.rbFacCXCclienteS = new System.Windows.Forms.RadioButton();
            this.label69 = new System.Windows.Forms.Label();
            this.txtMontoMaxFactura = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbFacCXCN = new System.Windows.Forms.RadioButton();
            this.rbFacCXCS = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label46 = new System.Windows.Forms.Label();
            this.groupBox46 = new System.Windows.Forms.GroupBox();
            this.rbtPagoDelvryN = new System.Windows.Forms.RadioButton();
            this.rbtPagoDelvryS = new System.Windows.Forms.RadioButton();
            this.label63 = new System.Windows.Forms.Label();
            this.txtPassUltFactura = new System.Windows.Forms.TextBox();
            this.groupBox40 = new System.Windows.Forms.GroupBox();
            this.rbtPagoQrN = new System.Windows.Forms.RadioButton();
            this.rbtPagoQrS = new System.Windows.Forms.RadioButton();
            this.label74 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtPassFacCXC = new System.Windows.Forms.TextBox();
            this.label58 = new System.Windows.Forms.Label();
            this.groupBox30 = new System.Windows.Forms.GroupBox();
            this.rbtPassFacCxcN = new System.Windows.Forms.RadioButton();
            this.rbtPassFacCxcS = new System.Windows.Forms.RadioButton();
            this.label57 = new System.Windows.Forms.Label();
            this.groupBox29 = new System.Windows.Forms.GroupBox();
            this.rbtActivaSFEN = new System.Windows.Forms.RadioButton();
            this.rbtActivaSFES = new System.Windows.Forms.RadioButton();
            this.label56 = new System.Windows.Forms.Label();
            this.groupBox24 = new System.Windows.Forms.GroupBox();
            this.rbtValeBoucherN = new System.Windows.Forms.RadioButton();
            this.rbtValeBoucherS = new System.Windows.Forms.RadioButton();
            this.label54 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.rbtMayCantPreMayorN = new System.Windows.Forms.RadioButton();
            this.rbtMayCantPreMayorS = new System.Windows.Forms.RadioButton();
            this.label37 = new System.Windows.Forms.Label();
            this.groupBox16 = new System.Windows.Forms.GroupBox();
            this.rbtPrecioDetalleN = new System.Windows.Forms.RadioButton();
            this.rbtPrecioDetalleS = new System.Windows.Forms.RadioButton();
            this.label35 = new System.Windows.Forms.Label();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.rbtHoraFacNo = new System.Windows.Forms.RadioButton();
            this.rbtHoraFacSi = new System.Windows.Forms.RadioButton();
            this.label39 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rbMLinea = new System.Windows.Forms.RadioButton();
            this.rbAlinea = new System.Windows.Forms.RadioButton();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.rbtIceNo = new System.Windows.Forms.RadioButton();
            this.rbtIceSi = new System.Windows.Forms.RadioButton();
            this.label38 = new System.Windows.Forms.Label();
            this.Sucursal = new System.Windows.Forms.TabPage();
            this.gbxComRestaurant = new System.Windows.Forms.GroupBox();
            this.groupBox33 = new System.Windows.Forms.GroupBox();
            this.rbtAutoComandaN = new System.Windows.Forms.RadioButton();
            this.rbtAutoComandaS = new System.Windows.Forms.RadioButton();
            this.label60 = new System.Windows.Forms.Label();
            this.groupBox23 = new System.Windows.Forms.GroupBox();
            this.gbxCopiarConteo = new System.Windows.Forms.GroupBox();
            this.rbtCopiaConteoN = new System.Windows.Forms.RadioButton();
            this.rbtCopiaConteoS = new System.Windows.Forms.RadioButton();
            this.label53 = new System.Windows.Forms.Label();
            this.gbxExistenciaMananaSucursal = new System.Windows.Forms.GroupBox();
            this.rbtSucExistMananaN = new System.Windows.Forms.RadioButton();
            this.rbtSucExistMananaS = new System.Windows.Forms.RadioButton();
            this.label40 = new System.Windows.Forms.Label();
            this.gbxControlimpresora = new System.Windows.Forms.GroupBox();
            this.rbtTermica = new System.Windows.Forms.RadioButton();
            this.cbxFuente = new System.Windows.Forms.ComboBox();
            this.rbtMatricial = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.gbxControlMesas = new System.Windows.Forms.GroupBox();
            this.groupBox25 = new System.Windows.Forms.GroupBox();
            this.rbtFacturaTerceroS = new System.Windows.Forms.RadioButton();
            this.rbtFacturaTerceroN = new System.Windows.Forms.RadioButton();
            this.label55 = new System.Windows.Forms.Label();
            this.gbxControlFacturaMesa = new System.Windows.Forms.GroupBox();
            this.rbtControlFacMesaS = new System.Windows.Forms.RadioButton();
            this.rbtControlFacMesaN = new System.Windows.Forms.RadioButton();
            this.label52 = new System.Windows.Forms.Label();
            this.gbxUserComanda = new System.Windows.Forms.GroupBox();
            this.rbUserComandaS = new System.Windows.Forms.RadioButton();
            this.rbUserComandaN = new System.Windows.Forms.RadioButton();
            this.label20 = new System.Windows.Forms.Label();
            this.gbxMesas = new System.Windows.Forms.GroupBox();
            this.rbSeparaMesasS = new System.Windows.Forms.RadioButton();
            this.rbSeparaMesasN = new System.Windows.Forms.RadioButton();
            this.label19 = new System.Windows.Forms.Label();
            this.rbtVentasMostrador = new System.Windows.Forms.RadioButton();
            this.rbtVentaMesas = new System.Windows.Forms.RadioButton();
            this.gbxControlComandas = new System.Windows.Forms.GroupBox();
            this.gbxComanda = new System.Windows.Forms.GroupBox();
            this.rbImpPredeterN = new System.Windows.Forms.RadioButton();
            this.rbImpPredeterS = new System.Windows.Forms.RadioButton();
            this.rbImpComanN = new System.Windows.Forms.RadioButton();
            this.rbImpComanS = new System.Windows.Forms.RadioButton();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox36 = new System.Windows.Forms.GroupBox();
            this.groupBox38 = new System.Windows.Forms.GroupBox();
            this.rbtfacSiatN = new System.Windows.Forms.RadioButton();
            this.rbtfacSiatS = new System.Windows.Forms.RadioButton();
            this.label71 = new System.Windows.Forms.Label();
            this.groupBox35 = new System.Windows.Forms.GroupBox();
            this.txtSector = new System.Windows.Forms.TextBox();
            this.label68 = new System.Windows.Forms.Label();
            this.cbxTipoFactura = new System.Windows.Forms.ComboBox();
            this.label66 = new System.Windows.Forms.Label();
            this.cbxAmbiente = new System.Windows.Forms.ComboBox();
            this.label65 = new System.Windows.Forms.Label();
            this.cbxModalidad = new System.Windows.Forms.ComboBox();
            this.label64 = new System.Windows.Forms.Label();
            this.groupBox34 = new System.Windows.Forms.GroupBox();
            this.txtPuerto = new System.Windows.Forms.TextBox();
            this.label67 = new System.Windows.Forms.Label();
            this.txtIpWebApi = new System.Windows.Forms.TextBox();
            this.label62 = new System.Windows.Forms.Label();
            this.btncerrar = new System.Windows.Forms.Button();
            this.panelVariablesSistema.SuspendLayout();
            this.General.SuspendLayout();
            this.gbxDatosEmpresa.SuspendLayout();
            this.Central.SuspendLayout();
            this.groupBox13.SuspendLayout();
            this.groupBox20.SuspendLayout();
            this.groupBox31.SuspendLayout();
            this.groupBox27.SuspendLayout();
            this.gbxVerificaAutomatica.SuspendLayout();
            this.gbxExistAutomatica.SuspendLayout();
            this.groupBox22.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.gbxConfExistenciaM.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.gbxExistenciaManana.SuspendLayout();
            this.gbxPedidoManana.SuspendLayout();
            this.groupBox19.SuspendLayout();
            this.groupBox32.SuspendLayout();
            this.groupBox28.SuspendLayout();
            this.groupBox26.SuspendLayout();
            this.groupBox7.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.groupBox17.SuspendLayout();
            this.groupBox15.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox18.SuspendLayout();
            this.groupBox8.SuspendLayout();
            this.gbxUnirCierreCajaTurno.SuspendLayout();
            this.groupBox14.SuspendLayout();
            this.Central2.SuspendLayout();
            this.groupBox21.SuspendLayout();
            this.gbxClientfactcxc.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox46.SuspendLayout();
            this.groupBox40.SuspendLayout();
            this.groupBox30.SuspendLayout();
            this.groupBox29.SuspendLayout();
            this.groupBox24.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox16.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.Sucursal.SuspendLayout();
            this.gbxComRestaurant.SuspendLayout();
            this.groupBox33.SuspendLayout();
            this.groupBox23.SuspendLayout();
            this.gbxCopiarConteo.SuspendLayout();
            this.gbxExistenciaMananaSucursal.SuspendLayout();
            this.gbxControlimpresora.SuspendLayout();
            this.gbxControlMesas.SuspendLayout();
            this.groupBox25.SuspendLayout();
            this.gbxControlFacturaMesa.SuspendLayout();
            this.gbxUserComanda.SuspendLayout();
            this.gbxMesas.SuspendLayout();
            this.gbxControlComandas.SuspendLayout();
            this.gbxComanda.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox36.SuspendLayout();
            this.groupBox38.SuspendLayout();
            this.groupBox35.SuspendLayout();
            this.groupBox34.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label1.Location = new System.Drawing.Point(330, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(239, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "CONFIGURACION VARIABLES SISTEMA";
            // 
            // btnAceptar
            // 
            this.btnAceptar.Location = new System.Drawing.Point(220, 594);
            this.btnAceptar.Name = "btnAceptar";
            this.btnAceptar.Size = new System.Drawing.Size(75, 23);
            this.btnAceptar.TabIndex = 5;
            this.btnAceptar.Text = "&Aceptar";
            this.btnAceptar.UseVisualStyleBackColor = true;
            this.btnAceptar.Click += new System.EventHandler(this.btnAceptar_Click);
            // 
            // btnCancelar
            // 
            this.btnCancelar.Location = new System.Drawing.Point(575, 594);
            this.btnCancelar.Name = "btnCancelar";
            this.btnCancelar.Size = new System.Drawing.Size(75, 23);
            this.btnCancelar.TabIndex = 6;
            this.btnCancelar.Text = "&Cancelar";
            this.btnCancelar.UseVisualStyleBackColor = true;
            this.btnCancelar.Click += new System.EventHandler(this.btnCancelar_Click);
            // 
            // panelVariablesSistema
            // 
            this.panelVariablesSistema.Controls.Add(this.General);
            this.panelVariablesSistema.Controls.Add(this.Central);
            this.panelVariablesSistema.Controls.Add(this.Central2);
            this.panelVariablesSistema.Controls.Add(this.Sucursal);
            this.panelVariablesSistema.Controls.Add(this.tabPage1);
            this.panelVariablesSistema.Location = new System.Drawing.Point(12, 22);
            this.panelVariablesSistema.Name = "panelVariablesSistema";
            this.panelVariablesSistema.SelectedIndex = 0;
            this.panelVariablesSistema.Size = new System.Drawing.Size(887, 562);
            this.panelVariablesSistema.TabIndex = 44;
            this.panelVariablesSistema.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.panelVariablesSistema_Selecting);
            // 
            // General
            // 
            this.General.Controls.Add(this.gbxDatosEmpresa);
            this.General.Location = new System.Drawing.Point(4, 22);
            this.General.Name = "General";
            this.General.Padding = new System.Windows.Forms.Padding(3);
            this.General.Size = new System.Drawing.Size(879, 536);
            this.General.TabIndex = 0;
            this.General.Text = "General";
            this.General.UseVisualStyleBackColor = true;
            // 
            // gbxDatosEmpresa
            // 
            this.gbxDatosEmpresa.Controls.Add(this.label3);
            this.gbxDatosEmpresa.Controls.Add(this.txtNit);
            this.gbxDatosEmpresa.Controls.Add(this.txtCiudad);
            this.gbxDatosEmpresa.Controls.Add(this.label7);
            this.gbxDatosEmpresa.Controls.Add(this.label2);
            this.gbxDatosEmpresa.Controls.Add(this.label8);
            this.gbxDatosEmpresa.Controls.Add(this.label4);
            this.gbxDatosEmpresa.Controls.Add(this.txtDireccionEmpresa);
            this.gbxDatosEmpresa.Controls.Add(this.txtActEconom);
            this.gbxDatosEmpresa.Controls.Add(this.txtNombreEmpresa);
            this.gbxDatosEmpresa.Location = new System.Drawing.Point(6, 15);
            this.gbxDatosEmpresa.Name = "gbxDatosEmpresa";
            this.gbxDatosEmpresa.Size = new System.Drawing.Size(851, 167);
            this.gbxDatosEmpresa.TabIndex = 43;
            this.gbxDatosEmpresa.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(15, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(91, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Nombre Empresa:";
            // 
            // txtNit
            // 
            this.txtNit.Location = new System.Drawing.Point(123, 85);
            this.txtNit.MaxLength = 20;
            this.txtNit.Name = "txtNit";
            this.txtNit.Size = new System.Drawing.Size(167, 20);
            this.txtNit.TabIndex = 14;
            this.txtNit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNit_KeyPress);
            // 
            // txtCiudad
            // 
            this.txtCiudad.Location = new System.Drawing.Point(124, 110);
            this.txtCiudad.MaxLength = 100;
            this.txtCiudad.Name = "txtCiudad";
            this.txtCiudad.Size = new System.Drawing.Size(167, 20);
            this.txtCiudad.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(44, 88);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 13);
            this.label7.TabIndex = 12;
            this.label7.Text = "Nit Empresa:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(3, 63);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(110, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Actividad Economica:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(67, 113);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(43, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Ciudad:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(9, 39);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(99, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Direccion Empresa:";
            // 
            // txtDireccionEmpresa
            // 
            this.txtDireccionEmpresa.Location = new System.Drawing.Point(123, 36);
            this.txtDireccionEmpresa.MaxLength = 150;
            this.txtDireccionEmpresa.Name = "txtDireccionEmpresa";
            this.txtDireccionEmpresa.Size = new System.Drawing.Size(468, 20);
            this.txtDireccionEmpresa.TabIndex = 4;
            // 
            // txtActEconom
            // 
            this.txtActEconom.Location = new System.Drawing.Point(122, 59);
            this.txtActEconom.MaxLength = 150;
            this.txtActEconom.Name = "txtActEconom";
            this.txtActEconom.Size = new System.Drawing.Size(469, 20);
            this.txtActEconom.TabIndex = 2;
            // 
            // txtNombreEmpresa
            // 
            this.txtNombreEmpresa.Location = new System.Drawing.Point(123, 13);
            this.txtNombreEmpresa.MaxLength = 150;
            this.txtNombreEmpresa.Name = "txtNombreEmpresa";
            this.txtNombreEmpresa.Size = new System.Drawing.Size(469, 20);
            this.txtNombreEmpresa.TabIndex = 3;
            // 
            // Central
            // 
            this.Central.Controls.Add(this.txtDiaTransferencia);
            this.Central.Controls.Add(this.label45);
            this.Central.Controls.Add(this.groupBox13);
            this.Central.Controls.Add(this.txtAdminSys);
            this.Central.Controls.Add(this.label42);
            this.Central.Controls.Add(this.txtPassComanda);
            this.Central.Controls.Add(this.label41);
            this.Central.Controls.Add(this.groupBox20);
            this.Central.Controls.Add(this.groupBox19);
            this.Central.Controls.Add(this.groupBox18);
            this.Central.Location = new System.Drawing.Point(4, 22);
            this.Central.Name = "Central";
            this.Central.Padding = new System.Windows.Forms.Padding(3);
            this.Central.Size = new System.Drawing.Size(879, 536);
            this.Central.TabIndex = 1;
            this.Central.Text = "Central";
            this.Central.UseVisualStyleBackColor = true;
            // 
            // txtDiaTransferencia
            // 
            this.txtDiaTransferencia.Location = new System.Drawing.Point(9, 502);
            this.txtDiaTransferencia.MaxLength = 20;
            this.txtDiaTransferencia.Name = "txtDiaTransferencia";
            this.txtDiaTransferencia.Size = new System.Drawing.Size(185, 20);
            this.txtDiaTransferencia.TabIndex = 50;
            this.txtDiaTransferencia.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.BackColor = System.Drawing.Color.Transparent;
            this.label45.Location = new System.Drawing.Point(9, 486);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(133, 13);
            this.label45.TabIndex = 49;
            this.label45.Text = "Intervalo dia Transferencia";
            // 
            // groupBox13
            // 
            this.groupBox13.BackColor = System.Drawing.Color.Transparent;
            this.groupBox13.Controls.Add(this.txtInterFacGanadora);
            this.groupBox13.Controls.Add(this.txtMensajePromocion);
            this.groupBox13.Controls.Add(this.label25);
            this.groupBox13.Controls.Add(this.label23);
            this.groupBox13.Location = new System.Drawing.Point(223, 347);
            this.groupBox13.Name = "groupBox13";
            this.groupBox13.Size = new System.Drawing.Size(443, 76);
            this.groupBox13.TabIndex = 44;
            this.groupBox13.TabStop = false;
            this.groupBox13.Text = "Promociones";
            // 
            // txtInterFacGanadora
            // 
            this.txtInterFacGanadora.Location = new System.Drawing.Point(147, 20);
            this.txtInterFacGanadora.MaxLength = 20;
            this.txtInterFacGanadora.Name = "txtInterFacGanadora";
            this.txtInterFacGanadora.Size = new System.Drawing.Size(84, 20);
            this.txtInterFacGanadora.TabIndex = 43;
            this.txtInterFacGanadora.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtInterFacGanadora.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInterFacGanadora_KeyPress);
            this.txtInterFacGanadora.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtInterFacGanadora_KeyUp);
            // 
            // txtMensajePromocion
            // 
            this.txtMensajePromocion.Location = new System.Drawing.Point(107, 46);
            this.txtMensajePromocion.MaxLength = 80;
            this.txtMensajePromocion.Name = "txtMensajePromocion";
            this.txtMensajePromocion.Size = new System.Drawing.Size(324, 20);
            this.txtMensajePromocion.TabIndex = 43;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.BackColor = System.Drawing.Color.Transparent;
            this.label25.Location = new System.Drawing.Point(4, 49);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(103, 13);
            this.label25.TabIndex = 44;
            this.label25.Text = "Mensaje Promocion:";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.BackColor = System.Drawing.Color.Transparent;
            this.label23.Location = new System.Drawing.Point(4, 20);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(143, 13);
            this.label23.TabIndex = 25;
            this.label23.Text = "Intervalo Factura Ganadora: ";
            // 
            // txtAdminSys
            // 
            this.txtAdminSys.Location = new System.Drawing.Point(9, 462);
            this.txtAdminSys.MaxLength = 20;
            this.txtAdminSys.Name = "txtAdminSys";
            this.txtAdminSys.PasswordChar = '*';
            this.txtAdminSys.Size = new System.Drawing.Size(185, 20);
            this.txtAdminSys.TabIndex = 48;
            this.txtAdminSys.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.BackColor = System.Drawing.Color.Transparent;
            this.label42.Location = new System.Drawing.Point(9, 446);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(82, 13);
            this.label42.TabIndex = 47;
            this.label42.Text = "Pass Admin Sys";
            // 
            // txtPassComanda
            // 
            this.txtPassComanda.Location = new System.Drawing.Point(9, 416);
            this.txtPassComanda.MaxLength = 20;
            this.txtPassComanda.Name = "txtPassComanda";
            this.txtPassComanda.PasswordChar = '*';
            this.txtPassComanda.Size = new System.Drawing.Size(185, 20);
            this.txtPassComanda.TabIndex = 46;
            this.txtPassComanda.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.BackColor = System.Drawing.Color.Transparent;
            this.label41.Location = new System.Drawing.Point(6, 400);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(138, 13);
            this.label41.TabIndex = 45;
            this.label41.Text = "Pass Reduccion Autorizada";
            // 
            // groupBox20
            // 
            this.groupBox20.Controls.Add(this.groupBox31);
            this.groupBox20.Controls.Add(this.groupBox27);
            this.groupBox20.Controls.Add(this.gbxVerificaAutomatica);
            this.groupBox20.Controls.Add(this.gbxExistAutomatica);
            this.groupBox20.Controls.Add(this.groupBox12);
            this.groupBox20.Controls.Add(this.gbxConfExistenciaM);
            this.groupBox20.Controls.Add(this.groupBox6);
            this.groupBox20.Controls.Add(this.gbxExistenciaManana);
            this.groupBox20.Controls.Add(this.gbxPedidoManana);
            this.groupBox20.Location = new System.Drawing.Point(223, 12);
            this.groupBox20.Name = "groupBox20";
            this.groupBox20.Size = new System.Drawing.Size(400, 317);
            this.groupBox20.TabIndex = 2;
            this.groupBox20.TabStop = false;
            this.groupBox20.Text = "Inventarios";
            // 
            // groupBox31
            // 
            this.groupBox31.BackColor = System.Drawing.Color.Transparent;
            this.groupBox31.Controls.Add(this.rbtColumInvN);
            this.groupBox31.Controls.Add(this.rbtColumInvS);
            this.groupBox31.Controls.Add(this.label59);
            this.groupBox31.Location = new System.Drawing.Point(8, 257);
            this.groupBox31.Name = "groupBox31";
            this.groupBox31.Size = new System.Drawing.Size(178, 55);
            this.groupBox31.TabIndex = 48;
            this.groupBox31.TabStop = false;
            // 
            // rbtColumInvN
            // 
            this.rbtColumInvN.AutoSize = true;
            this.rbtColumInvN.Location = new System.Drawing.Point(130, 23);
            this.rbtColumInvN.Name = "rbtColumInvN";
            this.rbtColumInvN.Size = new System.Drawing.Size(39, 17);
            this.rbtColumInvN.TabIndex = 1;
            this.rbtColumInvN.Text = "No";
            this.rbtColumInvN.UseVisualStyleBackColor = true;
            // 
            // rbtColumInvS
            // 
            this.rbtColumInvS.AutoSize = true;
            this.rbtColumInvS.Checked = true;
            this.rbtColumInvS.Location = new System.Drawing.Point(88, 23);
            this.rbtColumInvS.Name = "rbtColumInvS";
            this.rbtColumInvS.Size = new System.Drawing.Size(34, 17);
            this.rbtColumInvS.TabIndex = 0;
            this.rbtColumInvS.TabStop = true;
            this.rbtColumInvS.Text = "Si";
            this.rbtColumInvS.UseVisualStyleBackColor = true;
            // 
            // label59
            // 
            this.label59.AutoSize = true;
            this.label59.BackColor = System.Drawing.Color.Transparent;
            this.label59.Location = new System.Drawing.Point(6, 12);
            this.label59.Name = "label59";
            this.label59.Size = new System.Drawing.Size(69, 39);
            this.label59.TabIndex = 37;
            this.label59.Text = "Mostrar \r\nColumnas \r\nde Inventario";
            // 
            // groupBox27
            // 
            this.groupBox27.BackColor = System.Drawing.Color.Transparent;
            this.groupBox27.Controls.Add(this.rbtPedidoSemanalN);
            this.groupBox27.Controls.Add(this.rbtPedidoSemanalS);
            this.groupBox27.Controls.Add(this.label50);
            this.groupBox27.Location = new System.Drawing.Point(207, 261);
            this.groupBox27.Name = "groupBox27";
            this.groupBox27.Size = new System.Drawing.Size(178, 44);
            this.groupBox27.TabIndex = 47;
            this.groupBox27.TabStop = false;
            // 
            // rbtPedidoSemanalN
            // 
            this.rbtPedidoSemanalN.AutoSize = true;
            this.rbtPedidoSemanalN.Checked = true;
            this.rbtPedidoSemanalN.Location = new System.Drawing.Point(130, 15);
            this.rbtPedidoSemanalN.Name = "rbtPedidoSemanalN";
            this.rbtPedidoSemanalN.Size = new System.Drawing.Size(39, 17);
            this.rbtPedidoSemanalN.TabIndex = 1;
            this.rbtPedidoSemanalN.TabStop = true;
            this.rbtPedidoSemanalN.Text = "No";
            this.rbtPedidoSemanalN.UseVisualStyleBackColor = true;
            // 
            // rbtPedidoSemanalS
            // 
            this.rbtPedidoSemanalS.AutoSize = true;
            this.rbtPedidoSemanalS.Location = new System.Drawing.Point(88, 15);
            this.rbtPedidoSemanalS.Name = "rbtPedidoSemanalS";
            this.rbtPedidoSemanalS.Size = new System.Drawing.Size(34, 17);
            this.rbtPedidoSemanalS.TabIndex = 0;
            this.rbtPedidoSemanalS.Text = "Si";
            this.rbtPedidoSemanalS.UseVisualStyleBackColor = true;
            // 
            // label50
            // 
            this.label50.AutoSize = true;
            this.label50.BackColor = System.Drawing.Color.Transparent;
            this.label50.Location = new System.Drawing.Point(6, 12);
            this.label50.Name = "label50";
            this.label50.Size = new System.Drawing.Size(63, 26);
            this.label50.TabIndex = 37;
            this.label50.Text = "Envio Pedi\r\ndo Semanal";
            // 
            // gbxVerificaAutomatica
            // 
            this.gbxVerificaAutomatica.BackColor = System.Drawing.Color.Transparent;
            this.gbxVerificaAutomatica.Controls.Add(this.txtPassConteoAutomaticaConf);
            this.gbxVerificaAutomatica.Controls.Add(this.label43);
            this.gbxVerificaAutomatica.Location = new System.Drawing.Point(205, 133);
            this.gbxVerificaAutomatica.Name = "gbxVerificaAutomatica";
            this.gbxVerificaAutomatica.Size = new System.Drawing.Size(183, 60);
            this.gbxVerificaAutomatica.TabIndex = 42;
            this.gbxVerificaAutomatica.TabStop = false;
            // 
            // txtPassConteoAutomaticaConf
            // 
            this.txtPassConteoAutomaticaConf.Location = new System.Drawing.Point(6, 29);
            this.txtPassConteoAutomaticaConf.MaxLength = 20;
            this.txtPassConteoAutomaticaConf.Name = "txtPassConteoAutomaticaConf";
            this.txtPassConteoAutomaticaConf.PasswordChar = '*';
            this.txtPassConteoAutomaticaConf.Size = new System.Drawing.Size(170, 20);
            this.txtPassConteoAutomaticaConf.TabIndex = 50;
            this.txtPassConteoAutomaticaConf.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.BackColor = System.Drawing.Color.Transparent;
            this.label43.Location = new System.Drawing.Point(5, 11);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(144, 13);
            this.label43.TabIndex = 49;
            this.label43.Text = "Pass Verificacion Automatica";
            // 
            // gbxExistAutomatica
            // 
            this.gbxExistAutomatica.BackColor = System.Drawing.Color.Transparent;
            this.gbxExistAutomatica.Controls.Add(this.groupBox22);
            this.gbxExistAutomatica.Controls.Add(this.label48);
            this.gbxExistAutomatica.Controls.Add(this.rbtExistenciaAutomaticaN);
            this.gbxExistAutomatica.Controls.Add(this.rbtExistenciaAutomaticaS);
            this.gbxExistAutomatica.Controls.Add(this.txtPassConteoAutomatica);
            this.gbxExistAutomatica.Controls.Add(this.label47);
            this.gbxExistAutomatica.Controls.Add(this.label44);
            this.gbxExistAutomatica.Location = new System.Drawing.Point(203, 8);
            this.gbxExistAutomatica.Name = "gbxExistAutomatica";
            this.gbxExistAutomatica.Size = new System.Drawing.Size(181, 125);
            this.gbxExistAutomatica.TabIndex = 41;
            this.gbxExistAutomatica.TabStop = false;
            // 
            // groupBox22
            // 
            this.groupBox22.Controls.Add(this.rbtHabilitaPassExisAutomaticaN);
            this.groupBox22.Controls.Add(this.rbtHabilitaPassExisAutomaticaS);
            this.groupBox22.Location = new System.Drawing.Point(78, 37);
            this.groupBox22.Name = "groupBox22";
            this.groupBox22.Size = new System.Drawing.Size(98, 29);
            this.groupBox22.TabIndex = 48;
            this.groupBox22.TabStop = false;
            // 
            // rbtHabilitaPassExisAutomaticaN
            // 
            this.rbtHabilitaPassExisAutomaticaN.AutoSize = true;
            this.rbtHabilitaPassExisAutomaticaN.Checked = true;
            this.rbtHabilitaPassExisAutomaticaN.Location = new System.Drawing.Point(47, 10);
            this.rbtHabilitaPassExisAutomaticaN.Name = "rbtHabilitaPassExisAutomaticaN";
            this.rbtHabilitaPassExisAutomaticaN.Size = new System.Drawing.Size(39, 17);
            this.rbtHabilitaPassExisAutomaticaN.TabIndex = 54;
            this.rbtHabilitaPassExisAutomaticaN.TabStop = true;
            this.rbtHabilitaPassExisAutomaticaN.Text = "No";
            this.rbtHabilitaPassExisAutomaticaN.UseVisualStyleBackColor = true;
            this.rbtHabilitaPassExisAutomaticaN.CheckedChanged += new System.EventHandler(this.rbtHabilitaPassExisAutomaticaN_CheckedChanged);
            // 
            // rbtHabilitaPassExisAutomaticaS
            // 
            this.rbtHabilitaPassExisAutomaticaS.AutoSize = true;
            this.rbtHabilitaPassExisAutomaticaS.Location = new System.Drawing.Point(7, 10);
            this.rbtHabilitaPassExisAutomaticaS.Name = "rbtHabilitaPassExisAutomaticaS";
            this.rbtHabilitaPassExisAutomaticaS.Size = new System.Drawing.Size(34, 17);
            this.rbtHabilitaPassExisAutomaticaS.TabIndex = 53;
            this.rbtHabilitaPassExisAutomaticaS.Text = "Si";
            this.rbtHabilitaPassExisAutomaticaS.UseVisualStyleBackColor = true;
            this.rbtHabilitaPassExisAutomaticaS.CheckedChanged += new System.EventHandler(this.rbtHabilitaPassExisAutomaticaS_CheckedChanged);
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.BackColor = System.Drawing.Color.Transparent;
            this.label48.Location = new System.Drawing.Point(7, 43);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(53, 26);
            this.label48.TabIndex = 55;
            this.label48.Text = "Habilitar\r\nPassword";
            // 
            // rbtExistenciaAutomaticaN
            // 
            this.rbtExistenciaAutomaticaN.AutoSize = true;
            this.rbtExistenciaAutomaticaN.Checked = true;
            this.rbtExistenciaAutomaticaN.Location = new System.Drawing.Point(126, 15);
            this.rbtExistenciaAutomaticaN.Name = "rbtExistenciaAutomaticaN";
            this.rbtExistenciaAutomaticaN.Size = new System.Drawing.Size(39, 17);
            this.rbtExistenciaAutomaticaN.TabIndex = 1;
            this.rbtExistenciaAutomaticaN.TabStop = true;
            this.rbtExistenciaAutomaticaN.Text = "No";
            this.rbtExistenciaAutomaticaN.UseVisualStyleBackColor = true;
            this.rbtExistenciaAutomaticaN.CheckedChanged += new System.EventHandler(this.rbtExistenciaAutomaticaN_CheckedChanged);
            // 
            // rbtExistenciaAutomaticaS
            // 
            this.rbtExistenciaAutomaticaS.AutoSize = true;
            this.rbtExistenciaAutomaticaS.Location = new System.Drawing.Point(86, 15);
            this.rbtExistenciaAutomaticaS.Name = "rbtExistenciaAutomaticaS";
            this.rbtExistenciaAutomaticaS.Size = new System.Drawing.Size(34, 17);
            this.rbtExistenciaAutomaticaS.TabIndex = 0;
            this.rbtExistenciaAutomaticaS.Text = "Si";
            this.rbtExistenciaAutomaticaS.UseVisualStyleBackColor = true;
            this.rbtExistenciaAutomaticaS.CheckedChanged += new System.EventHandler(this.rbtExistenciaAutomaticaS_CheckedChanged);
            // 
            // txtPassConteoAutomatica
            // 
            this.txtPassConteoAutomatica.Location = new System.Drawing.Point(10, 95);
            this.txtPassConteoAutomatica.MaxLength = 20;
            this.txtPassConteoAutomatica.Name = "txtPassConteoAutomatica";
            this.txtPassConteoAutomatica.PasswordChar = '*';
            this.txtPassConteoAutomatica.Size = new System.Drawing.Size(163, 20);
            this.txtPassConteoAutomatica.TabIndex = 52;
            this.txtPassConteoAutomatica.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.BackColor = System.Drawing.Color.Transparent;
            this.label47.Location = new System.Drawing.Point(6, 12);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(60, 26);
            this.label47.TabIndex = 37;
            this.label47.Text = "Existencia \r\nAutomatica";
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.BackColor = System.Drawing.Color.Transparent;
            this.label44.Location = new System.Drawing.Point(6, 79);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(137, 13);
            this.label44.TabIndex = 51;
            this.label44.Text = "Pass Existencia Automatica";
            // 
            // groupBox12
            // 
            this.groupBox12.BackColor = System.Drawing.Color.Transparent;
            this.groupBox12.Controls.Add(this.button1);
            this.groupBox12.Controls.Add(this.rbtConteoN);
            this.groupBox12.Controls.Add(this.dtpHoraInventario);
            this.groupBox12.Controls.Add(this.rbtConteoS);
            this.groupBox12.Controls.Add(this.label32);
            this.groupBox12.Controls.Add(this.label28);
            this.groupBox12.Controls.Add(this.label33);
            this.groupBox12.Location = new System.Drawing.Point(6, 10);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(184, 85);
            this.groupBox12.TabIndex = 47;
            this.groupBox12.TabStop = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(145, 58);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(15, 21);
            this.button1.TabIndex = 129;
            this.button1.Text = ".";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // rbtConteoN
            // 
            this.rbtConteoN.AutoSize = true;
            this.rbtConteoN.Checked = true;
            this.rbtConteoN.Location = new System.Drawing.Point(139, 18);
            this.rbtConteoN.Name = "rbtConteoN";
            this.rbtConteoN.Size = new System.Drawing.Size(39, 17);
            this.rbtConteoN.TabIndex = 1;
            this.rbtConteoN.TabStop = true;
            this.rbtConteoN.Text = "No";
            this.rbtConteoN.UseVisualStyleBackColor = true;
            this.rbtConteoN.CheckedChanged += new System.EventHandler(this.rbtConteoN_CheckedChanged);
            // 
            // dtpHoraInventario
            // 
            this.dtpHoraInventario.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpHoraInventario.Location = new System.Drawing.Point(98, 58);
            this.dtpHoraInventario.Name = "dtpHoraInventario";
            this.dtpHoraInventario.Size = new System.Drawing.Size(62, 20);
            this.dtpHoraInventario.TabIndex = 128;
            this.dtpHoraInventario.Value = new System.DateTime(2011, 5, 26, 8, 0, 0, 0);
            // 
            // rbtConteoS
            // 
            this.rbtConteoS.AutoSize = true;
            this.rbtConteoS.Location = new System.Drawing.Point(98, 18);
            this.rbtConteoS.Name = "rbtConteoS";
            this.rbtConteoS.Size = new System.Drawing.Size(34, 17);
            this.rbtConteoS.TabIndex = 0;
            this.rbtConteoS.Text = "Si";
            this.rbtConteoS.UseVisualStyleBackColor = true;
            this.rbtConteoS.CheckedChanged += new System.EventHandler(this.rbtConteoS_CheckedChanged);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label32.Location = new System.Drawing.Point(97, 42);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(55, 13);
            this.label32.TabIndex = 127;
            this.label32.Text = "HH:mm:ss";
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.BackColor = System.Drawing.Color.Transparent;
            this.label28.Location = new System.Drawing.Point(6, 13);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(63, 26);
            this.label28.TabIndex = 27;
            this.label28.Text = "Uso Conteo\r\nInventario:";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.BackColor = System.Drawing.Color.Transparent;
            this.label33.Location = new System.Drawing.Point(28, 53);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(64, 26);
            this.label33.TabIndex = 126;
            this.label33.Text = "Hora Inven\r\ntario Tarde: ";
            // 
            // gbxConfExistenciaM
            // 
            this.gbxConfExistenciaM.BackColor = System.Drawing.Color.Transparent;
            this.gbxConfExistenciaM.Controls.Add(this.rbtConfExisSucN);
            this.gbxConfExistenciaM.Controls.Add(this.rbtConfExisSucS);
            this.gbxConfExistenciaM.Controls.Add(this.label26);
            this.gbxConfExistenciaM.Location = new System.Drawing.Point(6, 93);
            this.gbxConfExistenciaM.Name = "gbxConfExistenciaM";
            this.gbxConfExistenciaM.Size = new System.Drawing.Size(183, 55);
            this.gbxConfExistenciaM.TabIndex = 45;
            this.gbxConfExistenciaM.TabStop = false;
            // 
            // rbtConfExisSucN
            // 
            this.rbtConfExisSucN.AutoSize = true;
            this.rbtConfExisSucN.Checked = true;
            this.rbtConfExisSucN.Location = new System.Drawing.Point(133, 22);
            this.rbtConfExisSucN.Name = "rbtConfExisSucN";
            this.rbtConfExisSucN.Size = new System.Drawing.Size(39, 17);
            this.rbtConfExisSucN.TabIndex = 1;
            this.rbtConfExisSucN.TabStop = true;
            this.rbtConfExisSucN.Text = "No";
            this.rbtConfExisSucN.UseVisualStyleBackColor = true;
            this.rbtConfExisSucN.CheckedChanged += new System.EventHandler(this.rbtConfExisSucN_CheckedChanged);
            // 
            // rbtConfExisSucS
            // 
            this.rbtConfExisSucS.AutoSize = true;
            this.rbtConfExisSucS.Location = new System.Drawing.Point(90, 22);
            this.rbtConfExisSucS.Name = "rbtConfExisSucS";
            this.rbtConfExisSucS.Size = new System.Drawing.Size(34, 17);
            this.rbtConfExisSucS.TabIndex = 0;
            this.rbtConfExisSucS.Text = "Si";
            this.rbtConfExisSucS.UseVisualStyleBackColor = true;
            this.rbtConfExisSucS.CheckedChanged += new System.EventHandler(this.rbtConfExisSucS_CheckedChanged);
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.BackColor = System.Drawing.Color.Transparent;
            this.label26.Location = new System.Drawing.Point(6, 12);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(84, 39);
            this.label26.TabIndex = 37;
            this.label26.Text = "Conf Existencia\r\nTurno Manana\r\nPropia Sucursal:";
            // 
            // groupBox6
            // 
            this.groupBox6.BackColor = System.Drawing.Color.Transparent;
            this.groupBox6.Controls.Add(this.rbtFamiliaN);
            this.groupBox6.Controls.Add(this.label14);
            this.groupBox6.Controls.Add(this.rbtFamiliaS);
            this.groupBox6.Location = new System.Drawing.Point(203, 194);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(183, 56);
            this.groupBox6.TabIndex = 38;
            this.groupBox6.TabStop = false;
            // 
            // rbtFamiliaN
            // 
            this.rbtFamiliaN.AutoSize = true;
            this.rbtFamiliaN.Location = new System.Drawing.Point(135, 20);
            this.rbtFamiliaN.Name = "rbtFamiliaN";
            this.rbtFamiliaN.Size = new System.Drawing.Size(45, 17);
            this.rbtFamiliaN.TabIndex = 1;
            this.rbtFamiliaN.Text = "Otro";
            this.rbtFamiliaN.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Transparent;
            this.label14.Location = new System.Drawing.Point(6, 12);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(70, 39);
            this.label14.TabIndex = 37;
            this.label14.Text = "Orden Insu-\r\nmos,Reporte \r\nExistencia:";
            // 
            // rbtFamiliaS
            // 
            this.rbtFamiliaS.AutoSize = true;
            this.rbtFamiliaS.Checked = true;
            this.rbtFamiliaS.Location = new System.Drawing.Point(82, 12);
            this.rbtFamiliaS.Name = "rbtFamiliaS";
            this.rbtFamiliaS.Size = new System.Drawing.Size(47, 43);
            this.rbtFamiliaS.TabIndex = 0;
            this.rbtFamiliaS.TabStop = true;
            this.rbtFamiliaS.Text = "Por \r\nFami\r\nlia";
            this.rbtFamiliaS.UseVisualStyleBackColor = true;
            // 
            // gbxExistenciaManana
            // 
            this.gbxExistenciaManana.BackColor = System.Drawing.Color.Transparent;
            this.gbxExistenciaManana.Controls.Add(this.rbtExisMananaN);
            this.gbxExistenciaManana.Controls.Add(this.rbtExisMananaS);
            this.gbxExistenciaManana.Controls.Add(this.label22);
            this.gbxExistenciaManana.Enabled = false;
            this.gbxExistenciaManana.Location = new System.Drawing.Point(6, 147);
            this.gbxExistenciaManana.Name = "gbxExistenciaManana";
            this.gbxExistenciaManana.Size = new System.Drawing.Size(178, 55);
            this.gbxExistenciaManana.TabIndex = 40;
            this.gbxExistenciaManana.TabStop = false;
            // 
            // rbtExisMananaN
            // 
            this.rbtExisMananaN.AutoSize = true;
            this.rbtExisMananaN.Checked = true;
            this.rbtExisMananaN.Location = new System.Drawing.Point(126, 22);
            this.rbtExisMananaN.Name = "rbtExisMananaN";
            this.rbtExisMananaN.Size = new System.Drawing.Size(39, 17);
            this.rbtExisMananaN.TabIndex = 1;
            this.rbtExisMananaN.TabStop = true;
            this.rbtExisMananaN.Text = "No";
            this.rbtExisMananaN.UseVisualStyleBackColor = true;
            this.rbtExisMananaN.CheckedChanged += new System.EventHandler(this.rbtExisMananaN_CheckedChanged);
            // 
            // rbtExisMananaS
            // 
            this.rbtExisMananaS.AutoSize = true;
            this.rbtExisMananaS.Location = new System.Drawing.Point(86, 22);
            this.rbtExisMananaS.Name = "rbtExisMananaS";
            this.rbtExisMananaS.Size = new System.Drawing.Size(34, 17);
            this.rbtExisMananaS.TabIndex = 0;
            this.rbtExisMananaS.Text = "Si";
            this.rbtExisMananaS.UseVisualStyleBackColor = true;
            this.rbtExisMananaS.CheckedChanged += new System.EventHandler(this.rbtExisMananaS_CheckedChanged);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.BackColor = System.Drawing.Color.Transparent;
            this.label22.Location = new System.Drawing.Point(6, 12);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(67, 39);
            this.label22.TabIndex = 37;
            this.label22.Text = "Reg. Existen\r\ncia Turno\r\nManana:";
            // 
            // gbxPedidoManana
            // 
            this.gbxPedidoManana.BackColor = System.Drawing.Color.Transparent;
            this.gbxPedidoManana.Controls.Add(this.rbtPedidoMananaN);
            this.gbxPedidoManana.Controls.Add(this.rbtPedidoMananaS);
            this.gbxPedidoManana.Controls.Add(this.label27);
            this.gbxPedidoManana.Location = new System.Drawing.Point(6, 201);
            this.gbxPedidoManana.Name = "gbxPedidoManana";
            this.gbxPedidoManana.Size = new System.Drawing.Size(178, 55);
            this.gbxPedidoManana.TabIndex = 46;
            this.gbxPedidoManana.TabStop = false;
            // 
            // rbtPedidoMananaN
            // 
            this.rbtPedidoMananaN.AutoSize = true;
            this.rbtPedidoMananaN.Checked = true;
            this.rbtPedidoMananaN.Location = new System.Drawing.Point(130, 23);
            this.rbtPedidoMananaN.Name = "rbtPedidoMananaN";
            this.rbtPedidoMananaN.Size = new System.Drawing.Size(39, 17);
            this.rbtPedidoMananaN.TabIndex = 1;
            this.rbtPedidoMananaN.TabStop = true;
            this.rbtPedidoMananaN.Text = "No";
            this.rbtPedidoMananaN.UseVisualStyleBackColor = true;
            // 
            // rbtPedidoMananaS
            // 
            this.rbtPedidoMananaS.AutoSize = true;
            this.rbtPedidoMananaS.Location = new System.Drawing.Point(88, 23);
            this.rbtPedidoMananaS.Name = "rbtPedidoMananaS";
            this.rbtPedidoMananaS.Size = new System.Drawing.Size(34, 17);
            this.rbtPedidoMananaS.TabIndex = 0;
            this.rbtPedidoMananaS.Text = "Si";
            this.rbtPedidoMananaS.UseVisualStyleBackColor = true;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.BackColor = System.Drawing.Color.Transparent;
            this.label27.Location = new System.Drawing.Point(6, 12);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(58, 39);
            this.label27.TabIndex = 37;
            this.label27.Text = "Envio Pedi\r\ndos Turno\r\nManana:";
            // 
            // groupBox19
            // 
            this.groupBox19.Controls.Add(this.groupBox32);
            this.groupBox19.Controls.Add(this.groupBox28);
            this.groupBox19.Controls.Add(this.groupBox26);
            this.groupBox19.Controls.Add(this.groupBox7);
            this.groupBox19.Controls.Add(this.groupBox5);
            this.groupBox19.Controls.Add(this.groupBox9);
            this.groupBox19.Controls.Add(this.groupBox17);
            this.groupBox19.Controls.Add(this.groupBox15);
            this.groupBox19.Controls.Add(this.groupBox11);
            this.groupBox19.Location = new System.Drawing.Point(7, 6);
            this.groupBox19.Name = "groupBox19";
            this.groupBox19.Size = new System.Drawing.Size(202, 383);
            this.groupBox19.TabIndex = 1;
            this.groupBox19.TabStop = false;
            // 
            // groupBox32
            // 
            this.groupBox32.BackColor = System.Drawing.Color.Transparent;
            this.groupBox32.Controls.Add(this.rbtMenuSucN);
            this.groupBox32.Controls.Add(this.rbtMenuSucS);
            this.groupBox32.Controls.Add(this.label61);
            this.groupBox32.Location = new System.Drawing.Point(2, 332);
            this.groupBox32.Name = "groupBox32";
            this.groupBox32.Size = new System.Drawing.Size(183, 42);
            this.groupBox32.TabIndex = 52;
            this.groupBox32.TabStop = false;
            // 
            // rbtMenuSucN
            // 
            this.rbtMenuSucN.AutoSize = true;
            this.rbtMenuSucN.Checked = true;
            this.rbtMenuSucN.Location = new System.Drawing.Point(135, 16);
            this.rbtMenuSucN.Name = "rbtMenuSucN";
            this.rbtMenuSucN.Size = new System.Drawing.Size(39, 17);
            this.rbtMenuSucN.TabIndex = 1;
            this.rbtMenuSucN.TabStop = true;
            this.rbtMenuSucN.Text = "No";
            this.rbtMenuSucN.UseVisualStyleBackColor = true;
            // 
            // rbtMenuSucS
            // 
            this.rbtMenuSucS.AutoSize = true;
            this.rbtMenuSucS.Location = new System.Drawing.Point(95, 15);
            this.rbtMenuSucS.Name = "rbtMenuSucS";
            this.rbtMenuSucS.Size = new System.Drawing.Size(34, 17);
            this.rbtMenuSucS.TabIndex = 0;
            this.rbtMenuSucS.Text = "Si";
            this.rbtMenuSucS.UseVisualStyleBackColor = true;
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.BackColor = System.Drawing.Color.Transparent;
            this.label61.Location = new System.Drawing.Point(8, 9);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(53, 26);
            this.label61.TabIndex = 19;
            this.label61.Text = "Menu Por\r\nSucursal";
            // 
            // groupBox28
            // 
            this.groupBox28.BackColor = System.Drawing.Color.Transparent;
            this.groupBox28.Controls.Add(this.rbtSaldoCxcN);
            this.groupBox28.Controls.Add(this.rbtSaldoCxcS);
            this.groupBox28.Controls.Add(this.label51);
            this.groupBox28.Location = new System.Drawing.Point(4, 295);
            this.groupBox28.Name = "groupBox28";
            this.groupBox28.Size = new System.Drawing.Size(183, 36);
            this.groupBox28.TabIndex = 51;
            this.groupBox28.TabStop = false;
            // 
            // rbtSaldoCxcN
            // 
            this.rbtSaldoCxcN.AutoSize = true;
            this.rbtSaldoCxcN.Checked = true;
            this.rbtSaldoCxcN.Location = new System.Drawing.Point(135, 11);
            this.rbtSaldoCxcN.Name = "rbtSaldoCxcN";
            this.rbtSaldoCxcN.Size = new System.Drawing.Size(39, 17);
            this.rbtSaldoCxcN.TabIndex = 1;
            this.rbtSaldoCxcN.TabStop = true;
            this.rbtSaldoCxcN.Text = "No";
            this.rbtSaldoCxcN.UseVisualStyleBackColor = true;
            // 
            // rbtSaldoCxcS
            // 
            this.rbtSaldoCxcS.AutoSize = true;
            this.rbtSaldoCxcS.Location = new System.Drawing.Point(95, 10);
            this.rbtSaldoCxcS.Name = "rbtSaldoCxcS";
            this.rbtSaldoCxcS.Size = new System.Drawing.Size(34, 17);
            this.rbtSaldoCxcS.TabIndex = 0;
            this.rbtSaldoCxcS.Text = "Si";
            this.rbtSaldoCxcS.UseVisualStyleBackColor = true;
            // 
            // label51
            // 
            this.label51.AutoSize = true;
            this.label51.BackColor = System.Drawing.Color.Transparent;
            this.label51.Location = new System.Drawing.Point(8, 12);
            this.label51.Name = "label51";
            this.label51.Size = new System.Drawing.Size(56, 13);
            this.label51.TabIndex = 19;
            this.label51.Text = "Saldo CxC";
            // 
            // groupBox26
            // 
            this.groupBox26.BackColor = System.Drawing.Color.Transparent;
            this.groupBox26.Controls.Add(this.rbtPagoCompraN);
            this.groupBox26.Controls.Add(this.rbtPagoCompraS);
            this.groupBox26.Controls.Add(this.label49);
            this.groupBox26.Location = new System.Drawing.Point(4, 257);
            this.groupBox26.Name = "groupBox26";
            this.groupBox26.Size = new System.Drawing.Size(183, 36);
            this.groupBox26.TabIndex = 50;
            this.groupBox26.TabStop = false;
            // 
            // rbtPagoCompraN
            // 
            this.rbtPagoCompraN.AutoSize = true;
            this.rbtPagoCompraN.Checked = true;
            this.rbtPagoCompraN.Location = new System.Drawing.Point(135, 11);
            this.rbtPagoCompraN.Name = "rbtPagoCompraN";
            this.rbtPagoCompraN.Size = new System.Drawing.Size(39, 17);
            this.rbtPagoCompraN.TabIndex = 1;
            this.rbtPagoCompraN.TabStop = true;
            this.rbtPagoCompraN.Text = "No";
            this.rbtPagoCompraN.UseVisualStyleBackColor = true;
            // 
            // rbtPagoCompraS
            // 
            this.rbtPagoCompraS.AutoSize = true;
            this.rbtPagoCompraS.Location = new System.Drawing.Point(95, 10);
            this.rbtPagoCompraS.Name = "rbtPagoCompraS";
            this.rbtPagoCompraS.Size = new System.Drawing.Size(34, 17);
            this.rbtPagoCompraS.TabIndex = 0;
            this.rbtPagoCompraS.Text = "Si";
            this.rbtPagoCompraS.UseVisualStyleBackColor = true;
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.BackColor = System.Drawing.Color.Transparent;
            this.label49.Location = new System.Drawing.Point(8, 12);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(86, 13);
            this.label49.TabIndex = 19;
            this.label49.Text = "Pago en Compra";
            // 
            // groupBox7
            // 
            this.groupBox7.BackColor = System.Drawing.Color.Transparent;
            this.groupBox7.Controls.Add(this.rbtContableN);
            this.groupBox7.Controls.Add(this.rbtContableS);
            this.groupBox7.Controls.Add(this.label15);
            this.groupBox7.Location = new System.Drawing.Point(6, 7);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.Size = new System.Drawing.Size(184, 43);
            this.groupBox7.TabIndex = 36;
            this.groupBox7.TabStop = false;
            // 
            // rbtContableN
            // 
            this.rbtContableN.AutoSize = true;
            this.rbtContableN.Location = new System.Drawing.Point(138, 16);
            this.rbtContableN.Name = "rbtContableN";
            this.rbtContableN.Size = new System.Drawing.Size(39, 17);
            this.rbtContableN.TabIndex = 1;
            this.rbtContableN.Text = "No";
            this.rbtContableN.UseVisualStyleBackColor = true;
            // 
            // rbtContableS
            // 
            this.rbtContableS.AutoSize = true;
            this.rbtContableS.Checked = true;
            this.rbtContableS.Location = new System.Drawing.Point(98, 16);
            this.rbtContableS.Name = "rbtContableS";
            this.rbtContableS.Size = new System.Drawing.Size(34, 17);
            this.rbtContableS.TabIndex = 0;
            this.rbtContableS.TabStop = true;
            this.rbtContableS.Text = "Si";
            this.rbtContableS.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.BackColor = System.Drawing.Color.Transparent;
            this.label15.Location = new System.Drawing.Point(6, 18);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(92, 13);
            this.label15.TabIndex = 35;
            this.label15.Text = "Sistema Contable:";
            // 
            // groupBox5
            // 
            this.groupBox5.BackColor = System.Drawing.Color.Transparent;
            this.groupBox5.Controls.Add(this.rbRecetaN);
            this.groupBox5.Controls.Add(this.rbRecetaS);
            this.groupBox5.Controls.Add(this.label6);
            this.groupBox5.Location = new System.Drawing.Point(7, 47);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(184, 41);
            this.groupBox5.TabIndex = 28;
            this.groupBox5.TabStop = false;
            // 
            // rbRecetaN
            // 
            this.rbRecetaN.AutoSize = true;
            this.rbRecetaN.Checked = true;
            this.rbRecetaN.Location = new System.Drawing.Point(139, 16);
            this.rbRecetaN.Name = "rbRecetaN";
            this.rbRecetaN.Size = new System.Drawing.Size(39, 17);
            this.rbRecetaN.TabIndex = 1;
            this.rbRecetaN.TabStop = true;
            this.rbRecetaN.Text = "No";
            this.rbRecetaN.UseVisualStyleBackColor = true;
            // 
            // rbRecetaS
            // 
            this.rbRecetaS.AutoSize = true;
            this.rbRecetaS.Location = new System.Drawing.Point(98, 16);
            this.rbRecetaS.Name = "rbRecetaS";
            this.rbRecetaS.Size = new System.Drawing.Size(34, 17);
            this.rbRecetaS.TabIndex = 0;
            this.rbRecetaS.Text = "Si";
            this.rbRecetaS.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(6, 18);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(82, 13);
            this.label6.TabIndex = 27;
            this.label6.Text = "Uso de Receta:";
            // 
            // groupBox9
            // 
            this.groupBox9.BackColor = System.Drawing.Color.Transparent;
            this.groupBox9.Controls.Add(this.rbtPrecioxSucN);
            this.groupBox9.Controls.Add(this.rbtPrecioxSucS);
            this.groupBox9.Controls.Add(this.label17);
            this.groupBox9.Location = new System.Drawing.Point(7, 86);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(183, 43);
            this.groupBox9.TabIndex = 38;
            this.groupBox9.TabStop = false;
            // 
            // rbtPrecioxSucN
            // 
            this.rbtPrecioxSucN.AutoSize = true;
            this.rbtPrecioxSucN.Location = new System.Drawing.Point(133, 15);
            this.rbtPrecioxSucN.Name = "rbtPrecioxSucN";
            this.rbtPrecioxSucN.Size = new System.Drawing.Size(39, 17);
            this.rbtPrecioxSucN.TabIndex = 1;
            this.rbtPrecioxSucN.Text = "No";
            this.rbtPrecioxSucN.UseVisualStyleBackColor = true;
            // 
            // rbtPrecioxSucS
            // 
            this.rbtPrecioxSucS.AutoSize = true;
            this.rbtPrecioxSucS.Checked = true;
            this.rbtPrecioxSucS.Location = new System.Drawing.Point(90, 15);
            this.rbtPrecioxSucS.Name = "rbtPrecioxSucS";
            this.rbtPrecioxSucS.Size = new System.Drawing.Size(34, 17);
            this.rbtPrecioxSucS.TabIndex = 0;
            this.rbtPrecioxSucS.TabStop = true;
            this.rbtPrecioxSucS.Text = "Si";
            this.rbtPrecioxSucS.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.Color.Transparent;
            this.label17.Location = new System.Drawing.Point(6, 12);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(62, 26);
            this.label17.TabIndex = 37;
            this.label17.Text = "Precio Por \r\nSucursales:";
            // 
            // groupBox17
            // 
            this.groupBox17.BackColor = System.Drawing.Color.Transparent;
            this.groupBox17.Controls.Add(this.rbtBarrasN);
            this.groupBox17.Controls.Add(this.rbtBarrasS);
            this.groupBox17.Controls.Add(this.label36);
            this.groupBox17.Location = new System.Drawing.Point(9, 171);
            this.groupBox17.Name = "groupBox17";
            this.groupBox17.Size = new System.Drawing.Size(183, 43);
            this.groupBox17.TabIndex = 51;
            this.groupBox17.TabStop = false;
            // 
            // rbtBarrasN
            // 
            this.rbtBarrasN.AutoSize = true;
            this.rbtBarrasN.Checked = true;
            this.rbtBarrasN.Location = new System.Drawing.Point(133, 16);
            this.rbtBarrasN.Name = "rbtBarrasN";
            this.rbtBarrasN.Size = new System.Drawing.Size(39, 17);
            this.rbtBarrasN.TabIndex = 1;
            this.rbtBarrasN.TabStop = true;
            this.rbtBarrasN.Text = "No";
            this.rbtBarrasN.UseVisualStyleBackColor = true;
            // 
            // rbtBarrasS
            // 
            this.rbtBarrasS.AutoSize = true;
            this.rbtBarrasS.Location = new System.Drawing.Point(91, 16);
            this.rbtBarrasS.Name = "rbtBarrasS";
            this.rbtBarrasS.Size = new System.Drawing.Size(34, 17);
            this.rbtBarrasS.TabIndex = 0;
            this.rbtBarrasS.Text = "Si";
            this.rbtBarrasS.UseVisualStyleBackColor = true;
            // 
            // label36
            // 
            this.label36.AutoSize = true;
            this.label36.BackColor = System.Drawing.Color.Transparent;
            this.label36.Location = new System.Drawing.Point(8, 12);
            this.label36.Name = "label36";
            this.label36.Size = new System.Drawing.Size(77, 26);
            this.label36.TabIndex = 19;
            this.label36.Text = "Uso de Codigo\r\nBarras Venta";
            // 
            // groupBox15
            // 
            this.groupBox15.BackColor = System.Drawing.Color.Transparent;
            this.groupBox15.Controls.Add(this.rbtCodigoSapN);
            this.groupBox15.Controls.Add(this.rbtCodigoSapS);
            this.groupBox15.Controls.Add(this.label34);
            this.groupBox15.Location = new System.Drawing.Point(7, 213);
            this.groupBox15.Name = "groupBox15";
            this.groupBox15.Size = new System.Drawing.Size(183, 43);
            this.groupBox15.TabIndex = 49;
            this.groupBox15.TabStop = false;
            // 
            // rbtCodigoSapN
            // 
            this.rbtCodigoSapN.AutoSize = true;
            this.rbtCodigoSapN.Checked = true;
            this.rbtCodigoSapN.Location = new System.Drawing.Point(133, 16);
            this.rbtCodigoSapN.Name = "rbtCodigoSapN";
            this.rbtCodigoSapN.Size = new System.Drawing.Size(39, 17);
            this.rbtCodigoSapN.TabIndex = 1;
            this.rbtCodigoSapN.TabStop = true;
            this.rbtCodigoSapN.Text = "No";
            this.rbtCodigoSapN.UseVisualStyleBackColor = true;
            // 
            // rbtCodigoSapS
            // 
            this.rbtCodigoSapS.AutoSize = true;
            this.rbtCodigoSapS.Location = new System.Drawing.Point(91, 16);
            this.rbtCodigoSapS.Name = "rbtCodigoSapS";
            this.rbtCodigoSapS.Size = new System.Drawing.Size(34, 17);
            this.rbtCodigoSapS.TabIndex = 0;
            this.rbtCodigoSapS.Text = "Si";
            this.rbtCodigoSapS.UseVisualStyleBackColor = true;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.BackColor = System.Drawing.Color.Transparent;
            this.label34.Location = new System.Drawing.Point(8, 12);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(64, 26);
            this.label34.TabIndex = 19;
            this.label34.Text = "Registro \r\nCodigo SAP";
            // 
            // groupBox11
            // 
            this.groupBox11.BackColor = System.Drawing.Color.Transparent;
            this.groupBox11.Controls.Add(this.rbtGastoSucN);
            this.groupBox11.Controls.Add(this.rbtGastoSucS);
            this.groupBox11.Controls.Add(this.label21);
            this.groupBox11.Location = new System.Drawing.Point(9, 127);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(178, 43);
            this.groupBox11.TabIndex = 39;
            this.groupBox11.TabStop = false;
            // 
            // rbtGastoSucN
            // 
            this.rbtGastoSucN.AutoSize = true;
            this.rbtGastoSucN.Checked = true;
            this.rbtGastoSucN.Location = new System.Drawing.Point(126, 15);
            this.rbtGastoSucN.Name = "rbtGastoSucN";
            this.rbtGastoSucN.Size = new System.Drawing.Size(39, 17);
            this.rbtGastoSucN.TabIndex = 1;
            this.rbtGastoSucN.TabStop = true;
            this.rbtGastoSucN.Text = "No";
            this.rbtGastoSucN.UseVisualStyleBackColor = true;
            // 
            // rbtGastoSucS
            // 
            this.rbtGastoSucS.AutoSize = true;
            this.rbtGastoSucS.Location = new System.Drawing.Point(84, 15);
            this.rbtGastoSucS.Name = "rbtGastoSucS";
            this.rbtGastoSucS.Size = new System.Drawing.Size(34, 17);
            this.rbtGastoSucS.TabIndex = 0;
            this.rbtGastoSucS.Text = "Si";
            this.rbtGastoSucS.UseVisualStyleBackColor = true;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.BackColor = System.Drawing.Color.Transparent;
            this.label21.Location = new System.Drawing.Point(6, 12);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(60, 26);
            this.label21.TabIndex = 37;
            this.label21.Text = "Registro\r\nGasto Suc:";
            // 
            // groupBox18
            // 
            this.groupBox18.Controls.Add(this.groupBox8);
            this.groupBox18.Controls.Add(this.gbxUnirCierreCajaTurno);
            this.groupBox18.Controls.Add(this.groupBox14);
            this.groupBox18.Location = new System.Drawing.Point(648, 19);
            this.groupBox18.Name = "groupBox18";
            this.groupBox18.Size = new System.Drawing.Size(213, 242);
            this.groupBox18.TabIndex = 0;
            this.groupBox18.TabStop = false;
            this.groupBox18.Text = "Turno";
            // 
            // groupBox8
            // 
            this.groupBox8.BackColor = System.Drawing.Color.Transparent;
            this.groupBox8.Controls.Add(this.rbtCierreTurnoN);
            this.groupBox8.Controls.Add(this.rbtCierreTurnoS);
            this.groupBox8.Controls.Add(this.label16);
            this.groupBox8.Location = new System.Drawing.Point(6, 103);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(178, 43);
            this.groupBox8.TabIndex = 38;
            this.groupBox8.TabStop = false;
            // 
            // rbtCierreTurnoN
            // 
            this.rbtCierreTurnoN.AutoSize = true;
            this.rbtCierreTurnoN.Location = new System.Drawing.Point(125, 14);
            this.rbtCierreTurnoN.Name = "rbtCierreTurnoN";
            this.rbtCierreTurnoN.Size = new System.Drawing.Size(39, 17);
            this.rbtCierreTurnoN.TabIndex = 1;
            this.rbtCierreTurnoN.Text = "No";
            this.rbtCierreTurnoN.UseVisualStyleBackColor = true;
            this.rbtCierreTurnoN.CheckedChanged += new System.EventHandler(this.rbtCierreTurnoN_CheckedChanged);
            // 
            // rbtCierreTurnoS
            // 
            this.rbtCierreTurnoS.AutoSize = true;
            this.rbtCierreTurnoS.Checked = true;
            this.rbtCierreTurnoS.Location = new System.Drawing.Point(81, 14);
            this.rbtCierreTurnoS.Name = "rbtCierreTurnoS";
            this.rbtCierreTurnoS.Size = new System.Drawing.Size(34, 17);
            this.rbtCierreTurnoS.TabIndex = 0;
            this.rbtCierreTurnoS.TabStop = true;
            this.rbtCierreTurnoS.Text = "Si";
            this.rbtCierreTurnoS.UseVisualStyleBackColor = true;
            this.rbtCierreTurnoS.CheckedChanged += new System.EventHandler(this.rbtCierreTurnoS_CheckedChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.BackColor = System.Drawing.Color.Transparent;
            this.label16.Location = new System.Drawing.Point(6, 12);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(56, 26);
            this.label16.TabIndex = 37;
            this.label16.Text = "Uso Cierre\r\n   Turno:";
            // 
            // gbxUnirCierreCajaTurno
            // 
            this.gbxUnirCierreCajaTurno.BackColor = System.Drawing.Color.Transparent;
            this.gbxUnirCierreCajaTurno.Controls.Add(this.rbtUnirCajaTurnoN);
            this.gbxUnirCierreCajaTurno.Controls.Add(this.rbtUnirCajaTurnoS);
            this.gbxUnirCierreCajaTurno.Controls.Add(this.label24);
            this.gbxUnirCierreCajaTurno.Location = new System.Drawing.Point(6, 144);
            this.gbxUnirCierreCajaTurno.Name = "gbxUnirCierreCajaTurno";
            this.gbxUnirCierreCajaTurno.Size = new System.Drawing.Size(178, 43);
            this.gbxUnirCierreCajaTurno.TabIndex = 39;
            this.gbxUnirCierreCajaTurno.TabStop = false;
            // 
            // rbtUnirCajaTurnoN
            // 
            this.rbtUnirCajaTurnoN.AutoSize = true;
            this.rbtUnirCajaTurnoN.Location = new System.Drawing.Point(126, 14);
            this.rbtUnirCajaTurnoN.Name = "rbtUnirCajaTurnoN";
            this.rbtUnirCajaTurnoN.Size = new System.Drawing.Size(39, 17);
            this.rbtUnirCajaTurnoN.TabIndex = 1;
            this.rbtUnirCajaTurnoN.Text = "No";
            this.rbtUnirCajaTurnoN.UseVisualStyleBackColor = true;
            // 
            // rbtUnirCajaTurnoS
            // 
            this.rbtUnirCajaTurnoS.AutoSize = true;
            this.rbtUnirCajaTurnoS.Checked = true;
            this.rbtUnirCajaTurnoS.Location = new System.Drawing.Point(84, 14);
            this.rbtUnirCajaTurnoS.Name = "rbtUnirCajaTurnoS";
            this.rbtUnirCajaTurnoS.Size = new System.Drawing.Size(34, 17);
            this.rbtUnirCajaTurnoS.TabIndex = 0;
            this.rbtUnirCajaTurnoS.TabStop = true;
            this.rbtUnirCajaTurnoS.Text = "Si";
            this.rbtUnirCajaTurnoS.UseVisualStyleBackColor = true;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.BackColor = System.Drawing.Color.Transparent;
            this.label24.Location = new System.Drawing.Point(7, 11);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(73, 26);
            this.label24.TabIndex = 37;
            this.label24.Text = "Unir Cierre\r\n Caja y Turno:";
            // 
            // groupBox14
            // 
            this.groupBox14.BackColor = System.Drawing.Color.Transparent;
            this.groupBox14.Controls.Add(this.rbtTurnoHoraN);
            this.groupBox14.Controls.Add(this.button2);
            this.groupBox14.Controls.Add(this.rbtTurnoHoraS);
            this.groupBox14.Controls.Add(this.dtpHora1);
            this.groupBox14.Controls.Add(this.label29);
            this.groupBox14.Controls.Add(this.label31);
            this.groupBox14.Controls.Add(this.label30);
            this.groupBox14.Location = new System.Drawing.Point(6, 8);
            this.groupBox14.Name = "groupBox14";
            this.groupBox14.Size = new System.Drawing.Size(184, 85);
            this.groupBox14.TabIndex = 48;
            this.groupBox14.TabStop = false;
            // 
            // rbtTurnoHoraN
            // 
            this.rbtTurnoHoraN.AutoSize = true;
            this.rbtTurnoHoraN.Checked = true;
            this.rbtTurnoHoraN.Location = new System.Drawing.Point(139, 18);
            this.rbtTurnoHoraN.Name = "rbtTurnoHoraN";
            this.rbtTurnoHoraN.Size = new System.Drawing.Size(39, 17);
            this.rbtTurnoHoraN.TabIndex = 1;
            this.rbtTurnoHoraN.TabStop = true;
            this.rbtTurnoHoraN.Text = "No";
            this.rbtTurnoHoraN.UseVisualStyleBackColor = true;
            this.rbtTurnoHoraN.CheckedChanged += new System.EventHandler(this.rbtTurnoHoraN_CheckedChanged);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(156, 58);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(15, 21);
            this.button2.TabIndex = 125;
            this.button2.Text = ".";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // rbtTurnoHoraS
            // 
            this.rbtTurnoHoraS.AutoSize = true;
            this.rbtTurnoHoraS.Location = new System.Drawing.Point(98, 18);
            this.rbtTurnoHoraS.Name = "rbtTurnoHoraS";
            this.rbtTurnoHoraS.Size = new System.Drawing.Size(34, 17);
            this.rbtTurnoHoraS.TabIndex = 0;
            this.rbtTurnoHoraS.Text = "Si";
            this.rbtTurnoHoraS.UseVisualStyleBackColor = true;
            this.rbtTurnoHoraS.CheckedChanged += new System.EventHandler(this.rbtTurnoHoraS_CheckedChanged);
            // 
            // dtpHora1
            // 
            this.dtpHora1.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpHora1.Location = new System.Drawing.Point(110, 58);
            this.dtpHora1.Name = "dtpHora1";
            this.dtpHora1.Size = new System.Drawing.Size(62, 20);
            this.dtpHora1.TabIndex = 124;
            this.dtpHora1.Value = new System.DateTime(2011, 5, 26, 8, 0, 0, 0);
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.BackColor = System.Drawing.Color.Transparent;
            this.label29.Location = new System.Drawing.Point(6, 13);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(60, 26);
            this.label29.TabIndex = 27;
            this.label29.Text = "Uso Turno \r\npor Hora:";
            // 
            // label31
            // 
            this.label31.AutoSize = true;
            this.label31.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label31.Location = new System.Drawing.Point(109, 42);
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(55, 13);
            this.label31.TabIndex = 123;
            this.label31.Text = "HH:mm:ss";
            // 
            // label30
            // 
            this.label30.AutoSize = true;
            this.label30.BackColor = System.Drawing.Color.Transparent;
            this.label30.Location = new System.Drawing.Point(6, 61);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(98, 13);
            this.label30.TabIndex = 49;
            this.label30.Text = "Hora Turno Tarde: ";
            // 
            // Central2
            // 
            this.Central2.Controls.Add(this.groupBox21);
            this.Central2.Location = new System.Drawing.Point(4, 22);
            this.Central2.Name = "Central2";
            this.Central2.Size = new System.Drawing.Size(879, 536);
            this.Central2.TabIndex = 4;
            this.Central2.Text = "Central";
            this.Central2.UseVisualStyleBackColor = true;
            // 
            // groupBox21
            // 
            this.groupBox21.Controls.Add(this.gbxClientfactcxc);
            this.groupBox21.Controls.Add(this.txtMontoMaxFactura);
            this.groupBox21.Controls.Add(this.groupBox1);
            this.groupBox21.Controls.Add(this.label46);
            this.groupBox21.Controls.Add(this.groupBox46);
            this.groupBox21.Controls.Add(this.txtPassUltFactura);
            this.groupBox21.Controls.Add(this.groupBox40);
            this.groupBox21.Controls.Add(this.label12);
            this.groupBox21.Controls.Add(this.txtPassFacCXC);
            this.groupBox21.Controls.Add(this.label58);
            this.groupBox21.Controls.Add(this.groupBox30);
            this.groupBox21.Controls.Add(this.groupBox29);
            this.groupBox21.Controls.Add(this.groupBox24);
            this.groupBox21.Controls.Add(this.groupBox3);
            this.groupBox21.Controls.Add(this.groupBox16);
            this.groupBox21.Controls.Add(this.groupBox10);
            this.groupBox21.Controls.Add(this.groupBox2);
            this.groupBox21.Controls.Add(this.groupBox4);
            this.groupBox21.Location = new System.Drawing.Point(14, 8);
            this.groupBox21.Name = "groupBox21";
            this.groupBox21.Size = new System.Drawing.Size(431, 525);
            this.groupBox21.TabIndex = 5;
            this.groupBox21.TabStop = false;
            this.groupBox21.Text = "Factura";
            // 
            // gbxClientfactcxc
            // 
            this.gbxClientfactcxc.BackColor = System.Drawing.Color.Transparent;
            this.gbxClientfactcxc.Controls.Add(this.rbFacCXCclienteN);
            this.gbxClientfactcxc.Controls.Add(this.rbFacCXCclienteS);
            this.gbxClientfactcxc.Controls.Add(this.label69);
            this.gbxClientfactcxc.Enabled = false;
            this.gbxClientfactcxc.Location = new System.Drawing.Point(230, 66);
            this.gbxClientfactcxc.Name = "gbxClientfactcxc";
            this.gbxClientfactcxc.Size = new System.Drawing.Size(183, 55);
            this.gbxClientfactcxc.TabIndex = 57;
            this.gbxClientfactcxc.TabStop = false;
            // 
            // rbFacCXCclienteN
            // 
            this.rbFacCXCclienteN.AutoSize = true;
            this.rbFacCXCclienteN.Location = new System.Drawing.Point(133, 23);
            this.rbFacCXCclienteN.Name = "rbFacCXCclienteN";
            this.rbFacCXCclienteN.Size = new System.Drawing.Size(39, 17);
            this.rbFacCXCclienteN.TabIndex = 1;
            this.rbFacCXCclienteN.Text = "No";
            this.rbFacCXCclienteN.UseVisualStyleBackColor = true;
            // 
            // rbFacCXCclienteS
            // 
            this.rbFacCXCclienteS.AutoSize = true;
            this.rbFacCXCclienteS.Checked = true;
            this.rbFacCXCclienteS.Location = new System.Drawing.Point(91, 23);
            this.rbFacCXCclienteS.Name = "rbFacCXCclienteS";
            this.rbFacCXCclienteS.Size = new System.Drawing.Size(34, 17);
            this.rbFacCXCclienteS.TabIndex = 0;
            this.rbFacCXCclienteS.TabStop = true;
            this.rbFacCXCclienteS.Text = "Si";
            this.rbFacCXCclienteS.UseVisualStyleBackColor = true;
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.BackColor = System.Drawing.Color.Transparent;
            this.label69.Location = new System.Drawing.Point(8, 12);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(59, 39);
            this.label69.TabIndex = 19;
            this.label69.Text = "Factura \r\nCxCobrar\r\nx Cliente:   ";
            // 
            // txtMontoMaxFactura
            // 
            this.txtMontoMaxFactura.Location = new System.Drawing.Point(17, 458);
            this.txtMontoMaxFactura.MaxLength = 20;
            this.txtMontoMaxFactura.Name = "txtMontoMaxFactura";
            this.txtMontoMaxFactura.Size = new System.Drawing.Size(185, 20);
            this.txtMontoMaxFactura.TabIndex = 52;
            this.txtMontoMaxFactura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.rbFacCXCN);
            this.groupBox1.Controls.Add(this.rbFacCXCS);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Location = new System.Drawing.Point(230, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(183, 55);
            this.groupBox1.TabIndex = 56;
            this.groupBox1.TabStop = false;
            // 
            // rbFacCXCN
            // 
            this.rbFacCXCN.AutoSize = true;
            this.rbFacCXCN.Location = new System.Drawing.Point(133, 23);
            this.rbFacCXCN.Name = "rbFacCXCN";
            this.rbFacCXCN.Size = new System.Drawing.Size(39, 17);
            this.rbFacCXCN.TabIndex = 1;
            this.rbFacCXCN.Text = "No";
            this.rbFacCXCN.UseVisualStyleBackColor = true;
            // 
            // rbFacCXCS
            // 
            this.rbFacCXCS.AutoSize = true;
            this.rbFacCXCS.Checked = true;
            this.rbFacCXCS.Location = new System.Drawing.Point(91, 23);
            this.rbFacCXCS.Name = "rbFacCXCS";
            this.rbFacCXCS.Size = new System.Drawing.Size(34, 17);
            this.rbFacCXCS.TabIndex = 0;
            this.rbFacCXCS.TabStop = true;
            this.rbFacCXCS.Text = "Si";
            this.rbFacCXCS.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(8, 12);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(58, 39);
            this.label9.TabIndex = 19;
            this.label9.Text = "Factura \r\nCuentas\r\nx Cobrar:   ";
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.BackColor = System.Drawing.Color.Transparent;
            this.label46.Location = new System.Drawing.Point(17, 443);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(99, 13);
            this.label46.TabIndex = 51;
            this.label46.Text = "Monto Max Factura";
            // 
            // groupBox46
            // 
            this.groupBox46.BackColor = System.Drawing.Color.Transparent;
            this.groupBox46.Controls.Add(this.rbtPagoDelvryN);
            this.groupBox46.Controls.Add(this.rbtPagoDelvryS);
            this.groupBox46.Controls.Add(this.label63);
            this.groupBox46.Location = new System.Drawing.Point(230, 176);
            this.groupBox46.Name = "groupBox46";
            this.groupBox46.Size = new System.Drawing.Size(183, 55);
            this.groupBox46.TabIndex = 55;
            this.groupBox46.TabStop = false;
            // 
            // rbtPagoDelvryN
            // 
            this.rbtPagoDelvryN.AutoSize = true;
            this.rbtPagoDelvryN.Location = new System.Drawing.Point(133, 23);
            this.rbtPagoDelvryN.Name = "rbtPagoDelvryN";
            this.rbtPagoDelvryN.Size = new System.Drawing.Size(39, 17);
            this.rbtPagoDelvryN.TabIndex = 1;
            this.rbtPagoDelvryN.Text = "No";
            this.rbtPagoDelvryN.UseVisualStyleBackColor = true;
            // 
            // rbtPagoDelvryS
            // 
            this.rbtPagoDelvryS.AutoSize = true;
            this.rbtPagoDelvryS.Checked = true;
            this.rbtPagoDelvryS.Location = new System.Drawing.Point(91, 23);
            this.rbtPagoDelvryS.Name = "rbtPagoDelvryS";
            this.rbtPagoDelvryS.Size = new System.Drawing.Size(34, 17);
            this.rbtPagoDelvryS.TabIndex = 0;
            this.rbtPagoDelvryS.TabStop = true;
            this.rbtPagoDelvryS.Text = "Si";
            this.rbtPagoDelvryS.UseVisualStyleBackColor = true;
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.BackColor = System.Drawing.Color.Transparent;
            this.label63.Location = new System.Drawing.Point(8, 12);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(85, 26);
            this.label63.TabIndex = 19;
            this.label63.Text = "Fac Metodo\r\nPago Delivery:   ";
            // 
            // txtPassUltFactura
            // 
            this.txtPassUltFactura.Location = new System.Drawing.Point(17, 414);
            this.txtPassUltFactura.MaxLength = 20;
            this.txtPassUltFactura.Name = "txtPassUltFactura";
            this.txtPassUltFactura.PasswordChar = '*';
            this.txtPassUltFactura.Size = new System.Drawing.Size(185, 20);
            this.txtPassUltFactura.TabIndex = 54;
            this.txtPassUltFactura.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox40
            // 
            this.groupBox40.BackColor = System.Drawing.Color.Transparent;
            this.groupBox40.Controls.Add(this.rbtPagoQrN);
            this.groupBox40.Controls.Add(this.rbtPagoQrS);
            this.groupBox40.Controls.Add(this.label74);
            this.groupBox40.Location = new System.Drawing.Point(230, 122);
            this.groupBox40.Name = "groupBox40";
            this.groupBox40.Size = new System.Drawing.Size(183, 55);
            this.groupBox40.TabIndex = 18;
            this.groupBox40.TabStop = false;
            // 
            // rbtPagoQrN
            // 
            this.rbtPagoQrN.AutoSize = true;
            this.rbtPagoQrN.Location = new System.Drawing.Point(133, 23);
            this.rbtPagoQrN.Name = "rbtPagoQrN";
            this.rbtPagoQrN.Size = new System.Drawing.Size(39, 17);
            this.rbtPagoQrN.TabIndex = 1;
            this.rbtPagoQrN.Text = "No";
            this.rbtPagoQrN.UseVisualStyleBackColor = true;
            // 
            // rbtPagoQrS
            // 
            this.rbtPagoQrS.AutoSize = true;
            this.rbtPagoQrS.Checked = true;
            this.rbtPagoQrS.Location = new System.Drawing.Point(91, 23);
            this.rbtPagoQrS.Name = "rbtPagoQrS";
            this.rbtPagoQrS.Size = new System.Drawing.Size(34, 17);
            this.rbtPagoQrS.TabIndex = 0;
            this.rbtPagoQrS.TabStop = true;
            this.rbtPagoQrS.Text = "Si";
            this.rbtPagoQrS.UseVisualStyleBackColor = true;
            // 
            // label74
            // 
            this.label74.AutoSize = true;
            this.label74.BackColor = System.Drawing.Color.Transparent;
            this.label74.Location = new System.Drawing.Point(8, 12);
            this.label74.Name = "label74";
            this.label74.Size = new System.Drawing.Size(64, 26);
            this.label74.TabIndex = 19;
            this.label74.Text = "Fac Metodo\r\nPago QR:   ";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.Color.Transparent;
            this.label12.Location = new System.Drawing.Point(14, 398);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(162, 13);
            this.label12.TabIndex = 53;
            this.label12.Text = "Pass Reimpresion Ultima Factura";
            // 
            // txtPassFacCXC
            // 
            this.txtPassFacCXC.Location = new System.Drawing.Point(17, 374);
            this.txtPassFacCXC.MaxLength = 20;
            this.txtPassFacCXC.Name = "txtPassFacCXC";
            this.txtPassFacCXC.PasswordChar = '*';
            this.txtPassFacCXC.Size = new System.Drawing.Size(185, 20);
            this.txtPassFacCXC.TabIndex = 56;
            this.txtPassFacCXC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label58
            // 
            this.label58.AutoSize = true;
            this.label58.BackColor = System.Drawing.Color.Transparent;
            this.label58.Location = new System.Drawing.Point(14, 359);
            this.label58.Name = "label58";
            this.label58.Size = new System.Drawing.Size(93, 13);
            this.label58.TabIndex = 55;
            this.label58.Text = "Pass Factura CXC";
            // 
            // groupBox30
            // 
            this.groupBox30.BackColor = System.Drawing.Color.Transparent;
            this.groupBox30.Controls.Add(this.rbtPassFacCxcN);
            this.groupBox30.Controls.Add(this.rbtPassFacCxcS);
            this.groupBox30.Controls.Add(this.label57);
            this.groupBox30.Location = new System.Drawing.Point(14, 304);
            this.groupBox30.Name = "groupBox30";
            this.groupBox30.Size = new System.Drawing.Size(183, 43);
            this.groupBox30.TabIndex = 52;
            this.groupBox30.TabStop = false;
            // 
            // rbtPassFacCxcN
            // 
            this.rbtPassFacCxcN.AutoSize = true;
            this.rbtPassFacCxcN.Checked = true;
            this.rbtPassFacCxcN.Location = new System.Drawing.Point(133, 16);
            this.rbtPassFacCxcN.Name = "rbtPassFacCxcN";
            this.rbtPassFacCxcN.Size = new System.Drawing.Size(39, 17);
            this.rbtPassFacCxcN.TabIndex = 1;
            this.rbtPassFacCxcN.TabStop = true;
            this.rbtPassFacCxcN.Text = "No";
            this.rbtPassFacCxcN.UseVisualStyleBackColor = true;
            // 
            // rbtPassFacCxcS
            // 
            this.rbtPassFacCxcS.AutoSize = true;
            this.rbtPassFacCxcS.Location = new System.Drawing.Point(91, 16);
            this.rbtPassFacCxcS.Name = "rbtPassFacCxcS";
            this.rbtPassFacCxcS.Size = new System.Drawing.Size(34, 17);
            this.rbtPassFacCxcS.TabIndex = 0;
            this.rbtPassFacCxcS.Text = "Si";
            this.rbtPassFacCxcS.UseVisualStyleBackColor = true;
            // 
            // label57
            // 
            this.label57.AutoSize = true;
            this.label57.BackColor = System.Drawing.Color.Transparent;
            this.label57.Location = new System.Drawing.Point(8, 12);
            this.label57.Name = "label57";
            this.label57.Size = new System.Drawing.Size(71, 26);
            this.label57.TabIndex = 19;
            this.label57.Text = "Habilita Pass \r\nFactura Cxc";
            // 
            // groupBox29
            // 
            this.groupBox29.BackColor = System.Drawing.Color.Transparent;
            this.groupBox29.Controls.Add(this.rbtActivaSFEN);
            this.groupBox29.Controls.Add(this.rbtActivaSFES);
            this.groupBox29.Controls.Add(this.label56);
            this.groupBox29.Location = new System.Drawing.Point(7, 11);
            this.groupBox29.Name = "groupBox29";
            this.groupBox29.Size = new System.Drawing.Size(183, 31);
            this.groupBox29.TabIndex = 54;
            this.groupBox29.TabStop = false;
            // 
            // rbtActivaSFEN
            // 
            this.rbtActivaSFEN.AutoSize = true;
            this.rbtActivaSFEN.Checked = true;
            this.rbtActivaSFEN.Location = new System.Drawing.Point(133, 9);
            this.rbtActivaSFEN.Name = "rbtActivaSFEN";
            this.rbtActivaSFEN.Size = new System.Drawing.Size(39, 17);
            this.rbtActivaSFEN.TabIndex = 1;
            this.rbtActivaSFEN.TabStop = true;
            this.rbtActivaSFEN.Text = "No";
            this.rbtActivaSFEN.UseVisualStyleBackColor = true;
            // 
            // rbtActivaSFES
            // 
            this.rbtActivaSFES.AutoSize = true;
            this.rbtActivaSFES.Location = new System.Drawing.Point(91, 9);
            this.rbtActivaSFES.Name = "rbtActivaSFES";
            this.rbtActivaSFES.Size = new System.Drawing.Size(34, 17);
            this.rbtActivaSFES.TabIndex = 0;
            this.rbtActivaSFES.Text = "Si";
            this.rbtActivaSFES.UseVisualStyleBackColor = true;
            // 
            // label56
            // 
            this.label56.AutoSize = true;
            this.label56.BackColor = System.Drawing.Color.Transparent;
            this.label56.Location = new System.Drawing.Point(8, 12);
            this.label56.Name = "label56";
            this.label56.Size = new System.Drawing.Size(90, 13);
            this.label56.TabIndex = 19;
            this.label56.Text = "Habiita SFE 2019";
            // 
            // groupBox24
            // 
            this.groupBox24.BackColor = System.Drawing.Color.Transparent;
            this.groupBox24.Controls.Add(this.rbtValeBoucherN);
            this.groupBox24.Controls.Add(this.rbtValeBoucherS);
            this.groupBox24.Controls.Add(this.label54);
            this.groupBox24.Location = new System.Drawing.Point(13, 260);
            this.groupBox24.Name = "groupBox24";
            this.groupBox24.Size = new System.Drawing.Size(183, 43);
            this.groupBox24.TabIndex = 51;
            this.groupBox24.TabStop = false;
            // 
            // rbtValeBoucherN
            // 
            this.rbtValeBoucherN.AutoSize = true;
            this.rbtValeBoucherN.Checked = true;
            this.rbtValeBoucherN.Location = new System.Drawing.Point(133, 16);
            this.rbtValeBoucherN.Name = "rbtValeBoucherN";
            this.rbtValeBoucherN.Size = new System.Drawing.Size(39, 17);
            this.rbtValeBoucherN.TabIndex = 1;
            this.rbtValeBoucherN.TabStop = true;
            this.rbtValeBoucherN.Text = "No";
            this.rbtValeBoucherN.UseVisualStyleBackColor = true;
            // 
            // rbtValeBoucherS
            // 
            this.rbtValeBoucherS.AutoSize = true;
            this.rbtValeBoucherS.Location = new System.Drawing.Point(91, 16);
            this.rbtValeBoucherS.Name = "rbtValeBoucherS";
            this.rbtValeBoucherS.Size = new System.Drawing.Size(34, 17);
            this.rbtValeBoucherS.TabIndex = 0;
            this.rbtValeBoucherS.Text = "Si";
            this.rbtValeBoucherS.UseVisualStyleBackColor = true;
            // 
            // label54
            // 
            this.label54.AutoSize = true;
            this.label54.BackColor = System.Drawing.Color.Transparent;
            this.label54.Location = new System.Drawing.Point(8, 12);
            this.label54.Name = "label54";
            this.label54.Size = new System.Drawing.Size(71, 26);
            this.label54.TabIndex = 19;
            this.label54.Text = "Imprime \r\nBoucher Vale";
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.Color.Transparent;
            this.groupBox3.Controls.Add(this.rbtMayCantPreMayorN);
            this.groupBox3.Controls.Add(this.rbtMayCantPreMayorS);
            this.groupBox3.Controls.Add(this.label37);
            this.groupBox3.Location = new System.Drawing.Point(13, 142);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(183, 43);
            this.groupBox3.TabIndex = 52;
            this.groupBox3.TabStop = false;
            // 
            // rbtMayCantPreMayorN
            // 
            this.rbtMayCantPreMayorN.AutoSize = true;
            this.rbtMayCantPreMayorN.Checked = true;
            this.rbtMayCantPreMayorN.Location = new System.Drawing.Point(133, 16);
            this.rbtMayCantPreMayorN.Name = "rbtMayCantPreMayorN";
            this.rbtMayCantPreMayorN.Size = new System.Drawing.Size(39, 17);
            this.rbtMayCantPreMayorN.TabIndex = 1;
            this.rbtMayCantPreMayorN.TabStop = true;
            this.rbtMayCantPreMayorN.Text = "No";
            this.rbtMayCantPreMayorN.UseVisualStyleBackColor = true;
            // 
            // rbtMayCantPreMayorS
            // 
            this.rbtMayCantPreMayorS.AutoSize = true;
            this.rbtMayCantPreMayorS.Location = new System.Drawing.Point(91, 16);
            this.rbtMayCantPreMayorS.Name = "rbtMayCantPreMayorS";
            this.rbtMayCantPreMayorS.Size = new System.Drawing.Size(34, 17);
            this.rbtMayCantPreMayorS.TabIndex = 0;
            this.rbtMayCantPreMayorS.Text = "Si";
            this.rbtMayCantPreMayorS.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            this.label37.AutoSize = true;
            this.label37.BackColor = System.Drawing.Color.Transparent;
            this.label37.Location = new System.Drawing.Point(8, 12);
            this.label37.Name = "label37";
            this.label37.Size = new System.Drawing.Size(82, 26);
            this.label37.TabIndex = 19;
            this.label37.Text = "MayorCantidad\r\nPrecioMayorista";
            // 
            // groupBox16
            // 
            this.groupBox16.BackColor = System.Drawing.Color.Transparent;
            this.groupBox16.Controls.Add(this.rbtPrecioDetalleN);
            this.groupBox16.Controls.Add(this.rbtPrecioDetalleS);
            this.groupBox16.Controls.Add(this.label35);
            this.groupBox16.Location = new System.Drawing.Point(12, 100);
            this.groupBox16.Name = "groupBox16";
            this.groupBox16.Size = new System.Drawing.Size(183, 43);
            this.groupBox16.TabIndex = 50;
            this.groupBox16.TabStop = false;
            // 
            // rbtPrecioDetalleN
            // 
            this.rbtPrecioDetalleN.AutoSize = true;
            this.rbtPrecioDetalleN.Checked = true;
            this.rbtPrecioDetalleN.Location = new System.Drawing.Point(133, 16);
            this.rbtPrecioDetalleN.Name = "rbtPrecioDetalleN";
            this.rbtPrecioDetalleN.Size = new System.Drawing.Size(39, 17);
            this.rbtPrecioDetalleN.TabIndex = 1;
            this.rbtPrecioDetalleN.TabStop = true;
            this.rbtPrecioDetalleN.Text = "No";
            this.rbtPrecioDetalleN.UseVisualStyleBackColor = true;
            // 
            // rbtPrecioDetalleS
            // 
            this.rbtPrecioDetalleS.AutoSize = true;
            this.rbtPrecioDetalleS.Location = new System.Drawing.Point(88, 16);
            this.rbtPrecioDetalleS.Name = "rbtPrecioDetalleS";
            this.rbtPrecioDetalleS.Size = new System.Drawing.Size(34, 17);
            this.rbtPrecioDetalleS.TabIndex = 0;
            this.rbtPrecioDetalleS.Text = "Si";
            this.rbtPrecioDetalleS.UseVisualStyleBackColor = true;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.BackColor = System.Drawing.Color.Transparent;
            this.label35.Location = new System.Drawing.Point(8, 12);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(73, 26);
            this.label35.TabIndex = 19;
            this.label35.Text = "Ventas uso\r\nPrecio Detalle";
            // 
            // groupBox10
            // 
            this.groupBox10.BackColor = System.Drawing.Color.Transparent;
            this.groupBox10.Controls.Add(this.rbtHoraFacNo);
            this.groupBox10.Controls.Add(this.rbtHoraFacSi);
            this.groupBox10.Controls.Add(this.label39);
            this.groupBox10.Location = new System.Drawing.Point(12, 217);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(183, 43);
            this.groupBox10.TabIndex = 50;
            this.groupBox10.TabStop = false;
            // 
            // rbtHoraFacNo
            // 
            this.rbtHoraFacNo.AutoSize = true;
            this.rbtHoraFacNo.Checked = true;
            this.rbtHoraFacNo.Location = new System.Drawing.Point(133, 16);
            this.rbtHoraFacNo.Name = "rbtHoraFacNo";
            this.rbtHoraFacNo.Size = new System.Drawing.Size(39, 17);
            this.rbtHoraFacNo.TabIndex = 1;
            this.rbtHoraFacNo.TabStop = true;
            this.rbtHoraFacNo.Text = "No";
            this.rbtHoraFacNo.UseVisualStyleBackColor = true;
            // 
            // rbtHoraFacSi
            // 
            this.rbtHoraFacSi.AutoSize = true;
            this.rbtHoraFacSi.Location = new System.Drawing.Point(91, 16);
            this.rbtHoraFacSi.Name = "rbtHoraFacSi";
            this.rbtHoraFacSi.Size = new System.Drawing.Size(34, 17);
            this.rbtHoraFacSi.TabIndex = 0;
            this.rbtHoraFacSi.Text = "Si";
            this.rbtHoraFacSi.UseVisualStyleBackColor = true;
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.BackColor = System.Drawing.Color.Transparent;
            this.label39.Location = new System.Drawing.Point(8, 12);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(69, 26);
            this.label39.TabIndex = 19;
            this.label39.Text = "Imprime \r\nHora Factura";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.Color.Transparent;
            this.groupBox2.Controls.Add(this.rbMLinea);
            this.groupBox2.Controls.Add(this.rbAlinea);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Location = new System.Drawing.Point(11, 43);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(183, 55);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            // 
            // rbMLinea
            // 
            this.rbMLinea.AutoSize = true;
            this.rbMLinea.Location = new System.Drawing.Point(118, 13);
            this.rbMLinea.Name = "rbMLinea";
            this.rbMLinea.Size = new System.Drawing.Size(61, 30);
            this.rbMLinea.TabIndex = 1;
            this.rbMLinea.Text = "&Fila \r\nMultiple";
            this.rbMLinea.UseVisualStyleBackColor = true;
            // 
            // rbAlinea
            // 
            this.rbAlinea.AutoSize = true;
            this.rbAlinea.Checked = true;
            this.rbAlinea.Location = new System.Drawing.Point(64, 11);
            this.rbAlinea.Name = "rbAlinea";
            this.rbAlinea.Size = new System.Drawing.Size(48, 30);
            this.rbAlinea.TabIndex = 0;
            this.rbAlinea.TabStop = true;
            this.rbAlinea.Text = "&Una \r\nfila";
            this.rbAlinea.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(7, 11);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(51, 39);
            this.label10.TabIndex = 21;
            this.label10.Text = "Factura \r\nGlosa \r\nMultiples:";
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.Color.Transparent;
            this.groupBox4.Controls.Add(this.rbtIceNo);
            this.groupBox4.Controls.Add(this.rbtIceSi);
            this.groupBox4.Controls.Add(this.label38);
            this.groupBox4.Location = new System.Drawing.Point(12, 186);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(183, 31);
            this.groupBox4.TabIndex = 53;
            this.groupBox4.TabStop = false;
            // 
            // rbtIceNo
            // 
            this.rbtIceNo.AutoSize = true;
            this.rbtIceNo.Checked = true;
            this.rbtIceNo.Location = new System.Drawing.Point(133, 10);
            this.rbtIceNo.Name = "rbtIceNo";
            this.rbtIceNo.Size = new System.Drawing.Size(39, 17);
            this.rbtIceNo.TabIndex = 1;
            this.rbtIceNo.TabStop = true;
            this.rbtIceNo.Text = "No";
            this.rbtIceNo.UseVisualStyleBackColor = true;
            // 
            // rbtIceSi
            // 
            this.rbtIceSi.AutoSize = true;
            this.rbtIceSi.Location = new System.Drawing.Point(91, 9);
            this.rbtIceSi.Name = "rbtIceSi";
            this.rbtIceSi.Size = new System.Drawing.Size(34, 17);
            this.rbtIceSi.TabIndex = 0;
            this.rbtIceSi.Text = "Si";
            this.rbtIceSi.UseVisualStyleBackColor = true;
            // 
            // label38
            // 
            this.label38.AutoSize = true;
            this.label38.BackColor = System.Drawing.Color.Transparent;
            this.label38.Location = new System.Drawing.Point(8, 12);
            this.label38.Name = "label38";
            this.label38.Size = new System.Drawing.Size(76, 13);
            this.label38.TabIndex = 19;
            this.label38.Text = "Venta con ICE";
            // 
            // Sucursal
            // 
            this.Sucursal.Controls.Add(this.gbxComRestaurant);
            this.Sucursal.Controls.Add(this.groupBox23);
            this.Sucursal.Controls.Add(this.gbxControlimpresora);
            this.Sucursal.Controls.Add(this.gbxControlMesas);
            this.Sucursal.Controls.Add(this.gbxControlComandas);
            this.Sucursal.Location = new System.Drawing.Point(4, 22);
            this.Sucursal.Name = "Sucursal";
            this.Sucursal.Size = new System.Drawing.Size(879, 536);
            this.Sucursal.TabIndex = 2;
            this.Sucursal.Text = "Sucursal";
            this.Sucursal.UseVisualStyleBackColor = true;
            // 
            // gbxComRestaurant
            // 
            this.gbxComRestaurant.BackColor = System.Drawing.Color.Transparent;
            this.gbxComRestaurant.Controls.Add(this.groupBox33);
            this.gbxComRestaurant.Controls.Add(this.label60);
            this.gbxComRestaurant.Enabled = false;
            this.gbxComRestaurant.Location = new System.Drawing.Point(260, 113);
            this.gbxComRestaurant.Name = "gbxComRestaurant";
            this.gbxComRestaurant.Size = new System.Drawing.Size(218, 69);
            this.gbxComRestaurant.TabIndex = 44;
            this.gbxComRestaurant.TabStop = false;
            this.gbxComRestaurant.Text = "Comanda Restaurant";
            // 
            // groupBox33
            // 
            this.groupBox33.Controls.Add(this.rbtAutoComandaN);
            this.groupBox33.Controls.Add(this.rbtAutoComandaS);
            this.groupBox33.Location = new System.Drawing.Point(109, 19);
            this.groupBox33.Name = "groupBox33";
            this.groupBox33.Size = new System.Drawing.Size(87, 35);
            this.groupBox33.TabIndex = 43;
            this.groupBox33.TabStop = false;
            // 
            // rbtAutoComandaN
            // 
            this.rbtAutoComandaN.AutoSize = true;
            this.rbtAutoComandaN.Location = new System.Drawing.Point(46, 12);
            this.rbtAutoComandaN.Name = "rbtAutoComandaN";
            this.rbtAutoComandaN.Size = new System.Drawing.Size(39, 17);
            this.rbtAutoComandaN.TabIndex = 1;
            this.rbtAutoComandaN.Text = "No";
            this.rbtAutoComandaN.UseVisualStyleBackColor = true;
            // 
            // rbtAutoComandaS
            // 
            this.rbtAutoComandaS.AutoSize = true;
            this.rbtAutoComandaS.Checked = true;
            this.rbtAutoComandaS.Location = new System.Drawing.Point(6, 12);
            this.rbtAutoComandaS.Name = "rbtAutoComandaS";
            this.rbtAutoComandaS.Size = new System.Drawing.Size(34, 17);
            this.rbtAutoComandaS.TabIndex = 0;
            this.rbtAutoComandaS.TabStop = true;
            this.rbtAutoComandaS.Text = "Si";
            this.rbtAutoComandaS.UseVisualStyleBackColor = true;
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.BackColor = System.Drawing.Color.Transparent;
            this.label60.Location = new System.Drawing.Point(4, 25);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(90, 26);
            this.label60.TabIndex = 25;
            this.label60.Text = "Genera Comanda\r\nAutomatica?";
            // 
            // groupBox23
            // 
            this.groupBox23.Controls.Add(this.gbxCopiarConteo);
            this.groupBox23.Controls.Add(this.gbxExistenciaMananaSucursal);
            this.groupBox23.Location = new System.Drawing.Point(507, 12);
            this.groupBox23.Name = "groupBox23";
            this.groupBox23.Size = new System.Drawing.Size(189, 153);
            this.groupBox23.TabIndex = 42;
            this.groupBox23.TabStop = false;
            this.groupBox23.Text = "Inventario";
            // 
            // gbxCopiarConteo
            // 
            this.gbxCopiarConteo.BackColor = System.Drawing.Color.Transparent;
            this.gbxCopiarConteo.Controls.Add(this.rbtCopiaConteoN);
            this.gbxCopiarConteo.Controls.Add(this.rbtCopiaConteoS);
            this.gbxCopiarConteo.Controls.Add(this.label53);
            this.gbxCopiarConteo.Location = new System.Drawing.Point(6, 73);
            this.gbxCopiarConteo.Name = "gbxCopiarConteo";
            this.gbxCopiarConteo.Size = new System.Drawing.Size(178, 55);
            this.gbxCopiarConteo.TabIndex = 42;
            this.gbxCopiarConteo.TabStop = false;
            // 
            // rbtCopiaConteoN
            // 
            this.rbtCopiaConteoN.AutoSize = true;
            this.rbtCopiaConteoN.Checked = true;
            this.rbtCopiaConteoN.Location = new System.Drawing.Point(126, 22);
            this.rbtCopiaConteoN.Name = "rbtCopiaConteoN";
            this.rbtCopiaConteoN.Size = new System.Drawing.Size(39, 17);
            this.rbtCopiaConteoN.TabIndex = 1;
            this.rbtCopiaConteoN.TabStop = true;
            this.rbtCopiaConteoN.Text = "No";
            this.rbtCopiaConteoN.UseVisualStyleBackColor = true;
            // 
            // rbtCopiaConteoS
            // 
            this.rbtCopiaConteoS.AutoSize = true;
            this.rbtCopiaConteoS.Location = new System.Drawing.Point(86, 22);
            this.rbtCopiaConteoS.Name = "rbtCopiaConteoS";
            this.rbtCopiaConteoS.Size = new System.Drawing.Size(34, 17);
            this.rbtCopiaConteoS.TabIndex = 0;
            this.rbtCopiaConteoS.Text = "Si";
            this.rbtCopiaConteoS.UseVisualStyleBackColor = true;
            // 
            // label53
            // 
            this.label53.AutoSize = true;
            this.label53.BackColor = System.Drawing.Color.Transparent;
            this.label53.Location = new System.Drawing.Point(6, 12);
            this.label53.Name = "label53";
            this.label53.Size = new System.Drawing.Size(86, 26);
            this.label53.TabIndex = 37;
            this.label53.Text = "Copia Conteo \r\nManana a Tarde";
            // 
            // gbxExistenciaMananaSucursal
            // 
            this.gbxExistenciaMananaSucursal.BackColor = System.Drawing.Color.Transparent;
            this.gbxExistenciaMananaSucursal.Controls.Add(this.rbtSucExistMananaN);
            this.gbxExistenciaMananaSucursal.Controls.Add(this.rbtSucExistMananaS);
            this.gbxExistenciaMananaSucursal.Controls.Add(this.label40);
            this.gbxExistenciaMananaSucursal.Enabled = false;
            this.gbxExistenciaMananaSucursal.Location = new System.Drawing.Point(6, 12);
            this.gbxExistenciaMananaSucursal.Name = "gbxExistenciaMananaSucursal";
            this.gbxExistenciaMananaSucursal.Size = new System.Drawing.Size(178, 55);
            this.gbxExistenciaMananaSucursal.TabIndex = 41;
            this.gbxExistenciaMananaSucursal.TabStop = false;
            // 
            // rbtSucExistMananaN
            // 
            this.rbtSucExistMananaN.AutoSize = true;
            this.rbtSucExistMananaN.Checked = true;
            this.rbtSucExistMananaN.Location = new System.Drawing.Point(126, 22);
            this.rbtSucExistMananaN.Name = "rbtSucExistMananaN";
            this.rbtSucExistMananaN.Size = new System.Drawing.Size(39, 17);
            this.rbtSucExistMananaN.TabIndex = 1;
            this.rbtSucExistMananaN.TabStop = true;
            this.rbtSucExistMananaN.Text = "No";
            this.rbtSucExistMananaN.UseVisualStyleBackColor = true;
            this.rbtSucExistMananaN.CheckedChanged += new System.EventHandler(this.rbtSucExistMananaN_CheckedChanged);
            // 
            // rbtSucExistMananaS
            // 
            this.rbtSucExistMananaS.AutoSize = true;
            this.rbtSucExistMananaS.Location = new System.Drawing.Point(86, 22);
            this.rbtSucExistMananaS.Name = "rbtSucExistMananaS";
            this.rbtSucExistMananaS.Size = new System.Drawing.Size(34, 17);
            this.rbtSucExistMananaS.TabIndex = 0;
            this.rbtSucExistMananaS.Text = "Si";
            this.rbtSucExistMananaS.UseVisualStyleBackColor = true;
            this.rbtSucExistMananaS.CheckedChanged += new System.EventHandler(this.rbtSucExistMananaS_CheckedChanged);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.BackColor = System.Drawing.Color.Transparent;
            this.label40.Location = new System.Drawing.Point(6, 12);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(67, 39);
            this.label40.TabIndex = 37;
            this.label40.Text = "Reg. Existen\r\ncia Turno\r\nManana:";
            // 
            // gbxControlimpresora
            // 
            this.gbxControlimpresora.BackColor = System.Drawing.Color.Transparent;
            this.gbxControlimpresora.Controls.Add(this.rbtTermica);
            this.gbxControlimpresora.Controls.Add(this.cbxFuente);
            this.gbxControlimpresora.Controls.Add(this.rbtMatricial);
            this.gbxControlimpresora.Controls.Add(this.label5);
            this.gbxControlimpresora.Controls.Add(this.label18);
            this.gbxControlimpresora.Location = new System.Drawing.Point(260, 193);
            this.gbxControlimpresora.Name = "gbxControlimpresora";
            this.gbxControlimpresora.Size = new System.Drawing.Size(218, 97);
            this.gbxControlimpresora.TabIndex = 34;
            this.gbxControlimpresora.TabStop = false;
            this.gbxControlimpresora.Text = "Impresoras";
            // 
            // rbtTermica
            // 
            this.rbtTermica.AutoSize = true;
            this.rbtTermica.BackColor = System.Drawing.Color.Transparent;
            this.rbtTermica.Checked = true;
            this.rbtTermica.Location = new System.Drawing.Point(92, 32);
            this.rbtTermica.Name = "rbtTermica";
            this.rbtTermica.Size = new System.Drawing.Size(63, 17);
            this.rbtTermica.TabIndex = 1;
            this.rbtTermica.TabStop = true;
            this.rbtTermica.Text = "&Termica";
            this.rbtTermica.UseVisualStyleBackColor = false;
            // 
            // cbxFuente
            // 
            this.cbxFuente.FormattingEnabled = true;
            this.cbxFuente.Items.AddRange(new object[] {
            "7",
            "8",
            "9",
            "10",
            "11"});
            this.cbxFuente.Location = new System.Drawing.Point(145, 68);
            this.cbxFuente.Name = "cbxFuente";
            this.cbxFuente.Size = new System.Drawing.Size(65, 21);
            this.cbxFuente.TabIndex = 33;
            this.cbxFuente.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbxFuente_KeyPress);
            // 
            // rbtMatricial
            // 
            this.rbtMatricial.AutoSize = true;
            this.rbtMatricial.BackColor = System.Drawing.Color.Transparent;
            this.rbtMatricial.Location = new System.Drawing.Point(22, 32);
            this.rbtMatricial.Name = "rbtMatricial";
            this.rbtMatricial.Size = new System.Drawing.Size(64, 17);
            this.rbtMatricial.TabIndex = 0;
            this.rbtMatricial.Text = "&Matricial";
            this.rbtMatricial.UseVisualStyleBackColor = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(9, 71);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Fuente Impresion Factura:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.Color.Transparent;
            this.label18.Location = new System.Drawing.Point(6, 16);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 13);
            this.label18.TabIndex = 38;
            this.label18.Text = "Tipo Impresora:";
            // 
            // gbxControlMesas
            // 
            this.gbxControlMesas.BackColor = System.Drawing.Color.Transparent;
            this.gbxControlMesas.Controls.Add(this.groupBox25);
            this.gbxControlMesas.Controls.Add(this.label55);
            this.gbxControlMesas.Controls.Add(this.gbxControlFacturaMesa);
            this.gbxControlMesas.Controls.Add(this.label52);
            this.gbxControlMesas.Controls.Add(this.gbxUserComanda);
            this.gbxControlMesas.Controls.Add(this.label20);
            this.gbxControlMesas.Controls.Add(this.gbxMesas);
            this.gbxControlMesas.Controls.Add(this.label19);
            this.gbxControlMesas.Controls.Add(this.rbtVentasMostrador);
            this.gbxControlMesas.Controls.Add(this.rbtVentaMesas);
            this.gbxControlMesas.Location = new System.Drawing.Point(13, 12);
            this.gbxControlMesas.Name = "gbxControlMesas";
            this.gbxControlMesas.Size = new System.Drawing.Size(218, 269);
            this.gbxControlMesas.TabIndex = 26;
            this.gbxControlMesas.TabStop = false;
            this.gbxControlMesas.Text = "Mesas";
            // 
            // groupBox25
            // 
            this.groupBox25.Controls.Add(this.rbtFacturaTerceroS);
            this.groupBox25.Controls.Add(this.rbtFacturaTerceroN);
            this.groupBox25.Location = new System.Drawing.Point(107, 208);
            this.groupBox25.Name = "groupBox25";
            this.groupBox25.Size = new System.Drawing.Size(87, 33);
            this.groupBox25.TabIndex = 49;
            this.groupBox25.TabStop = false;
            // 
            // rbtFacturaTerceroS
            // 
            this.rbtFacturaTerceroS.AutoSize = true;
            this.rbtFacturaTerceroS.Location = new System.Drawing.Point(6, 10);
            this.rbtFacturaTerceroS.Name = "rbtFacturaTerceroS";
            this.rbtFacturaTerceroS.Size = new System.Drawing.Size(34, 17);
            this.rbtFacturaTerceroS.TabIndex = 0;
            this.rbtFacturaTerceroS.Text = "Si";
            this.rbtFacturaTerceroS.UseVisualStyleBackColor = true;
            // 
            // rbtFacturaTerceroN
            // 
            this.rbtFacturaTerceroN.AutoSize = true;
            this.rbtFacturaTerceroN.Checked = true;
            this.rbtFacturaTerceroN.Location = new System.Drawing.Point(46, 10);
            this.rbtFacturaTerceroN.Name = "rbtFacturaTerceroN";
            this.rbtFacturaTerceroN.Size = new System.Drawing.Size(39, 17);
            this.rbtFacturaTerceroN.TabIndex = 1;
            this.rbtFacturaTerceroN.TabStop = true;
            this.rbtFacturaTerceroN.Text = "No";
            this.rbtFacturaTerceroN.UseVisualStyleBackColor = true;
            // 
            // label55
            // 
            this.label55.AutoSize = true;
            this.label55.BackColor = System.Drawing.Color.Transparent;
            this.label55.Location = new System.Drawing.Point(3, 215);
            this.label55.Name = "label55";
            this.label55.Size = new System.Drawing.Size(108, 13);
            this.label55.TabIndex = 48;
            this.label55.Text = "Facturacion Terceros";
            // 
            // gbxControlFacturaMesa
            // 
            this.gbxControlFacturaMesa.Controls.Add(this.rbtControlFacMesaS);
            this.gbxControlFacturaMesa.Controls.Add(this.rbtControlFacMesaN);
            this.gbxControlFacturaMesa.Location = new System.Drawing.Point(109, 143);
            this.gbxControlFacturaMesa.Name = "gbxControlFacturaMesa";
            this.gbxControlFacturaMesa.Size = new System.Drawing.Size(87, 33);
            this.gbxControlFacturaMesa.TabIndex = 47;
            this.gbxControlFacturaMesa.TabStop = false;
            // 
            // rbtControlFacMesaS
            // 
            this.rbtControlFacMesaS.AutoSize = true;
            this.rbtControlFacMesaS.Location = new System.Drawing.Point(6, 10);
            this.rbtControlFacMesaS.Name = "rbtControlFacMesaS";
            this.rbtControlFacMesaS.Size = new System.Drawing.Size(34, 17);
            this.rbtControlFacMesaS.TabIndex = 0;
            this.rbtControlFacMesaS.Text = "Si";
            this.rbtControlFacMesaS.UseVisualStyleBackColor = true;
            // 
            // rbtControlFacMesaN
            // 
            this.rbtControlFacMesaN.AutoSize = true;
            this.rbtControlFacMesaN.Checked = true;
            this.rbtControlFacMesaN.Location = new System.Drawing.Point(46, 10);
            this.rbtControlFacMesaN.Name = "rbtControlFacMesaN";
            this.rbtControlFacMesaN.Size = new System.Drawing.Size(39, 17);
            this.rbtControlFacMesaN.TabIndex = 1;
            this.rbtControlFacMesaN.TabStop = true;
            this.rbtControlFacMesaN.Text = "No";
            this.rbtControlFacMesaN.UseVisualStyleBackColor = true;
            // 
            // label52
            // 
            this.label52.AutoSize = true;
            this.label52.BackColor = System.Drawing.Color.Transparent;
            this.label52.Location = new System.Drawing.Point(5, 150);
            this.label52.Name = "label52";
            this.label52.Size = new System.Drawing.Size(98, 26);
            this.label52.TabIndex = 46;
            this.label52.Text = "Control Factura\r\nen Mesas por turno";
            // 
            // gbxUserComanda
            // 
            this.gbxUserComanda.Controls.Add(this.rbUserComandaS);
            this.gbxUserComanda.Controls.Add(this.rbUserComandaN);
            this.gbxUserComanda.Location = new System.Drawing.Point(111, 100);
            this.gbxUserComanda.Name = "gbxUserComanda";
            this.gbxUserComanda.Size = new System.Drawing.Size(87, 33);
            this.gbxUserComanda.TabIndex = 45;
            this.gbxUserComanda.TabStop = false;
            // 
            // rbUserComandaS
            // 
            this.rbUserComandaS.AutoSize = true;
            this.rbUserComandaS.Location = new System.Drawing.Point(6, 10);
            this.rbUserComandaS.Name = "rbUserComandaS";
            this.rbUserComandaS.Size = new System.Drawing.Size(34, 17);
            this.rbUserComandaS.TabIndex = 0;
            this.rbUserComandaS.Text = "Si";
            this.rbUserComandaS.UseVisualStyleBackColor = true;
            // 
            // rbUserComandaN
            // 
            this.rbUserComandaN.AutoSize = true;
            this.rbUserComandaN.Checked = true;
            this.rbUserComandaN.Location = new System.Drawing.Point(46, 10);
            this.rbUserComandaN.Name = "rbUserComandaN";
            this.rbUserComandaN.Size = new System.Drawing.Size(39, 17);
            this.rbUserComandaN.TabIndex = 1;
            this.rbUserComandaN.TabStop = true;
            this.rbUserComandaN.Text = "No";
            this.rbUserComandaN.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.BackColor = System.Drawing.Color.Transparent;
            this.label20.Location = new System.Drawing.Point(7, 107);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(99, 26);
            this.label20.TabIndex = 44;
            this.label20.Text = "Validacion de Usua\r\nrio al Comandar:";
            // 
            // gbxMesas
            // 
            this.gbxMesas.Controls.Add(this.rbSeparaMesasS);
            this.gbxMesas.Controls.Add(this.rbSeparaMesasN);
            this.gbxMesas.Location = new System.Drawing.Point(111, 61);
            this.gbxMesas.Name = "gbxMesas";
            this.gbxMesas.Size = new System.Drawing.Size(87, 33);
            this.gbxMesas.TabIndex = 43;
            this.gbxMesas.TabStop = false;
            // 
            // rbSeparaMesasS
            // 
            this.rbSeparaMesasS.AutoSize = true;
            this.rbSeparaMesasS.Location = new System.Drawing.Point(6, 10);
            this.rbSeparaMesasS.Name = "rbSeparaMesasS";
            this.rbSeparaMesasS.Size = new System.Drawing.Size(34, 17);
            this.rbSeparaMesasS.TabIndex = 0;
            this.rbSeparaMesasS.Text = "Si";
            this.rbSeparaMesasS.UseVisualStyleBackColor = true;
            this.rbSeparaMesasS.CheckedChanged += new System.EventHandler(this.rbSeparaMesasS_CheckedChanged);
            // 
            // rbSeparaMesasN
            // 
            this.rbSeparaMesasN.AutoSize = true;
            this.rbSeparaMesasN.Checked = true;
            this.rbSeparaMesasN.Location = new System.Drawing.Point(46, 10);
            this.rbSeparaMesasN.Name = "rbSeparaMesasN";
            this.rbSeparaMesasN.Size = new System.Drawing.Size(39, 17);
            this.rbSeparaMesasN.TabIndex = 1;
            this.rbSeparaMesasN.TabStop = true;
            this.rbSeparaMesasN.Text = "No";
            this.rbSeparaMesasN.UseVisualStyleBackColor = true;
            this.rbSeparaMesasN.CheckedChanged += new System.EventHandler(this.rbSeparaMesasN_CheckedChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.BackColor = System.Drawing.Color.Transparent;
            this.label19.Location = new System.Drawing.Point(7, 68);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(98, 26);
            this.label19.TabIndex = 39;
            this.label19.Text = "Mesas Comandar\r\nFacturar Separada:";
            // 
            // rbtVentasMostrador
            // 
            this.rbtVentasMostrador.AutoSize = true;
            this.rbtVentasMostrador.Checked = true;
            this.rbtVentasMostrador.Location = new System.Drawing.Point(19, 38);
            this.rbtVentasMostrador.Name = "rbtVentasMostrador";
            this.rbtVentasMostrador.Size = new System.Drawing.Size(118, 17);
            this.rbtVentasMostrador.TabIndex = 1;
            this.rbtVentasMostrador.TabStop = true;
            this.rbtVentasMostrador.Text = "Venta en Mostrador";
            this.rbtVentasMostrador.UseVisualStyleBackColor = true;
            this.rbtVentasMostrador.CheckedChanged += new System.EventHandler(this.rbtVentasMostrador_CheckedChanged);
            // 
            // rbtVentaMesas
            // 
            this.rbtVentaMesas.AutoSize = true;
            this.rbtVentaMesas.Location = new System.Drawing.Point(19, 17);
            this.rbtVentaMesas.Name = "rbtVentaMesas";
            this.rbtVentaMesas.Size = new System.Drawing.Size(97, 17);
            this.rbtVentaMesas.TabIndex = 0;
            this.rbtVentaMesas.Text = "Venta en Mesa";
            this.rbtVentaMesas.UseVisualStyleBackColor = true;
            this.rbtVentaMesas.CheckedChanged += new System.EventHandler(this.rbtVentaMesas_CheckedChanged);
            // 
            // gbxControlComandas
            // 
            this.gbxControlComandas.BackColor = System.Drawing.Color.Transparent;
            this.gbxControlComandas.Controls.Add(this.gbxComanda);
            this.gbxControlComandas.Controls.Add(this.rbImpComanN);
            this.gbxControlComandas.Controls.Add(this.rbImpComanS);
            this.gbxControlComandas.Controls.Add(this.label13);
            this.gbxControlComandas.Controls.Add(this.label11);
            this.gbxControlComandas.Location = new System.Drawing.Point(260, 14);
            this.gbxControlComandas.Name = "gbxControlComandas";
            this.gbxControlComandas.Size = new System.Drawing.Size(218, 92);
            this.gbxControlComandas.TabIndex = 24;
            this.gbxControlComandas.TabStop = false;
            this.gbxControlComandas.Text = "Comandas";
            // 
            // gbxComanda
            // 
            this.gbxComanda.Controls.Add(this.rbImpPredeterN);
            this.gbxComanda.Controls.Add(this.rbImpPredeterS);
            this.gbxComanda.Location = new System.Drawing.Point(111, 37);
            this.gbxComanda.Name = "gbxComanda";
            this.gbxComanda.Size = new System.Drawing.Size(87, 35);
            this.gbxComanda.TabIndex = 43;
            this.gbxComanda.TabStop = false;
            // 
            // rbImpPredeterN
            // 
            this.rbImpPredeterN.AutoSize = true;
            this.rbImpPredeterN.Location = new System.Drawing.Point(46, 12);
            this.rbImpPredeterN.Name = "rbImpPredeterN";
            this.rbImpPredeterN.Size = new System.Drawing.Size(39, 17);
            this.rbImpPredeterN.TabIndex = 1;
            this.rbImpPredeterN.Text = "No";
            this.rbImpPredeterN.UseVisualStyleBackColor = true;
            // 
            // rbImpPredeterS
            // 
            this.rbImpPredeterS.AutoSize = true;
            this.rbImpPredeterS.Checked = true;
            this.rbImpPredeterS.Location = new System.Drawing.Point(6, 12);
            this.rbImpPredeterS.Name = "rbImpPredeterS";
            this.rbImpPredeterS.Size = new System.Drawing.Size(34, 17);
            this.rbImpPredeterS.TabIndex = 0;
            this.rbImpPredeterS.TabStop = true;
            this.rbImpPredeterS.Text = "Si";
            this.rbImpPredeterS.UseVisualStyleBackColor = true;
            // 
            // rbImpComanN
            // 
            this.rbImpComanN.AutoSize = true;
            this.rbImpComanN.Location = new System.Drawing.Point(157, 18);
            this.rbImpComanN.Name = "rbImpComanN";
            this.rbImpComanN.Size = new System.Drawing.Size(39, 17);
            this.rbImpComanN.TabIndex = 1;
            this.rbImpComanN.Text = "No";
            this.rbImpComanN.UseVisualStyleBackColor = true;
            this.rbImpComanN.CheckedChanged += new System.EventHandler(this.rbImpComanN_CheckedChanged);
            // 
            // rbImpComanS
            // 
            this.rbImpComanS.AutoSize = true;
            this.rbImpComanS.Checked = true;
            this.rbImpComanS.Location = new System.Drawing.Point(117, 18);
            this.rbImpComanS.Name = "rbImpComanS";
            this.rbImpComanS.Size = new System.Drawing.Size(34, 17);
            this.rbImpComanS.TabIndex = 0;
            this.rbImpComanS.TabStop = true;
            this.rbImpComanS.Text = "Si";
            this.rbImpComanS.UseVisualStyleBackColor = true;
            this.rbImpComanS.CheckedChanged += new System.EventHandler(this.rbImpComanS_CheckedChanged);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(4, 44);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(101, 26);
            this.label13.TabIndex = 25;
            this.label13.Text = "Comanda Impresora\r\nPredeterminada :";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.Transparent;
            this.label11.Location = new System.Drawing.Point(6, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(94, 13);
            this.label11.TabIndex = 23;
            this.label11.Text = "Imprime Comanda:";
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox36);
            this.tabPage1.Controls.Add(this.groupBox35);
            this.tabPage1.Controls.Add(this.groupBox34);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(879, 536);
            this.tabPage1.TabIndex = 3;
            this.tabPage1.Text = "SFE-Facturacion";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox36
            // 
            this.groupBox36.Controls.Add(this.groupBox38);
            this.groupBox36.Location = new System.Drawing.Point(526, 16);
            this.groupBox36.Name = "groupBox36";
            this.groupBox36.Size = new System.Drawing.Size(201, 101);
            this.groupBox36.TabIndex = 50;
            this.groupBox36.TabStop = false;
            this.groupBox36.Text = "Verificación";
            // 
            // groupBox38
            // 
            this.groupBox38.BackColor = System.Drawing.Color.Transparent;
            this.groupBox38.Controls.Add(this.rbtfacSiatN);
            this.groupBox38.Controls.Add(this.rbtfacSiatS);
            this.groupBox38.Controls.Add(this.label71);
            this.groupBox38.Location = new System.Drawing.Point(6, 12);
            this.groupBox38.Name = "groupBox38";
            this.groupBox38.Size = new System.Drawing.Size(189, 55);
            this.groupBox38.TabIndex = 41;
            this.groupBox38.TabStop = false;
            // 
            // rbtfacSiatN
            // 
            this.rbtfacSiatN.AutoSize = true;
            this.rbtfacSiatN.Checked = true;
            this.rbtfacSiatN.Location = new System.Drawing.Point(140, 22);
            this.rbtfacSiatN.Name = "rbtfacSiatN";
            this.rbtfacSiatN.Size = new System.Drawing.Size(39, 17);
            this.rbtfacSiatN.TabIndex = 1;
            this.rbtfacSiatN.TabStop = true;
            this.rbtfacSiatN.Text = "No";
            this.rbtfacSiatN.UseVisualStyleBackColor = true;
            // 
            // rbtfacSiatS
            // 
            this.rbtfacSiatS.AutoSize = true;
            this.rbtfacSiatS.Location = new System.Drawing.Point(100, 22);
            this.rbtfacSiatS.Name = "rbtfacSiatS";
            this.rbtfacSiatS.Size = new System.Drawing.Size(34, 17);
            this.rbtfacSiatS.TabIndex = 0;
            this.rbtfacSiatS.Text = "Si";
            this.rbtfacSiatS.UseVisualStyleBackColor = true;
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.BackColor = System.Drawing.Color.Transparent;
            this.label71.Location = new System.Drawing.Point(6, 12);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(76, 26);
            this.label71.TabIndex = 37;
            this.label71.Text = "Verif SIAT fact\r\ncierre de caja";
            // 
            // groupBox35
            // 
            this.groupBox35.BackColor = System.Drawing.Color.Transparent;
            this.groupBox35.Controls.Add(this.txtSector);
            this.groupBox35.Controls.Add(this.label68);
            this.groupBox35.Controls.Add(this.cbxTipoFactura);
            this.groupBox35.Controls.Add(this.label66);
            this.groupBox35.Controls.Add(this.cbxAmbiente);
            this.groupBox35.Controls.Add(this.label65);
            this.groupBox35.Controls.Add(this.cbxModalidad);
            this.groupBox35.Controls.Add(this.label64);
            this.groupBox35.Location = new System.Drawing.Point(286, 16);
            this.groupBox35.Name = "groupBox35";
            this.groupBox35.Size = new System.Drawing.Size(218, 171);
            this.groupBox35.TabIndex = 49;
            this.groupBox35.TabStop = false;
            // 
            // txtSector
            // 
            this.txtSector.Location = new System.Drawing.Point(68, 129);
            this.txtSector.MaxLength = 20;
            this.txtSector.Name = "txtSector";
            this.txtSector.Size = new System.Drawing.Size(144, 20);
            this.txtSector.TabIndex = 59;
            this.txtSector.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label68
            // 
            this.label68.AutoSize = true;
            this.label68.BackColor = System.Drawing.Color.Transparent;
            this.label68.Location = new System.Drawing.Point(6, 136);
            this.label68.Name = "label68";
            this.label68.Size = new System.Drawing.Size(62, 13);
            this.label68.TabIndex = 59;
            this.label68.Text = "Tipo Sector";
            // 
            // cbxTipoFactura
            // 
            this.cbxTipoFactura.FormattingEnabled = true;
            this.cbxTipoFactura.Items.AddRange(new object[] {
            "1. Compra Venta-Computarizada",
            "2. Compra Venta-Electronica",
            "3. Ice- Computarizada",
            "4. Credito debito- Computarizada",
            "5. Credito Debito - Electronica",
            "6. Ice - Electronica"});
            this.cbxTipoFactura.Location = new System.Drawing.Point(68, 80);
            this.cbxTipoFactura.Name = "cbxTipoFactura";
            this.cbxTipoFactura.Size = new System.Drawing.Size(144, 21);
            this.cbxTipoFactura.TabIndex = 37;
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.BackColor = System.Drawing.Color.Transparent;
            this.label66.Location = new System.Drawing.Point(6, 75);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(63, 39);
            this.label66.TabIndex = 36;
            this.label66.Text = "Tipo \r\nFacturacion\r\nWeb Api";
            // 
            // cbxAmbiente
            // 
            this.cbxAmbiente.FormattingEnabled = true;
            this.cbxAmbiente.Items.AddRange(new object[] {
            "1. Produccion",
            "2. Prueba"});
            this.cbxAmbiente.Location = new System.Drawing.Point(68, 45);
            this.cbxAmbiente.Name = "cbxAmbiente";
            this.cbxAmbiente.Size = new System.Drawing.Size(144, 21);
            this.cbxAmbiente.TabIndex = 35;
            // 
            // label65
            // 
            this.label65.AutoSize = true;
            this.label65.BackColor = System.Drawing.Color.Transparent;
            this.label65.Location = new System.Drawing.Point(6, 48);
            this.label65.Name = "label65";
            this.label65.Size = new System.Drawing.Size(51, 13);
            this.label65.TabIndex = 34;
            this.label65.Text = "Ambiente";
            // 
            // cbxModalidad
            // 
            this.cbxModalidad.FormattingEnabled = true;
            this.cbxModalidad.Items.AddRange(new object[] {
            "1. Electronica",
            "2. Comptarizada",
            "3. Masiva"});
            this.cbxModalidad.Location = new System.Drawing.Point(68, 18);
            this.cbxModalidad.Name = "cbxModalidad";
            this.cbxModalidad.Size = new System.Drawing.Size(144, 21);
            this.cbxModalidad.TabIndex = 33;
            // 
            // label64
            // 
            this.label64.AutoSize = true;
            this.label64.BackColor = System.Drawing.Color.Transparent;
            this.label64.Location = new System.Drawing.Point(6, 21);
            this.label64.Name = "label64";
            this.label64.Size = new System.Drawing.Size(56, 13);
            this.label64.TabIndex = 10;
            this.label64.Text = "Modalidad";
            // 
            // groupBox34
            // 
            this.groupBox34.BackColor = System.Drawing.Color.Transparent;
            this.groupBox34.Controls.Add(this.txtPuerto);
            this.groupBox34.Controls.Add(this.label67);
            this.groupBox34.Controls.Add(this.txtIpWebApi);
            this.groupBox34.Controls.Add(this.label62);
            this.groupBox34.Location = new System.Drawing.Point(14, 14);
            this.groupBox34.Name = "groupBox34";
            this.groupBox34.Size = new System.Drawing.Size(255, 151);
            this.groupBox34.TabIndex = 48;
            this.groupBox34.TabStop = false;
            this.groupBox34.Text = "WebApi";
            // 
            // txtPuerto
            // 
            this.txtPuerto.Location = new System.Drawing.Point(10, 83);
            this.txtPuerto.MaxLength = 20;
            this.txtPuerto.Name = "txtPuerto";
            this.txtPuerto.Size = new System.Drawing.Size(233, 20);
            this.txtPuerto.TabIndex = 58;
            this.txtPuerto.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtPuerto.Visible = false;
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.BackColor = System.Drawing.Color.Transparent;
            this.label67.Location = new System.Drawing.Point(6, 67);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(38, 13);
            this.label67.TabIndex = 57;
            this.label67.Text = "Puerto";
            this.label67.Visible = false;
            // 
            // txtIpWebApi
            // 
            this.txtIpWebApi.Location = new System.Drawing.Point(10, 39);
            this.txtIpWebApi.MaxLength = 20;
            this.txtIpWebApi.Name = "txtIpWebApi";
            this.txtIpWebApi.Size = new System.Drawing.Size(233, 20);
            this.txtIpWebApi.TabIndex = 54;
            this.txtIpWebApi.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label62
            // 
            this.label62.AutoSize = true;
            this.label62.BackColor = System.Drawing.Color.Transparent;
            this.label62.Location = new System.Drawing.Point(6, 23);
            this.label62.Name = "label62";
            this.label62.Size = new System.Drawing.Size(61, 13);
            this.label62.TabIndex = 53;
            this.label62.Text = "IP Web Api";
            // 
            // btncerrar
            // 
            this.btncerrar.BackColor = System.Drawing.Color.Transparent;
            this.btncerrar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btncerrar.FlatAppearance.BorderSize = 0;
            this.btncerrar.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btncerrar.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btncerrar.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btncerrar.ForeColor = System.Drawing.Color.White;
            this.btncerrar.Location = new System.Drawing.Point(885, 4);
            this.btncerrar.Name = "btncerrar";
            this.btncerrar.Size = new System.Drawing.Size(22, 22);
            this.btncerrar.TabIndex = 45;
            this.btncerrar.Text = "X";
            this.btncerrar.UseVisualStyleBackColor = false;
            this.btncerrar.Click += new System.EventHandler(this.btncerrar_Click);
            this.btncerrar.MouseEnter += new System.EventHandler(this.btncerrar_MouseEnter);
            this.btncerrar.MouseLeave += new System.EventHandler(this.btncerrar_MouseLeave);
            // 
            // ConfiguracionVariablesSistema
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = RecursoNew.FORMOP_001;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(911, 625);
            this.Controls.Add(this.btncerrar);
            this.Controls.Add(this.panelVariablesSistema);
            this.Controls.Add(this.btnCancelar);
            this.Controls.Add(this.btnAceptar);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfiguracionVariablesSistema";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Configuracion Variables Sistema";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfiguracionVariablesSistema_FormClosing);
            this.Load += new System.EventHandler(this.CambiaPassword_Load);
            this.panelVariablesSistema.ResumeLayout(false);
            this.General.ResumeLayout(false);
            this.gbxDatosEmpresa.ResumeLayout(false);
            this.gbxDatosEmpresa.PerformLayout();
            this.Central.ResumeLayout(false);
            this.Central.PerformLayout();
            this.groupBox13.ResumeLayout(false);
            this.groupBox13.PerformLayout();
            this.groupBox20.ResumeLayout(false);
            this.groupBox31.ResumeLayout(false);
            this.groupBox31.PerformLayout();
            this.groupBox27.ResumeLayout(false);
            this.groupBox27.PerformLayout();
            this.gbxVerificaAutomatica.ResumeLayout(false);
            this.gbxVerificaAutomatica.PerformLayout();
            this.gbxExistAutomatica.ResumeLayout(false);
            this.gbxExistAutomatica.PerformLayout();
            this.groupBox22.ResumeLayout(false);
            this.groupBox22.PerformLayout();
            this.groupBox12.ResumeLayout(false);
            this.groupBox12.PerformLayout();
            this.gbxConfExistenciaM.ResumeLayout(false);
            this.gbxConfExistenciaM.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.gbxExistenciaManana.ResumeLayout(false);
            this.gbxExistenciaManana.PerformLayout();
            this.gbxPedidoManana.ResumeLayout(false);
            this.gbxPedidoManana.PerformLayout();
            this.groupBox19.ResumeLayout(false);
            this.groupBox32.ResumeLayout(false);
            this.groupBox32.PerformLayout();
            this.groupBox28.ResumeLayout(false);
            this.groupBox28.PerformLayout();
            this.groupBox26.ResumeLayout(false);
            this.groupBox26.PerformLayout();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.groupBox17.ResumeLayout(false);
            this.groupBox17.PerformLayout();
            this.groupBox15.ResumeLayout(false);
            this.groupBox15.PerformLayout();
            this.groupBox11.ResumeLayout(false);
            this.groupBox11.PerformLayout();
            this.groupBox18.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.gbxUnirCierreCajaTurno.ResumeLayout(false);
            this.gbxUnirCierreCajaTurno.PerformLayout();
            this.groupBox14.ResumeLayout(false);
            this.groupBox14.PerformLayout();
            this.Central2.ResumeLayout(false);
            this.groupBox21.ResumeLayout(false);
            this.groupBox21.PerformLayout();
            this.gbxClientfactcxc.ResumeLayout(false);
            this.gbxClientfactcxc.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox46.ResumeLayout(false);
            this.groupBox46.PerformLayout();
            this.groupBox40.ResumeLayout(false);
            this.groupBox40.PerformLayout();
            this.groupBox30.ResumeLayout(false);
            this.groupBox30.PerformLayout();
            this.groupBox29.ResumeLayout(false);
            this.groupBox29.PerformLayout();
            this.groupBox24.ResumeLayout(false);
            this.groupBox24.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox16.ResumeLayout(false);
            this.groupBox16.PerformLayout();
            this.groupBox10.ResumeLayout(false);
            this.groupBox10.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.Sucursal.ResumeLayout(false);
            this.gbxComRestaurant.ResumeLayout(false);
            this.gbxComRestaurant.PerformLayout();
            this.groupBox33.ResumeLayout(false);
            this.groupBox33.PerformLayout();
            this.groupBox23.ResumeLayout(false);
            this.gbxCopiarConteo.ResumeLayout(false);
            this.gbxCopiarConteo.PerformLayout();
            this.gbxExistenciaMananaSucursal.ResumeLayout(false);
            this.gbxExistenciaMananaSucursal.PerformLayout();
            this.gbxControlimpresora.ResumeLayout(false);
            this.gbxControlimpresora.PerformLayout();
            this.gbxControlMesas.ResumeLayout(false);
            this.gbxControlMesas.PerformLayout();
            this.groupBox25.ResumeLayout(false);
            this.groupBox25.PerformLayout();
            this.gbxControlFacturaMesa.ResumeLayout(false);
            this.gbxControlFacturaMesa.PerformLayout();
            this.gbxUserComanda.ResumeLayout(false);
            this.gbxUserComanda.PerformLayout();
            this.gbxMesas.ResumeLayout(false);
            this.gbxMesas.PerformLayout();
            this.gbxControlComandas.ResumeLayout(false);
            this.gbxControlComandas.PerformLayout();
            this.gbxComanda.ResumeLayout(false);
            this.gbxComanda.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.groupBox36.ResumeLayout(false);
            this.groupBox38.ResumeLayout(false);
            this.groupBox38.PerformLayout();
            this.groupBox35.ResumeLayout(false);
            this.groupBox35.PerformLayout();
            this.groupBox34.ResumeLayout(false);
            this.groupBox34.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
