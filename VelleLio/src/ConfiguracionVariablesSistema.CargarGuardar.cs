/*
 * Loads the system-variable settings form from the in-memory configuration list and a few registry
 * values, and writes them back when the user accepts. On load, each key is read through
 * Funciones.ObtieneValorConfig from Principal.ListaConfig, secret fields are decrypted with seg,
 * flags become checked radio buttons, and dependent group boxes are enabled or disabled. On
 * accept, the controls are turned back into "True"/"False" strings, encrypted secrets and 1-based
 * codes, three registry values are written, and the rest go in one positional call to
 * confControlador.ModificaValorConfig. A successful save reloads Principal.ListaConfig and
 * refreshes the login form's configuration variables before the form closes.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using Microsoft.Win32;
using CommonClass;



namespace VelleLio
{
    public partial class ConfiguracionVariablesSistema : Form
    {

        /// <summary>
        /// Fills the controls from the current configuration. Keys are read as strings and trimmed.
        /// Keys passed to Convert.ToBoolean must hold text such as "True" or "False", or a
        /// FormatException stops the load part-way with some controls already filled. Flags are
        /// first read into locals and applied further down, and later blocks can override what
        /// earlier blocks set, so the order of the blocks matters.
        /// </summary>
        private void CambiaPassword_Load(object sender, EventArgs e)
        {
            txtActEconom.Text = (Funciones.ObtieneValorConfig("WC_ACT_ECO", Principal.ListaConfig)).ToString().Trim();
            // Secret values are stored encrypted; seg.Decrypt turns them into plain text for the
            // text box, and btnAceptar_Click encrypts the box's text again with seg.Encrypt before
            // saving.
            txtAdminSys.Text = seg.Decrypt((Funciones.ObtieneValorConfig("WC_ADMIN_SYS", Principal.ListaConfig)).ToString().Trim());
            txtCiudad.Text = (Funciones.ObtieneValorConfig("WC_CIUDAD", Principal.ListaConfig)).ToString().Trim();
            txtDireccionEmpresa.Text = (Funciones.ObtieneValorConfig("WC_DIR_EMPRESA", Principal.ListaConfig)).ToString().Trim();


            // Times are stored as text in the "HH:mm:00" form that btnAceptar_Click writes, for
            // example "14:30:00".
            string horaTurno = (Funciones.ObtieneValorConfig("WC_HORA_TURNOT", Principal.ListaConfig)).ToString().Trim();
            string horaInventario = (Funciones.ObtieneValorConfig("WC_HORAINVEN", Principal.ListaConfig)).ToString().Trim();
            // Prefixing a fixed date gives Convert.ToDateTime a full date-time string to parse
            // with the current culture; only the hour and minute are used again when saving. A
            // stored time that cannot be parsed throws here.
            DateTime hora1 = Convert.ToDateTime("01/01/2017 " + horaTurno);
            dtpHora1.Value = hora1;
            DateTime horaInven = Convert.ToDateTime("01/01/2017 " + horaInventario);
            dtpHoraInventario.Value=horaInven;


            txtMensajePromocion.Text = (Funciones.ObtieneValorConfig("WC_MSG_PROMO", Principal.ListaConfig)).ToString().Trim();
            txtNit.Text = (Funciones.ObtieneValorConfig("WC_NIT", Principal.ListaConfig)).ToString().Trim();
            txtPassComanda.Text = seg.Decrypt((Funciones.ObtieneValorConfig("WC_PAS_COMANDA", Principal.ListaConfig)).ToString().Trim());
            txtPassUltFactura.Text = seg.Decrypt((Funciones.ObtieneValorConfig("WC_PAS_REFAC", Principal.ListaConfig)).ToString().Trim());
            txtPassConteoAutomatica.Text = seg.Decrypt((Funciones.ObtieneValorConfig("WC_PAS_CONTEO", Principal.ListaConfig)).ToString().Trim());

            txtNombreEmpresa.Text = (Funciones.ObtieneValorConfig("WC_TITULO1", Principal.ListaConfig)).ToString().Trim();

            txtPassFacCXC.Text = seg.Decrypt((Funciones.ObtieneValorConfig("WC_PASS_FAC_CXC", Principal.ListaConfig)).ToString().Trim());
            // The WL_ keys hold flags; each is converted to bool here and turned into a checked
            // radio button in the blocks further down.
            bool cierreTurno = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CIERRETURNO", Principal.ListaConfig)).ToString().Trim());
            bool cierreTurnoCaja = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CIETURNOCAJA", Principal.ListaConfig)).ToString().Trim());
            bool codBarra = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CODBARRA", Principal.ListaConfig)).ToString().Trim());
            bool codSap = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CODSAP", Principal.ListaConfig)).ToString().Trim());
            bool comanda = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_COMANDA", Principal.ListaConfig)).ToString().Trim());
            bool confExisSucursal = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CONF_EXISSUC", Principal.ListaConfig)).ToString().Trim());
            bool contable = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CONTABLE", Principal.ListaConfig)).ToString().Trim());
            bool conteo = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CONTEO_INV", Principal.ListaConfig)).ToString().Trim());
            bool existenciaAutomatica = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_EXIS_AUTOMAT", Principal.ListaConfig)).ToString().Trim());
            bool existenciaManana = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_EXIS_MANANA", Principal.ListaConfig)).ToString().Trim());


            // Mostrador y Mesas
            bool separaMesas = false;
            // The separate-tables choice is kept in the registry rather than the configuration
            // list, as "1" or "0".
            string vSeparaMesa = Funciones.leerRegedit("FacMesaSeparada");
            // An empty result means no registry entry yet: the flag is taken as false and the
            // current state of rbSeparaMesasS is written, so the next load finds a value.
            if (vSeparaMesa == "")
            {
                separaMesas = false;
                int val2 = rbSeparaMesasS.Checked ? 1 : 0;
                Funciones.grabarRegedit("FacMesaSeparada", Convert.ToString(val2), RegistryValueKind.String);
            }
            else
            {
                // The text goes through an int first, so "1" gives true and "0" gives false; any
                // nonzero number also gives true, and non-numeric text throws a FormatException.
                separaMesas = Convert.ToBoolean(Convert.ToInt32(vSeparaMesa));
            }

            bool factCXC = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_FACTCXC", Principal.ListaConfig)).ToString().Trim());
            bool glosaMulti = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_GLOSA_MULT", Principal.ListaConfig)).ToString().Trim());
            bool habilitaPExisAuto = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_HAB_PWDEXAUT", Principal.ListaConfig)).ToString().Trim());
            bool ice = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_ICE", Principal.ListaConfig)).ToString().Trim());
            bool impComanPredet = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_IMP_COMANDAP", Principal.ListaConfig)).ToString().Trim());
            bool impHoraFactura = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_IMP_HORAFACT", Principal.ListaConfig)).ToString().Trim());
            bool isActivaSFE = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_ACT_FACT_SFE", Principal.ListaConfig)).ToString().Trim());
            

            bool existeMostrador = true;
            // Same registry pattern as the separate-tables value. With no entry the local flag
            // defaults to true, while the value written is whatever rbtVentasMostrador shows at
            // that moment, so on the very first load the two can differ.
            string vMostrador = Funciones.leerRegedit("Mostrador");
            if (vMostrador == "")
            {
                existeMostrador = true;
                int val1 = rbtVentasMostrador.Checked ? 1 : 0;
                Funciones.grabarRegedit("Mostrador", Convert.ToString(val1), RegistryValueKind.String);
            }
            else
            {
                existeMostrador = Convert.ToBoolean(Convert.ToInt32(vMostrador)); ;
            }


            bool ordenFam = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_ORDENFAMILIA", Principal.ListaConfig)).ToString().Trim());
            bool pagoCompra = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PAGO_COMPRA", Principal.ListaConfig)).ToString().Trim());
            bool pediManana = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PEDI_MANANA", Principal.ListaConfig)).ToString().Trim());
            bool pediSemanal = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PEDI_SEMANAL", Principal.ListaConfig)).ToString().Trim());
            bool precioDetalle = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PRECIO_DET", Principal.ListaConfig)).ToString().Trim());
            bool precioXsuc = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PRECIOXSUC", Principal.ListaConfig)).ToString().Trim());
            bool receta = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_RECETA", Principal.ListaConfig)).ToString().Trim());
            bool regGastoSuc = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_REG_GASTO", Principal.ListaConfig)).ToString().Trim());
            bool saldoCxc = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_SALDCXC", Principal.ListaConfig)).ToString().Trim());
            bool turnoHora = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_TURNO_X_HORA", Principal.ListaConfig)).ToString().Trim());
            bool userMesas = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_USER_MESAS", Principal.ListaConfig)).ToString().Trim());
            
            bool mayCantPreMay = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_VTAUNIPREMAY", Principal.ListaConfig)).ToString().Trim());
            // WN_ keys hold numeric text, shown in the text boxes exactly as stored.
            txtDiaTransferencia.Text = (Funciones.ObtieneValorConfig("WN_DIASTRANSFER", Principal.ListaConfig)).ToString().Trim();
            

            // The font value is held in a local and assigned to cbxFuente only after all the radio
            // buttons are set.
            string fuente = (Funciones.ObtieneValorConfig("WN_FACFUEN", Principal.ListaConfig)).ToString().Trim();
            txtMontoMaxFactura.Text = (Funciones.ObtieneValorConfig("WN_MONTOMAXFAC", Principal.ListaConfig)).ToString().Trim();
            string numeroPromocion = (Funciones.ObtieneValorConfig("WN_NUM_PROMO", Principal.ListaConfig)).ToString().Trim();
            bool ctrlmesaFact = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_CTRLMESA_FAC", Principal.ListaConfig)).ToString().Trim());

            bool copConteo = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_COPIA_CONTEO", Principal.ListaConfig)).ToString().Trim());
            bool factTerceros = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_FACT_TERCERO", Principal.ListaConfig)).ToString().Trim());
            bool valeBBouc = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_IMPVAL_BOUCH", Principal.ListaConfig)).ToString().Trim());

            bool fassPassCxc = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_FAC_PASS_CXC", Principal.ListaConfig)).ToString().Trim());

            bool factColumnInventario = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_HAB_COL_INV", Principal.ListaConfig)));

            //comanda sec restaurante
            bool isComanRestaurant = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig)).ToString().Trim());
            bool chkAutomComanda = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_COM_SEC_AUTO", Principal.ListaConfig)).ToString().Trim());
            bool chkMenuSucursales = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_MENU_SUCUR", Principal.ListaConfig)).ToString().Trim());

            bool isFacturaCXC = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_FACXCLI_CXC", Principal.ListaConfig)).ToString().Trim());

            bool isPagoQR = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PAGO_QR", Principal.ListaConfig)).ToString().Trim());
            bool isPagoDelvry = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_PAGO_DLVRY", Principal.ListaConfig)).ToString().Trim());
            bool isVeriicaSiat = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_VERIF_SIAT", Principal.ListaConfig)).ToString().Trim());

            // The same URL text box later feeds both fei and sucssssni when saving.
            string webUrl = (Funciones.ObtieneValorConfig("WC_URLWEB_SIN", Principal.ListaConfig)).ToString().Trim();
            txtIpWebApi.Text = webUrl;

            txtSector.Text = (Funciones.ObtieneValorConfig("WN_TIPDOCSECTOR", Principal.ListaConfig)).ToString().Trim();
            // Modalidad, ambiente and tipo factura are stored as 1-based codes while combo indexes
            // are 0-based, so a stored 2 selects index 1; btnAceptar_Click adds 1 back. A stored 0
            // gives -1, which clears the selection, and a code above the item count throws
            // ArgumentOutOfRangeException.
            int valueIndexModalidad = Convert.ToInt32((Funciones.ObtieneValorConfig("WN_MODALIDAD", Principal.ListaConfig)).ToString().Trim());
            cbxModalidad.SelectedIndex = valueIndexModalidad - 1;

            int valueIndexAmbiente = Convert.ToInt32((Funciones.ObtieneValorConfig("WN_CODAMBIENTE", Principal.ListaConfig)).ToString().Trim());
            cbxAmbiente.SelectedIndex = valueIndexAmbiente - 1;

            int valueTipoFactura = Convert.ToInt32((Funciones.ObtieneValorConfig("WN_TIPOFACTURA", Principal.ListaConfig)).ToString().Trim());
            cbxTipoFactura.SelectedIndex = valueTipoFactura - 1;


            /// <summary>
            /// TIPO IMPRESORA
            /// </summary>
            bool tipoImpresora = false;
            // Printer type uses the same registry pattern: "1" checks rbtTermica and "0" checks
            // rbtMatricial.
            string vTipoImpresora = Funciones.leerRegedit("TipoImpresora");
            if (vTipoImpresora == "")
            {
                // With no entry the flag becomes true, so the thermal option ends up checked, but
                // the value written is the state rbtTermica had before this method changed it.
                tipoImpresora = true;
                int val1 = rbtTermica.Checked ? 1 : 0;
                Funciones.grabarRegedit("TipoImpresora", Convert.ToString(val1), RegistryValueKind.String);
            }
            else
            {
                tipoImpresora = Convert.ToBoolean(Convert.ToInt32(vTipoImpresora)); ;
            }

            if (tipoImpresora)
                rbtTermica.Checked = true;
            else
                rbtMatricial.Checked = true;



            // The join-till-and-shift group is disabled while shift closing is on and enabled
            // while it is off; in both cases its radios still reflect WL_CIETURNOCAJA, so that
            // stored value survives the next save.
            if (cierreTurno)
            {
                rbtCierreTurnoS.Checked = true;
                gbxUnirCierreCajaTurno.Enabled = false;

                if (cierreTurnoCaja)
                    rbtUnirCajaTurnoS.Checked = true;
                else
                    rbtUnirCajaTurnoN.Checked = true;
            }
            else
            {
                rbtCierreTurnoN.Checked = true;
                gbxUnirCierreCajaTurno.Enabled = true;

                if (cierreTurnoCaja)
                    rbtUnirCajaTurnoS.Checked = true;
                else
                    rbtUnirCajaTurnoN.Checked = true;

            }

            if (codBarra)
                rbtBarrasS.Checked = true;
            else
                rbtBarrasN.Checked = true;

            if (codSap)
                rbtCodigoSapS.Checked = true;
            else
                rbtCodigoSapN.Checked = true;


            // The default-printer radios are only usable while comanda printing is on; their
            // checked state is set further down from WL_IMP_COMANDAP in either case.
            if (comanda)
            {
                rbImpComanS.Checked = true;
                rbImpPredeterN.Enabled = true;
                rbImpPredeterS.Enabled = true;
            }
            else
            {
                rbImpComanN.Checked = true;
                rbImpPredeterN.Enabled = false;
                rbImpPredeterS.Enabled = false;
            }

            // When morning stock is off, rbtPedidoMananaN is forced, so the next save writes
            // "False" for the morning order even if WL_PEDI_MANANA was true.
            if (existenciaManana)
            {
                rbtExisMananaS.Checked = true;
                rbtSucExistMananaS.Checked = true;
                gbxPedidoManana.Enabled = true;
                gbxCopiarConteo.Enabled = true;

                if (pediManana)
                    rbtPedidoMananaS.Checked = true;
                else
                    rbtPedidoMananaN.Checked = true;

            }
            else
            {
                rbtExisMananaN.Checked = true;
                rbtSucExistMananaN.Checked = true;
                gbxPedidoManana.Enabled = false;
                rbtPedidoMananaN.Checked = true;
                gbxCopiarConteo.Enabled = false;
            }


            // One of the two morning-stock groups is enabled and the other disabled: the branch
            // group when per-branch confirmation is on, the general group otherwise.
            // btnAceptar_Click reads the matching group's radio into the same saved value.
            if (confExisSucursal)
            {
                rbtConfExisSucS.Checked = true;
                gbxExistenciaManana.Enabled = false;
                gbxExistenciaMananaSucursal.Enabled = true;
            }
            else
            {
                rbtConfExisSucN.Checked = true;
                gbxExistenciaMananaSucursal.Enabled = false;
                gbxExistenciaManana.Enabled = true;

            }

            if (contable)
                rbtContableS.Checked = true;
            else
                rbtContableN.Checked = true;

            // This block runs after the previous one, so with counting off it disables both
            // morning-stock groups and the confirmation group whatever confExisSucursal chose;
            // with counting on it leaves those groups as they are.
            if (conteo)
            {
                rbtConteoS.Checked = true;
                dtpHoraInventario.Enabled = true;
                
            }
            else
            {
                rbtConteoN.Checked = true;
                gbxExistenciaManana.Enabled = false;
                gbxExistenciaMananaSucursal.Enabled = false;
                gbxConfExistenciaM.Enabled = false;
                dtpHoraInventario.Enabled = false;
                


            }

            // The enabled state of txtPassConteoAutomatica set here is set again by the
            // WL_HAB_PWDEXAUT block below.
            if (existenciaAutomatica)
            {
                rbtExistenciaAutomaticaS.Checked = true;
                txtPassConteoAutomatica.Enabled = true;
            }
            else
            {
                rbtExistenciaAutomaticaN.Checked = true;
                txtPassConteoAutomatica.Enabled = false;
            }


            /// <summary>
            /// MULTILINEA 
            /// </summary>  
            if (glosaMulti)
                rbMLinea.Checked = true;
            else
                rbAlinea.Checked = true;


            /// <summary>
            /// HABILITA PASS EXISTENCIA AUTOMATICA
            /// </summary>
            if (habilitaPExisAuto)
            {
                // Because this block runs after the automatic-stock block, WL_HAB_PWDEXAUT alone
                // decides whether the automatic-count password box ends up editable.
                rbtHabilitaPassExisAutomaticaS.Checked = true;
                txtPassConteoAutomatica.Enabled = true;
            }
            else
            {
                rbtHabilitaPassExisAutomaticaN.Checked = true;
                txtPassConteoAutomatica.Enabled = false;
            }


            if (ice)
                rbtIceSi.Checked = true;
            else
                rbtIceNo.Checked = true;


            /// <summary>
            /// IMPRIME COMANDA PREDETERMIENO 
            /// </summary>
            if (impComanPredet)
                rbImpPredeterS.Checked = true;
            else
                rbImpPredeterN.Checked = true;


            if (impHoraFactura)
                rbtHoraFacSi.Checked = true;
            else
                rbtHoraFacNo.Checked = true;


            //INICIALIZANDO MOSTRADOR Y MESAS      
            if (existeMostrador)
            {
                // Counter mode disables the table, table-invoice control and comanda-user groups,
                // and leaves only the "no" option of separate tables usable.
                rbtVentasMostrador.Checked = true;
                gbxMesas.Enabled = false;
                gbxControlFacturaMesa.Enabled = false;
                gbxUserComanda.Enabled = false;

                rbSeparaMesasN.Enabled = true;
                rbSeparaMesasS.Enabled = false;

            }
            else
            {
                // Table mode enables the table and table-invoice groups; the comanda-user group is
                // enabled only when separate tables is on.
                rbtVentaMesas.Checked = true;
                gbxMesas.Enabled = true;
                gbxControlFacturaMesa.Enabled = true;

                if (separaMesas)
                {
                    gbxUserComanda.Enabled = true;
                    rbSeparaMesasS.Checked = true;

                   
                // The comanda-user flag is applied only in this branch; in the other branches its
                // radios are left as they are.
                if (userMesas)
                    {
                        rbUserComandaS.Checked = true;
                    }
                    else
                        rbUserComandaN.Checked = true;

                
                }
                else
                {
                    // Without separate tables the comanda-user group is disabled and
                    // rbUserComandaN is the only choice left enabled.
                    gbxUserComanda.Enabled = false;
                    rbSeparaMesasN.Checked = true;

                    rbUserComandaS.Enabled = false;
                    rbUserComandaN.Enabled = true;
                }

                // The table-invoice control radio is set from WL_CTRLMESA_FAC only in table mode;
                // in counter mode it is left unchanged.
                if(ctrlmesaFact)
                    rbtControlFacMesaS.Checked=true;
                else
                    rbtControlFacMesaS.Checked=false;
            }


            if (ordenFam)
                rbtFamiliaS.Checked = true;
            else
                rbtFamiliaN.Checked = true;


            if (pagoCompra)
                rbtPagoCompraS.Checked = true;
            else
                rbtPagoCompraN.Checked = true;


            if (pediSemanal)
                rbtPedidoSemanalS.Checked = true;
            else
                rbtPedidoSemanalN.Checked = true;


            if (precioDetalle)
                rbtPrecioDetalleS.Checked = true;
            else
                rbtPrecioDetalleN.Checked = true;


            if (precioXsuc)
                rbtPrecioxSucS.Checked = true;
            else
                rbtPrecioxSucN.Checked = true;


            if (receta)
                rbRecetaS.Checked = true;
            else
                rbRecetaN.Checked = true;


            if (regGastoSuc)
                rbtGastoSucS.Checked = true;
            else
                rbtGastoSucN.Checked = true;

            
            if (saldoCxc)
                rbtSaldoCxcS.Checked = true;
            else
                rbtSaldoCxcN.Checked = true;

            
            // The shift hour picker is editable only while shift-by-hour is on; the stored hour is
            // shown either way.
            if (turnoHora)
            {
                rbtTurnoHoraS.Checked = true;
                dtpHora1.Enabled = true;
            }
            else
            {
                rbtTurnoHoraN.Checked = true;
                dtpHora1.Enabled = false;
            }


            if (mayCantPreMay)
                rbtMayCantPreMayorS.Checked = true;
            else
                rbtMayCantPreMayorN.Checked = true;


            if (copConteo)
                rbtCopiaConteoS.Checked = true;
            else
                rbtCopiaConteoN.Checked = true;


            if (factTerceros)
                rbtFacturaTerceroS.Checked = true;
            else
                rbtFacturaTerceroN.Checked = true;


            if (valeBBouc)
                rbtValeBoucherS.Checked = true;
            else
                rbtValeBoucherN.Checked = true;


            //ACTIVACION SERVICIO FACTURA ELECTRONICA SIAT
            if (isActivaSFE)
                rbtActivaSFES.Checked = true;
            else
                rbtActivaSFEN.Checked = true;


            if (fassPassCxc)
                rbtPassFacCxcS.Checked = true;
            else
                rbtPassFacCxcN.Checked = true;


            //Columna inventario
            if (factColumnInventario)
                rbtColumInvS.Checked = true;
            else
                rbtColumInvN.Checked = true;


            // The secondary-comanda radios are set only when WL_RESTAURANTE is on; otherwise the
            // group is disabled, its radios are left untouched, and btnAceptar_Click saves "False"
            // for that setting.
            if (isComanRestaurant)
            {
                gbxComRestaurant.Enabled = true;
                if (chkAutomComanda)
                    rbtAutoComandaS.Checked = true;
                else
                    rbtAutoComandaN.Checked = true;
            }
            else
            {
                gbxComRestaurant.Enabled = false; 
            }


            //Sucursales con ventas en menu oficial
            if (chkMenuSucursales)
                rbtMenuSucS.Checked = true;
            else
                rbtMenuSucN.Checked = true;


            // The client-type group for this invoicing option is editable only while the option
            // itself is on.
            if (factCXC)
            {
                rbFacCXCS.Checked = true;
                gbxClientfactcxc.Enabled = true;
            }
            else
            {
                rbFacCXCN.Checked = true;
                gbxClientfactcxc.Enabled = false;
            }


            if (isFacturaCXC)
                rbFacCXCclienteS.Checked = true;
            else
                rbFacCXCclienteN.Checked = true;
            

            if (isPagoQR)
                rbtPagoQrS.Checked = true;
            else
                rbtPagoQrN.Checked = true;
            

            if (isPagoDelvry)
                rbtPagoDelvryS.Checked = true;
            else
                rbtPagoDelvryN.Checked = true;
            

            //SIAT HABILITAR

            if (isVeriicaSiat)
                rbtfacSiatS.Checked = true;
            else
                rbtfacSiatN.Checked = true;

            cbxFuente.Text = fuente;


            //GANADORA NUM PROMOCION

            if ((numeroPromocion == "") || (Convert.ToDouble(numeroPromocion) == 0))
            {
                txtInterFacGanadora.Text = "0";
                txtMensajePromocion.Enabled = false;
            }
            else
            {
                txtInterFacGanadora.Text = numeroPromocion.Trim();
                txtMensajePromocion.Enabled = true;
            }



            //      Caso que el Admin del Sistema no este con su respectivo Pass
            if (Principal.idUsuarioPrincipal == "0000")
            {
                // For the user id compared above, all three tabs are enabled and the third one is
                // selected.
                panelVariablesSistema.Controls[0].Enabled = true;
                panelVariablesSistema.Controls[1].Enabled = true;
                panelVariablesSistema.Controls[2].Enabled = true;
                panelVariablesSistema.SelectedIndex = 2;
            }
            else
            {
                // Other users get tabs by the stored branch code: the value compared here enables
                // the first two tabs, and any other code enables only the third.
                if ((Funciones.ObtieneValorConfig("WC_SUC", Principal.ListaConfig)).ToString().Trim() == "00")
                {
                    panelVariablesSistema.Controls[0].Enabled = true;
                    panelVariablesSistema.Controls[1].Enabled = true;
                    panelVariablesSistema.Controls[2].Enabled = false;
                }
                else
                {
                    panelVariablesSistema.Controls[0].Enabled = false;
                    panelVariablesSistema.Controls[1].Enabled = false;
                    panelVariablesSistema.Controls[2].Enabled = true;
                }

            }


        }

        /// <summary>
        /// Asks for confirmation, then builds one string per setting from the controls and saves
        /// them all in a single call. Answering No returns before anything is written to the
        /// registry or the configuration store.
        /// </summary>
        private void btnAceptar_Click(object sender, EventArgs e)
        {

            DialogResult res = DialogResult.None;
            res = MessageBox.Show("Esta seguro de realizar la Operación?.",
                "Mensaje al Usuario", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            if (res == DialogResult.No)
                return;


            // The values are all declared up front; most start empty and are filled below with
            // "True" or "False". Only those passed to ModificaValorConfig reach the configuration
            // store; v31 goes only to the registry.
            string v1 = txtActEconom.Text;
            // Secrets are encrypted before saving, the reverse of the seg.Decrypt calls in
            // CambiaPassword_Load.
            string v2 = seg.Encrypt(txtAdminSys.Text);
            string v3 = txtCiudad.Text;
            string v4 = txtDireccionEmpresa.Text;
            string v5 = "";
            string v6 = "";
            string v7 = txtMensajePromocion.Text;
            string v8 = txtNit.Text;
            string v9 = seg.Encrypt(txtPassComanda.Text);
            string v10 = seg.Encrypt(txtPassUltFactura.Text);
            string v11 = seg.Encrypt(txtPassConteoAutomatica.Text);
            string v12 = txtNombreEmpresa.Text;
            string v13 = "";
            string v14 = "";
            string v15 = "";
            string v16 = "";
            string v17 = "";
            string v18 = "";
            string v19 = "";
            string v20 = "";
            string v21 = "";
            string v22 = "";
            string v25 = "";
            string v26 = "";
            string v27 = "";
            string v28 = "";
            string v29 = "";
            string v30 = "";
            string v31 = "";
            string v32 = "";
            string v33 = "";
            string v34 = "";
            string v35 = "";
            string v36 = "";
            string v37 = "";
            string v38 = "";
            string v39 = "";
            string v40 = "";
            string v41 = "";
            string v42 = "";
            string v43 = "";
            string v46 = "";
            string v47 = "";

            string v49 = "";
            string v50 = "";

            string v53 = txtDiaTransferencia.Text;
            string v54 = cbxFuente.Text;
            string v55 = txtMontoMaxFactura.Text;
            string v56 = txtInterFacGanadora.Text;
            string v57 = "";
            string v58 = "";
            string v63 = seg.Encrypt(txtPassFacCXC.Text);
            string v64 = "";
            string v65 = "";
            string v66 = "";
            string fei = "";
            string sucssssni = "";
            string smodalidad = "";
            string codAmbiente = "";
            string tipofactura = "";
            string idzsctor = "";

            //VARIABLE TIPO FACTURA CXC
            string v70 = "";

            string v73 = "";
            string v74 = "";
            string v75 = "";

  

            // The time is formatted as 24-hour "HH:mm" independent of the machine's culture, and
            // ":00" adds the seconds, so the load step can parse it.
            v5 = (dtpHora1.Value.ToString("HH:mm", CultureInfo.InvariantCulture) + ":00");
            v6 = (dtpHoraInventario.Value.ToString("HH:mm", CultureInfo.InvariantCulture) + ":00");

            // Each flag follows the same pattern: the "yes" radio decides between the strings
            // "True" and "False", which Convert.ToBoolean parses on the next load.
            if (rbtControlFacMesaS.Checked)
                v57 = "True";
            else
                v57 = "False";

            if (rbtCopiaConteoS.Checked)
                v58 = "True";
            else
                v58 = "False";

            if (rbtCierreTurnoS.Checked)
                v13 = "True";
            else
                v13 = "False";

            if (rbtUnirCajaTurnoS.Checked)
                v14 = "True";
            else
                v14 = "False";

            if (rbtBarrasS.Checked)
                v15 = "True";
            else
                v15 = "False";

            if (rbtCodigoSapS.Checked)
                v16 = "True";
            else
                v16 = "False";

            if (rbImpComanS.Checked)
                v17 = "True";
            else
                v17 = "False";

            // v18 saves the per-branch confirmation flag, and v21 takes the morning-stock answer
            // from whichever group the load enabled for that mode: rbtSucExistMananaS when
            // per-branch, rbtExisMananaS otherwise.
            if (rbtConfExisSucS.Checked)
            {
                v18 = "True";
                if (rbtSucExistMananaS.Checked)
                    v21 = "True";
                else
                    v21 = "False";
            }
            else
            {
                v18 = "False";
                if (rbtExisMananaS.Checked)
                    v21 = "True";
                else
                    v21 = "False";
            }

            if (rbtContableS.Checked)
                v19 = "True";
            else
                v19 = "False";

            if (rbtConteoS.Checked)
                v20 = "True";
            else
                v20 = "False";

            if (rbtExistenciaAutomaticaS.Checked)
                v22 = "True";
            else
                v22 = "False";
            


            if (rbFacCXCS.Checked)
                v25 = "True";
            else
                v25 = "False";

            if (rbMLinea.Checked)
                v26 = "True";
            else
                v26 = "False";

            if (rbtHabilitaPassExisAutomaticaS.Checked)
                v27 = "True";
            else
                v27 = "False";

            if (rbtIceSi.Checked)
                v28 = "True";
            else
                v28 = "False";

            if (rbImpPredeterS.Checked)
                v29 = "True";
            else
                v29 = "False";

            if (rbtHoraFacSi.Checked)
                v30 = "True";
            else
                v30 = "False";

            // The counter/table choice is stored only in the registry, as the "1" or "0" that
            // CambiaPassword_Load reads back. It is written before the configuration save, so it
            // stays written whatever that save returns.
            if (rbtVentasMostrador.Checked)
                v31 = "1";
            else
                v31 = "0";


            Funciones.grabarRegedit("Mostrador", v31, RegistryValueKind.String);


            // Separate tables is written to the registry and is also passed to ModificaValorConfig
            // as v32.
            if (rbSeparaMesasS.Checked)
                v32 = "1";
            else
                v32 = "0";


            Funciones.grabarRegedit("FacMesaSeparada", v32, RegistryValueKind.String);


            if (rbtFamiliaS.Checked)
                v33 = "True";
            else
                v33 = "False";

            if (rbtPagoCompraS.Checked)
                v34 = "True";
            else
                v34 = "False";

            if (rbtPedidoMananaS.Checked)
                v35 = "True";
            else
                v35 = "False";

            if (rbtPedidoSemanalS.Checked)
                v36 = "True";
            else
                v36 = "False";

            if (rbtPrecioDetalleS.Checked)
                v37 = "True";
            else
                v37 = "False";

            if (rbtPrecioxSucS.Checked)
                v38 = "True";
            else
                v38 = "False";

            if (rbRecetaS.Checked)
                v39 = "True";
            else
                v39 = "False";

            if (rbtGastoSucS.Checked)
                v40 = "True";
            else
                v40 = "False";

            if (rbtTurnoHoraS.Checked)
                v41 = "True";
            else
                v41 = "False";

            if (rbUserComandaS.Checked)
                v42 = "True";
            else
                v42 = "False";

            if (rbtMayCantPreMayorS.Checked)
                v43 = "True";
            else
                v43 = "False";

            if (rbtFacturaTerceroS.Checked)
                v46 = "True";
            else
                v46 = "False";

            if (rbtValeBoucherS.Checked)
                v47 = "True";
            else
                v47 = "False";
            

            if (rbtActivaSFES.Checked)
                v49 = "True";
            else
                v49 = "False";

            if (rbtPassFacCxcS.Checked)
                v50 = "True";
            else
                v50 = "False";


            //activar columna inventario
            if (rbtColumInvS.Checked)
                v73 = "True";
            else
                v73 = "False";


            // Whether the restaurant comanda option applies is read from the stored configuration,
            // not from a control, as in the load; when it is off, v74 is always "False".
            bool isComanRestaurant = Convert.ToBoolean((Funciones.ObtieneValorConfig("WL_RESTAURANTE", Principal.ListaConfig)).ToString().Trim());
            //Comanda secundaria restaurante
            if (isComanRestaurant)
            {
                if (rbtAutoComandaS.Checked)
                    v74 = "True";
                else
                    v74 = "False";
            }
            else
            {
                v74 = "False";
            }

            if (rbtMenuSucS.Checked)
                v75 = "True";
            else
                v75 = "False";

            //TIPO FACTURA CXC
            if (rbFacCXCclienteS.Checked)
                v70 = "True";
            else
                v70 = "False";
            

            if (rbtPagoDelvryS.Checked)
                v64 = "True";
            else
                v64 = "False";


            if (rbtPagoQrS.Checked)
                v65 = "True";
            else
                v65 = "False";


            if (rbtfacSiatS.Checked)
                v66 = "True";
            else
                v66 = "False";


            // RUTAS
            fei = txtIpWebApi.Text.Trim();
            // Both fei and sucssssni receive the same trimmed text from txtIpWebApi.
            sucssssni = txtIpWebApi.Text.Trim();
            // Combo indexes go back to 1-based codes: index 0 saves "1", and a combo with no
            // selection (index -1) saves "0".
            smodalidad = (cbxModalidad.SelectedIndex + 1).ToString();
            codAmbiente = (cbxAmbiente.SelectedIndex + 1).ToString();
            tipofactura = (cbxTipoFactura.SelectedIndex + 1).ToString();
            idzsctor = txtSector.Text.Trim();


            //**** OPCION VARIABLE TIPO IMPRESORA
            string vImpresora = "0";
            // The two checks run in order; if neither radio is checked the default "0" is kept.
            if (rbtTermica.Checked)
                vImpresora = "1";
            if (rbtMatricial.Checked)
                vImpresora = "0";

            Funciones.grabarRegedit("TipoImpresora", vImpresora, RegistryValueKind.String);


            // Arguments are positional and must line up with ModificaValorConfig's parameters
            // exactly; the sequence is not in numeric order (v22 comes before v21, v32 sits
            // between v25 and v26), so reordering any of them stores values under the wrong keys.
            // The call reports success as a bool.
            bool res1 = confControlador.ModificaValorConfig(v1, v2, v3, v4, v5, v6, v7, v8, v9, v10,
                                                    v11, v12, v13, v14, v15, v16, v17, v18, v19, v20,
                                                    v22, v21, v25, v32, v26, v27, v28, v29, v30, v33,
                                                    v34, v35, v36, v37, v38, v39, v40, v41, v42, v43,
                                                    v53, v54, v55, v56, v57, v58, v46, v47, v49, v50,
                                                    v63, v73, v74, v75, fei, sucssssni, smodalidad,
                                                    codAmbiente, tipofactura, idzsctor,
                                                    v70, v65, v64, v66);

            if (res1)
            {
                // CuadroMensaje is shown modally with true for success and false for failure, so
                // the form only closes after the user dismisses it.
                Principal.Mensaje = new CuadroMensaje(true, false);
                Principal.Mensaje.ShowDialog();
                string nombreSucursal = string.Empty;

                // On success the configuration list is reloaded from the store with an empty
                // branch name, and Login.FLogin.llenarVariablesConfig rebuilds its variables from
                // that list.
                Principal.ListaConfig = confControlador.OtieneConfig(nombreSucursal);
                Login.FLogin.llenarVariablesConfig();
            }
            else
            {
                Principal.Mensaje = new CuadroMensaje(false, false);
                Principal.Mensaje.ShowDialog();

            }

            this.Close();
        
        }

        



        /// <summary>
        /// Closes without saving; registry entries that CambiaPassword_Load created for missing
        /// values stay written.
        /// </summary>
        private void btnCancelar_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Plain pass-through to the codigoUsuario field, with no checks on get or set.
        /// </summary>
        public string CodigoUsuario
        {
            get
            {
                return codigoUsuario;
            }
            set
            {
                codigoUsuario = value;
            }
        }

        /// <summary>
        /// Plain pass-through to the valReinicio field, with no checks on get or set.
        /// </summary>
        public string ValReinicio
        {
            get
            {
                return valReinicio;
            }
            set
            {
                valReinicio = value;
            }
        }
        /// <summary>
        /// Plain pass-through to the antPass field, with no checks on get or set.
        /// </summary>
        public string AntPass
        {
            get
            {
                return antPass;
            }
            set
            {
                antPass = value;
            }
        }


        /// <summary>
        /// Empties the activity, company name and company address text boxes only; all other
        /// controls keep their values.
        /// </summary>
        private void LimpiaControles()
        {
            txtActEconom.Text = "";
            txtNombreEmpresa.Text = "";
            txtDireccionEmpresa.Text = "";

        }

        /// <summary>
        /// Hands the key event to Funciones.solonumeros, which decides whether the pressed key is
        /// accepted.
        /// </summary>
        private void txtFuente_KeyPress(object sender, KeyPressEventArgs e)
        {
            Funciones.solonumeros(e);
        }

        private void txtNit_KeyPress(object sender, KeyPressEventArgs e)
        {
            Funciones.solonumeros(e);
        }

        /// <summary>
        /// Runs on every way the form closes, accepted or cancelled; the configuration submenu is
        /// made visible again unless Principal.TipoEmpresa equals Principal.EmpComercial.
        /// </summary>
        private void ConfiguracionVariablesSistema_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Principal.TipoEmpresa != Principal.EmpComercial)
                SubMenuConfiguracionSistema.SMConfiguracionSistema.Visible = true;
        }

        /// <summary>
        /// Lets only control characters such as backspace through; any printable key is marked
        /// handled and never reaches the combo box, so typing cannot change its text.
        /// </summary>
        private void cbxUnidades_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Same rule as cbxUnidades_KeyPress: printable keys are swallowed and only control
        /// characters pass.
        /// </summary>
        private void cbxFuente_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Runs whenever rbtVentasMostrador changes state, checked or unchecked, and disables the
        /// three table-related groups without looking at the sender, matching the counter branch of
        /// the load.
        /// </summary>
        private void rbtVentasMostrador_CheckedChanged(object sender, EventArgs e)
        {
            gbxUserComanda.Enabled = false;
            gbxMesas.Enabled = false;
            gbxControlFacturaMesa.Enabled = false;
        }

        /// <summary>
        /// Enables the table groups and enables the comanda-user group only when separate tables is
        /// chosen, the same rule the load applies in table mode.
        /// </summary>
        private void rbtVentaMesas_CheckedChanged(object sender, EventArgs e)
        {
            gbxMesas.Enabled = true;
            gbxControlFacturaMesa.Enabled = true;
            if (rbSeparaMesasS.Checked)
            {
                gbxUserComanda.Enabled = true;
            }
            else
            {
                gbxUserComanda.Enabled = false;
            }
        }
    }
}
