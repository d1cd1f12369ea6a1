/*
 * Handles the checkout form where the cashier picks a payment method (cash, card or accounts
 * receivable), types amounts in bolivianos or dollars and applies or removes discounts. It also
 * checks the customer's NIT with the tax service under a timeout, cancels a sale back to the
 * calling form, and builds piece and flavor statistics from product grid rows. Payment rows live
 * in grid1, whose data rows are 1 to Rows-1 and whose column 1 holds the payment type text.
 * Handlers share form fields: _Moneda (dollars vs bolivianos), _TipoMetodoPagoId, _ButtonVariable,
 * and senderaux, the text box that the on-screen keypad writes into. The statistics builders share
 * the Numero/Texto arrays and their counters with FuncionClave.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;
using DataAccessLayer.Pocos;
using BusinessLogic.Interfaces.Facturacion_SFE;
using DataAccessLayer.Pocos.Facturacion_SFE;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using System.Threading.Tasks;

namespace VelleLio.Alratia
{
    public partial class CamFacturarExpress : Form
    {
        /// <summary>
        /// Runs VerificaNitSin on a worker task and waits at most valida milliseconds for it. On
        /// timeout the result is forced to 5. Codes 4 and 5 ask the cashier whether to continue: No
        /// gives 3 and Yes gives 2. Any other code is returned unchanged. The result is also left
        /// in the verifica field. cts is a field and is disposed when the using block ends.
        /// </summary>
        public int VERIFICAsiat()
        {
            // Task.Wait takes milliseconds, so 10000 gives the tax service ten seconds.
            int valida = 10000;
            using (cts = new CancellationTokenSource()) { 
            // The NIT is read on the UI thread before Task.Run, because WinForms controls must not
            // be touched from the worker thread.
            string nitCliente = numero_4.Text.Trim();
            var tarea = Task.Run(() => {
                
                return Principal.FPrincipal.VerificaNitSin(nitCliente, true);
            }, cts.Token);
            // Wait returns false when the task is still running after the limit. If VerificaNitSin
            // throws, Wait rethrows it wrapped in an AggregateException, and that leaves this
            // method.
            if(!tarea.Wait(valida))
                {
                    // Cancelling only affects a task that has not started yet. A call that is
                    // already running keeps going, but its result is ignored after the
                    // timeout.
                    cts.Cancel();
                    // A timeout is treated like code 5, so the cashier gets the no-connection
                    // prompt below.
                    verifica = 5;
                }
                else
                    verifica = tarea.Result;
            
            // Worked case: the service returns 4 and the cashier answers Yes, so the method
            // returns 2. On a timeout with No, verifica becomes 5 and then 3.
            switch (verifica)
            {
                case 4:
                    // Button1 (Yes) is the default, so pressing Enter continues with the
                    // unvalidated NIT.
                    DialogResult respuesta = MessageBox.Show("El Nit no es válido en Impuestos Internos. ¿Desea continuar con el Nit sin validar?", 
                        "Mensaje al usuario", 
                        MessageBoxButtons.YesNo, 
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);
                    if (respuesta == DialogResult.No)
                        verifica = 3;
                    else 
                        verifica = 2;
                        break;
                case 5:
                    DialogResult respuesta2 = MessageBox.Show("No existe conexión con Impuestos Internos para validar el Nit. ¿Desea continuar con el Nit sin validar?",
                        "Mensaje al usuario",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1);
                    if (respuesta2 == DialogResult.No)
                        verifica = 3;
                    else 
                        verifica = 2;
                        break;
                }
        return verifica;
            }

        }

        /// <summary>
        /// Calls validaDatosNombreFactura only when the name box is empty, so a name already typed
        /// is not passed over again by a click.
        /// </summary>
        private void txtRazonSocial_MouseClick(object sender, MouseEventArgs e)
        {
            if (txtRazonSocial.Text == "")
            { 
                validaDatosNombreFactura();
            }
        }

        private void txtRazonSocial_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        /// <summary>
        /// On Enter with a non-empty name, this refreshes the Aceptar button, moves focus to the
        /// NIT box, then sends the cashier to amount entry. In bolivianos that is the cash flow; in
        /// dollars it is the dollar box. An empty name disables Aceptar.
        /// </summary>
        private void txtRazonSocial_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (txtRazonSocial.Text != "")
                {
                    validaDatos();
                    numero_4.Focus();
                    if (grid1.Rows > 0)
                    {
                        // The cash flow or dollar focus runs once for every payment row that is
                        // not accounts receivable. With only receivable rows, or only the header
                        // row, nothing more happens here.
                        for (int i = 1; i <= grid1.Rows - 1; i++)
                        {
                            if (grid1.Cell(i, 1).Text != "CUENTAS POR COBRAR")
                            {
                                if (!_Moneda)
                                    ButtonContado_Click(sender, e);
                                else
                                    txtMontoEntregadoUsd.Focus();
                            }
                        }
                    }
                    else
                    {
                        // This branch is reached only when grid1 has no rows at all, not even row
                        // 0.
                        if (!_Moneda)
                            ButtonContado_Click(sender, e);
                        else
                            txtMontoEntregadoUsd.Focus();
                    }
                    //Se condiciono la variable _Moneda paara saber si esta en dolares o en bolivianos para asi poner el Focus en la 
                    //Cajita adecuada 
                }
                else
                    buttonAceptar.Enabled = false;

            }
            // This runs on every key release, not just Enter, so Aceptar keeps tracking whether
            // both the NIT and name boxes have text.
            validaDatos();
        }

        private void txtRazonSocial_Leave(object sender, EventArgs e)
        {
            // Leaving the name box re-checks the amount threshold rules, which can clear the name
            // and disable Aceptar.
            validaMonto300();
        }

        /// <summary>
        /// Passes the entity to _GestorFacturas.InsertIce. Any failure is rethrown as a plain
        /// Exception with the same message and the original as InnerException, so callers lose the
        /// specific exception type.
        /// </summary>
        public ResultadoDto Sfe_InsertaFactur(FacturacionIceDto pEntidad)
        {
            try
            {
                ResultadoDto resultado = _GestorFacturas.InsertIce(pEntidad);
                return resultado;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message, exception);
            }
        }

        /// <summary>
        /// Builds _EstadisticaPresasSaboresDtos from every grid row. Column 1 is the product and
        /// column 2 the quantity. Columns 8 and 9 are handed to FuncionClave, which runs while the
        /// shared Numero/Texto arrays and counters are set for that row.
        /// </summary>
        private void EstadisticaPresasSfe(FlexCell.Grid gridflex, string NumAutorizacion, int Factura)
        {
            // Clearing first means the list only ever holds entries from the latest call.
            _EstadisticaPresasSaboresDtos.Clear();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                // Fresh arrays for each row keep entries from earlier rows out. Index 0 is never
                // used, so slot 1 holds the product and slot 2 onward the parts.
                Numero = new string[100];
                Texto = new string[100];
                ContadorNumero = 1;
                ContadorTexto = 1;
                // Post-increment writes slot 1, then leaves both counters at 2 for FuncionClave.
                Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    // Both counters move one extra slot after column 8 is processed, before column
                    // 9 is handed over.
                    ContadorNumero++;
                    ContadorTexto++;
                }
                if (gridflex.Cell(i, 9).Text != "")
                    FuncionClave(gridflex.Cell(i, 9).Text);
                // Replaces each text entry with a code: the piece lookup first, then the flavor
                // lookup. If both match, the flavor code wins because it is assigned last. Entries
                // with no match keep their trimmed text. The upper bound comes from CuentaTextos.
                for (int j = 1; j <= CuentaTextos(Texto); j++)
                {
                    Texto[j] = Texto[j].Trim();
                    var datosP = _FacturarControlador.ObtieneCodigoPresas(Texto[j]);
                    var datosS = _FacturarControlador.ObtieneCodigoSabores(Texto[j]);

                    if (datosP.Rows.Count > 0)
                        Texto[j] = datosP.Rows[0][0].ToString();
                    if (datosS.Rows.Count > 0)
                        Texto[j] = datosS.Rows[0][0].ToString();

                }
                // Turns slots 2, 3, … into DTOs, stopping at the first null. Example: Texto = {_,
                // "P1", "A", "B", null} and Numero = {_, "2", "3", null} give two DTOs for product
                // P1 with Cantidad 2. They are A with CantidadPresas 3 and B with CantidadPresas
                // 1, the default when the quantity slot is null.
                int VariableI = 2;
                while (Texto[VariableI] != null)
                {
                    var eESTA = new EstadisticaPresasSaboresDto
                    {
                        NumAutorizacion = NumAutorizacion,
                        Factura = Convert.ToInt32(Factura),
                        CodSucursal = _CodSuc,
                        Cantidad = Convert.ToInt32(Convert.ToDouble(Numero[1])),
                        CodProducto = Texto[1],
                        CantidadPresas = Numero[VariableI] != null ? Convert.ToInt32(Convert.ToDouble(Numero[VariableI])) : 1,
                        CodPresaSabor = Texto[VariableI]
                    };
                    _EstadisticaPresasSaboresDtos.Add(eESTA);
                    VariableI++;
                }
                // With ActivaSFE on, a DTO with default values is added whenever the list is still
                // empty after a row. Once any entry exists this adds nothing. A grid with no data
                // rows never reaches it.
                if (ActivaSFE)
                {
                   
                    if (_EstadisticaPresasSaboresDtos.Count == 0)
                    {
                        var eESTAd = new EstadisticaPresasSaboresDto
                        {
                       

                        };
                        
                        _EstadisticaPresasSaboresDtos.Add(eESTAd);
                    }
                  
                }
            }
        }

        /// <summary>
        /// Remembers which text box the keypad should write into, and codes it in _Banderita: 1 for
        /// the bolivianos amount, 2 for dollars, 3 for numero_4, 0 for numero_1. Any other box name
        /// keeps the previous _Banderita.
        /// </summary>
        private void Button_Click2(object sender, EventArgs e)
        {
            string name;
            senderaux = sender;
            name = ((TextBox)sender).Name;
            if (name == "txtMontoEntregadoBs")
            {
                _Banderita = 1;
            }
            if (name == "txtMontoEntregadoUsd")
            {
                _Banderita = 2;
            }
            if (name == "numero_4")
            {
                _Banderita = 3;
            }
            if (name == "numero_1")
            {
                _Banderita = 0;
            }
        }

        /// <summary>
        /// Appends the pressed keypad button's text to the remembered box, capped so the box never
        /// passes 15 characters. For example, a box with 14 characters takes one more key, and
        /// further presses are ignored. After each change it calls indicefinal and gives the box
        /// focus back.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            // Casting a null reference to TextBox gives null without throwing, so this cast is
            // fine before the null check below.
            TextBox aux = (TextBox)senderaux;
            if (senderaux != null)
            {
                if (((Button)sender).Text == ".")
                {
                    // The decimal point is refused in numero_4 and numero_1, and allowed only once
                    // in other boxes.
                    if (((TextBox)senderaux).Name == "numero_4" || ((TextBox)senderaux).Name == "numero_1")
                    {
                        //No Hace Nada
                    }
                    else
                    {
                        if (!aux.Text.Contains("."))
                        {
                            if (aux.TextLength < 15)
                            {
                                aux.Text = aux.Text + ((Button)sender).Text;
                                indicefinal();
                                aux.Focus();
                            }
                        }
                    }
                }
                else
                {
                    if (((TextBox)senderaux).TextLength < 15)
                    {
                        ((TextBox)senderaux).Text = ((TextBox)senderaux).Text + ((Button)sender).Text;
                        indicefinal();
                        ((TextBox)senderaux).Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Cancels checkout. It clears the display, deletes the payment rows, removes the discount
        /// and copies the net total into any card row. Then it hides the form and re-enables
        /// whichever form opened it, which can also tear down a table sale.
        /// </summary>
        private void buttonCancelar_Click(object sender, EventArgs e)
        {
            FindLimpiarLED();
            grid1.Locked = false;
            // f is captured once, so the loop calls EliminaTipoPago(1) exactly as many times as
            // there were data rows when it started, even as rows are removed.
            for (int f = (grid1.Rows - 1), i = 1; i <= f; i++)
            {
                EliminaTipoPago(1);
            }
            EliminarDescuento();
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    txtEntregado.Text = Total_Neto.Text;
                    grid1.Cell(i, 3).Text = Total_Neto.Text;
                    grid1.Cell(i, 4).Text = Total_Neto.Text;
                    Cambio_Descuento.Text = "0.00";
                    break;
                }
            }
            // The form is hidden, not closed, so its instance and fields stay for the next use.
            this.Hide();
            VentaConcluida = false;
            // Chooses the caller to return to: the barcode sales form when barcode sales without a
            // counter are active, otherwise the express billing form.
            if (_VentascodigoBarra && Principal.codigoBarraSinMostrador)
            {
                FacturacionBarras.frmFacturacionBarras.Enabled = true;
                if (label13.Enabled == false)
                    VentaConcluida = true;
                grid1.Locked = true;

                // PARA EL CASO DE LAS MESAS :(
                if (nroMesa != 0)
                {
                    grid1.Rows = 1;
                    nroMesa = 0;
                    dtMesa = null;
                    FacturacionBarras.frmFacturacionBarras.nroMesa = 0;
                    FacturacionBarras.frmFacturacionBarras.dtMesa = null;
                    FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Clear();
                    FacturacionBarras.frmFacturacionBarras.dgwProductos.Rows.Add();
                    AtencionMesas.AteMesa.Close();
                }
                // Aceptar is re-enabled whatever validaDatos last decided, so the next opening
                // starts enabled.
                buttonAceptar.Enabled = true;
            }
            else
            {
                CamFacturacionExpress.frmCamFacturacionExpress.Enabled = true;
                if (label13.Enabled == false)
                    VentaConcluida = true;
                grid1.Locked = true;

                // PARA EL CASO DE LAS MESAS :(
                if (nroMesa != 0)
                {
                    grid1.Rows = 1;
                    nroMesa = 0;
                    dtMesa = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.nroMesa = 0;
                    CamFacturacionExpress.frmCamFacturacionExpress.dtMesa = null;
                    CamFacturacionExpress.frmCamFacturacionExpress.grid1.Rows = 1;
                    AtencionMesas.AteMesa.Close();
                }
                buttonAceptar.Enabled = true;
            }
        }
        
        /// <summary>
        /// Backspace for the keypad: removes the last character. An empty box stays empty, but
        /// indicefinal and focus still run.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            if (senderaux != null)
            {
                string auxiliar = ((TextBox)senderaux).Text;
                if (auxiliar.Length > 0)
                {
                    ((TextBox)senderaux).Text = auxiliar.Substring(0, auxiliar.Length - 1);
                }
                indicefinal();
                ((TextBox)senderaux).Focus();
            }
        }

        /// <summary>
        /// Clear key for the keypad: empties the remembered box.
        /// </summary>
        private void button7_Click(object sender, EventArgs e)
        {
            if (senderaux != null)
            {
                ((TextBox)senderaux).Text = "";
                indicefinal();
                ((TextBox)senderaux).Focus();
            }
        }

        private void txtNombre_Enter(object sender, EventArgs e)
        {
            // Setting senderaux to null makes every keypad handler do nothing while the name field
            // has focus, since they all check senderaux first.
            senderaux = null;
        }

        private void enter_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switches to card payment. When the sale mixes products from several companies, card is
        /// refused if cash rows cover only part of the total. Otherwise it selects the card row,
        /// sets the method id and pre-fills the remaining amount in bolivianos.
        /// </summary>
        private void ButtonTarjetas_Click(object sender, EventArgs e)
        {

            _Giftcard = false;
            if (txtRazonSocial.Text=="")
            {
                validaDatosNombreFactura();
            }
           

            // depeja is the amount still owed: total minus what has already been entered. For
            // example, 150 - 50 = 100.
            double total_neto,depeja = TipoDouble(txtTotal.Text) - TipoDouble(txtEntregado.Text);
            if (contadorEmpresas > 1)
            {

                double contador = 0;
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "EFECTIVO")
                    {
                        contador = contador + (double)grid1.Cell(i, 4).SingleValue;
                    }
                }
                // Example with total 100: cash rows adding up to 40 block the card; 0 or 100 do
                // not.
                if (contador < total && contador > 0)

                {
                    MessageBox.Show("no puede Realizar el cobro combinado por haber Productos de Otras Empresas", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }
            }
            gbxNroTarjeta.Enabled = true;

            EliminarDescuento();
            ButtonEfectivo.BackColor = Color.WhiteSmoke;
            ButtonTarjeta.BackColor = Color.DodgerBlue;
            
            // Selects columns 1–2 of the first TARJETA row, if there is one.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
            }
            // Id 2 makes buttonAgregar_Click require the card's first and last digits. button2
            // (currency toggle) is disabled because card payment is taken only in bolivianos here.
            _TipoMetodoPagoId = 2;
            _ButtonVariable = 2;
            button2.Enabled = false;

            txtMontoEntregadoBs.Text = "";
            txtMontoEntregadoUsd.Text = "";
            txtMontoEntregadoBs.Enabled = true;
            txtMontoEntregadoUsd.Enabled = false;
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;
            txtMontoEntregadoBs.Focus();
            total_neto = SumaValesGrid();

            // Pre-fills the owed amount with the format ##,##0.00, so 1234.5 shows as "1,234.50"
            // (separators follow the current culture). When nothing is owed the box stays empty.
            if (depeja > 0)

            {

                txtMontoEntregadoBs.Text = (depeja).ToString("##,##0.00");
                txtCambio.Text = "";

            }

            

            txtMontoEntregadoBs.SelectAll();
        }

        /// <summary>
        /// Cash setup without the company check, the name check, the receivables scan, the method
        /// id or disabling the card-number group. It only resets colors, selection, amount boxes
        /// and currency, and pre-fills the owed amount.
        /// </summary>
        private void ButtonContado_Click2()
        {
            EliminarDescuento();
            ButtonEfectivo.BackColor = Color.DodgerBlue;
            ButtonTarjeta.BackColor = Color.WhiteSmoke;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;
                }
            }

            _ButtonVariable = 1;
            txtMontoEntregadoBs.Enabled = true;
            txtMontoEntregadoUsd.Enabled = false;
            txtMontoEntregadoBs.Text = "";
            txtMontoEntregadoUsd.Text = "";
            button2.Enabled = true;
            txtMontoEntregadoBs.Focus();
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;

            double total_neto = SumaValesGrid();
            double depeja = TipoDouble(txtTotal.Text) - TipoDouble(txtEntregado.Text);
            if (depeja > 0)
                txtMontoEntregadoBs.Text = (depeja).ToString("##,##0.00");
            txtMontoEntregadoBs.SelectAll();
        }

        /// <summary>
        /// Switches to cash payment. When companies are mixed, cash is refused if card rows cover
        /// only part of the total, the same rule as the card button in reverse. Otherwise it sets
        /// method id 1 and prepares the bolivianos box with the owed amount.
        /// </summary>
        private void ButtonContado_Click(object sender, EventArgs e)
        {

             _Giftcard = false;
            if (txtRazonSocial.Text == "")
            {
                validaDatosNombreFactura();
            }

            if (contadorEmpresas > 1)
            {
                double contadorT = 0;
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "TARJETA")
                    {
                        contadorT = contadorT + (double)grid1.Cell(i, 4).SingleValue;
                    }
                }
                if (contadorT < total && contadorT > 0)
                
                {
                    MessageBox.Show("no puede Realizar el cobro combinado por haber Productos de Otras Empresas", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                    return;
                }
            }

            
            EliminarDescuento();
           
            ButtonEfectivo.BackColor = Color.DodgerBlue;
            ButtonTarjeta.BackColor = Color.WhiteSmoke;
            bool flagCuentacobrar = false;
            // The scan stops at whichever comes first, an EFECTIVO row or a CUENTAS POR COBRAR
            // row. Only a receivables row found first sets the flag.
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    grid1.Range(i, 1, i, 2).SelectCells();
                    break;                
                }
                else if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    flagCuentacobrar = true;
                    break;
                }
            }
            _TipoMetodoPagoId = 1;
            gbxNroTarjeta.Enabled = false;
            _ButtonVariable = 1;
            // When a receivables row comes before any cash row, the bolivianos amount box is
            // disabled.
            txtMontoEntregadoBs.Enabled = !flagCuentacobrar;
            txtMontoEntregadoUsd.Enabled = false;
            txtMontoEntregadoBs.Text = "";
            txtMontoEntregadoUsd.Text = "";
            button2.Enabled = true;
            txtMontoEntregadoBs.Focus();
            lblMoneda.Text = "BOLIVIANOS";
            _Moneda = false;


            double total_neto = SumaValesGrid();
            double depeja = TipoDouble(txtTotal.Text) - TipoDouble(txtEntregado.Text);
            if (depeja > 0)
                txtMontoEntregadoBs.Text = (depeja).ToString("##,##0.00");
            txtMontoEntregadoBs.SelectAll();
        }
        //Variable _ButtonVariable es para paso a paso, cobros combinados por parciales seria 3

        //Variable _Moneda estoy usando nada mas en este caso para saber si estoy 
        //USANDO DOLARES U BOLIVIANOS.


        public void button1_Click(object sender, EventArgs e)//BOTON DE BUSCAR CLIENTE
        {
            // ConsultaClientesEventual runs through validaBuscar. In bolivianos the cash flow is
            // then set up, and the name box gets focus when the lookup left it empty.
            validaBuscar();
            if (!_Moneda)
                ButtonContado_Click(sender, e);
            if (txtRazonSocial.Text == "")
                txtRazonSocial.Focus();
        }

        private void validaBuscar()
        {
            ConsultaClientesEventual();
            // The NIT box gets focus only when the customer lookup did not set _NoEncontrado.
            if (_NoEncontrado == false)
                numero_4.Focus();
        }

        /// <summary>
        /// Toggles the amount entry between bolivianos and dollars. Both amounts are cleared and
        /// only the box for the chosen currency is enabled. Nothing changes when any
        /// accounts-receivable row exists.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            validaDatosNombreFactura();
            bool flagCuentacobrar = false;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    flagCuentacobrar = true;
                    break;
                }
            }
            if (!flagCuentacobrar)
            {
                if (_Moneda)//verificando qe esa en dolares y recien cambiar a pesos
                {
                    lblMoneda.Text = "BOLIVIANOS";
                    txtMontoEntregadoBs.Text = "";
                    txtMontoEntregadoUsd.Text = "";
                    txtMontoEntregadoBs.Enabled = true;
                    txtMontoEntregadoUsd.Enabled = false;
                    _Moneda = false;
                    txtMontoEntregadoBs.Focus();
                }
                else
                {
                    lblMoneda.Text = "DOLARES";
                    txtMontoEntregadoBs.Text = "";
                    txtMontoEntregadoUsd.Text = "";
                    txtMontoEntregadoBs.Enabled = false;
                    txtMontoEntregadoUsd.Enabled = true;
                    _Moneda = true;
                    txtMontoEntregadoUsd.Focus();
                }
            }
        }
        /// <summary>
        /// Adds the typed amount as a payment. For card payments, both the first and last card
        /// number boxes must be filled with at least 4 characters after trimming. The amount box
        /// for the currency in lblMoneda is then parsed, written back in normal form, and passed to
        /// AgregaValor.
        /// </summary>
        private void buttonAgregar_Click(object sender, EventArgs e)
        {
            if (_TipoMetodoPagoId == 2 && (string.IsNullOrEmpty(txtNroTarjetaFinal.Text) || string.IsNullOrEmpty(txtNroTarjetaInicial.Text)))
            {
                MessageBox.Show("Debe digitar el numero de tarjeta Inicial y Final, por favor revise.", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            else
            {
                if (_TipoMetodoPagoId == 2 && (txtNroTarjetaInicial.Text.Trim().Length < 4 || txtNroTarjetaFinal.Text.Trim().Length < 4))
                {
                    MessageBox.Show("Llene los 4 digitos del numero de la Tarjeta", "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                else
                {
                    var flag = true;
                    if (txtRazonSocial.Text == "")
                    {
                        validaDatosNombreFactura();
                    }
                    // Blank or whitespace amounts become "0" so the zero test and parsing below
                    // always see text.
                    txtMontoEntregadoBs.Text = txtMontoEntregadoBs.Text.Trim() == "" ? (txtMontoEntregadoBs.Text = "0") : txtMontoEntregadoBs.Text;
                    txtMontoEntregadoUsd.Text = txtMontoEntregadoUsd.Text.Trim() == "" ? (txtMontoEntregadoUsd.Text = "0") : txtMontoEntregadoUsd.Text;
                    // The test compares text, so "0.00" counts as non-zero and still goes through
                    // parsing and AgregaValor.
                    if ((txtMontoEntregadoBs.Text != "0" || txtMontoEntregadoUsd.Text != "0"))
                    {
                        var monto = 0.0;
                        if (lblMoneda.Text.Equals("DOLARES"))
                        {
                            if (!double.TryParse(txtMontoEntregadoUsd.Text, out monto))
                            {
                                MessageBox.Show("El monto ingresado en Dólares es inválido");
                                flag = false;
                            }
                            else
                            {
                                // Writing back the parsed value normalizes it, e.g. "012.50"
                                // becomes "12.5". double.TryParse follows the current culture.
                                txtMontoEntregadoUsd.Text = monto.ToString();
                            }

                        }
                        else if (lblMoneda.Text.Equals("BOLIVIANOS"))
                        {
                            if (!double.TryParse(txtMontoEntregadoBs.Text, out monto))
                            {
                                MessageBox.Show("El monto ingresado en Bolivianos es inválido");
                                flag = false;
                            }
                            else
                            {
                                txtMontoEntregadoBs.Text = monto.ToString();
                            }

                        }
                        //Validacion de Doubles
                        if (flag)
                        {
                            // The NIT text is saved and restored around AgregaValor, so that call
                            // cannot leave the NIT box changed.
                            string aux = numero_4.Text;
                            AgregaValor();
                            numero_4.Text = aux;
                            txtMontoEntregadoBs.SelectAll();
                            validaDatos();
                        }


                    }
                    // Discount buttons are refreshed and the discount removed both after a valid
                    // add and when all amounts were zero. A parse error skips this.
                    if (flag)
                    {
                        HabilitaDeshabilitaDescuentos();
                        EliminarDescuento();
                        buttonAceptar.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Aceptar is enabled only when both the NIT box and the name box have text.
        /// </summary>
        private void validaDatos()
        {
            if (numero_4.Text != "" && txtRazonSocial.Text != "")
            {
                buttonAceptar.Enabled = true;
            }
            else
                buttonAceptar.Enabled = false;
        }

        /// <summary>
        /// Applies the invoice threshold from config key WN_MONTOMAXFAC. When the total reaches it,
        /// the NIT must parse as a non-zero number, and the name, with spaces removed and
        /// upper-cased, must not be SINNOMBRE or SN. A failed check shows a message, disables
        /// Aceptar and clears the name. Below the threshold Aceptar is simply enabled.
        /// </summary>
        private void validaMonto300()
        {
            double monto300 = Convert.ToDouble(Funciones.ObtieneValorConfig("WN_MONTOMAXFAC", Principal.ListaConfig)); 
            if (Convert.ToDouble(txtTotal.Text) >= monto300)
            {
                double nitValor;
                if (double.TryParse(numero_4.Text, out nitValor) && nitValor != 0)
                    buttonAceptar.Enabled = true;
                else
                {
                    MessageBox.Show("Digite un numero de NIT valido, porque el monto a facturar es mayor a " + Convert.ToString(monto300) + " Bs.");
                    buttonAceptar.Enabled = false;
                    txtRazonSocial.Text = "";
                }
                //validamos los nit que no sean SIN NOMBRE PARA LOS MONTOS MAYORES A EL MONTO MAXIMO SI NO ENTONCES NO PERMITIRA EN LA VALIDACION
                string nit = txtRazonSocial.Text.Replace(" ", "");
                if (nit.Trim().ToUpper() == "SINNOMBRE" || nit.Trim().ToUpper() == "SN")
                {
                    MessageBox.Show("Digite un Nombre/Razon Social valido, porque el monto a facturar es mayor a " + Convert.ToString(monto300) + " Bs.");
                    buttonAceptar.Enabled = false;
                    txtRazonSocial.Text = "";
                }
            }
            else
            {
                buttonAceptar.Enabled = true;
            }
        }

        /// <summary>
        /// Deletes the payment row under the active cell. It then re-enables all three payment
        /// buttons and puts entry back to the bolivianos box. The grid is unlocked only while the
        /// row is removed.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {

            grid1.Locked = false;
            int row = Int32.Parse(grid1.ActiveCell.Row.ToString());
            EliminaTipoPago(row);
            buttonCuentasPorCobrar.Enabled = true;
            ButtonTarjeta.Enabled = true;
            ButtonEfectivo.Enabled = true;
            txtMontoEntregadoBs.Visible = true;
            txtMontoEntregadoUsd.Visible = true;
            txtMontoEntregadoBs.Enabled = true;
            txtMontoEntregadoUsd.Enabled = false;
            grid1.Locked = true;
        }

        private void btnaceptar_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the discount form, disables this form and hooks Aceptar_Click to the discount
        /// form's Aceptar button. This form is re-enabled in Aceptar_Click.
        /// </summary>
        private void button9_Click(object sender, EventArgs e)
        {
            frmCamFacturarExpress.Enabled = false;
            frmDescuentos = new Descuentos();
            frmDescuentos.Aceptar.Click += new System.EventHandler(Aceptar_Click);
            Funciones.EjecutarForm(MdiParent, frmDescuentos,false);
         
        }

        /// <summary>
        /// Applies the discount chosen in Descuentos, but only if the total reaches
        /// _MontoMenorDescuento; otherwise the discount form stays open and this form stays
        /// disabled. A fixed amount (Tipo true) gives net = total - amount and change = delivered -
        /// net, floored at 0. For example, total 200, discount 30 and delivered 200 give net 170
        /// and change 30. Percentage discounts go through Descontar.
        /// </summary>
        private void Aceptar_Click(object sender, EventArgs e)
        {
            if (TipoDouble(txtTotal.Text) >= _MontoMenorDescuento)
            {
                double aux = 0.0;
                double aux2 = 0.0;
                if (Descuentos.Tipo)
                {
                    if (TipoDouble(txtTotal.Text) >= Funciones.TipoDouble(Descuentos.Valor))
                    {
                        label12.Text = "Descuento";
                        double valoraux = TipoDouble(Descuentos.Valor);
                        CodigoDescuento = Descuentos.CodigoDescuento;
                        TipoDescuentoValor = true;
                        Porcentaje.Text = valoraux.ToString("##,##0.00");
                        aux = Funciones.TipoDouble(txtTotal.Text) - Funciones.TipoDouble(Descuentos.Valor);
                        Total_Neto.Text = aux.ToString("##,##0.00");
                        aux2 = Funciones.TipoDouble(txtEntregado.Text) - Funciones.TipoDouble(Total_Neto.Text);
                        if (aux2 >= 0)
                            Cambio_Descuento.Text = aux2.ToString("##,##0.00");
                        else
                            Cambio_Descuento.Text = "0.00";
                    }
                    else
                    {
                        // A fixed discount larger than the total is not applied, yet the code
                        // below still runs, so the discount form closes anyway.
                        MessageBox.Show("El monto de Descuento no debe superar los Bs. " + txtTotal.Text + " (Monto total) para que el descuento tenga efecto");
                    }
                }
                else
                {
                    label12.Text = "Porcentaje (%)";
                    Porcentaje.Text = Descuentos.Valor;
                    CodigoDescuento = Descuentos.CodigoDescuento;
                    TipoDescuentoValor = false;
                    Descontar();
                }

                // A card row is set to pay exactly the new net, so card change is always shown as
                // 0.00.
                for (int i = 1; i <= grid1.Rows - 1; i++)
                {
                    if (grid1.Cell(i, 1).Text == "TARJETA")
                    {
                        txtEntregado.Text = Total_Neto.Text;
                        grid1.Cell(i, 3).Text = Total_Neto.Text;
                        grid1.Cell(i, 4).Text = Total_Neto.Text;
                        Cambio_Descuento.Text = "0.00";
                        break;
                    }
                }
                frmDescuentos.Close();
                frmCamFacturarExpress.Enabled = true;
            }
            else
            {
                MessageBox.Show("El monto a cancelar debe superar los Bs. " + (_MontoMenorDescuento).ToString() + " para que el descuento tenga efecto");
            }

        }

        /// <summary>
        /// Removes the discount and sets the first card row, if any, to the net total with zero
        /// change.
        /// </summary>
        private void button12_Click(object sender, EventArgs e)
        {
            EliminarDescuento();
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    txtEntregado.Text = Total_Neto.Text;
                    grid1.Cell(i, 3).Text = Total_Neto.Text;
                    grid1.Cell(i, 4).Text = Total_Neto.Text;
                    Cambio_Descuento.Text = "0.00";
                    return;
                }
            }
        }

        /// <summary>
        /// Same row parsing and code lookup as EstadisticaPresasSfe, but each entry becomes a row
        /// in a table from _TransferenciaControlador. There is no ActivaSFE default row, and the
        /// table is returned instead of being kept in a field.
        /// </summary>
        private DataTable EstadisticaPresas(FlexCell.Grid gridflex, string NumAutorizacion,  int Factura)
        {
            DataTable EstadisticaPresasSabores = _TransferenciaControlador.ESTADISTICA_PRESAS_SABORESDataTable();
            for (int i = 1; i <= gridflex.Rows - 1; i++)
            {
                Numero = new string[100];
                Texto = new string[100];
                ContadorNumero = 1;
                ContadorTexto = 1;
                Numero[ContadorNumero++] = gridflex.Cell(i, 2).Text;
                Texto[ContadorTexto++] = gridflex.Cell(i, 1).Text;
                if (gridflex.Cell(i, 8).Text != "")
                {
                    FuncionClave(gridflex.Cell(i, 8).Text);
                    ContadorNumero++; ContadorTexto++;
                }
                if (gridflex.Cell(i, 9).Text != "")
                    FuncionClave(gridflex.Cell(i, 9).Text);
                for (int j = 1; j <= CuentaTextos(Texto); j++)
                {
                    Texto[j] = Texto[j].Trim();
                    var datosP =_FacturarControlador.ObtieneCodigoPresas(Texto[j]);
                    var datosS =_FacturarControlador.ObtieneCodigoSabores(Texto[j]);
                   
                    if (datosP.Rows.Count > 0)
                        Texto[j] = datosP.Rows[0][0].ToString();
                    if (datosS.Rows.Count > 0)
                        Texto[j] = datosS.Rows[0][0].ToString();
                    
                }
                int VariableI = 2;
                while (Texto[VariableI] != null)
                {
                    DataRow dataRow = EstadisticaPresasSabores.NewRow();
                    dataRow["NUM_AUTORIZACION"] = NumAutorizacion;
                    dataRow["FACTURA"] = Factura;
                    dataRow["COD_SUCURSAL"] = _CodSuc;
                    dataRow["CANTIDAD"] = Convert.ToInt32(Convert.ToDouble(Numero[1]));
                    dataRow["COD_PRODUCTO"] = Texto[1];
                    if (Numero[VariableI] != null)
                        dataRow["CANTIDAD_PRESAS"] = Convert.ToInt32(Convert.ToDouble(Numero[VariableI]));
                    else
                        dataRow["CANTIDAD_PRESAS"] = 1;
                    dataRow["COD_PRESA_SABOR"] = Texto[VariableI];
                    EstadisticaPresasSabores.Rows.Add(dataRow);
                    VariableI++;
                }
            }
            return EstadisticaPresasSabores;
        }

        /// <summary>
        /// Returns true when there is exactly one receivables row together with exactly one cash
        /// row or exactly one card row. Other rows are not counted against it. For example, 1 cash,
        /// 1 card and 1 receivables row gives true, while 2 cash and 1 receivables row with no card
        /// row gives false.
        /// </summary>
        private bool VerificaPagosMixtos()
        {
            var resultado = false;
            var contadorEfectivo=0;
            var contadorTarjeta = 0;
            var contadorCuenta = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == "EFECTIVO")
                {
                    contadorEfectivo++;
                }
                if (grid1.Cell(i, 1).Text == "TARJETA")
                {
                    contadorTarjeta++;
                }
                if (grid1.Cell(i, 1).Text == "CUENTAS POR COBRAR")
                {
                    contadorCuenta++;
                }
            }
            if (contadorEfectivo == 1 && contadorCuenta == 1)
            {
                resultado = true;
            }
            if (contadorTarjeta == 1 && contadorCuenta == 1)
            {
                resultado = true;
            }
            return resultado;
        }
    }
}
