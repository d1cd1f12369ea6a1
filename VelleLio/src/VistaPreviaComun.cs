using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;

namespace VelleLio
{
    /// <summary>
    /// Lo que las tres vistas previas del menú de ventas (MenuVentaVistaPrevia,
    /// MenuVentaVistaPreviaHeladeria y MenuVentasVistaPrevia) hacen igual: cada formulario le pasa
    /// su grilla, sus botones y sus arreglos.
    /// </summary>
    internal static class VistaPreviaComun
    {
        /// <summary>
        /// Llena los arreglos (desde el índice 1; el 0 queda vacío) con las entradas activas (columna
        /// 4 = "1") cuyo padre (columna 1) es padre: nombre (columna 0), hijo (columna 2, el Tag del
        /// botón) e imagen (columna 10, leída de \\servidor\Imagenes). contador queda en la cantidad
        /// de entradas; más de 199 desbordan los arreglos. Una entrada sin imagen deja la imagen en
        /// null, con lo que su texto se centra en el botón.
        /// </summary>
        public static void ArmaMenu(DataTable tabla, DataTable servidor, string padre, out int contador, out Bitmap[] imagen, out string[] nombre, out string[] hijo)
        {
            contador = 0;
            imagen = new Bitmap[200];
            nombre = new string[200];
            hijo = new string[200];

            for (int i = 1; i <= tabla.Rows.Count; i++)
            {
                if (tabla.Rows[i - 1][1].ToString() == padre && tabla.Rows[i - 1][4].ToString() == "1")
                {
                    nombre[contador + 1] = tabla.Rows[i - 1][0].ToString();
                    if (tabla.Rows[i - 1][10].ToString() != "")
                    {
                        // Image.FromFile falla si el archivo no está.
                        String ruta = "\\\\" + servidor.Rows[0][0].ToString() + "\\Imagenes\\" + tabla.Rows[i - 1][10].ToString();
                        // Los nombres de 12 letras o más llevan la imagen más baja (75x53 en vez de
                        // 75x63), para dejar lugar al texto.
                        if (nombre[contador + 1].Length < 12)
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ruta), 75, 63);
                        else
                            imagen[contador + 1] = new Bitmap(Image.FromFile(ruta), 75, 53);
                    }
                    hijo[contador + 1] = tabla.Rows[i - 1][2].ToString();
                    contador++;
                }
            }
        }

        /// <summary>
        /// Returns column 8 of the first row whose column 2 equals padre when LocalLLevar is set,
        /// otherwise column 11. Returns "" when no row matches.
        /// </summary>
        public static string ArmaTablaconDatos(DataTable dt, string padre, bool LocalLLevar)
        {
            int Col = 0;
            if (LocalLLevar) Col = 8;
            else Col = 11;
            string productos = "";
            for (int i = 1; i <= dt.Rows.Count; i++)
            {
                if (dt.Rows[i - 1][2].ToString() == padre)
                {
                    productos = dt.Rows[i - 1][Col].ToString();
                    break;
                }
            }
            return productos;
        }

        /// <summary>
        /// Pone en los botones desde..hasta las entradas de los arreglos a partir de la entrada
        /// primera. Con imagen el texto va abajo; sin ella, centrado. Una entrada vacía deja el texto
        /// en "", y OcultaVacios esconde luego ese botón.
        /// </summary>
        public static void ConstruyeBotones(ArrayControles<Button> btn, int desde, int hasta, int primera, Bitmap[] imagen, string[] nombre, string[] hijo)
        {
            for (int i = desde; i <= hasta; i++)
            {
                int k = primera + i - desde;
                PonBoton(btn[i], nombre[k], imagen[k] != null ? ContentAlignment.BottomCenter : ContentAlignment.MiddleCenter, imagen[k], hijo[k]);
            }
        }

        public static void PonBoton(Button boton, string texto, ContentAlignment alineacion, Bitmap imagen, string hijo)
        {
            boton.Text = texto;
            boton.TextAlign = alineacion;
            boton.Image = imagen;
            boton.ImageAlign = ContentAlignment.TopCenter;
            boton.Tag = hijo;
        }

        /// <summary>Muestra los botones desde..hasta.</summary>
        public static void MuestraBotones(ArrayControles<Button> btn, int desde, int hasta)
        {
            for (int i = desde; i <= hasta; i++) btn[i].Visible = true;
        }

        /// <summary>Esconde los botones desde..hasta que quedaron sin texto; los demás siguen como estaban.</summary>
        public static void OcultaVacios(ArrayControles<Button> btn, int desde, int hasta)
        {
            for (int i = desde; i <= hasta; i++)
            {
                if (btn[i].Text == "") btn[i].Visible = false;
            }
        }

        /// <summary>
        /// Column indexes here are read by number elsewhere: 5 for the total, 6 and 7 for voucher
        /// codes, 19 for ICE. Reordering columns changes what those reads get.
        /// </summary>
        public static void ConstruyeGrilla(Grid grid1)
        {
            // Column 0 is collapsed to width 0. Columns 1, 6 to 12 and 14 to 20 are hidden below.
            grid1.Column(0).Width = 0;
            grid1.Cell(0, 1).Text = "Codigo";
            grid1.Cell(0, 2).Text = "Cant.";
            grid1.Cell(0, 3).Text = "Descripción";
            grid1.Cell(0, 4).Text = "Precio Unit.";
            grid1.Cell(0, 5).Text = "Debe";
            grid1.Cell(0, 6).Text = "Cod Referencia";
            grid1.Cell(0, 7).Text = "Cod Vale";
            grid1.Cell(0, 8).Text = "Presa";
            grid1.Cell(0, 9).Text = "Soda";
            grid1.Cell(0, 10).Text = "Producto";
            grid1.Cell(0, 11).Text = "Local/LLevar";
            grid1.Cell(0, 12).Text = "Extras";
            grid1.Cell(0, 13).Text = "nit";

            // Parar PEDIDOS A DISTANCIA //            
            grid1.Cell(0, 14).Text = "nroComboEspecial";
            grid1.Cell(0, 15).Text = "nivelCombo";
            grid1.Cell(0, 16).Text = "nroComboEspecial2";
            grid1.Cell(0, 17).Text = "Mayor/Unitario";
            grid1.Cell(0, 18).Text = "EquivalenciaDetalle";
            grid1.Cell(0, 19).Text = "MontoIce";
            grid1.Cell(0, 20).Text = "IceProductoEquival";
            

            grid1.Column(2).Width = 40;
            grid1.Column(3).Width = 245;
            grid1.Column(4).Width = 75;
            grid1.Column(5).Width = 75;
            grid1.Column(1).Visible = false;
            grid1.Column(6).Visible = false;
            grid1.Column(7).Visible = false;
            grid1.Column(8).Visible = false;
            grid1.Column(9).Visible = false;
            grid1.Column(10).Visible = false;
            grid1.Column(11).Visible = false;
            grid1.Column(12).Visible = false;

            //parav pedidos a distancia//
            grid1.Column(14).Visible = false;
            grid1.Column(15).Visible = false;
            grid1.Column(16).Visible = false;
            grid1.Column(17).Visible = false;
            grid1.Column(18).Visible = false;
            grid1.Column(19).Visible = false;
            grid1.Column(20).Visible = false;
            grid1.Column(2).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = FlexCell.AlignmentEnum.RightCenter;
            grid1.Column(19).Alignment = FlexCell.AlignmentEnum.RightCenter;

            grid1.Cell(0, 4).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = FlexCell.AlignmentEnum.CenterCenter;
            grid1.Refresh();
        }

        /// <summary>
        /// Returns the last grid row with the same product (column 1), take-away mode (11), special
        /// combo (14), combo level (15) and, unless tipoPrecioDetalle is null, price type (17).
        /// Returns 0 when there is none. Row 0 is the header and is skipped.
        /// </summary>
        public static int BuscaRepetidos(Grid grid1, string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            int sw = 0;
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 1).Text == Producto && grid1.Cell(i, 11).Text == llevar && grid1.Cell(i, 14).Text == nroComboEspecial && grid1.Cell(i, 15).Text == nivelcombo && (tipoPrecioDetalle == null || grid1.Cell(i, 17).Text == tipoPrecioDetalle))
                {
                    sw = i;
                }
            }
            return sw;
        }

        /// <summary>
        /// Turns each comma into " -", so "2 PAPAS, 1 SODA" becomes "2 PAPAS - 1 SODA", the form
        /// SeparaExtras expects.
        /// </summary>
        public static String ConvierteCadena(String cadena)
        {
            String Completo = "";
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == ",")
                    Completo = Completo + " -";
                else
                    Completo = Completo + cadena.Substring(i, 1);
            }
            return Completo;
        }

        /// <summary>
        /// Returns stock for each item row, skipping rows whose product has no required supplies.
        /// It stops at the first row whose increment reports false, so later rows are not returned
        /// and no error is raised.
        /// </summary>
        public static void DevuelveProductosnoVendidos(Grid grid1, MenuVentasControlador Menu3)
        {
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                // Column 2 holds the quantity, read as a double, and column 1 holds the product
                // code.
                DataTable dt = Menu3.ObtieneInsumosNecesariosSinCondicion(Funciones.TipoDouble(grid1.Cell(x, 2).Text), grid1.Cell(x, 1).Text);
                if (dt.Rows.Count > 0)
                {
                    bool cons = Menu3.IncrementainsumosdeStockInsumoSaldoActual(Funciones.TipoDouble(grid1.Cell(x, 2).Text), grid1.Cell(x, 1).Text);
                    if (!cons) return;
                }
            }
        }

        /// <summary>
        /// Guarda las líneas de la venta en curso del cajero (productos acumulados), borrando
        /// antes las que tenía; con la grilla vacía solo borra.
        /// </summary>
        public static void InsertaProductosAcumulados(Grid grid1, InicioFacturacionControlador IFacturacion, FacturarControlador FacControlador)
        {
            DataTable productos = new DataTable();
            productos.Columns.Add("COD_PRODUCTO");
            productos.Columns.Add("CANTIDAD", typeof(double));
            productos.Columns.Add("DESCRIPCION");
            productos.Columns.Add("PRECIO", typeof(double));
            productos.Columns.Add("SUBTOTAL", typeof(double));
            for (int i = 1; i <= grid1.Rows - 1; i++)
                productos.Rows.Add(grid1.Cell(i, 1).Text, Funciones.TipoDouble(grid1.Cell(i, 2).Text), grid1.Cell(i, 3).Text,
                    Funciones.TipoDouble(grid1.Cell(i, 4).Text), Funciones.TipoDouble(grid1.Cell(i, 5).Text));
            IFacturacion.LimpiaProductosAcumulados(Principal.idUsuarioPrincipal);
            if (productos.Rows.Count > 0)
                FacControlador.InsertaProductosAcumulados(Principal.idUsuarioPrincipal, productos);
        }

        /// <summary>
        /// Colorea la línea según dónde se consume y guarda ese destino en la columna 11: local ("L")
        /// en negro sobre azul, para llevar ("P") en blanco sobre rojo; la descripción en cursiva.
        /// </summary>
        public static void PintaFila(Grid grid1, int fila, bool LocalLLevar)
        {
            Color letra = LocalLLevar ? Color.Black : Color.White;
            Color fondo = LocalLLevar ? Color.DodgerBlue : Color.Red;
            for (int c = 1; c <= 5; c++) grid1.Cell(fila, c).ForeColor = letra;
            for (int c = 1; c <= 5; c++) grid1.Cell(fila, c).BackColor = fondo;
            grid1.Cell(fila, 3).Font = new Font(grid1.Font, FontStyle.Italic);
            grid1.Cell(fila, 11).Text = LocalLLevar ? "L" : "P";
        }

        /// <summary>Quita las comas de miles de un monto con formato (copiado de Facturar).</summary>
        public static string QuitarComas(string num)
        {
            string rpta = "";
            for (int i = 1; i <= num.Length; i++)
            {
                if (num.Substring(i - 1, 1) != ",")
                {
                    rpta += num.Substring(i - 1, 1);
                }
            }
            return rpta;
        }

        /// <summary>
        /// Splits text built by ConvierteCadena at each "-" and skips the character after it. For
        /// example, "2 PAPAS - 1 SODA" gives "2 PAPAS " and "1 SODA". Entries start at index 1 and
        /// contCompleto ends one past the last. More than 98 parts overflow the arrays, and empty
        /// text yields none.
        /// </summary>
        public static void SeparaExtras(String cadena, out int contCompleto, out String[] Completo, out String[] Cantidad, out String[] Nombre)
        {
            int posini = 0;
            String cadenaaux = "";
            contCompleto = 1;
            Completo = new String[100];
            Cantidad = new String[100];
            Nombre = new String[100];
            bool flag;
            for (int i = 0; i <= cadena.Length - 1; i++)
            {
                if (cadena.Substring(i, 1) == "-")
                {
                    cadenaaux = cadena.Substring(posini, i - posini);
                    Completo[contCompleto++] = cadenaaux;
                    posini = i + 2;
                }
                if (i == (cadena.Length - 1) && posini <= i + 1)
                {
                    cadenaaux = cadena.Substring(posini, i - posini + 1);
                    Completo[contCompleto++] = cadenaaux;
                }
            }
            flag = true;
            for (int j = 1; j <= contCompleto - 1; j++)
            {
                cadenaaux = Completo[j];
                for (int k = 0; k <= cadenaaux.Length - 1; k++)
                {
                    // A part not starting with a digit is taken as quantity 1 with the whole part
                    // as its name. Otherwise the digits up to the first space are the quantity and
                    // the rest is the name. A digit-led part with no space leaves both null.
                    char c = Convert.ToChar(cadenaaux.Substring(0, 1));
                    if (!Char.IsNumber(c))
                    {
                        Cantidad[j] = "1";
                        Nombre[j] = Completo[j];
                        break;
                    }
                    else
                    {
                        if ((cadenaaux.Substring(k, 1) == " ") && (flag))
                        {
                            Cantidad[j] = cadenaaux.Substring(0, k);
                            Nombre[j] = cadenaaux.Substring(k + 1, cadenaaux.Length - (k + 1));
                            break;
                        }
                    }
                }
            }

        }

        /// <summary>Suma los valores de la columna en las filas de la grilla (copiado de FacturarMesas).</summary>
        public static double SumaColumna(Grid grid, int columna)
        {
            double total = 0;
            for (int i = 1; i <= grid.Rows - 1; i++)
            {
                total = total + grid.Cell(i, columna).DoubleValue;
            }
            total = Funciones.TipoDouble(Convert.ToString(total));
            return total;
        }

        /// <summary>Suma los números de un texto de agregados ("2 pierna, 1 ala" da 3).</summary>
        public static int SumaNumerosdeCadena(string cadena)
        {
            int suma = 0;
            string numero = "";
            foreach (char c in cadena + " ")
            {
                if (char.IsDigit(c))
                    numero += c;
                else if (numero != "")
                {
                    suma += Convert.ToInt32(numero);
                    numero = "";
                }
            }
            return suma;
        }

        /// <summary>
        /// Compara lo elegido en el combo especial codigoPadre (líneas de nivel 2 bajo codigoPadre2)
        /// con la cantidad del combo (línea de nivel 1, que queda en cantidadCE; 0 sin ella).
        /// Las líneas de codigoProducto no cuentan y en su lugar se suma cantidadProducto, para probar
        /// una cantidad nueva de ese producto: con un combo de 4 y otros productos en 2, pasa 2 y no
        /// 3. Con codigoProducto null cuentan todas; un combo justo lleno pasa (&lt;=).
        /// </summary>
        public static bool ValidaCantidadComboEspecial(Grid grid1, string codigoPadre, string codigoPadre2, double cantidadProducto, string codigoProducto, out double cantidadCE)
        {
            bool cantidadPermitida = false; double cantidadItems = 0;
            cantidadCE = 0;

            //cantidad total combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "1")
                {
                    cantidadCE = Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //cantidad items del combo especial
            for (int i = 1; i <= grid1.Rows - 1; i++)
            {
                if (grid1.Cell(i, 14).Text == codigoPadre && grid1.Cell(i, 15).Text == "2" && grid1.Cell(i, 16).Text == codigoPadre2 && (codigoProducto == null || grid1.Cell(i, 1).Text != codigoProducto))
                {
                    cantidadItems += Convert.ToDouble(grid1.Cell(i, 2).Text);
                }
            }
            //se realiza la validacion
            if (cantidadItems + cantidadProducto <= cantidadCE)
                cantidadPermitida = true;
            return cantidadPermitida;
        }
    }
}
