/*
 * Reads and writes the branch configuration and gives the database server's clock. The two static
 * date methods each build their own ConexionBDCOI, so callers need no instance. OtieneConfig loads
 * the VARIABLE/VALOR list through the Config helper. ModificaValorConfig writes every setting in
 * one stored-procedure call. Its 64 arguments are all strings and go in by position, so a caller
 * that swaps two of them stores each value under the wrong variable, and nothing detects it.
 */
using System;
using System.Collections.Generic;
using CommonClass;
using DataAccessLayer;

namespace BusinessLogic
{
    /// <summary>
    /// Variables de configuración de la sucursal (tabla CONFIG, filas VARIABLE/VALOR) y fecha y
    /// hora del servidor de base de datos.
    /// </summary>
    public class ConfigControlador
    {
        /// <summary>
        /// Used by OtieneConfig and ModificaValorConfig; the static date methods do not use it.
        /// </summary>
        ConexionBDCOI conexion = new ConexionBDCOI();

        /// <summary>
        /// Fecha y hora del servidor, no del reloj de la PC.
        /// </summary>
        public static DateTime ObtieneFechaHoraServidor()
        {
            // The scalar function is run as SELECT text, so the clock comes from the database
            // server and stays the same for every PC that uses it.
            ScalarFunctions fecha = new ScalarFunctions("SELECT [COI].[ObtieneFechaHoraServidor]()");
            // A static method cannot reach the instance field, so a new ConexionBDCOI supplies the
            // connection string on each call.
            return Convert.ToDateTime(fecha.EjecutaFuncion(new ConexionBDCOI().Cadena()));
        }

        /// <summary>
        /// Fecha del servidor sin la hora.
        /// </summary>
        public static DateTime ObtieneFechaServidor()
        {
            // Costs one round trip through ObtieneFechaHoraServidor. Date keeps the day and drops
            // the time, so a value of 14:35:10 becomes 00:00:00 on the same day.
            return ObtieneFechaHoraServidor().Date;
        }

        /// <summary>
        /// Lista VARIABLE/VALOR de la configuración. Con el nombre de sucursal vacío devuelve la
        /// configuración de la sucursal local.
        /// </summary>
        public List<ParametrosConfig> OtieneConfig(string nombreSucursal)
        {
            // Unlike the Consulta helpers in the other controllers, no null-to-DBNull swap happens
            // here; the name goes to @NomSucursal exactly as given.
            Config config = new Config("[COI].[OBTIENE_CONFIG]");
            config.AgregarParametro("@NomSucursal", nombreSucursal);
            return config.EjecutaConfig(conexion.Cadena());
        }

        /// <summary>
        /// Graba los valores de la pantalla de variables del sistema, en el orden en que los
        /// pasa ConfiguracionVariablesSistema.btnAceptar_Click.
        /// </summary>
        public bool ModificaValorConfig(string actEconomica, string adminSys, string ciudad, string dirEmpresa, string horaTurno,
                                        string horaInventario, string msgPromo, string nit, string passComanda, string passRefactura,
                                        string passConteo, string titulo1, string cierreTurno, string cierreTurnoCaja, string codBarra,
                                        string codSap, string comanda, string confExisSuc, string contable, string conteoInv,
                                        string exisAutomatica, string exisManana, string factCxc, string facSepara, string glosaMultiple,
                                        string habPassExisAuto, string ice, string impComandaPred, string impHoraFactura, string ordenFamilia,
                                        string pagoCompra, string pediManana, string pediSemanal, string precioDetalle, string precioXSuc,
                                        string receta, string regGasto, string turnoXHora, string userMesas, string vtaUniPreMay,
                                        string diasTransfer, string facFuente, string montoMaxFac, string numPromo, string ctrlMesaFac,
                                        string copiaConteo, string factTercero, string impValeBoucher, string actFactSfe, string facPassCxc,
                                        string passFacCxc, string habColInv, string comSecAuto, string menuSucursales, string urlWebSin,
                                        string urlWebSinSuc, string modalidad, string codAmbiente, string tipoFactura, string tipoDocSector,
                                        string facCliCxc, string pagoQr, string pagoDelivery, string verificaSiat)
        {
            // Each argument is bound to a named parameter, so the order of the AgregarParametro
            // calls does not matter to the procedure. The C# signature is what fixes the meaning
            // of each position. No argument is checked or converted here, not even the ones that
            // go to @WN_ parameters, and a null string is handed to AgregarParametro as is.
            DAL dal = new DAL("[COI].[MODIFICA_VALOR_CONFIG]");
            dal.AgregarParametro("@WC_ACT_ECO", actEconomica);
            dal.AgregarParametro("@WC_ADMIN_SYS", adminSys);
            dal.AgregarParametro("@WC_CIUDAD", ciudad);
            dal.AgregarParametro("@WC_DIR_EMPRESA", dirEmpresa);
            // The parameter is spelled @WC_HORA_TURNOT. It is bound by name, so a new spelling
            // must match the procedure exactly, or the call fails or the value is lost.
            dal.AgregarParametro("@WC_HORA_TURNOT", horaTurno);
            dal.AgregarParametro("@WC_HORAINVEN", horaInventario);
            dal.AgregarParametro("@WC_MSG_PROMO", msgPromo);
            dal.AgregarParametro("@WC_NIT", nit);
            dal.AgregarParametro("@WC_PAS_COMANDA", passComanda);
            dal.AgregarParametro("@WC_PAS_REFAC", passRefactura);
            dal.AgregarParametro("@WC_PAS_CONTEO", passConteo);
            dal.AgregarParametro("@WC_TITULO1", titulo1);
            dal.AgregarParametro("@WL_CIERRETURNO", cierreTurno);
            dal.AgregarParametro("@WL_CIETURNOCAJA", cierreTurnoCaja);
            dal.AgregarParametro("@WL_CODBARRA", codBarra);
            dal.AgregarParametro("@WL_CODSAP", codSap);
            dal.AgregarParametro("@WL_COMANDA", comanda);
            dal.AgregarParametro("@WL_CONF_EXISSUC", confExisSuc);
            dal.AgregarParametro("@WL_CONTABLE", contable);
            dal.AgregarParametro("@WL_CONTEO_INV", conteoInv);
            dal.AgregarParametro("@WL_EXIS_AUTOMAT", exisAutomatica);
            dal.AgregarParametro("@WL_EXIS_MANANA", exisManana);
            dal.AgregarParametro("@WL_FACTCXC", factCxc);
            dal.AgregarParametro("@WL_FAC_SEPARA", facSepara);
            dal.AgregarParametro("@WL_GLOSA_MULT", glosaMultiple);
            dal.AgregarParametro("@WL_HAB_PWDEXAUT", habPassExisAuto);
            dal.AgregarParametro("@WL_ICE", ice);
            dal.AgregarParametro("@WL_IMP_COMANDAP", impComandaPred);
            dal.AgregarParametro("@WL_IMP_HORAFACT", impHoraFactura);
            dal.AgregarParametro("@WL_ORDENFAMILIA", ordenFamilia);
            dal.AgregarParametro("@WL_PAGO_COMPRA", pagoCompra);
            dal.AgregarParametro("@WL_PEDI_MANANA", pediManana);
            dal.AgregarParametro("@WL_PEDI_SEMANAL", pediSemanal);
            dal.AgregarParametro("@WL_PRECIO_DET", precioDetalle);
            dal.AgregarParametro("@WL_PRECIOXSUC", precioXSuc);
            dal.AgregarParametro("@WL_RECETA", receta);
            dal.AgregarParametro("@WL_REG_GASTO", regGasto);
            dal.AgregarParametro("@WL_TURNO_X_HORA", turnoXHora);
            dal.AgregarParametro("@WL_USER_MESAS", userMesas);
            dal.AgregarParametro("@WL_VTAUNIPREMAY", vtaUniPreMay);
            // These four values arrive as strings, just like the flags around them; any conversion
            // to a number happens inside the procedure, not here.
            dal.AgregarParametro("@WN_DIASTRANSFER", diasTransfer);
            dal.AgregarParametro("@WN_FACFUEN", facFuente);
            dal.AgregarParametro("@WN_MONTOMAXFAC", montoMaxFac);
            dal.AgregarParametro("@WN_NUM_PROMO", numPromo);
            dal.AgregarParametro("@WL_CTRLMESA_FAC", ctrlMesaFac);
            dal.AgregarParametro("@WL_COPIA_CONTEO", copiaConteo);
            dal.AgregarParametro("@WL_FACT_TERCERO", factTercero);
            dal.AgregarParametro("@WL_IMPVAL_BOUCH", impValeBoucher);
            dal.AgregarParametro("@WL_ACT_FACT_SFE", actFactSfe);
            dal.AgregarParametro("@WL_FAC_PASS_CXC", facPassCxc);
            // This @WC_ name is grouped with the @WL_ flags but maps to passFacCxc, the second of
            // the two credit-invoice arguments; keep the pairing with facPassCxc on the line
            // above.
            dal.AgregarParametro("@WC_PASS_FAC_CXC", passFacCxc);
            dal.AgregarParametro("@WL_HAB_COL_INV", habColInv);
            dal.AgregarParametro("@WL_COM_SEC_AUTO", comSecAuto);
            dal.AgregarParametro("@WL_MENU_SUCUR", menuSucursales);
            // Both URL settings are passed through unchanged; nothing here checks their format.
            dal.AgregarParametro("@WC_URLWEB_SIN", urlWebSin);
            dal.AgregarParametro("@WC_URLWEB_SINSUC", urlWebSinSuc);
            dal.AgregarParametro("@WN_MODALIDAD", modalidad);
            dal.AgregarParametro("@WN_CODAMBIENTE", codAmbiente);
            dal.AgregarParametro("@WN_TIPOFACTURA", tipoFactura);
            dal.AgregarParametro("@WN_TIPDOCSECTOR", tipoDocSector);
            dal.AgregarParametro("@WL_FACXCLI_CXC", facCliCxc);
            dal.AgregarParametro("@WL_PAGO_QR", pagoQr);
            dal.AgregarParametro("@WL_PAGO_DLVRY", pagoDelivery);
            dal.AgregarParametro("@WL_VERIF_SIAT", verificaSiat);
            // The bool from EjecutarStoreProcedure is the only result the screen receives; no
            // values are read back to confirm what was stored.
            return dal.EjecutarStoreProcedure(conexion.Cadena());
        }
    }
}
