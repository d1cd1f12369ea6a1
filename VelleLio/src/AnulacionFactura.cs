/*
 * Holds the cashier's invoice cancellation dialogs. EligeOpcionAnulacion only records the chosen
 * kind on the open sale form and closes. AnulacionFacturaBase looks up an invoice by number and
 * cancels it, driven by two constructor flags (current shift or past shifts, annul or delete the
 * record); three subclasses just fix those flags and a title. AnulacionFacturaSFE keeps the base
 * layout but overrides both lookup and cancellation, so the tax service must accept the annulment
 * before anything is recorded locally.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BusinessLogic;
using BusinessLogic.Interfaces.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE;
using BusinessLogic.Negocio.Facturacion_SFE.WebApi;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace VelleLio
{
    /// <summary>
    /// Elección del tipo de anulación. validarTipoDeEliminacion deja en la venta
    /// (Facturacion.frmFacturacion) las banderas que b4_Click lee: EliminaRegistro, doscasos
    /// (turno pasado) y anulaFacturaSFE; salirActivarForm marca CancelaEliminacion cuando el
    /// cuadro se cerró sin aceptar.
    /// </summary>
    public class EligeOpcionAnulacion : Form
    {
        public RadioButton rbtAnulacion, rbtAnulacionAnt, rbtEliminacion;
        public Button btnAceptar;
        /// <summary>
        /// Starts true, and only validarTipoDeEliminacion sets it false. Closing through CANCELAR
        /// or the window leaves it true.
        /// </summary>
        public bool Cancelar = true;

        public EligeOpcionAnulacion()
        {
            OpcionesVenta.Dialogo(this, "Anulación de Factura", 330, 170);
            // The current-shift option starts checked, so accepting without touching the options
            // means an annulment in the current shift.
            rbtAnulacion = new RadioButton { Text = "ANULAR FACTURA DEL TURNO", Location = new System.Drawing.Point(20, 15), Width = 290, Checked = true };
            rbtAnulacionAnt = new RadioButton { Text = "ANULAR FACTURA DE TURNO PASADO", Location = new System.Drawing.Point(20, 45), Width = 290 };
            rbtEliminacion = new RadioButton { Text = "ELIMINAR REGISTRO DE FACTURA", Location = new System.Drawing.Point(20, 75), Width = 290 };
            Controls.Add(rbtAnulacion);
            Controls.Add(rbtAnulacionAnt);
            Controls.Add(rbtEliminacion);
            btnAceptar = OpcionesVenta.Boton(this, "btnAceptar", "ACEPTAR", 80, 115);
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "CANCELAR", 200, 115);
            btnCancelar.Click += (s, e) => Close();
        }

        public void validarTipoDeEliminacion()
        {
            Facturacion venta = Facturacion.frmFacturacion;
            // The three radios share one container, so only one is checked and at most one of
            // EliminaRegistro and doscasos is true. anulaFacturaSFE needs both ActivaSFE and the
            // current-shift option. For example, with ActivaSFE false and rbtAnulacion checked,
            // all three flags are false.
            venta.EliminaRegistro = rbtEliminacion.Checked;
            venta.doscasos = rbtAnulacionAnt.Checked;
            venta.anulaFacturaSFE = Principal.ActivaSFE && rbtAnulacion.Checked;
            Cancelar = false;
            Close();
        }

        public void salirActivarForm()
        {
            // Copies the outcome to the sale form on every path. The sale form is re-enabled only
            // on cancel; on accept its Enabled state is left as it was.
            Facturacion.frmFacturacion.CancelaEliminacion = Cancelar;
            if (Cancelar)
                Facturacion.frmFacturacion.Enabled = true;
        }
    }

    /// <summary>
    /// Anulación (o eliminación del registro) de una factura por su número: la busca en el turno
    /// del cajero (o en los pasados) y la anula con el motivo escrito.
    /// </summary>
    public class AnulacionFacturaBase : Form
    {
        /// <summary>
        /// _TurnoActual picks current-shift or past-shift lookup and switches the not-found
        /// message. _Elimina is passed to AnulaFactura and switches the button caption and the
        /// confirmation text.
        /// </summary>
        private readonly bool _TurnoActual;
        private readonly bool _Elimina;
        protected TextBox txtFactura, txtMotivo;
        protected Label lblDatos;
        /// <summary>
        /// Holds the last successful lookup. Each search clears it first, so a failed search never
        /// leaves an earlier invoice ready to cancel.
        /// </summary>
        private DataTable _Factura;
        private FacturasEmitidasControlador _FacturasEmitidasControlador = new FacturasEmitidasControlador();

        protected AnulacionFacturaBase(string titulo, bool turnoActual, bool elimina)
        {
            _TurnoActual = turnoActual;
            _Elimina = elimina;
            OpcionesVenta.Dialogo(this, titulo, 440, 200);
            OpcionesVenta.Etiqueta(this, "Nº Factura", 15, 15, 100);
            txtFactura = OpcionesVenta.Caja(this, "txtFactura", 120, 15, 120);
            Button btnBuscar = OpcionesVenta.Boton(this, "btnBuscar", "BUSCAR", 255, 10);
            btnBuscar.Click += (s, e) => Buscar();
            lblDatos = OpcionesVenta.Etiqueta(this, "", 15, 50, 410);
            OpcionesVenta.Etiqueta(this, "Motivo", 15, 85, 100);
            txtMotivo = OpcionesVenta.Caja(this, "txtMotivo", 120, 85, 300);
            Button btnAnular = OpcionesVenta.Boton(this, "btnAnular", elimina ? "ELIMINAR" : "ANULAR", 190, 145);
            btnAnular.Click += (s, e) => Anular();
            Button btnCancelar = OpcionesVenta.Boton(this, "btnCancelar", "SALIR", 310, 145);
            btnCancelar.Click += (s, e) => Close();
        }

        /// <summary>
        /// Returns true only when an invoice was found, after showing its date, name and total in
        /// lblDatos.
        /// </summary>
        protected virtual bool Buscar()
        {
            _Factura = null;
            lblDatos.Text = "";
            int numero;
            if (!int.TryParse(txtFactura.Text.Trim(), out numero))
            {
                OpcionesVenta.Aviso("Escriba el número de la factura.");
                return false;
            }
            DataTable dt = _FacturasEmitidasControlador.ObtieneFacturaAnular(Principal.idUsuarioPrincipal, numero, _TurnoActual);
            if (dt.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No existe la factura " + numero + (_TurnoActual ? " en su turno" : " en turnos pasados") + " o ya está anulada.");
                return false;
            }
            _Factura = dt;
            // The total uses grouping and two decimals. For example, 1234.5 shows as 1,234.50
            // where the current culture groups with commas.
            lblDatos.Text = Convert.ToDateTime(dt.Rows[0]["FECHA"]).ToString("dd/MM/yyyy HH:mm") + "  " + dt.Rows[0]["NOMBRE"] +
                "  Bs. " + Convert.ToDouble(dt.Rows[0]["TOTAL"]).ToString("##,##0.00");
            return true;
        }

        protected virtual void Anular()
        {
            // Searches again with the box's current text rather than reusing the last lookup. The
            // number cancelled is therefore the one typed when ANULAR is clicked, even if the box
            // was edited after BUSCAR.
            if (!Buscar()) return;
            if (txtMotivo.Text.Trim() == "")
            {
                OpcionesVenta.Aviso("Escriba el motivo.");
                return;
            }
            // Cancels by the ID_FACTUR of the first returned row, with the trimmed motive text and
            // the delete flag chosen by the subclass.
            _FacturasEmitidasControlador.AnulaFactura(Convert.ToInt32(_Factura.Rows[0]["ID_FACTUR"]), Principal.idUsuarioPrincipal, txtMotivo.Text.Trim(), _Elimina);
            MessageBox.Show("Factura " + txtFactura.Text.Trim() + (_Elimina ? " eliminada." : " anulada."), "Mensaje al Usuario");
            Close();
        }

        /// <summary>Vuelve a habilitar la venta al cerrar el cuadro.</summary>
        public void cerrarFormulario()
        {
            OpcionesVenta.HabilitaVenta();
        }
    }

    /// <summary>
    /// Flags per subclass: AnulacionFactura uses the current shift and annuls,
    /// AnulacionFacturaTurnoPasado uses past shifts and annuls, and EliminacionRegistroFactura uses
    /// the current shift and deletes the record.
    /// </summary>
    public class AnulacionFactura : AnulacionFacturaBase
    {
        public AnulacionFactura() : base("Anulación de Factura", true, false) { }
    }

    public class AnulacionFacturaTurnoPasado : AnulacionFacturaBase
    {
        public AnulacionFacturaTurnoPasado() : base("Anulación de Factura de Turno Pasado", false, false) { }
    }

    public class EliminacionRegistroFactura : AnulacionFacturaBase
    {
        public EliminacionRegistroFactura() : base("Eliminación de Registro de Factura", true, true) { }
    }

    /// <summary>
    /// Anulación de una factura electrónica por su número y fecha de emisión: se envía al SIAT con
    /// su CUF y el motivo elegido del catálogo de motivos de anulación, y sólo cuando el SIAT la
    /// anula (905) se registra con GestorAnulaFactura; si la rechaza se muestra su respuesta.
    /// </summary>
    public class AnulacionFacturaSFE : AnulacionFacturaBase
    {
        private DateTimePicker dtpFecha;
        private ComboBox cmbMotivo;
        /// <summary>
        /// These fields are separate from the base class's private ones of the same names; only the
        /// overridden Buscar and Anular use them.
        /// </summary>
        private DataTable _Factura;
        private FacturasEmitidasControlador _FacturasEmitidasControlador = new FacturasEmitidasControlador();
        private GestorAnulaFactura _GestorAnulaFactura = new GestorAnulaFactura();
        private IFacturacionServices _FacturacionServices = new FacturacionIceServices();

        /// <summary>
        /// Base Buscar and Anular are overridden here, so the base flags only set the title and the
        /// ANULAR caption.
        /// </summary>
        public AnulacionFacturaSFE() : base("Anulación de Factura Electrónica", true, false)
        {
            OpcionesVenta.Etiqueta(this, "Fecha", 15, 115, 100);
            dtpFecha = new DateTimePicker { Location = new System.Drawing.Point(120, 115), Width = 120, Format = DateTimePickerFormat.Short };
            Controls.Add(dtpFecha);
            cmbMotivo = new ComboBox { Name = "cmbMotivo", Location = new System.Drawing.Point(250, 115), Width = 175, DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.Add(cmbMotivo);
            // The combo's SelectedValue is the catalogue's DatoId, which Anular converts to
            // codigoMotivo.
            cmbMotivo.DataSource = new GestorCatalogos().ObtenerDatosCatalogo(Catalogos.Sfe_MotivosAnulacion, true);
            cmbMotivo.ValueMember = "DatoId";
            cmbMotivo.DisplayMember = "Descripcion";
        }

        protected override bool Buscar()
        {
            _Factura = null;
            lblDatos.Text = "";
            int numero;
            if (!int.TryParse(txtFactura.Text.Trim(), out numero))
            {
                OpcionesVenta.Aviso("Escriba el número de la factura.");
                return false;
            }
            // Looks the invoice up by number and calendar date (Date drops the time of day), with
            // no user or shift filter.
            DataTable dt = _FacturasEmitidasControlador.ObtieneFacturaSfeAnular(numero, dtpFecha.Value.Date);
            if (dt.Rows.Count == 0)
            {
                OpcionesVenta.Aviso("No existe la factura " + numero + " del " + dtpFecha.Value.ToString("dd/MM/yyyy") + " o ya está anulada.");
                return false;
            }
            _Factura = dt;
            lblDatos.Text = dt.Rows[0]["NOMBRERAZONSOCIAL"] + "  Bs. " + Convert.ToDouble(dt.Rows[0]["MONTOTOTAL"]).ToString("##,##0.00");
            return true;
        }

        protected override void Anular()
        {
            if (!Buscar()) return;
            // The typed motive is still required alongside the catalogue motive; it is what gets
            // stored in Motivo locally.
            if (txtMotivo.Text.Trim() == "")
            {
                OpcionesVenta.Aviso("Escriba el motivo.");
                return;
            }
            // The request is built from session state in Principal (active CUFD, CUIS, system
            // code, NIT, branch and point of sale) plus the invoice's own CUF.
            AnulaFacturaResponseDto respuesta = _FacturacionServices.AnulacionComputarizada<AnulaFacturaRequestDto, AnulaFacturaResponseDto>(new AnulaFacturaRequestDto
            {
                codigoAmbiente = Principal.WN_CODAMBIENTE,
                codigoDocumentoSector = Principal.WN_TIPDOCSECTOR,
                codigoEmision = 1,
                codigoModalidad = Principal.WN_CODMODALIDAD,
                codigoPuntoVenta = Principal.CufdActivoDto.PuntoVentaId,
                codigoSistema = Principal.SistemasImpuestosInternosDto.CodigoSistema,
                codigoSucursal = Principal.CufdActivoDto.CodigoSucursal,
                cufd = Principal.CufdActivoDto.CodigoCufd,
                cuis = Principal.CuisDto.CodigoCuis,
                nit = Principal.SistemasImpuestosInternosDto.NitEmpresa,
                tipoFacturaDocumento = Principal.WN_TIPOFACTURA,
                codigoMotivo = Convert.ToInt32(cmbMotivo.SelectedValue),
                cuf = _Factura.Rows[0]["CUF"].ToString()
            });
            // Any status other than 905 stops here, before the local record is written. The
            // message joins the status, its description and each returned message on its own line.
            if (respuesta.codigoEstado != 905)
            {
                OpcionesVenta.Aviso("SIAT no anuló la factura: " + respuesta.codigoEstado + " " + respuesta.codigoDescripcion +
                    (respuesta.mensajesList == null ? "" : string.Concat(respuesta.mensajesList.Select(m => "\n" + m.descripcion))));
                return;
            }
            // FechaAnulacion comes from the server clock, not the local machine.
            ResultadoDto res = _GestorAnulaFactura.Insert(new AnulaFacturaDto
            {
                SucursalId = Convert.ToInt32(_Factura.Rows[0]["SUCURSALID"]),
                FacturaCabeceraId = Convert.ToInt32(_Factura.Rows[0]["FACTURACABECERAID"]),
                FechaAnulacion = ConfigControlador.ObtieneFechaHoraServidor(),
                cuf = _Factura.Rows[0]["CUF"].ToString(),
                Motivo = txtMotivo.Text.Trim(),
                CodUsuario = Principal.idUsuarioPrincipal
            });
            // A nonzero Success is treated as failure: its MensajeError is shown and the dialog
            // stays open.
            if (res.Success != 0)
            {
                OpcionesVenta.Aviso(res.MensajeError);
                return;
            }
            MessageBox.Show("Factura " + txtFactura.Text.Trim() + " anulada.", "Mensaje al Usuario");
            Close();
        }
    }
}
