/*
 * A demo window that stacks five library combo boxes, one per row with a label. The constructor
 * only lays out the controls. Filling them is left to the Load handler. Main runs the form as a
 * standalone Windows Forms program.
 */
using System;
using System.Windows.Forms;
using ControlesUsuarioWindows.ComboBoxs;

namespace ControlesUsuarioWindows.Ejemplo
{
    /// <summary>
    /// Example of the library: the five combo boxes, each filled from the database (App.config
    /// holds the connection) when the form loads.
    /// </summary>
    public class FormEjemploCombos : Form
    {
        private readonly CmbDeposito cmbDeposito = new CmbDeposito();
        private readonly CmbIce cmbIce = new CmbIce();
        private readonly CmbMercado cmbMercado = new CmbMercado();
        private readonly CmbSucursalesActivos cmbSucursales = new CmbSucursalesActivos();
        private readonly CmbVendedor cmbVendedor = new CmbVendedor();

        public FormEjemploCombos()
        {
            Text = "Controles de usuario: combos";
            Width = 420;
            Height = 260;
            Agregar("Deposito", cmbDeposito, 0);
            Agregar("ICE", cmbIce, 1);
            Agregar("Mercado", cmbMercado, 2);
            Agregar("Sucursal", cmbSucursales, 3);
            Agregar("Vendedor", cmbVendedor, 4);
            // Load fires once before the form is first shown. CmbSucursalesActivos takes one
            // argument, while the other four combos take two.
            Load += (s, e) =>
            {
                cmbDeposito.ArmaCombo(true, true);
                cmbIce.ArmaCombo(true, false);
                cmbMercado.ArmaCombo(true, true);
                cmbSucursales.ArmaCombo(true);
                cmbVendedor.ArmaCombo(true, true);
            };
        }

        private void Agregar(string titulo, ComboBox combo, int fila)
        {
            // Rows are 36 pixels apart, and each label sits 4 pixels lower than its combo. For row
            // 2, the label is at Top 88 and the combo at Top 84.
            Controls.Add(new Label { Text = titulo, Left = 12, Top = 16 + fila * 36, Width = 90 });
            combo.SetBounds(110, 12 + fila * 36, 280, 24);
            Controls.Add(combo);
        }

        /// <summary>
        /// Windows Forms needs the single-threaded apartment on its UI thread, for example for the
        /// clipboard and common dialogs.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new FormEjemploCombos());
        }
    }
}
