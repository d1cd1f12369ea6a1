/*
 * Combo box that lists ICE products from IceProductoControlador, sorted by NOMBRE with COD_ICE as
 * the value. After construction, a form calls ArmaCombo to fetch the rows, bind them, and get back
 * a copy of what is shown. With no rows the combo stays unbound, and errors go to a message box
 * rather than to the caller.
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

    public class CmbIce : ComboBox
    {
        private IceProductoControlador IceCon = new IceProductoControlador();
        private DataTable dt = new DataTable();

        public CmbIce()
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
            DataTable temp = new DataTable();

            try
            {
                // Each call replaces the list: the table is fetched again and the combo is rebound
                // to a new view.
                temp = IceCon.obtieneDatosIce(false);
                // An empty result skips binding and is returned unchanged.
                if (temp.Rows.Count > 0)
                {
                    DataView dv = new DataView(temp);
                    dv.Sort = "NOMBRE ASC";

                    DataSource = dv;

                    ValueMember = "COD_ICE";
                    DisplayMember = "NOMBRE";
                    // The returned table is a new copy in sorted order, independent of the view
                    // the combo is bound to.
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
                // temp holds either the empty table it was created with or the fetched table,
                // depending on where the failure happened.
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
