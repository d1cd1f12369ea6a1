namespace VelleLio
{
    public partial class Login : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblUsuario;
        private System.Windows.Forms.Label lblPassword;
        public System.Windows.Forms.TextBox txtUsuario;
        public System.Windows.Forms.TextBox txtPassword;
        public System.Windows.Forms.Button btnIngresar;
        private System.Windows.Forms.Button btnCancelar;
        public System.Windows.Forms.Label lblMensaje;

        private void InitializeComponent()
        {
            lblUsuario = new System.Windows.Forms.Label();
            lblPassword = new System.Windows.Forms.Label();
            txtUsuario = new System.Windows.Forms.TextBox();
            txtPassword = new System.Windows.Forms.TextBox();
            btnIngresar = new System.Windows.Forms.Button();
            btnCancelar = new System.Windows.Forms.Button();
            lblMensaje = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblUsuario
            // 
            lblUsuario.AutoSize = true;
            lblUsuario.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            lblUsuario.Location = new System.Drawing.Point(30, 30);
            lblUsuario.Name = "lblUsuario";
            lblUsuario.Text = "Usuario";
            // 
            // txtUsuario
            // 
            txtUsuario.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            txtUsuario.Location = new System.Drawing.Point(140, 27);
            txtUsuario.Name = "txtUsuario";
            txtUsuario.Size = new System.Drawing.Size(180, 24);
            txtUsuario.TabIndex = 0;
            txtUsuario.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtUsuario_KeyPress);
            // 
            // lblPassword
            // 
            lblPassword.AutoSize = true;
            lblPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            lblPassword.Location = new System.Drawing.Point(30, 70);
            lblPassword.Name = "lblPassword";
            lblPassword.Text = "Contraseña";
            // 
            // txtPassword
            // 
            txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            txtPassword.Location = new System.Drawing.Point(140, 67);
            txtPassword.Name = "txtPassword";
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(180, 24);
            txtPassword.TabIndex = 1;
            txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(txtPassword_KeyPress);
            // 
            // btnIngresar
            // 
            btnIngresar.Location = new System.Drawing.Point(140, 110);
            btnIngresar.Name = "btnIngresar";
            btnIngresar.Size = new System.Drawing.Size(85, 30);
            btnIngresar.TabIndex = 2;
            btnIngresar.Text = "Ingresar";
            btnIngresar.Click += new System.EventHandler(btnIngresar_Click);
            // 
            // btnCancelar
            // 
            btnCancelar.Location = new System.Drawing.Point(235, 110);
            btnCancelar.Name = "btnCancelar";
            btnCancelar.Size = new System.Drawing.Size(85, 30);
            btnCancelar.TabIndex = 3;
            btnCancelar.Text = "Cancelar";
            btnCancelar.Click += new System.EventHandler(btnCancelar_Click);
            // 
            // lblMensaje
            // 
            lblMensaje.ForeColor = System.Drawing.Color.Red;
            lblMensaje.Location = new System.Drawing.Point(30, 150);
            lblMensaje.Name = "lblMensaje";
            lblMensaje.Size = new System.Drawing.Size(290, 40);
            // 
            // Login
            // 
            this.CancelButton = btnCancelar;
            this.ClientSize = new System.Drawing.Size(360, 200);
            this.Controls.Add(lblUsuario);
            this.Controls.Add(txtUsuario);
            this.Controls.Add(lblPassword);
            this.Controls.Add(txtPassword);
            this.Controls.Add(btnIngresar);
            this.Controls.Add(btnCancelar);
            this.Controls.Add(lblMensaje);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(Login_FormClosing);
            this.Name = "Login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "VelleLio - Ingreso al sistema";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
