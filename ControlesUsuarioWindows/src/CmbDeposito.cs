/*
 * Combo box that lists depots from DepositoControlador, sorted by name, with the depot code as its
 * value. The constructor sets a list-only style and the shared font. A form must then call
 * ArmaCombo, which fetches the data, can append a consolidated entry, binds a sorted and
 * optionally filtered view, and returns a copy of the rows shown. Errors are shown in a message
 * box rather than passed to the caller.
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

    public class CmbDeposito : ComboBox
    {
        /// <summary>
        /// Data source for ArmaCombo; each call fetches a fresh table through it.
        /// </summary>
        private DepositoControlador DepoCon = new DepositoControlador();
        private DataTable dt = new DataTable();

        public CmbDeposito()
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
            // DropDownList lets the user pick only listed entries, never type free text.
            DropDownStyle = ComboBoxStyle.DropDownList;
            Font = Herramientas.ConfigurarFont();
        }

        public DataTable ArmaCombo(bool activo, bool consolidado)
        {
            DataTable temp = new DataTable();

            try
            {
                temp = DepoCon.obtieneDatosDeposito(true);
                // With no rows the combo is left unbound and the empty table is returned as is.
                if (temp.Rows.Count > 0)
                {
                    if (consolidado)
                    {
                        // The entry is filled by column position: column 0 gets the code "-1" and
                        // column 1 the label, and any other column keeps its default.
                        DataRow t = temp.NewRow();
                        t[0] = "-1";
                        t[1] = "-- CONSOLIDADO --";
                        temp.Rows.Add(t);
                    }

                    DataView dv = new DataView(temp);
                    dv.Sort = "NOMBRE_DEPOSITO ASC";
                    if (activo) dv.RowFilter = "activo = 1";

                    DataSource = dv;

                    ValueMember = "COD_DEPOSITO";
                    DisplayMember = "NOMBRE_DEPOSITO";

                    // ToTable copies the sorted, filtered rows into a new table, so changes to the
                    // returned table do not reach the combo.
                    return dv.ToTable();
                }
                return temp;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocurrio un error !!!\n" +
                    "Comuniquese con el Administrador del Sistema\n\n" +
                    "Descripcion del error: " + ex.Message.ToString(),
                    "Error Fatal!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return temp;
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
