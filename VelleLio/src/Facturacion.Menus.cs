/*
 * Builds the sales screen's product menus and the order grid, and looks up rows already in that
 * grid. ArmaMenuPrincipal and ArmaMenuSecundario fill 1-based name, image and child-code arrays
 * from the menu table (the ice-cream variant when Principal.WL_HELADERIA is set).
 * ConstruccionMenuPrincipal and ConstruccionMenuSecundario then copy one page of those arrays onto
 * the shared _ArrayBtn buttons, so the Arma method must run first. Buttons 0–4 are main, 5–29
 * secondary, 30–39 combo and 40–44 special combo. ConstruyendoGrilla fixes grid1's column layout,
 * which the row lookups depend on, and SeparaExtras splits an extras string into quantities and
 * names.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using BusinessLogic;
using CommonClass;
using FlexCell;
namespace VelleLio
{
    public partial class Facturacion : Form
    {
        private DataTable PantallasParaProductos(string codigo, string codPuntoVenta)
        {
            // Passes the product code and point-of-sale code to the billing controller and returns
            // its table as is.
            return _FacturarControlador.oobtienePantallasdeProducto(codigo, codPuntoVenta);
        }
        private void valesSSIS()
        {
            // Reads the branch row for _CodSucursal and takes its column 3 as the package path; an
            // empty result makes Rows[0] throw before any package runs.
            succontrol = new SucursalesControlador();
           var  objetoTablaPantalla=succontrol.FiltrardatosSucursales(_CodSucursal,true);
            var  ruta_paquetessis = objetoTablaPantalla.Rows[0][0 + 3].ToString();

            object ret = null;
            // invocacion del ssis
            if (Principal.WL_PAQUETE)
            {
                // The package runs only when Principal.WL_PAQUETE is set, and Principal.WL_FTP
                // picks which of the two package names is passed.
                if (Principal.WL_FTP)
                    ret = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", ruta_paquetessis);
                else
                {
                    ret = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", ruta_paquetessis);
                  
                }

            }
            // fin de invocacion del ssis
        }
        private void valesSSISFTP()
        {
            // Same steps as valesSSIS: despite the name, the FTP package is chosen only by
            // Principal.WL_FTP, not by calling this method.
            succontrol = new SucursalesControlador();
            var objetoTablaPantalla = succontrol.FiltrardatosSucursales(_CodSucursal, true);
            var ruta_paquetessis = objetoTablaPantalla.Rows[0][0 + 3].ToString();
            object ret = null;
            // invocacion del ssis
            if (Principal.WL_PAQUETE)
            { 
                if (Principal.WL_FTP)
                    ret = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSISFTP", ruta_paquetessis);
                else
                    ret = _FacturarControlador.ejecutaSSISValesCanjeados("valesCanjeadosSSIS", ruta_paquetessis);


            }
            // fin de invocacion del ssis
        }

        /// <summary>
        /// Splits on "-" into _Completo, then splits each part into a leading count and a name. For
        /// "2 coca - papas": parts "2 coca " and "papas", counts "2" and "1", names "coca "
        /// (trailing space kept) and "papas".
        /// </summary>
        private void SeparaExtras(string cadena)
        {
            //Metodo que separa el string enviando desde VENTAS de los productos EXTRAS

            int ck = 0;
            string var = "";

            // Slot 0 is never used; after the loop _ContCompleto is one past the last part, and
            // the 100-slot arrays hold at most 99 parts.
            _ContCompleto = 1;

            _Completo = new string[100];
            _ArrayCantidad = new string[100];
            _ArrayNombreExtras = new string[100];

            // recorriendo toda la cadena para extraer los extras que contiene
            for (int f = 0; f <= cadena.Length - 1; f++)
            {

                // Each dash closes the part that started at ck.
                if (cadena.Substring(f, 1) == "-")
                {
                    // extrae en variable
                    var = cadena.Substring(ck, f - ck);
                    // se guarda en un array
                    _Completo[_ContCompleto] = var;
                    _ContCompleto += 1;
                    // Skips the dash and the one character after it, so separators are expected as
                    // "- "; the space before the dash stays at the end of the previous part.
                    ck = f + 2;

                }

                // ultimo separador de extra
                if (f == cadena.Length - 1 && ck <= f + 1)
                {
                    // extrae el extra
                    var = cadena.Substring(ck, f - ck + 1);
                    // lo guarda en el array
                    _Completo[_ContCompleto] = var;
                    // When the string ends with "-", ck is already past the end and this last-part
                    // block is skipped, so no empty part is added.
                    _ContCompleto += 1;
                }


            } 
            // Se separa si hay extra en la cantidad separado by -
            bool entra;
            // Never changes, so the space test below depends only on the character.
            entra=true;
            // Walks parts 1.._ContCompleto-1, the same 1-based range filled above.
            for (int i = 1; i <= _ContCompleto - 1; i++)
            {
                // An empty part skips the inner loop and leaves both arrays null at i.
                var = _Completo[i];

                //Del sub string hasta el primer espacio encontrado se tiene la cantidad de extras
                // que va despues del primer -
                // ejemplo   1 coca formosa - cantidad exacta wapuco

                for (int a = 0; a <= var.Length - 1; a++)
                {
                    // Always the first character, whatever a is, so the non-numeric test settles
                    // the whole part on the first pass.
                    char c = Convert.ToChar(var.Substring(0, 1));

                    //si no el primer caracter del siguiente -  xx coca xxxx no es numero colocar como uno
                    // por algun descuido del usuario
                    if (!char.IsNumber(c))
                    {
                        // A part with no leading digit counts as one unit and keeps its full text
                        // as the name.
                        _ArrayCantidad[i] = "1";
                        _ArrayNombreExtras[i] = _Completo[i];
                        break;
                    }

                    // si la cantidad es numerica
                    if (var.Substring(a, 1) == " " & entra)
                    {
                        // ponemos la cantidad de extras en la grilla
                        _ArrayCantidad[i] = var.Substring(0, a);
                        // ponemos en otro array el nombre del extra buscado
                        _ArrayNombreExtras[i] = var.Substring(a + 1, var.Length - (a + 1));
                        // The count is everything before the first space, e.g. "12 aros" gives
                        // "12" and "aros"; a numeric part with no space leaves both arrays null at
                        // i.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces each comma with " -" and copies other characters; "a,b" becomes "a -b", and an
        /// empty input returns "".
        /// </summary>
        private string ConvierteCadena(string cadena)
        {
            string var;
            var = "";

            for (int f = 0; f <= cadena.Length - 1; f++)
            {

                if (cadena.Substring(f, 1) == ",")
                    var = var + " -";
                else
                    var = var + cadena.Substring(f, 1);

            } 

            return var;

        }


        /// <summary>
        /// Sets headers for columns 1–20 and hides column 0 by zero width. Only Cant., Descripción,
        /// Precio Unit., Debe and nit stay visible; the hidden columns hold the code, service type,
        /// combo numbers and M/U flag that the lookups below compare.
        /// </summary>
        private void ConstruyendoGrilla()
        {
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
            grid1.Column(14).Visible = false;
            grid1.Column(15).Visible = false;
            grid1.Column(16).Visible = false;
            grid1.Column(17).Visible = false;
            grid1.Column(18).Visible = false;
            grid1.Column(19).Visible = false;
            grid1.Column(20).Visible = false;

            grid1.Column(2).Alignment = AlignmentEnum.CenterCenter;
            grid1.Column(4).Alignment = AlignmentEnum.RightCenter;
            grid1.Column(5).Alignment = AlignmentEnum.RightCenter;
            grid1.Column(19).Alignment = AlignmentEnum.RightCenter;

            // Centers the two price headers although their columns are right-aligned.
            grid1.Cell(0, 4).Alignment = AlignmentEnum.CenterCenter;
            grid1.Cell(0, 5).Alignment = AlignmentEnum.CenterCenter;         

            grid1.Refresh();
        }

        /// <summary>
        /// Keeps rows whose column 1 equals padre and column 4 is "1", storing column 0 as name,
        /// column 2 as child code and, when column 10 has a path, a scaled image. Entries start at
        /// index 1, leaving slot 0 empty, which the page arithmetic in ConstruccionMenuPrincipal
        /// expects.
        /// </summary>
        private void ArmaMenuPrincipal(string padre)
        {
            DataTable objTabla = null;
            if (Principal.WL_HELADERIA)
            {
                objTabla = _MenuVentasControlador.ObtieneTablaMenuVentasHeladeriaAgencia();
            }
            else
            {
               objTabla = _MenuVentasControlador.ObtieneTablaMenuVentas();
            } 

            var objTabla2=_MenuVentasControlador.ObtieneServidor();

            _Contador = 0;
            // At most 199 entries fit, because index 0 is skipped.
            _ArrayImagen = new Bitmap[200];
            _ArrayNombre = new string[200];
            _ArrayHijo = new string[200];
            string rutaServidor;
            // Se llena los controles con todo lo que tenga el padre    
            for (int x = 1; x <= objTabla.Rows.Count; x++)
            {
                if (objTabla.Rows[x - 1][1].ToString() == padre & objTabla.Rows[x - 1][4].ToString() == "1")
                {
                    // Image.FromFile throws when the path in column 10 cannot be loaded, so one
                    // bad path stops the whole menu build.
                    if (objTabla.Rows[x - 1][10].ToString() != "")
                    {
                        _ArrayNombre[_Contador + 1] = objTabla.Rows[x - 1][0].ToString();
                        rutaServidor = objTabla.Rows[x - 1][10].ToString();
                        // si el largo del texto es menor que 12 agrandar mas la imagen
                        if (_ArrayNombre[_Contador + 1].Length >= 12)
                            // En el arreglo se pone la imagen
                            _ArrayImagen[_Contador+1] = new Bitmap(Image.FromFile(rutaServidor), 75, 53);
                        else
                            // En el arreglo se pone la imagen
                            _ArrayImagen[_Contador + 1] = new Bitmap(Image.FromFile(rutaServidor), 75, 63);

                        _ArrayHijo[_Contador + 1] = objTabla.Rows[x - 1][2].ToString();
                    }
                    else
                    {
                        _ArrayNombre[_Contador + 1] = objTabla.Rows[x - 1][0].ToString();
                        _ArrayHijo[_Contador + 1] = objTabla.Rows[x - 1][2].ToString();
                    }
                    _Contador += 1;
                }

            } 
        }
        /// <summary>
        /// Same filter and layout as ArmaMenuPrincipal, written to the second set of arrays that
        /// feed buttons 5–29.
        /// </summary>
        private void ArmaMenuSecundario(string padre)
        {
            DataTable objTabla = null;
            if (Principal.WL_HELADERIA)
            {
                objTabla = _MenuVentasControlador.ObtieneTablaMenuVentasHeladeriaAgencia();
            }
            else
            {
                objTabla = _MenuVentasControlador.ObtieneTablaMenuVentas();
            }

            var objTabla2 = _MenuVentasControlador.ObtieneServidor();

            _Contador2 = 0;
            _ArrayImagen2 = new Bitmap[200];
            ArrayNombre2 = new string[200];
            _ArrayHijo2 = new string[200];
            string rutaServidor;

            for (int x = 1; x <= objTabla.Rows.Count; x++)
            {
                if (objTabla.Rows[x - 1][1].ToString() == padre & objTabla.Rows[x - 1][4].ToString() == "1")
                {
                    if (objTabla.Rows[x - 1][10].ToString() != "")
                    {
                        ArrayNombre2[_Contador2 + 1] = objTabla.Rows[x - 1][0].ToString();
                        rutaServidor = objTabla.Rows[x - 1][10].ToString();
                        // si el largo del texto es menor que 12 agrandar mas la imagen
                        if (ArrayNombre2[_Contador2 + 1].Length >= 12)
                            // En el arreglo se pone la imagen
                            _ArrayImagen2[_Contador2 + 1] = new Bitmap(Image.FromFile(rutaServidor), 75, 53);
                        else
                            // En el arreglo se pone la imagen
                            _ArrayImagen2[_Contador2 + 1] = new Bitmap(Image.FromFile(rutaServidor), 75, 63);

                        _ArrayHijo2[_Contador2 + 1] = objTabla.Rows[x - 1][2].ToString();
                    }
                    else
                    {
                        ArrayNombre2[_Contador2 + 1] = objTabla.Rows[x - 1][0].ToString();
                        _ArrayHijo2[_Contador2 + 1] = objTabla.Rows[x - 1][2].ToString();
                    }
                    _Contador2 += 1;
                }

            } 
        }

        /// <summary>
        /// Returns column 8 when LocalLLevar is true, otherwise column 11, from the first row whose
        /// column 2 equals padre; "" when no row matches.
        /// </summary>
        private string ArmaTablaconDatos(string padre)
        {
            int a = 0;
            if (LocalLLevar)
                a = 8;
            else
                a = 11;
            DataTable objTabla=null;
            if (Principal.WL_HELADERIA)
            {
                objTabla=_MenuVentasControlador.ObtieneTablaMenuVentasHeladeriaAgencia();
            }
            else
            {
                objTabla= _MenuVentasControlador.ObtieneTablaMenuVentas();
            }

            string exit = "";

            for (int x = 1; x <= objTabla.Rows.Count; x++)
            {
                if (objTabla.Rows[x - 1][2].ToString() == padre)
                {
                    exit = objTabla.Rows[x - 1][a].ToString();
                    break;
                }
            } 

            return exit;
        }



        /// <summary>
        /// Shows page p = trackBar1.Value on buttons 0–4 as entries 5p-4..5p; with value 2, buttons
        /// 0–4 get entries 6–10. A value of 0 gives a negative index, and above 39 it passes the
        /// 200-slot arrays.
        /// </summary>
        private void ConstruccionMenuPrincipal()
        {

            for (int a = 0; a <= 4; a++)
            {
                if (_ArrayImagen[5 * trackBar1.Value - 4 + a] != null)
                {
                    _ArrayBtn[a].Text = _ArrayNombre[5 * trackBar1.Value - 4 + a];
                    _ArrayBtn[a].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[a].Image = _ArrayImagen[5 * trackBar1.Value - 4 + a];
                    _ArrayBtn[a].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[a].Tag = _ArrayHijo[5 * trackBar1.Value - 4 + a];

                }
                else
                {
                    // An entry with no image shows its text centered; an unfilled slot gives empty
                    // text, which DesapareceBotones2 uses to hide the button.
                    _ArrayBtn[a].Text = _ArrayNombre[5 * trackBar1.Value - 4 + a];
                    _ArrayBtn[a].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[a].Image = null;
                    _ArrayBtn[a].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[a].Tag = _ArrayHijo[5 * trackBar1.Value - 4 + a];
                }

            } 
        }
        /// <summary>
        /// Page t = _TrackBar maps button a to entry 25t-24+(a-5); t=1 fills buttons 5–29 with
        /// entries 1–25, and t=2 with 26–50. With 200 slots, t must stay between 1 and 7.
        /// </summary>
        private void ConstruccionMenuSecundario()
        {
            for (int a = 5; a <= 29; a++)
            {
                if (_ArrayImagen2[25 * _TrackBar - 24 + a - 5] != null)
                {
                    _ArrayBtn[a].Text = ArrayNombre2[25 * _TrackBar - 24 + a - 5];
                    _ArrayBtn[a].TextAlign = ContentAlignment.BottomCenter;
                    _ArrayBtn[a].Image = _ArrayImagen2[25 * _TrackBar - 24 + a - 5];
                    _ArrayBtn[a].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[a].Tag = _ArrayHijo2[25 * _TrackBar - 24 + a - 5];
                }
                else
                {
                    _ArrayBtn[a].Text = ArrayNombre2[25 * _TrackBar - 24 + a - 5];
                    _ArrayBtn[a].TextAlign = ContentAlignment.MiddleCenter;
                    _ArrayBtn[a].Image = null;
                    _ArrayBtn[a].ImageAlign = ContentAlignment.TopCenter;
                    _ArrayBtn[a].Tag = _ArrayHijo2[25 * _TrackBar - 24 + a - 5];
                }
            }
        }

        /// <summary>
        /// Shows all main buttons so that DesapareceBotones2, run afterwards, can hide only the
        /// empty ones.
        /// </summary>
        private void ApareceBotones2()
        {
            for (int a = 0; a <= 4; a++)
            {
                _ArrayBtn[a].Visible = true;
            } 
        }

        /// <summary>
        /// Hides only; a button with text that was hidden earlier stays hidden unless
        /// ApareceBotones2 runs first.
        /// </summary>
        private void DesapareceBotones2()
        {
            for (int a = 0; a <= 4; a++)
            { 
                if (_ArrayBtn[a].Text == "")
                    _ArrayBtn[a].Visible = false;
            } 
        }

        /// <summary>
        /// Handlers are added with +=, so a second call would attach each one again and every click
        /// would run it twice.
        /// </summary>
        private void asignarEventos()
        {
            for (int a = 0; a <= 4; a++)
                _ArrayBtn[a].Click += Button_Click1;
            for (int a = 5; a <= 29; a++)
                _ArrayBtn[a].Click += Button_Click2;
            for (int a = 30; a <= 39; a++)
                _ArrayBtn[a].Click += Button_ClickKombo;
            for (int a = 40; a <= 44; a++)
                _ArrayBtn[a].Click += Button_ClickKomboEspecial;
        }

        /// <summary>
        /// Resets buttons 0–39; the special-combo buttons 40–44 are reset only by
        /// LimpiaColorBotones4.
        /// </summary>
        private void LimpiaColorBotones()
        {
            for (int a = 0; a <= 4; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;
            for (int a = 5; a <= 29; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;
            for (int a = 30; a <= 39; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;
          
        }

        /// <summary>
        /// Resets secondary and combo buttons, leaving the main-menu highlight.
        /// </summary>
        private void LimpiaColorBotones2()
        {
            for (int a = 5; a <= 29; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;
            for (int a = 30; a <= 39; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;
        }

        /// <summary>
        /// Resets only the combo buttons 30–39.
        /// </summary>
        private void LimpiaColorBotones3()
        {
            for (int a = 30; a <= 39; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;

        }

        /// <summary>
        /// Resets only the special-combo buttons 40–44.
        /// </summary>
        private void LimpiaColorBotones4()
        {
            for (int a = 40; a <= 44; a++)
                _ArrayBtn[a].BackColor = DefaultBackColor;

        }

        /// <summary>
        /// Shows all 25 secondary buttons so that DesapareceBotones can then hide those without
        /// text.
        /// </summary>
        private void ApareceBotones()
        {
            for (int a = 5; a <= 29; a++)
            {
                _ArrayBtn[a].Visible = true;
            }  
        }

        /// <summary>
        /// Hides secondary buttons whose text is empty, such as slots past the end of the current
        /// page's entries.
        /// </summary>
        private void DesapareceBotones()
        {
            for (int a = 5; a <= 29; a++)
            { 
                if (_ArrayBtn[a].Text == "")
                    _ArrayBtn[a].Visible = false;
            } 
        }



        /// <summary>
        /// Sets the four shared flags for Producto. Row 0 is the header, so the scan starts at 1;
        /// for each matching row, column 17 ("M" or "U") sets the wholesale/unit flags, later
        /// matches overwriting earlier ones.
        /// </summary>
        private void validaProductoGrilla(string Producto)
        {
            Existeninguno = true;
            ExisteProdMay = false;
            ExisteProdUni = false;
            ExisteProdNoInsertar = false;

            // validaciones  para que solo existan productos en unidades y mayoristas, no en ambos a la vez
            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                if (grid1.Cell(x, 1).Text == Producto)
                {
                    Existeninguno = false;

                    ExisteProdMay = grid1.Cell(x, 17).Text == "M";
                    ExisteProdUni = grid1.Cell(x, 17).Text == "U";

                    bool cantmayorista;
                    cantmayorista = Convert.ToDouble(txtCantMayorista.Text) > 0;

                    bool cantunitaria;
                    cantunitaria = Convert.ToDouble(txtCantUnitaria.Text) > 0;

                    // Example: a row for the product marked "M" while txtCantUnitaria holds "2"
                    // sets ExisteProdNoInsertar, blocking a mix of wholesale and unit lines.
                    if ((ExisteProdMay && cantunitaria) || (ExisteProdUni && cantmayorista))
                    {
                        ExisteProdNoInsertar = true;
                        // Setting x to the row count ends the loop after this row, so the flags
                        // reflect the first conflicting row.
                        x = grid1.Rows;
                    }

                }
            } 
        }

        //Busca si el producto ya existe en grilla, a que tipo pertenece.
        private int BuscaRepetidos(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle)
        {
            // Returns the last row matching product, service type, combo number, combo level and
            // price type; 0 means none, since row 0 is the header.
            int var = 0;

            for (int x = 1; x <= grid1.Rows - 1; x++)
            {
                if (grid1.Cell(x, 1).Text == Producto && grid1.Cell(x, 11).Text == llevar && grid1.Cell(x, 14).Text == nroComboEspecial && grid1.Cell(x, 15).Text == nivelcombo && grid1.Cell(x, 17).Text == tipoPrecioDetalle)
                {
                    var = x;
                }
            }

            return var;
        }
        
        private int BuscaRepetidosSabores(string Producto, string llevar, string nroComboEspecial, string nivelcombo, string tipoPrecioDetalle, string nroComboEspecialHijo)
        {
            // Same search as BuscaRepetidos with column 16, the second combo number, added; the
            // last matching row wins and 0 means no match.
            var pos = 0;
            for (var x = 1; x <= grid1.Rows - 1; x++)
            {
                if (grid1.Cell(x, 1).Text == Producto && grid1.Cell(x, 11).Text == llevar && grid1.Cell(x, 14).Text == nroComboEspecial && grid1.Cell(x, 15).Text == nivelcombo && grid1.Cell(x, 17).Text == tipoPrecioDetalle && grid1.Cell(x, 16).Text == nroComboEspecialHijo)
                {
                    pos = x;
                }
            }

            return pos;
        }
    }
}
