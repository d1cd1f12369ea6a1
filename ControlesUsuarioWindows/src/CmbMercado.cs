/*
 * Combo box that lists markets from MercadoControlador, sorted by NOMBRE_MERCADO with COD_MERCADO
 * as the value. ArmaCombo fetches the markets into the field dt, can append a "-- Sin Mercado --"
 * entry and filter to active markets, then binds a view and returns a copy of it. Unlike the
 * sibling combos, it binds even when the fetch returns nothing, so the placeholder can still be
 * offered.
 */
namespace ControlesUsuarioWindows.ComboBoxs
{
#region using

using BusinessLogic;
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

#endregion using

    public class CmbMercado : ComboBox
    {
        private MercadoControlador mercadoControlador = new MercadoControlador();
        /// <summary>
        /// Holds the last fetched table between calls; the error path returns it, so after a failed
        /// fetch it may still contain the previous call's rows.
        /// </summary>
        private DataTable dt = new DataTable();

        public CmbMercado()
        {
            InitializeComponent();
            Propiedades();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        private void Propiedades()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Font = Herramientas.ConfigurarFont();
        }

        public DataTable ArmaCombo(bool activo, bool consolidado)
        {
            try
            {
                dt = mercadoControlador.obtieneDatosMercado();
                if (dt.Rows.Count > 0)
                {
                    if (consolidado)
                    {
                        // Filled by column position: column 0 gets "-1", column 1 the label, and
                        // column 3 is set to true.
                        DataRow t = dt.NewRow();
                        t[0] = "-1";
                        t[1] = "-- Sin Mercado --";
                        t[3] = true;
                        dt.Rows.Add(t);
                    }

                    DataView dv = new DataView(dt);
                    // A DataView applies its filter and sort together, so the order of these two
                    // lines does not change the result.
                    if (activo) dv.RowFilter = "ACTIVO = 1";

                    dv.Sort = "NOMBRE_MERCADO";

                    DataSource = dv;

                    ValueMember = "COD_MERCADO";
                    DisplayMember = "NOMBRE_MERCADO";

                    return dv.ToTable();
                }

                // With an empty result and consolidado, the combo still gets one item, "-- Sin
                // Mercado --" with code "-1"; without consolidado it is bound to an empty view.
                if (consolidado)
                {
                    DataRow t = dt.NewRow();
                    t[0] = "-1";
                    t[1] = "-- Sin Mercado --";
                    t[3] = true;
                    dt.Rows.Add(t);
                }

                // This view has no sort or filter, so activo has no effect on this path.
                DataView dvv = new DataView(dt);
                DataSource = dvv;

                ValueMember = "COD_MERCADO";
                DisplayMember = "NOMBRE_MERCADO";

                return dvv.ToTable();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocurrio un error !!!\n" +
                    "Comuniquese con el Administrador del Sistema\n\n" +
                    "Descripcion del error: " + ex.Message.ToString(),
                    "Error Fatal!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return dt;
            }
        }

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Designer generated code
    }
}
