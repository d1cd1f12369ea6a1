using System;
using System.Data;
using System.Windows.Forms;
using BusinessLogic;
using DataAccessLayer;
using System.Drawing;

namespace ControlesUsuarioWindows.ComboBoxs
{
    /// <summary>
    /// Control heredado de ComboBox que mostrara los vendedores que estan 
    /// cargados en la tabla usuario
    /// </summary>
    public class CmbVendedor : ComboBox
    {
        /// <summary>
        /// Instanciamos el controlador de usuario
        /// </summary>
        VendedorControlador vendedorControlador = new VendedorControlador();

        /// <summary>
        /// Se instancia un DataTable para guardar los datos que devuelve la consulta
        /// </summary>
        DataTable dt = new DataTable();

        /// <summary>
        /// Constructor del control
        /// </summary>
        public CmbVendedor()
        {
            InitializeComponent();
            Propiedades();
        }


        /// <summary>
        /// Evento OnPaint del control se utiliza cuando se quiere personalizar el 
        /// control con codigo GDI para dibujarlo
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }


        /// <summary>
        /// Metodo que define las propiedades del control
        /// </summary>
        private void Propiedades()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            Font = Herramientas.ConfigurarFont();
        }


        /// <summary>
        /// Metodo que llena el control con los vendedores que esten cargados en la tabla USUARIO
        /// </summary>
        /// <param name="activo"></param>
        /// <returns></returns>
        public DataTable ArmaCombo(bool activo, bool consolidado)
        {
            try
            {
                // Each call replaces the table, so a "no salesperson" entry added on an earlier
                // call never carries over.
                dt = vendedorControlador.VendedorList();
                DataTable filtro;

                if (dt.Rows.Count > 0)
                {

                    if (consolidado)
                    {
                        // Cells are set by position, so this depends on the column order
                        // VendedorList returns matching the names used for filtering and binding
                        // below.
                        DataRow dr = dt.NewRow();
                        dr[0] = "-1";
                        dr[1] = "-- Sin Vendedor --";
                        dr[3] = true;
                        dt.Rows.Add(dr);
                    }

                    DataView dv = new DataView(dt);

                    if (activo)
                    {
                        dv.RowFilter = "ACTIVO = 1";
                    }

                    dv.Sort = "NOMBRE";
                    DataSource = dv;
                    ValueMember = "COD_USUARIO";
                    DisplayMember = "NOMBRE";

                    // ToTable copies the view after filter and sort, so callers get exactly the
                    // listed rows in displayed order. Editing the copy does not change the list.
                    filtro = dv.ToTable();

                    return filtro;
                }

                // When no salespeople exist, neither the active filter nor the sort is applied, so
                // with consolidado the only item is the "no salesperson" entry.
                if (consolidado)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = "-1";
                    dr[1] = "-- Sin Vendedor --";
                    dr[3] = true;
                    dt.Rows.Add(dr);
                }

                DataView dy = new DataView(dt);
                DataSource = dy;
                ValueMember = "COD_USUARIO";
                DisplayMember = "NOMBRE";

                filtro = dy.ToTable();

                return filtro;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocurrio un error !!!" + "\n" + "Comuniquese con el Administrador del Sistema" +
                    "\n\n" + "Descripcion del error: " + ex.Message.ToString(),
                    "Error Fatal!!!",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                // The returned table is whatever dt held when the error occurred: an empty table
                // on the first call, the previous call's table, or one with the extra entry
                // already added.
                return dt;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
