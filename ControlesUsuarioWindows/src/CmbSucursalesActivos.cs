/*
 * Combo box that lists active branches from SucursalesControlador, sorted by NOMBRE_SUCURSAL with
 * COD_SUCURSAL as the value. Each of its three builders fetches the branches, may add one
 * synthetic entry, binds a sorted view to the combo and returns a table. ArmaCombo can add a
 * consolidated entry, ArmaComboConCentral adds a central entry when any branch exists, and
 * ArmaComboExcluyeSuc also filters one branch out. The last two share the field dt, so a later
 * call replaces the table an earlier one returned. Errors are shown in a message box rather than
 * passed to the caller.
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

    public class CmbSucursalesActivos : ComboBox
    {
        private SucursalesControlador SucCon = new SucursalesControlador();
        /// <summary>
        /// Shared by ArmaComboConCentral and ArmaComboExcluyeSuc; ArmaCombo uses its own local
        /// table instead.
        /// </summary>
        private DataTable dt = new DataTable();

        public CmbSucursalesActivos()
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

        public DataTable ArmaCombo(bool consolidado)
        {
            DataTable temp = new DataTable();

            try
            {
                DataTable temporal = new DataTable();

                temp = SucCon.ObtieneSucursalesActivos();
                // With no branches the combo is left unbound and the empty table is returned.
                if (temp.Rows.Count > 0)
                {
                    if (consolidado)
                    {
                        DataRow t = temp.NewRow();
                        t[0] = "-1";
                        t[1] = "-- CONSOLIDADO --";
                        temp.Rows.Add(t);
                    }

                    DataView dv = new DataView(temp);
                    dv.Sort = "NOMBRE_SUCURSAL ASC";

                    DataSource = dv;

                    ValueMember = "COD_SUCURSAL";
                    DisplayMember = "NOMBRE_SUCURSAL";

                    // ToTable copies the rows in sorted order, so the caller gets a table separate
                    // from the bound view.
                    temporal = dv.ToTable();
                    return temporal;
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

        /// <summary>
        /// Unlike the other builders, this returns dt itself rather than a copy of the view. Its
        /// rows are in fetch order with the central entry last, and it is the same object the
        /// combo's view reads.
        /// </summary>
        public DataTable ArmaComboConCentral()
        {
            try
            {
                dt = SucCon.ObtieneSucursalesActivos();
                if (dt.Rows.Count > 0)
                {
                    // The central entry takes code "00" and its label by column position, in
                    // columns 0 and 1.
                    DataRow t = dt.NewRow();
                    t[0] = "00";
                    t[1] = "-- CENTRAL --";
                    dt.Rows.Add(t);

                    DataView dv = new DataView(dt);
                    dv.Sort = "NOMBRE_SUCURSAL ASC";

                    DataSource = dv;

                    ValueMember = "COD_SUCURSAL";
                    DisplayMember = "NOMBRE_SUCURSAL";
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocurrio un error !!!\n" +
                    "Comuniquese con el Administrador del Sistema\n\n" +
                    "Descripcion del error: " + ex.Message.ToString(),
                    "Error Fatal!!!", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Reached on every path, including failure, where dt may still hold an earlier call's
            // table.
            return dt;
        }

        public DataTable ArmaComboExcluyeSuc(string suc, bool consolidado)
        {
            try
            {
                dt = SucCon.ObtieneSucursalesActivos();
                if (dt.Rows.Count > 0)
                {
                    if (consolidado)
                    {
                        DataRow t = dt.NewRow();
                        t[0] = "-1";
                        t[1] = "-- CONSOLIDADO --";
                        dt.Rows.Add(t);
                    }

                    DataView dv = new DataView(dt);
                    dv.Sort = "NOMBRE_SUCURSAL ASC";
                    // A null suc becomes an empty string, and each single quote is doubled so it
                    // stays inside the filter literal. For suc "01" the filter is COD_SUCURSAL <>
                    // '01', which also keeps the "-1" consolidated entry.
                    dv.RowFilter = "COD_SUCURSAL <> '" + (suc ?? string.Empty).Replace("'", "''") + "'";

                    DataSource = dv;
                    ValueMember = "COD_SUCURSAL";
                    DisplayMember = "NOMBRE_SUCURSAL";
                    return dv.ToTable();
                }
                return dt;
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
