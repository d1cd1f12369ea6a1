using ZXing;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using ThoughtWorks.QRCode.Codec;


namespace CommonClass
{
	//Class Funciones
	public partial class Funciones
	{
        //Property EncodingOptions

        public static ZXing.Common.EncodingOptions EncodingOptions
        {
            get;
            set;

        }

        public static Type Renderer
        {
            get; set;
        }

        public static bool TryMultipleBarcodes
        {
            get; set;
        }

        public static bool TryOnlyMultipleQRCodes
        {
            get; set;
        }
        public static DateTime fechaImplementacionSFV;
        public static BarcodeReader barcodeReader;
        public static IList<ResultPoint> resultPoints;
        public static string txtType;
        public static string txtContent;
        public static PictureBox picEncodedBarCode;
        public static string txtEncoderContent;
		//Variables de tipo private
		private string Errores=string.Empty;
		private PictureBox pbImagen = new PictureBox();

		//Constructores
		public Funciones()
        {
            //Decoder
            barcodeReader = new BarcodeReader
            {
                AutoRotate = true,
                TryInverted = true,
                Options = new ZXing.Common.DecodingOptions
                {
                    TryHarder = true
                }
            };
            barcodeReader.ResultPointFound += point =>
            {
                if (point == null)
                {
                    resultPoints.Clear();
                }
                else
                {
                    resultPoints.Add(point);
                }
            };
            barcodeReader.ResultFound += result =>
            {
                txtType = result.BarcodeFormat.ToString();
                txtContent = txtContent + result.Text + Environment.NewLine;
                //Parsed result
                var parsedResult = ZXing.Client.Result.ResultParser.parseResult(result);
                if (parsedResult != null)
                {
                    txtContent = txtContent + "\r\n" + "\r\n" + "Parsed result:" + "\r\n" + parsedResult.DisplayResult + Environment.NewLine + Environment.NewLine;
                }
            };
            resultPoints = new List<ResultPoint>();
            Renderer = typeof(ZXing.Rendering.BitmapRenderer);
			
        }
				////Ressgar la tablad de datos con filtro y ordenamiento
		public static DataTable Filtra(DataTable dt, string filter, string sort)
		{
            //Use Select method to find all rows matching the filter.
			DataRow[] resultados;
            //Create a new DataTable using the same table schema .
			DataTable nuevaTabla=dt.Clone();
			resultados=dt.Select(filter,sort);
			foreach(DataRow dr in resultados)
			{
				nuevaTabla.ImportRow(dr);
			}
			return nuevaTabla;
		}
		//property Error
		public String Error
		{
			get { return Errores;}
		}
        public static bool isNumeric(object Expression)
        {
            bool isNum;
            double retNum;
            isNum = Double.TryParse(Convert.ToString(Expression), System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out retNum);
            return isNum;
        }
        /// <summary>
        /// Solo permite numeros al igresar datos a la caja de texto
        /// </summary>
        /// <param name="e"></param>
        public static void solonumeros(KeyPressEventArgs e)
        {

            //este if pregunta la tecla que se preciono es un numero para escribirla en el text
            if (char.IsDigit(e.KeyChar) || e.KeyChar == (char)Keys.Back)
            {
                e.Handled = false;
            }
            else if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = false;
            }
            else
            {
                e.Handled = true;
            }
        }

        public static Boolean isMail(string Mail)
        {
            if (string.IsNullOrWhiteSpace(Mail))
                return false;

            string strPatronMail = @"^[^@\s]+@[^@\s]+\.[^@\s]+$";
            if (Regex.IsMatch(Mail, strPatronMail))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void sololetras(KeyPressEventArgs e)
        {

            //este if pregunta la tecla que se preciono es una letra para escribirla en el text
            if (char.IsLetter(e.KeyChar) || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
                //estos else pregunta espacio y la suprimir 
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }

                //este else pregunta si no es los anteriores error no permite escribir
            else
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// Solo permite palabras y numeros en blanco al igresar datos a la caja de texto
        /// </summary>
        /// <param name="e"></param>
        public static void soloLetrasoNumeros(KeyPressEventArgs e)
        {

            //este if pregunta la tecla que se preciono es una letra para escribirla en el text
            if (char.IsLetterOrDigit(e.KeyChar) || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }
            else
            {
                Regex re = new Regex("[.]");
                //comprueba que se agrege un punto
                if (re.IsMatch(Convert.ToString(e.KeyChar)))
                {
                    e.Handled = false;
                }
                else
                {
                    Regex re1 = new Regex("[-]");
                    //comprueba que se agrege un guion
                    if (re1.IsMatch(Convert.ToString(e.KeyChar)))
                    {
                        e.Handled = false;
                    }
                    else
                    {
                        Regex re2 = new Regex("[ ]");
                        //comprueba que se agrege un espacio
                        if (re2.IsMatch(Convert.ToString(e.KeyChar)))
                        {
                            e.Handled = false;
                        }
                        else
                        { 
                        Regex re3 = new Regex("[&]");
                        //comprueba que se agrege un &
                        if (re3.IsMatch(Convert.ToString(e.KeyChar)))
                        {
                            e.Handled = false;
                        }
                        else
                        {
                            Regex re4 = new Regex("[_]");
                        //comprueba que se agrege un _
                        if (re4.IsMatch(Convert.ToString(e.KeyChar)))
                        {
                            e.Handled = false;
                        }
                            //este else pregunta si no es los anteriores error no permite escribir
                        else
                        {
                            e.Handled = true;
                        }
                        }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converti Cadena a Entero
        /// </summary>
        /// <param name="numero"></param>
        public static int convertirEntero(string numero)
        {
            //este if comprueba que la caja de text no este vacio
            int resultado = 0;
            if (string.IsNullOrEmpty(numero))
            {
                resultado = 0;
            }
            else
            {
                int retVal;

                if (Int32.TryParse(numero, out retVal))
                    resultado = retVal;
                else
                    resultado = 0;
            }
            return resultado;
        }

        public static string convertirFechaISO(DateTime pFecha)
        {
            DateTime fecha = System.DateTime.Now;
            fecha = pFecha;
            return fecha.ToString("yyyyMMdd");
        }
        /// <summary>
        /// Convierte una cadena a Decimal
        /// </summary>
        /// <param name="numero"></param>
        /// <returns></returns>
        public static decimal convertirDecimal(string numero)
        {
            decimal resultado;
            //este if comprueba que la caja de texto no este vacio
            if (string.IsNullOrEmpty(numero))
            {
                resultado = 0;
            }
            else
            {
                decimal retVal;

                if (decimal.TryParse(numero, out retVal))
                    resultado = retVal;
                else
                    resultado = 0;
            }
            return resultado;
        }
        /// <summary>
        /// Convierte un string a double
        /// </summary>
        /// <param name="numero"></param>
        /// <returns></returns>
        public static double convertirDouble(string numero)
        {
            //este if comprueba que la caja de texto no este vacio
            double resultado = 0;
            if (string.IsNullOrEmpty(numero))
            {
                resultado = 0;
            }
            else
            {
                double retVal;

                if (double.TryParse(numero, out retVal))
                    resultado = retVal;
                else
                    resultado = 0;
            }
            return resultado;
        }
        /// <summary>
        /// MessageBox, manda mensaje al puebulo
        /// </summary>
        /// <param name="contenidoMensaje"></param>
        /// <param name="cabecera"></param>
        public static void mensaje(String contenidoMensaje, String cabecera = "Mensaje al Usuario", int tiempoEspera = 10000)
        {
            AutoClosingMessageBox.Show(contenidoMensaje, cabecera, tiempoEspera);
        }
        /// <summary>
        /// Metodo que permite crear y escribir en regedit
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="valor"></param>
        public static void grabarRegedit(String variable, String valor, RegistryValueKind tipo)
        {
            RegistryKey key;

            key = Registry.CurrentUser;
            key = key.OpenSubKey(@"Software", true);
            key = key.OpenSubKey(@"RalretorSrl", true);


            if (key == null)
            {
                key = Registry.CurrentUser;
                key = key.OpenSubKey(@"Software", true);
                key.CreateSubKey(@"RalretorSrl");
                key = key.OpenSubKey(@"RalretorSrl", true);
            }


            key.SetValue(variable, valor, tipo);

        }
        /// <summary>
        /// Metodo que permite leer en el regedit
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public static String leerRegedit(String variable)
        {
            String valorConfig = "";
            RegistryKey key;

            key = Registry.CurrentUser;
            key = key.OpenSubKey(@"Software", false);
            key = key.OpenSubKey(@"RalretorSrl", false);

            if (key != null)
            {
                valorConfig = Convert.ToString(key.GetValue(variable));

            }

            return valorConfig;
        }
        /// <summary>
        /// Metodo que permite cambiar un formato de fecha a ISO
        /// </summary>
        /// <param name="fecha"></param>
        /// <returns></returns>
        public static string fechaISO(string fecha)
        {

            return Convert.ToDateTime(fecha).ToString("yyyyMMdd");
        }

        public static string fechaISO(DateTime fecha)
        {

            DateTime f = fecha;
            return f.ToString("yyyyMMdd");
        }

        public static void LimpiaArchivosTemporal()
        {
            if (Directory.Exists(@"c:\xmlpos\temp"))
            {
                string[] f = Directory.GetFiles(@"c:\xmlpos\temp");

                int cantidadArchivos = f.Length;
                string archivo = string.Empty;

                for (int i = 0; i < cantidadArchivos; i++)
                {
                    try
                    {
                        archivo = f[i].ToString().Trim();
                        File.Delete(archivo);
                    }
                    catch (Exception ex)
                    {
                        String error = ex.Message;
                    }
                    finally
                    {
                    }
                }
            }
        }



        /// <summary>
        /// CrearNodosDelPadre
        /// </summary>
        public static void CrearNodosDelPadre(string indicePadre, TreeNode nodePadre, TreeView TreeView2, DataTable dataTableArbol)
        {
            //Creo una nueva VISTA del DataTable pasado como parámetro
            DataView view = new DataView(dataTableArbol);

            //Busco el campo Indice y Superior en la VISTA del DataTable
            view.RowFilter = dataTableArbol.Columns[0].ColumnName + " = '" + indicePadre + "'";

            foreach (DataRowView rowView in view)
            {
                //creo un nuevo nodo
                TreeNode node = new TreeNode();

                //le agrego el nombre
                node.Text = rowView[2].ToString().Trim();
                //Le agrego el indice del menú
                node.Name = rowView[1].ToString().Trim();
                //si no existe padre, lo agrego al control del
                //Arbol como nodo superior.
                if (nodePadre == null)
                {
                    TreeView2.Nodes.Add(node);
                    TreeView2.ExpandAll();
                }
                else
                {
                    //lo anido al nodo padre según currespponda
                    nodePadre.Nodes.Add(node);
                }
                //Y repito recursivamente para localizar
                //todos los nodos hijos que pudieran tener.
                CrearNodosDelPadre(rowView[1].ToString(), node, TreeView2, dataTableArbol);
            }
        }


        /// <summary>
        /// CrearNodosMenuArbol
        /// </summary>
        public static void CrearNodosMenuArbol(string indicePadre, TreeNode nodePadre, TreeView TreeView2, DataTable dataTableArbol)
        {
            //Creo una nueva VISTA del DataTable pasado como parámetro
            DataView view = new DataView(dataTableArbol);

            //Busco el campo Indice y Superior en la VISTA del DataTable
            view.RowFilter = dataTableArbol.Columns[0].ColumnName + " = '" + indicePadre + "'";

            foreach (DataRowView rowView in view)
            {
                //creo un nuevo nodo
                TreeNode node = new TreeNode();

                //le agrego el nombre
                node.Text = rowView[2].ToString().Trim();
                //Le agrego el indice del menú
                node.Name = rowView[1].ToString().Trim();
                node.Tag = rowView[3].ToString().Trim();
                //si no existe padre, lo agrego al control del
                //Arbol como nodo superior.
                if (nodePadre == null)
                {
                    TreeView2.Nodes.Add(node);
                    TreeView2.ExpandAll();
                }
                else
                {
                    //lo anido al nodo padre según currespponda
                    nodePadre.Nodes.Add(node);
                }
                //Y repito recursivamente para localizar
                //todos los nodos hijos que pudieran tener.
                CrearNodosMenuArbol(rowView[1].ToString(), node, TreeView2, dataTableArbol);
            }
        }

        public static Object ObtieneValorConfig(String nomVariable, List<DataAccessLayer.ParametrosConfig> lstConf)
        {
            Object valorConfig = null;
            String cumple;

            //Obtiene valor de los parametros de configuraciones
            foreach (var parametros in lstConf)
            {
                cumple = parametros.NombreParametro.ToString();
                if (cumple == nomVariable)
                {
                    valorConfig = parametros.ValorParametro;
                }
            }
            return valorConfig;
        }
        public static void EjecutarForm(Form MdiParent, Form formhijo, bool formdialogo = false)
        {
            Form formActivo;
            formActivo = MdiParent.ActiveMdiChild;


            if (formActivo == null || formActivo.Name != formhijo.Name)
            {
                formhijo.MdiParent = MdiParent;
                //Permite que mi formulario abra solo una vez, siempre me deje en el menu padre
                if (formhijo.Name == MdiParent.Name)
                {
                    formhijo.Close();
                    MdiParent.BringToFront();
                }
                else
                {
                    if (!formdialogo)
                    {
                        formhijo.Show();
                        // Under Mono a kept form shown again after Hide keeps its place at the front of the
                        // list but stays behind its caller on screen; moving it back and forth raises it.
                        formhijo.SendToBack();
                        formhijo.BringToFront();
                    }
                    else
                        formhijo.ShowDialog();
                }
            }
            else
            {
                formhijo.Activate();
            }
        }

        public static void NumeroDecimal(KeyPressEventArgs e)
        {
            if ((char.IsDigit(e.KeyChar)) || (e.KeyChar.Equals('.')))
            {
                e.Handled = false;
            }
                //estos else pregunta espacio y la suprimir 
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }

                //este else pregunta si no es los anteriores error no permite escribir
            else
            {
                e.Handled = true;
            }
        }

        public static void NumeroDecimalNegativo(KeyPressEventArgs e)
        {
            if ((char.IsDigit(e.KeyChar)) || (e.KeyChar.Equals('.')) || (e.KeyChar.Equals('-')))
            {
                e.Handled = false;
            }
                //estos else pregunta espacio y la suprimir 
            else if (char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }

                //este else pregunta si no es los anteriores error no permite escribir
            else
            {
                e.Handled = true;
            }
        }

        public static void FormatoDecimal(TextBox txtFormato)
        {
            decimal valor;
            if (decimal.TryParse(txtFormato.Text, System.Globalization.NumberStyles.Currency, null, out valor))
                txtFormato.Text = string.Format("{0:0.00}", valor);
        }

        public static void SelecionTexto(TextBox txtSelecion)
        {
            txtSelecion.SelectAll();
        }

        public static String PaqueteXml(String Nombre_Cabecera, DataTable dtTabla)
        {

            XmlDocument _doc;
            XmlNode _node;
            XmlElement _root;
            XmlDeclaration _xmldecl;
            String _xml = "";
            _doc = new XmlDocument();

            //Create the XML Declaration, and append it to XML document.
            _xmldecl = _doc.CreateXmlDeclaration("1.0", "UTF-16", "yes");
            _root = _doc.DocumentElement;
            _doc.InsertBefore(_xmldecl, _root);

            _node = _doc.CreateElement(Nombre_Cabecera);
            _doc.AppendChild(_node);

            foreach (DataRow dr in dtTabla.Rows)
            {
                XmlNode nodo = _doc.CreateElement("REGISTRO");
                _node.AppendChild(nodo);

                for (int i = 0; i < dtTabla.Columns.Count; i++)
                {
                    XmlNode node3 = _doc.CreateNode(XmlNodeType.Attribute,
                    dtTabla.Columns[i].ColumnName.ToString(), "");
                    node3.Value = string.Format("{0}", dr[i].ToString());
                    nodo.Attributes.SetNamedItem(node3); ;
                }
            }

            //guarda xml en la variable del retorno
            if (!Directory.Exists(@"c:\xmlpos"))
            {
                Directory.CreateDirectory(@"c:\xmlpos");
            }
            _doc.Save(@"C:\xmlpos\pedido.xml");
            _xml = _doc.OuterXml;
            return _xml;

        }

        public static void SoloLetras(KeyPressEventArgs e)
        {

            //este if pregunta la tecla que se preciono es una letra para escribirla en el text
            if (char.IsLetter(e.KeyChar) || (char.IsWhiteSpace(e.KeyChar)) || char.IsControl(e.KeyChar))
            {
                e.Handled = false;
            }

                //este else pregunta si no es los anteriores error no permite escribir
            else
            {
                e.Handled = true;
            }
        }

        public static int EjecutarArreglos()
        {
            //Variable que retornara el numero de filas afectadas en la base de datos
            DataTable ConfigCentro = null;
            string CentroCostos = "";
            int resultado = 0;
            StreamReader lee;

            //Objetos para inicializar la consulta
            DataAccessLayer.DAL dal = new DataAccessLayer.DAL();
            ConexionBDCOI bd = new ConexionBDCOI();

            //Obtiene el centro de costos
            DataAccessLayer.DAL ObtenerDataTableConfigCentro = new DataAccessLayer.DAL("[COI].[OBTIENE_SUCURSAL_nombre]");
            ConfigCentro = ObtenerDataTableConfigCentro.RealizarConsulta(bd.Cadena()); //Asignacion de valores a nuestro datatable

            CentroCostos = Convert.ToString(ConfigCentro.Rows[0][1]);

            //Objetos para inicializar la consulta
            DataAccessLayer.ScalarFunctions Funcion = new DataAccessLayer.ScalarFunctions("Select [COI].[GetValorConfig](@vchVARIABLE)");
            Funcion.AgregarParametro("@vchVARIABLE", "WN_COI");
            string pcNombre = Convert.ToString(Funcion.EjecutaFuncion(bd.Cadena()));
            //Obtiene el nombre de la computadora desde la tabla de configuracion

            try
            {
                String pathServidor = "";
                //Redirigera la ruta para obtener los archivos de la carpeta compartida que se encuentran en la computadora del usuario que consulta

                if (Directory.Exists(@"f:\recursos"))
                    pathServidor = @"f:\recursos\";
                else if (Directory.Exists(@"e:\recursos"))
                    pathServidor = @"e:\recursos\";
                else if (Directory.Exists(@"d:\recursos"))
                    pathServidor = @"d:\recursos\";
                else if (Directory.Exists(@"c:\recursos"))
                    pathServidor = @"c:\recursos\";
                if (pathServidor != "")
                {
                    String pathDropbox = pathServidor + @"\dropbox\arreglos";
                    if (!Directory.Exists(@pathDropbox))
                        Directory.CreateDirectory(@pathDropbox);

                    //Este ya es el path de la computadora con el nombre de la computadora y el guion bajo para formar la ruta de los archivos buscados
                    if (!Directory.Exists(pathDropbox + "\\COI_" + pcNombre + "_" + CentroCostos))
                        Directory.CreateDirectory(pathDropbox + "\\COI_" + pcNombre + "_" + CentroCostos);

                    //Crear carpetas de la ruta para almacenar lo arreglos old
                    if (!Directory.Exists(pathDropbox + "\\old\\"))
                        Directory.CreateDirectory(pathDropbox + "\\old\\");

                    //Obtenemos todos los archivos que se encuentren en la ruta

                    string[] archivos = Directory.GetFiles(pathDropbox + "\\COI_" + pcNombre + "_" + CentroCostos);

                    //foreach para extraer cada uno de los arreglos en la ruta
                    foreach (String nombrearchivoSQL in archivos)
                    {
                        //Crear el StreamReader en la ruta obtenida
                        lee = File.OpenText(nombrearchivoSQL.ToString());

                        //Compara ek fuomato que se busca y solo las ejecuta si encuentra la exension DAT
                        if (nombrearchivoSQL.ToLower().Contains("dat"))
                        {
                            //Variable que retornara el numero de filas afectadas en la base de datos
                            String line;
                            String fileName = Path.GetFileName(nombrearchivoSQL);

                            //Lee el archivo y almacena la consulta en la variable string line
                            line = lee.ReadToEnd();
                            //Se realiza la consulta con los registros y parametros
                            resultado = dal.EjecutarConsulta(bd.Cadena(), line);

                            //Se cierra la lectura del archivo en la ruta
                            lee.Close();

                            //Se copia el archivo en una carpeta old como respaldo
                            File.Copy(nombrearchivoSQL, pathDropbox + "\\old\\" + fileName, true);

                            //Se elimina el archivo de la ruta compartida del atualizador para evitar duplicidad al recargar o duplicar los arreglos
                            File.Delete(nombrearchivoSQL);

                        }
                        //Si no encuentra archivos .dat lo que hara es eliminarlo de la ruta compartida
                        else
                        {
                            lee.Close();
                            File.Delete(nombrearchivoSQL);
                        }
                    }
                }

            }
            catch (Exception err)
            {
                // Send error message.
                MessageBox.Show(err.Message, "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                resultado = 0;
            }
            return resultado;
        }

        public static int EjecutarModificacionesSql(string archivoSql)
        {
            //Variable que retornara el numero de filas afectadas en la base de datos
            int resultado = 0;
            StreamReader lee;

            //Objetos para inicializar la consulta
            DataAccessLayer.DAL dal = new DataAccessLayer.DAL();
            ConexionBDCOI bd = new ConexionBDCOI();

            try
            {
                String arreglo = "";
                String parametro = "";
                String cabecera = "";

                lee = File.OpenText(archivoSql);

                parametro = lee.ReadLine();
                while (parametro != null)
                {
                    if (parametro.ToString().Trim() == "DECLARE @ARREGLO INT")
                        cabecera = parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "DECLARE @NOMBREARREGLO varchar(100)")
                        cabecera = cabecera + parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "DECLARE @VERSION char(10)")
                        cabecera = cabecera + parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "DECLARE @FECHAARREGLO VARCHAR(10)")
                        cabecera = cabecera + parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "DECLARE @VERSIONEJECUTABLE VARCHAR(10)")
                        cabecera = cabecera + parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "SET @VERSIONEJECUTABLE = (SELECT VALOR FROM COI.CONFIG WHERE VARIABLE = 'WC_VERSION')")
                        cabecera = cabecera + parametro + (char)13 + (char)10;

                    if (parametro.ToString().Trim() == "/*INICIO ARREGLO*/")
                    {
                        arreglo = cabecera;
                        arreglo = arreglo + parametro + (char)13 + (char)10;
                    }
                    else
                    {
                        if (parametro.ToString().Trim() != "/*FIN ARREGLO*/")
                        {
                            arreglo = arreglo + parametro + (char)13 + (char)10;
                        }
                        else
                        {
                            resultado = dal.EjecutarConsulta(bd.Cadena(), arreglo);
                            arreglo = "";
                        }
                    }

                    parametro = lee.ReadLine();
                }
                lee.Close();
            }
            catch (Exception err)
            {
                // Send error message.
                MessageBox.Show(err.Message, "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                resultado = 0;
            }
            return resultado;
        }

        public static int EjecutarPrcoedimientosAlmacenados(string archivoSql)
        {
            //Variable que retornara el numero de filas afectadas en la base de datos
            int resultado = 0;
            int resultadoAux = 0;
            Boolean siInsertaArreglo = false;
            StreamReader lee;

            //Objetos para inicializar la consulta
            DataAccessLayer.DAL dal = new DataAccessLayer.DAL();
            ConexionBDCOI bd = new ConexionBDCOI();

            try
            {
                String arreglo = "";
                String parametro = "";

                lee = File.OpenText(archivoSql);

                parametro = lee.ReadLine();
                while (parametro != null)
                {
                    if (parametro.ToString().Trim() == "/*INICIO ARREGLO 1*/")
                    {
                        arreglo = arreglo + parametro + (char)13 + (char)10;
                        siInsertaArreglo = false;
                    }
                    else if (arreglo != "") {
                        if (parametro.ToString().Trim() != "/*FIN ARREGLO 1*/" && !siInsertaArreglo)
                        {
                            arreglo = arreglo + parametro + (char)13 + (char)10;
                        }
                        else
                        {
                            if (parametro.ToString().Trim() == "/*FIN ARREGLO 1*/")
                            {
                                resultado = dal.EjecutarConsultaEscalar(bd.Cadena(), arreglo);
                                arreglo = "";
                                siInsertaArreglo = true;
                                parametro = lee.ReadLine();
                            } 
                        }
                    }

                    if (resultado == 0 && siInsertaArreglo)
                    { 
                        if (parametro != null)
                        {
                            if (parametro.ToString().Trim() == "/*INICIO ARREGLO*/")
                            {
                                arreglo = arreglo + parametro + (char)13 + (char)10;
                            }
                            else
                            {
                                if (parametro.ToString().Trim() != "/*FIN ARREGLO*/")
                                {
                                    arreglo = arreglo + parametro + (char)13 + (char)10;
                                }
                                else
                                {
                                    resultadoAux = dal.EjecutarConsulta(bd.Cadena(), arreglo);
                                    arreglo = "";
                                }
                            }
                        }
                    }

                    parametro = lee.ReadLine();
                }
                lee.Close();
            }
            catch (Exception err)
            {
                // Send error message.
                MessageBox.Show(err.Message, "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
                resultado = 0;
            }
            return resultado;
        }
	}
}
