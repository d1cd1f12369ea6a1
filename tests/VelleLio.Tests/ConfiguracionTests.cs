using System;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using Xunit;

namespace VelleLio.Tests
{
    /// <summary>
    /// ConfiguracionVariablesSistema as the program uses it: Login loads the settings, the form is
    /// shown, its controls are changed and btnAceptar is clicked; the confirmation and the result
    /// box are answered by a timer. Needs scripts/servicios.sh and a display (xvfb-run).
    /// Shares Principal's statics and Login.FLogin with ProgramaTests, hence the same collection.
    /// </summary>
    [Collection("Programa")]
    public class ConfiguracionTests
    {
        private static T Control<T>(Form form, string nombre) where T : Control
        {
            return (T)form.Controls.Find(nombre, true).Single();
        }

        private static string Valor(string variable)
        {
            return Funciones.ObtieneValorConfig(variable, new ConfigControlador().OtieneConfig("")).ToString().Trim();
        }

        /// <summary>
        /// Opens the screen as the branch cashier, lets cambiar set its controls and clicks Aceptar,
        /// answering Yes to the confirmation and closing the result box.
        /// </summary>
        private static void Guardar(Action<Form> cambiar)
        {
            Principal.idUsuarioPrincipal = "0001";
            Login.FLogin = new Login();
            Login.FLogin.llenarVariablesConfig();
            SubMenuConfiguracionSistema.SMConfiguracionSistema = new SubMenuConfiguracionSistema();

            var form = new ConfiguracionVariablesSistema();
            form.Show();
            cambiar(form);
            // The confirmation's Yes button is pressed; the result box (CuadroMensaje) is closed.
            var mensajes = Pantallas.Ejecuta(() => Control<Button>(form, "btnAceptar").PerformClick(), dialogo => dialogo.DialogResult = DialogResult.OK);
            // Closing the screen shows the submenu again; with no main window here it is a window
            // of its own, which the test closes.
            SubMenuConfiguracionSistema.SMConfiguracionSistema.Dispose();
            Assert.True(form.IsDisposed, string.Join(" | ", mensajes));
        }

        [Fact]
        public void Aceptar_graba_los_cambios_y_llenarVariablesConfig_los_carga_en_Principal()
        {
            string montoAnterior = Valor("WN_MONTOMAXFAC");
            string passAnterior = new Seguridad().Decrypt(Valor("WC_PASS_FAC_CXC"));
            bool iceAnterior = Convert.ToBoolean(Valor("WL_ICE"));
            try
            {
                Guardar(form =>
                {
                    Control<TextBox>(form, "txtMontoMaxFactura").Text = "2500";
                    Control<TextBox>(form, "txtPassFacCXC").Text = "9876";
                    Control<RadioButton>(form, "rbtIceSi").Checked = true;
                    Control<RadioButton>(form, "rbtMatricial").Checked = true;
                });

                Assert.Equal("2500", Valor("WN_MONTOMAXFAC"));
                Assert.Equal(new Seguridad().Encrypt("9876"), Valor("WC_PASS_FAC_CXC"));
                Assert.Equal("True", Valor("WL_ICE"));
                Assert.Equal("0", Funciones.leerRegedit("TipoImpresora"));
                // Flags left alone keep their stored value (the designer checks their Yes radio).
                Assert.Equal("False", Valor("WL_PAGO_QR"));
                Assert.Equal("False", Valor("WL_FACXCLI_CXC"));
                Assert.Equal(2500, Principal.WN_MONTOMAXFAC);
                Assert.True(Principal.WL_ICE);
                Assert.False(Principal.WL_PAGOQR);
            }
            finally
            {
                // Reopened, the screen shows what was saved; it is put back as it was.
                Guardar(form =>
                {
                    Assert.Equal("2500", Control<TextBox>(form, "txtMontoMaxFactura").Text);
                    Assert.True(Control<RadioButton>(form, "rbtMatricial").Checked);
                    Control<TextBox>(form, "txtMontoMaxFactura").Text = montoAnterior;
                    Control<TextBox>(form, "txtPassFacCXC").Text = passAnterior;
                    Control<RadioButton>(form, iceAnterior ? "rbtIceSi" : "rbtIceNo").Checked = true;
                    Control<RadioButton>(form, "rbtTermica").Checked = true;
                });
            }
            Assert.Equal(iceAnterior, Principal.WL_ICE);
        }

        [Fact]
        public void Aceptar_graba_las_horas_en_24_horas_aunque_la_maquina_use_am_pm()
        {
            string turno = Valor("WC_HORA_TURNOT");
            string inventario = Valor("WC_HORAINVEN");
            System.Globalization.CultureInfo cultura = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // en-US shows the short time as "3:00 PM".
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                Guardar(form => { });

                Assert.Equal(turno, Valor("WC_HORA_TURNOT"));
                Assert.Equal(inventario, Valor("WC_HORAINVEN"));
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = cultura;
                Pantallas.CambiaConfig("WC_HORA_TURNOT", turno);
                Pantallas.CambiaConfig("WC_HORAINVEN", inventario);
            }
        }

        [Fact]
        public void En_sucursal_las_pestanas_de_la_central_no_se_eligen()
        {
            Principal.idUsuarioPrincipal = "0001";
            Login.FLogin = new Login();
            Login.FLogin.llenarVariablesConfig();
            Assert.NotEqual("00", Principal.WC_SUC);
            SubMenuConfiguracionSistema.SMConfiguracionSistema = new SubMenuConfiguracionSistema();

            using (var form = new ConfiguracionVariablesSistema())
            {
                form.Show();
                var pestanas = Control<TabControl>(form, "panelVariablesSistema");
                pestanas.SelectedIndex = 2;
                pestanas.SelectedIndex = 1;
                Assert.Equal("Central2", pestanas.SelectedTab.Name);
            }
        }
    }
}
