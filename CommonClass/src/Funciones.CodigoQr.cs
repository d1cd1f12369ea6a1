/*
 * Lists SSIS packages stored in a server's MSDB folder, reads a file into bytes, renders QR codes
 * to image files through ZXing or the ThoughtWorks encoder, picks a QR version number from text
 * length and error level, builds empty DataTable schemas and writes a DataTable to XML. A nested
 * CreaTicket class builds a plain-text receipt about 40 characters wide by appending lines to its
 * public ticket string. Its formatting methods share the private scratch fields max, cort, parte1
 * and parte2, so one instance must be driven by one caller at a time. The three QR generators
 * write to fixed file names and turn any exception into a message box instead of throwing. The
 * table builders and CrearXml are linked by table name: the name set by a builder becomes the XML
 * file name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;
using System.Data;
using ZXing;
using ZXing.Common;
using ZXing.Rendering;
using ZXing.QrCode.Internal;
using ThoughtWorks.QRCode.Codec;
using Microsoft.SqlServer.Dts.Runtime;
using Microsoft.Win32;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using DataAccessLayer;
using Application = Microsoft.SqlServer.Dts.Runtime.Application;

namespace CommonClass
{
    public partial class Funciones
    {
        #region [VARIABLE PUBLICA]
        //VARIABLE PUBLICA PARA EL CONTROL DEL GRABADO EN VENTAS DEL SISTEMA
        private static int colorFondoQR = System.Drawing.Color.FromArgb(255, 255, 255, 255).ToArgb();
        /// <summary>
        /// Both colours are kept as packed ARGB ints and turned back into Color by the two
        /// ThoughtWorks generators. The background above is opaque white and this foreground is
        /// opaque black, both fully opaque because alpha is 255.
        /// </summary>
        private static int colorQR = System.Drawing.Color.FromArgb(255, 0, 0, 0).ToArgb();

        /// <summary>
        /// These are public static fields, so every reader in the program shares one mutable copy,
        /// and assigning a new message, title or button set changes it for all later readers.
        /// </summary>
        public static string MensajeG = "¿Esta seguro de Grabar?";
        public static string TituloG = "Grabación";
        public static MessageBoxButtons BotonesG = MessageBoxButtons.YesNo;

        public static string ciudad = "";
        public static string ciudadSucursal = "";
        #endregion

        #region[FUNCIONES Y METODOS PUBLICOS]
        /// <summary>
        /// Asks the Integration Services runtime for the package infos in the MSDB folder of the
        /// given server and copies their names into a two-column table. The first column is a
        /// running index starting at 0 that counts only kept packages; it is not an id read from
        /// the server. Failures while connecting or reading MSDB are not caught here and reach the
        /// caller.
        /// </summary>
        public static DataTable PaquetesInstalados(string NombreServidor)
        {

            // The table and its columns exist before the server call, so when the server lists
            // nothing the caller still gets a table with both columns and zero rows.
            DataTable resultDT = new DataTable();
            resultDT.Columns.Add("COD_PAQUETE", typeof(short));
            resultDT.Columns.Add("NOMBRE", typeof(string));

            //Folder to look in for the packages.
            string folderName;
            //Instance name {"" for the default instance or InstanceName}.
            string instanceName = NombreServidor;

            // A fresh runtime Application object is created per call; nothing from it is kept
            // after the method returns.
            Microsoft.SqlServer.Dts.Runtime.Application app = new Microsoft.SqlServer.Dts.Runtime.Application();

            // to get to the MSDB by default

            folderName = "MSDB";

            // NombreServidor is passed as the server argument; the folder argument is always the
            // literal MSDB.
            PackageInfos packageList = app.GetDtsServerPackageInfos(folderName, instanceName);

            // With an empty list the header line is not printed and the table is returned with no
            // rows.
            if (packageList.Count > 0)
            {
                // contador only advances when a row is added: for packages A, Data Collector and B
                // the rows are (0, A) and (1, B), with no gap left by the skipped entry.
                int contador = 0;
                Console.WriteLine("Packages stored in MSDB:");

                foreach (PackageInfo package in packageList)
                {
                    // The two names are skipped by ordinal, case-sensitive equality, so an entry
                    // spelled with different case or extra spaces still gets a row.
                    if (package.Name != "Data Collector" && package.Name != "Maintenance Plans")
                    {
                        // contador is an int placed into the column typed short; the DataTable
                        // converts the value when the row is added.
                        resultDT.Rows.Add(contador, package.Name);
                        contador++;
                    }
                }
            }
            return resultDT;

        }

        /// <summary>
        /// Returns the whole file as a byte array sized from the stream length at open time.
        /// FileMode.Open requires the file to exist and throws otherwise; no exception is caught in
        /// this method, so failures reach the caller.
        /// </summary>
        public static byte[] ConversionImagen(string nombrearchivo)
        {
            //Abrimos el archivo
            FileStream fs = new FileStream(nombrearchivo, FileMode.Open);

            //Leemos el archivo en array de bits
            BinaryReader br = new BinaryReader(fs);
            // The length is cast to int for both the array size and the read count, so the method
            // works on files whose length fits in an int.
            byte[] img = new byte[fs.Length];
            br.Read(img, 0, (int)fs.Length);

            //Cerramos el archivo y retornamos la imagen
            br.Close();
            fs.Close();
            return img;
        }

        //VERSIÓN NUEVA PARA IMPRESIÓN DE ETIQUETAS Y PRINT_ORDERS
        public static void generaQR(string txtEncoderContent)
        {

            // Renders txtEncoderContent with ZXing into picEncodedBarCode, then saves that image
            // to a fixed path whose extension chooses the file format. Any exception is shown in a
            // message box and swallowed.
            Bitmap barcodeBitmap = new Bitmap(280, 280);

            // Storing the BitmapRenderer type lets the writer below build its renderer through
            // Activator, so Write returns a Bitmap that can be assigned to a PictureBox image.
            Renderer = typeof(BitmapRenderer);
            try
            {
                // The combo box is never shown or placed on a form; it only gives an indexable
                // list of ZXing's supported formats.
                ComboBox cboEncodingType = new ComboBox();
                foreach (var writer in MultiFormatWriter.SupportedWriters)
                    cboEncodingType.Items.Add(writer);
                // Index 3 picks whatever format sits fourth in MultiFormatWriter.SupportedWriters,
                // so the format depends on that list's order; a list with fewer than four entries
                // makes this assignment throw and lands in the catch.
                cboEncodingType.SelectedIndex = 3;
                // When EncodingOptions is null, fresh options take the picture box's current
                // Height and Width, so the rendered image matches the control's size at call time.
                var writerq = new BarcodeWriter
                {
                    Format = (BarcodeFormat)cboEncodingType.SelectedItem,
                    Options = EncodingOptions
                    ?? new EncodingOptions
                    {
                        Height = picEncodedBarCode.Height,
                        Width = picEncodedBarCode.Width
                        
                    },
                    Renderer = (IBarcodeRenderer<Bitmap>)Activator.CreateInstance(Renderer)
                };

                    // The rendered bitmap is kept only on picEncodedBarCode.Image; the save step
                    // below reads it back from there instead of from a local.
                    picEncodedBarCode.Image = writerq.Write(txtEncoderContent);
                cboEncodingType.Dispose();

                // sPath is fixed to a .bmp name, so with this value the switch always takes the
                // Bmp branch; the other branches matter only if the path is changed.
                if (picEncodedBarCode.Image != null)
                {
                    //VALOR DEFECTO PARA LA 
                    string sPath = "c:\\xmlpos\\factura.bmp";

                    //EXTENSIÓN DE IMAGEN RECUPERADA
                    string exten = Path.GetExtension(sPath).ToLower();
                    // bm1 is a cast of the same Image reference held by picEncodedBarCode, not a
                    // copy, so anything done to bm1 affects the picture box's image.
                    Bitmap bm1 = ((Bitmap)((PictureBox)picEncodedBarCode).Image);

                    // The lower-cased extension picks the format, so .BMP and .bmp behave alike;
                    // any extension not listed falls through to PNG.
                    switch (exten)
                    {


                        case ".bmp":
                            bm1.Save(sPath, System.Drawing.Imaging.ImageFormat.Bmp);
                            break;

                        case ".jpeg":
                        case ".jpg":
                            bm1.Save(sPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                            break;


                        case ".tiff":
                        case ".tif":
                            bm1.Save(sPath, System.Drawing.Imaging.ImageFormat.Tiff);
                            break;

                        // For .svg the text is rendered again by a separate SVG writer with the
                        // same format and options, and its markup is written as UTF-8 text instead
                        // of saving bm1.
                        case ".svg":
                            var svgWriter = new BarcodeWriterSvg
                            {
                                Format = (BarcodeFormat)cboEncodingType.SelectedItem,
                                Options = EncodingOptions
                                ?? new EncodingOptions
                                {
                                    Height = picEncodedBarCode.Height,
                                    Width = picEncodedBarCode.Width
                                }
                            };
                            var svg = svgWriter.Write(txtEncoderContent);
                            File.WriteAllText(sPath, svg.Content, Encoding.UTF8);
                            break;

                        default:
                            bm1.Save(sPath, System.Drawing.Imaging.ImageFormat.Png);
                            break;
                    }

                    // Because bm1 is the picture box's own image, disposing it here leaves
                    // picEncodedBarCode.Image pointing at a disposed bitmap, which must not be
                    // drawn or saved after this call.
                    bm1.Dispose();


                }
            }
            catch (Exception ex)
            {
                // Errors from rendering or saving, such as a missing target folder, are shown to
                // the user and swallowed; the caller gets no return value or flag telling it that
                // no file was written.
                MessageBox.Show("Existe un error en la generacion del codigo QR, consulte con sistemas " + '\n' + ex.Message.ToString(), "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }


        }

        /// <summary>
        /// Encodes TextoQR as UTF-8 with the ThoughtWorks encoder and saves a JPEG named
        /// codigoqr.jpg under ruta. ruta is joined by plain concatenation, so it must end with a
        /// path separator: "C:\out\" gives "C:\out\codigoqr.jpg", while "C:\out" gives
        /// "C:\outcodigoqr.jpg" in the parent folder.
        /// </summary>
        public static void generaQR(string TextoQR, int escala, int nivelCorreccion, string ruta)
        {
            try
            {
                // Only 0 is replaced by 3; a negative scale is passed to the encoder unchanged.
                if (escala == 0)
                {
                    escala = 3;
                }
                QRCodeEncoder encoder = new QRCodeEncoder();
                encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                encoder.QRCodeScale = escala;

                // Only the numbers 7, 15, 25 and 30 choose a level (L, M, Q, H); any other value
                // leaves whatever level the encoder had after construction.
                switch (nivelCorreccion)
                {
                    case 7:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;
                        break;
                    case 15:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                        break;
                    case 25:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.Q;
                        break;
                    case 30:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H;
                        break;
                }

                // Version 0 lets the ThoughtWorks encoder pick the version from the data; the
                // result of AdjustQRVersion is not used here.
                encoder.QRCodeVersion = 0;
                // Colours come from the shared static fields, so changing colorFondoQR or colorQR
                // changes every code drawn by this method and by generaQRYack.
                encoder.QRCodeBackgroundColor = System.Drawing.Color.FromArgb(colorFondoQR);
                encoder.QRCodeForegroundColor = System.Drawing.Color.FromArgb(colorQR);



                // The encoding is passed explicitly, so a character such as ñ becomes two bytes in
                // the code, matching the byte count AdjustQRVersion uses.
                Image image = encoder.Encode(TextoQR, Encoding.UTF8);


                Image a = image;
                // Each call writes the same file name, so two calls with the same ruta leave only
                // the later code in that folder.
                a.Save(ruta + "codigoqr.jpg", ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                // Errors from encoding or saving are shown in a message box and swallowed, so the
                // caller cannot tell whether codigoqr.jpg was written.
                MessageBox.Show("Existe un error en la generacion del codigo QR, consulte con sistemas " + '\n' + ex.Message.ToString(), "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Same steps, defaults and level mapping as the four-argument generaQR; only the output
        /// name codigoqrYack.jpg differs, so both files can sit side by side in one folder without
        /// overwriting each other.
        /// </summary>
        public static void generaQRYack(string TextoQR, int escala, int nivelCorreccion, string ruta)
        {
            try
            {
                // As in generaQR, scale 0 becomes 3 and any other value, negative included, is
                // used unchanged.
                if (escala == 0)
                {
                    escala = 3;
                }
                QRCodeEncoder encoder = new QRCodeEncoder();
                encoder.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                encoder.QRCodeScale = escala;

                // An unmatched nivelCorreccion keeps the encoder's level from construction,
                // exactly as in generaQR.
                switch (nivelCorreccion)
                {
                    case 7:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.L;
                        break;
                    case 15:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                        break;
                    case 25:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.Q;
                        break;
                    case 30:
                        encoder.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.H;
                        break;
                }

                encoder.QRCodeVersion = 0;
                encoder.QRCodeBackgroundColor = System.Drawing.Color.FromArgb(colorFondoQR);
                encoder.QRCodeForegroundColor = System.Drawing.Color.FromArgb(colorQR);



                Image image = encoder.Encode(TextoQR, Encoding.UTF8);


                Image a = image;
                // ruta must end with a separator here too: "D:\qr\" gives
                // "D:\qr\codigoqrYack.jpg".
                a.Save(ruta + "codigoqrYack.jpg", ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                // Failures are shown and swallowed, so a caller that needs the file must check for
                // it on disk afterwards.
                MessageBox.Show("Existe un error en la generacion del codigo QR, consulte con sistemas " + '\n' + ex.Message.ToString(), "Mensaje al Usuario", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }




        /// <summary>
        /// Turns a text and an error correction level into a version number by computing one bit
        /// length and looking it up in the threshold ladder for that level. Null text throws from
        /// GetBytes. An empty string gives a length of 16 and returns 1 at every level.
        /// </summary>
        public static int AdjustQRVersion(string TextEncode, QRCodeEncoder.ERROR_CORRECTION qrCodeErrCorrect)
        {
            // Bytes are counted after UTF-8 encoding, not characters: "año" counts 4, not 3.
            int count = Encoding.UTF8.GetBytes(TextEncode).Length;
            // Each byte adds 8 and a fixed 16 is added on top: 100 bytes give (101 × 8) + 8 = 816,
            // which at level L falls in the entry for 864 and returns 5.
            int lenght = (count + 1) * 8 + 8;
            // Starting at -1 also covers a level value outside L, M, Q and H, such as an integer
            // cast to the enum: no case matches and -1 is returned.
            int r = -1;
            // The result is the first version from 1 to 40 whose listed total is at least this
            // length. A length past the last entry returns -1. Callers must treat -1 as "no
            // version found" and must not pass it on as a size.
            switch (qrCodeErrCorrect)
            {
                case QRCodeEncoder.ERROR_CORRECTION.L:
                    // With level L, a 17-byte text gives 152 and returns 1, and an 18-byte text
                    // gives 160 and returns 2, the next entry.
                    switch (lenght)
                    {
                        // Relational patterns are tested top to bottom, so each entry catches
                        // lengths above the previous limit up to its own; this needs C# 9 or
                        // later.
                        case <= 152:
                            r = 1;
                            break;
                        case <= 272:
                            r = 2;
                            break;
                        case <= 440:
                            r = 3;
                            break;
                        case <= 640:
                            r = 4;
                            break;
                        case <= 864:
                            r = 5;
                            break;
                        case <= 1088:
                            r = 6;
                            break;
                        case <= 1248:
                            r = 7;
                            break;
                        case <= 1552:
                            r = 8;
                            break;
                        case <= 1856:
                            r = 9;
                            break;
                        case <= 2192:
                            r = 10;
                            break;
                        case <= 2592:
                            r = 11;
                            break;
                        case <= 2960:
                            r = 12;
                            break;
                        case <= 3424:
                            r = 13;
                            break;
                        case <= 3688:
                            r = 14;
                            break;
                        case <= 4184:
                            r = 15;
                            break;
                        case <= 4712:
                            r = 16;
                            break;
                        case <= 5176:
                            r = 17;
                            break;
                        case <= 5768:
                            r = 18;
                            break;
                        case <= 6360:
                            r = 19;
                            break;
                        case <= 6888:
                            r = 20;
                            break;
                        case <= 7456:
                            r = 21;
                            break;
                        case <= 8048:
                            r = 22;
                            break;
                        case <= 8752:
                            r = 23;
                            break;
                        case <= 9392:
                            r = 24;
                            break;
                        case <= 10208:
                            r = 25;
                            break;
                        case <= 10960:
                            r = 26;
                            break;
                        case <= 11744:
                            r = 27;
                            break;
                        case <= 12248:
                            r = 28;
                            break;
                        case <= 13048:
                            r = 29;
                            break;
                        case <= 13880:
                            r = 30;
                            break;
                        case <= 14744:
                            r = 31;
                            break;
                        case <= 15640:
                            r = 32;
                            break;
                        case <= 16568:
                            r = 33;
                            break;
                        case <= 17528:
                            r = 34;
                            break;
                        case <= 18448:
                            r = 35;
                            break;
                        case <= 19472:
                            r = 36;
                            break;
                        case <= 20528:
                            r = 37;
                            break;
                        case <= 21616:
                            r = 38;
                            break;
                        case <= 22496:
                            r = 39;
                            break;
                        case <= 23648:
                            r = 40;
                            break;
                        // The last L entry, 23648, is reached by exactly 2954 bytes; 2955 bytes
                        // give 23656 and land here.
                        default:
                            r = -1;
                            break;
                    }
                    break;
                // With M, 15 bytes give 136, past the first limit of 128, so the result is 2.
                case QRCodeEncoder.ERROR_CORRECTION.M:
                    switch (lenght)
                    {
                        case <= 128:
                            r = 1;
                            break;
                        case <= 224:
                            r = 2;
                            break;
                        case <= 352:
                            r = 3;
                            break;
                        case <= 512:
                            r = 4;
                            break;
                        case <= 688:
                            r = 5;
                            break;
                        case <= 864:
                            r = 6;
                            break;
                        case <= 992:
                            r = 7;
                            break;
                        case <= 1232:
                            r = 8;
                            break;
                        case <= 1456:
                            r = 9;
                            break;
                        case <= 1728:
                            r = 10;
                            break;
                        case <= 2032:
                            r = 11;
                            break;
                        case <= 2320:
                            r = 12;
                            break;
                        case <= 2672:
                            r = 13;
                            break;
                        case <= 2920:
                            r = 14;
                            break;
                        case <= 3320:
                            r = 15;
                            break;
                        case <= 3624:
                            r = 16;
                            break;
                        case <= 4056:
                            r = 17;
                            break;
                        case <= 4504:
                            r = 18;
                            break;
                        case <= 5016:
                            r = 19;
                            break;
                        case <= 5352:
                            r = 20;
                            break;
                        case <= 5712:
                            r = 21;
                            break;
                        case <= 6256:
                            r = 22;
                            break;
                        case <= 6880:
                            r = 23;
                            break;
                        case <= 7312:
                            r = 24;
                            break;
                        case <= 8000:
                            r = 25;
                            break;
                        case <= 8496:
                            r = 26;
                            break;
                        case <= 9024:
                            r = 27;
                            break;
                        case <= 9544:
                            r = 28;
                            break;
                        case <= 10136:
                            r = 29;
                            break;
                        case <= 10984:
                            r = 30;
                            break;
                        case <= 11640:
                            r = 31;
                            break;
                        case <= 12328:
                            r = 32;
                            break;
                        case <= 13048:
                            r = 33;
                            break;
                        case <= 13800:
                            r = 34;
                            break;
                        case <= 14496:
                            r = 35;
                            break;
                        case <= 15312:
                            r = 36;
                            break;
                        case <= 15936:
                            r = 37;
                            break;
                        case <= 16816:
                            r = 38;
                            break;
                        case <= 17728:
                            r = 39;
                            break;
                        case <= 18672:
                            r = 40;
                            break;
                        // 2332 bytes give exactly 18672, the last M entry; one more byte lands
                        // here.
                        default:
                            r = -1;
                            break;
                    }
                    break;
                // With Q, 11 bytes give 104 and fit version 1, while 12 bytes give 112 and return
                // 2.
                case QRCodeEncoder.ERROR_CORRECTION.Q:
                    switch (lenght)
                    {
                        case <= 104:
                            r = 1;
                            break;
                        case <= 176:
                            r = 2;
                            break;
                        case <= 272:
                            r = 3;
                            break;
                        case <= 384:
                            r = 4;
                            break;
                        case <= 496:
                            r = 5;
                            break;
                        case <= 608:
                            r = 6;
                            break;
                        case <= 704:
                            r = 7;
                            break;
                        case <= 880:
                            r = 8;
                            break;
                        case <= 1056:
                            r = 9;
                            break;
                        case <= 1232:
                            r = 10;
                            break;
                        case <= 1440:
                            r = 11;
                            break;
                        case <= 1648:
                            r = 12;
                            break;
                        case <= 1952:
                            r = 13;
                            break;
                        case <= 2088:
                            r = 14;
                            break;
                        case <= 2360:
                            r = 15;
                            break;
                        case <= 2600:
                            r = 16;
                            break;
                        case <= 2936:
                            r = 17;
                            break;
                        case <= 3176:
                            r = 18;
                            break;
                        case <= 3560:
                            r = 19;
                            break;
                        case <= 3880:
                            r = 20;
                            break;
                        case <= 4096:
                            r = 21;
                            break;
                        case <= 4544:
                            r = 22;
                            break;
                        case <= 4912:
                            r = 23;
                            break;
                        case <= 5312:
                            r = 24;
                            break;
                        case <= 5744:
                            r = 25;
                            break;
                        case <= 6032:
                            r = 26;
                            break;
                        case <= 6464:
                            r = 27;
                            break;
                        case <= 6968:
                            r = 28;
                            break;
                        case <= 7288:
                            r = 29;
                            break;
                        case <= 7880:
                            r = 30;
                            break;
                        case <= 8264:
                            r = 31;
                            break;
                        case <= 8920:
                            r = 32;
                            break;
                        case <= 9368:
                            r = 33;
                            break;
                        case <= 9848:
                            r = 34;
                            break;
                        case <= 10288:
                            r = 35;
                            break;
                        case <= 10832:
                            r = 36;
                            break;
                        case <= 11408:
                            r = 37;
                            break;
                        case <= 12016:
                            r = 38;
                            break;
                        case <= 12656:
                            r = 39;
                            break;
                        case <= 13328:
                            r = 40;
                            break;
                        // 1664 bytes give exactly 13328, the last Q entry; 1665 bytes land here.
                        default:
                            r = -1;
                            break;
                    }
                    break;
                // With H, 7 bytes give 72 and return 1, and 8 bytes give 80 and return 2.
                case QRCodeEncoder.ERROR_CORRECTION.H:
                    switch (lenght)
                    {
                        case <= 72:
                            r = 1;
                            break;
                        case <= 128:
                            r = 2;
                            break;
                        case <= 208:
                            r = 3;
                            break;
                        case <= 288:
                            r = 4;
                            break;
                        case <= 368:
                            r = 5;
                            break;
                        case <= 480:
                            r = 6;
                            break;
                        case <= 528:
                            r = 7;
                            break;
                        case <= 688:
                            r = 8;
                            break;
                        case <= 800:
                            r = 9;
                            break;
                        case <= 976:
                            r = 10;
                            break;
                        case <= 1120:
                            r = 11;
                            break;
                        case <= 1264:
                            r = 12;
                            break;
                        case <= 1440:
                            r = 13;
                            break;
                        case <= 1576:
                            r = 14;
                            break;
                        case <= 1784:
                            r = 15;
                            break;
                        case <= 2024:
                            r = 16;
                            break;
                        case <= 2264:
                            r = 17;
                            break;
                        case <= 2504:
                            r = 18;
                            break;
                        case <= 2728:
                            r = 19;
                            break;
                        case <= 3080:
                            r = 20;
                            break;
                        case <= 3248:
                            r = 21;
                            break;
                        case <= 3536:
                            r = 22;
                            break;
                        case <= 3712:
                            r = 23;
                            break;
                        case <= 4112:
                            r = 24;
                            break;
                        case <= 4304:
                            r = 25;
                            break;
                        case <= 4768:
                            r = 26;
                            break;
                        case <= 5024:
                            r = 27;
                            break;
                        case <= 5288:
                            r = 28;
                            break;
                        case <= 5608:
                            r = 29;
                            break;
                        case <= 5960:
                            r = 30;
                            break;
                        case <= 6344:
                            r = 31;
                            break;
                        case <= 6760:
                            r = 32;
                            break;
                        case <= 7208:
                            r = 33;
                            break;
                        case <= 7688:
                            r = 34;
                            break;
                        case <= 7888:
                            r = 35;
                            break;
                        case <= 8432:
                            r = 36;
                            break;
                        case <= 8768:
                            r = 37;
                            break;
                        case <= 9136:
                            r = 38;
                            break;
                        case <= 9776:
                            r = 39;
                            break;
                        case <= 10208:
                            r = 40;
                            break;
                        // 1274 bytes give 10208, the last H entry; 1275 bytes give 10216 and land
                        // here.
                        default:
                            r = -1;
                            break;
                    }
                    break;
            }
            // Every path reaches this line with r holding a version from 1 to 40 or -1.
            return r;
        }


        /// <summary>
        /// Builds an empty table named Servidores with five columns and no rows. The name matters
        /// because CrearXml turns it into the file name, so passing this table there writes
        /// Servidores.xml.
        /// </summary>
        public static DataTable tablaServidores()
        {
            DataTable dtServidores = new DataTable("Servidores");

            // If a column add throws, the message is printed and the table comes back with
            // whatever columns were added before the failure.
            try
            {
                dtServidores.Columns.Add("id_region", typeof(string));
                dtServidores.Columns.Add("ip_servidor", typeof(string));
                dtServidores.Columns.Add("nombre", typeof(string));
                // central is the only numeric column; the other four, id_region included, are
                // strings.
                dtServidores.Columns.Add("central", typeof(short));
                dtServidores.Columns.Add("activo", typeof(string));

                return dtServidores;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.Trim());
                return dtServidores;
            }
        }

        /// <summary>
        /// Empty schema named Usuarios_Servidor with two string columns; ip_servidor has the same
        /// name and type as the column in tablaServidores.
        /// </summary>
        public static DataTable tablaUsuariosServidor()
        {
            DataTable dtUsuariosServidor = new DataTable("Usuarios_Servidor");
            // Same catch pattern as tablaServidores: a failure prints and returns the partly built
            // table.
            try
            {
                dtUsuariosServidor.Columns.Add("cod_usuario", typeof(string));
                dtUsuariosServidor.Columns.Add("ip_servidor", typeof(string));
                return dtUsuariosServidor;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.Trim());
                return dtUsuariosServidor;
            }
        }

        /// <summary>
        /// Empty schema named Regiones. Here id_region is short, while tablaServidores declares
        /// id_region as string, so comparing or copying ids between the two needs a conversion.
        /// </summary>
        public static DataTable tablaRegiones()
        {
            DataTable dtRegiones = new DataTable("Regiones");

            try
            {
                dtRegiones.Columns.Add("id_region", typeof(short));
                dtRegiones.Columns.Add("nombre", typeof(string));
                // activo is bool here but string in tablaServidores, so the two tables hold it in
                // different forms.
                dtRegiones.Columns.Add("activo", typeof(bool));
                return dtRegiones;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.Trim());
                return dtRegiones;
            }
        }

        /// <summary>
        /// Writes dtDatos to ruta plus its trimmed table name plus ".xml" when the folder exists.
        /// ruta is joined without a separator: "D:\share\" with table Regiones gives
        /// "D:\share\Regiones.xml", while "D:\share" gives "D:\shareRegiones.xml" in the parent
        /// folder even though the existence check ran on D:\share.
        /// </summary>
        public static void CrearXml(DataTable dtDatos, string ruta)
        {
            try
            {
                if (Directory.Exists(ruta))
                {
                    // The table name is trimmed, so a name " Regiones " still gives Regiones.xml.
                    string direccion = ruta + dtDatos.TableName.ToString().Trim() + ".xml";
                    // The true argument is writeHierarchy: rows of child tables reached through
                    // the DataSet relations are written too. Without an XmlWriteMode no schema is
                    // written, so column types are not stored in the file.
                    dtDatos.WriteXml(direccion, true);

                }
                else
                {
                    // The exception is thrown only to be caught a few lines below, so a missing
                    // folder ends up as one console line like any other failure.
                    throw new DirectoryNotFoundException("No se encontro la carpeta a compartir");
                }
            }
            catch (Exception ex)
            {
                // Every error, including write failures, is printed to the console and swallowed;
                // the caller gets no signal that the file is missing.
                Console.WriteLine(ex.Message);
            }



        }

        #endregion
        #region[CLASE CREAR TICKET]
        public partial class CreaTicket
        {
            //declaramos variables
            private string parte1;
            /// <summary>
            /// parte1, parte2, max and cort are scratch values reused by every formatting method;
            /// each method overwrites them before reading them, so they carry nothing from one call
            /// to the next.
            /// </summary>
            private string parte2;
            /// <summary>
            /// Set once by the constructor, either to the name returned by NombreImpresora when
            /// Predeterminada is true or to NomImpresora as given.
            /// </summary>
            private string impresora;
            private int max;
            private int cort;

            //declaramos propiedad
            private bool ImpPredeterminada { get; set; }
            /// <summary>
            /// The receipt built so far; the methods shown here only append to it, so building a
            /// second receipt on the same instance stacks it after the first.
            /// </summary>
            public string ticket = "";

            //constructor recibe dos parametros, impresora predeterminada y nombre de impresora
            public CreaTicket(bool Predeterminada, string NomImpresora)
            {
                //evalua el valor de la propiedad ImpPredeterminada
                if (Predeterminada)
                    //obtenemos la impresora predetermiada del sistema
                    impresora = NombreImpresora();
                else
                    impresora = NomImpresora;
            }
            //agrega lineas ---------------------
            public void LineasGuion()
            {
                // Each separator is 40 characters plus "\n", the same width the text methods pad
                // and cut to.
                ticket = ticket + "----------------------------------------\n";
            }
            //agrega lineas *******************
            public void LineasAsterisco()
            {
                ticket = ticket + "****************************************\n";
            }

            //agrega lineas ==================
            public void LineasIgual()
            {
                ticket = ticket + "========================================\n";
            }

            //agrega lineas  para el total
            public void LineasTotales()
            {
                // Underscores fill the right end of a 40-character line, under the right-aligned
                // amounts written by AgregaTotales and the article methods.
                ticket = ticket + "                             ___________\n";
            }

            /// <summary>
            /// NuevoSFV picks the header with a Codigo column, which matches the code-first rows of
            /// AgregaArticuloTexto; both headers are 40 characters and end in Importe at the right
            /// edge.
            /// </summary>
            public void EncabezadoVenta(Boolean NuevoSFV)
            {
                if (NuevoSFV)
                    ticket = ticket + "Cant  Codigo Articulo    P.Unit  Importe\n";
                else
                    ticket = ticket + "Cant  Articulo           P.Unit  Importe\n";
            }

            /// <summary>
            /// Header plus dash line for the two-line layout filled by AgregaArticuloSfe and
            /// AgregaArticuloConIceSfe, whose second line holds the right-aligned amounts.
            /// </summary>
            public void EncabezadoVentaSfe()
            {
                ticket = ticket + "Cant Detalle  P.Unit Desc. Ice  SubTotal\n";
                ticket = ticket + "----------------------------------------\n";
            }
            /// <summary>
            /// Same header text as EncabezadoVenta(true), followed by a dash line in one call.
            /// </summary>
            public void EncabezadoNotaSfe()
            {
                ticket = ticket + "Cant  Codigo Articulo    P.Unit  Importe\n";
                ticket = ticket + "----------------------------------------\n";
            }
            //agrega texto al lado izquierdo
            public void TextoIzquierda(string par1)
            {
                // Text over 40 is cut to its first 40 characters; Remove(40, max - 40) drops the
                // rest, so 45 characters lose the last 5. Shorter text gets no padding. par1 must
                // not be null.
                max = par1.Length;
                if (max > 40)
                {
                    cort = max - 40;
                    parte1 = par1.Remove(40, cort);
                }
                else
                {
                    parte1 = par1;
                }
                ticket = ticket + parte1 + "\n";
            }
            //agrega texto al lado derecho
            public void TextoDerecha(string par1)
            {
                // Same cut to 40 as TextoIzquierda before the right alignment below.
                max = par1.Length;
                if (max > 40)
                {
                    cort = max - 40;
                    parte1 = par1.Remove(40, cort);
                }
                else
                {
                    parte1 = par1;
                }
                // Padding counts par1's full length, so a 30-character text gets 10 spaces and
                // ends at column 40; a text over 40 makes max negative, no space is added and the
                // cut 40 characters fill the line.
                max = 40 - par1.Length;
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte1 + "\n";
            }

            //agrega texto al centro
            public void TextoCentro(string par1)
            {
                max = par1.Length;
                if (max > 40)
                {
                    cort = max - 40;
                    parte1 = par1.Remove(40, cort);
                }
                else
                {
                    parte1 = par1;
                }
                // Integer division drops the odd space: a 7-character text leaves 33, so 16 spaces
                // go before it and the line ends right after the text, with no trailing spaces.
                max = (40 - parte1.Length) / 2;
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte1 + "\n";
            }

            //agrega texto a ambos lados
            public void TextoExtremos(string par1, string par2)
            {
                // Each side is first cut to 24 characters, then spaces fill the gap so par2 ends
                // at column 40.
                max = par1.Length;
                if (max > 24)
                {
                    cort = max - 24;
                    parte1 = par1.Remove(24, cort);
                }
                else
                {
                    parte1 = par1;
                }

                ticket = ticket + parte1;

                max = par2.Length;
                if (max > 24)
                {
                    cort = max - 24;
                    parte2 = par2.Remove(24, cort);
                }
                else
                {
                    parte2 = par2;
                }

                // "Total" and "12.50" give 40 - 10 = 30 spaces between them. When both parts
                // together exceed 40, max is zero or negative, no space is added and the two parts
                // touch.
                max = 40 - (parte1.Length + parte2.Length);
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte2 + "\n";
            }

            /// <summary>
            /// Same as TextoExtremos but each side may keep 30 characters: a 30-character
            /// description and an 8-character amount leave 2 spaces between them.
            /// </summary>
            public void TextoExtremosArticuloLargo(string par1, string par2)
            {

                max = par1.Length;
                if (max > 30)
                {
                    cort = max - 30;
                    parte1 = par1.Remove(30, cort);
                }
                else
                {
                    parte1 = par1;
                }

                ticket = ticket + parte1;

                max = par2.Length;
                if (max > 30)
                {
                    cort = max - 30;
                    parte2 = par2.Remove(30, cort);
                }
                else
                {
                    parte2 = par2;
                }

                max = 40 - (parte1.Length + parte2.Length);
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte2 + "\n";
            }

            //agrega texto a ambos lados
            public void AgregaTotales(string par1, double total)
            {
                // The label gets six leading spaces and the combined text is cut to 27 characters;
                // the amount then goes to the right with two decimals.
                max = ("      " + par1).Length;
                if (max > 27)
                {
                    cort = max - 27;
                    parte1 = ("      " + par1).Remove(27, cort);
                }
                else
                {
                    parte1 = "      " + par1;
                }

                ticket = ticket + parte1;

                // total goes through ToString and decimal.Parse in the current culture. A value
                // whose text uses an exponent, such as 1E-07, makes Parse throw, since
                // NumberStyles.Currency does not allow exponents; the exception is not caught
                // here.
                parte2 = string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency));

                // The gap uses the six-space label length before the cut at 27: "TOTAL" becomes 11
                // characters, 1234.5 becomes "1234.50", and 40 - (11 + 7) = 22 spaces go between
                // them.
                max = 40 - (("      " + par1).Length + parte2.Length);
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte2 + "\n";
            }


            /// <summary>
            /// Like AgregaTotales without the six-space indent, allowing a label of up to 33
            /// characters; here the gap uses the cut label, so a 33-character label with "10.00"
            /// leaves 2 spaces.
            /// </summary>
            public void AgregaTotalesCalidad(string par1, double total)
            {
                max = par1.Length;
                if (max > 33)
                {
                    cort = max - 33;
                    parte1 = par1.Remove(33, cort);
                }
                else
                {
                    parte1 = par1;
                }

                ticket = ticket + parte1;

                parte2 = string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency));

                max = 40 - (parte1.Length + parte2.Length);
                for (int y = 0; y < max; y++)
                {
                    ticket = ticket + " ";
                }
                ticket = ticket + parte2 + "\n";
            }

            //recibe nombre del articulo, cantidad, precio unitario y total
            //No. cantidad
            public void AgregaArticuloCuenta(string par1, double cant, double total, string glosamultiple)
            {
                // Writes quantity, description and total on one row; when glosamultiple is "True",
                // a long description continues on extra lines. The guard measures the default
                // ToString text of cant and total; failing it shows a message and appends nothing.
                if (cant.ToString().Length <= 5 && total.ToString().Length <= 11)
                {
                    //parte 1 
                    string tempCant = string.Format("{0:0.00}", decimal.Parse(cant.ToString(), NumberStyles.Currency));

                    // The quantity column is 6 wide for short values: cant 2 becomes "2.00", max
                    // is 5 - 4 = 1 and then 2, so two spaces follow; "12.50" gets one space.
                    max = 5 - tempCant.ToString().Trim().Length;
                    max++;
                    for (int y = 0; y < max; y++)
                    {
                        tempCant = tempCant + " ";
                    }
                    ticket = ticket + tempCant;
                    //parte 2 
                    max = par1.Length;
                    if (max > 25)
                    {
                        cort = max - 25;
                        parte1 = par1.Remove(25, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }

                    // The description is cut or padded to exactly 25, so after the 6-wide quantity
                    // the total area starts at column 32.
                    max = 25 - parte1.Length;

                    for (int y = 0; y < max; y++)
                    {
                        parte1 = parte1 + " ";
                    }

                    ticket = ticket + parte1;

                    //parte 4

                    string tempTotal = string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency));

                    // The total is right-aligned in 9 columns ending at 40: "15.00" gets 4 spaces,
                    // giving 6 + 25 + 9 = 40.
                    max = 9 - tempTotal.ToString().Length;
                    for (int y = 0; y < max; y++)
                    {
                        ticket = ticket + " ";
                    }
                    ticket = ticket + tempTotal.ToString().TrimEnd() + "\n";

                    int longitudparte1 = par1.Trim().Length;

                    // glosamultiple is compared with the exact text "True", the form
                    // bool.ToString() produces; "true" or "1" do not turn on the extra lines.
                    if (glosamultiple == "True" && longitudparte1 > 25)
                    {
                        parte1 = "";
                        string temppar1 = "";
                        // The line count rounds up: a 60-character description gives 2 with a
                        // residual of 10, so 3 lines in all. The loop runs for j = 1 and 2 and
                        // writes characters 25–49 and then 50–59.
                        int Totallineas = (longitudparte1 / 25);
                        int ResidualLineas = (longitudparte1 % 25);

                        if (ResidualLineas > 0)
                            Totallineas = Totallineas + 1;

                        string restoglosa = "";
                        for (int j = 1; j < Totallineas; j++)
                        {
                            // For every j below Totallineas, 25 * j is below the trimmed length,
                            // so restoglosa becomes the text after the first 25 * j characters.
                            if (longitudparte1 > 25 * j)
                                restoglosa = par1.Trim().Remove(0, 25 * j);

                            max = restoglosa.Length;
                            if (max > 25)
                            {
                                cort = max - 25;
                                temppar1 = restoglosa.Remove(25, cort);
                            }
                            else
                            {
                                temppar1 = restoglosa;
                            }

                            // Six spaces line each continuation up under the description column
                            // that follows the 6-wide quantity.
                            parte1 = parte1 + "      " + temppar1 + "\n";
                        }

                        ticket = ticket + parte1;
                    }
                }
                else
                {
                    // Out-of-range values show this message and add no row at all.
                    MessageBox.Show("Valores fuera de rango");
                }
            }
            /// <summary>
            /// Text-only article row: code padded to 7, description to 17, then cant and total
            /// right-aligned in 8 columns each, 40 in all. Either amount may be the literal "----",
            /// which is written as is without padding.
            /// </summary>
            public void AgregaArticuloTexto(string par1, string codigo, string cant, string total)
            {
                if (codigo.Length <= 6 && cant.Length <= 10 && total.ToString().Length <= 11)
                {
                    string temcodigo = codigo.Trim();
                    // The guard checks the untrimmed code but padding uses the trimmed one, plus
                    // one extra space: "A12" gets 3 + 1 = 4 spaces, filling 7 columns.
                    max = 6 - codigo.Trim().Length;
                    max++;
                    for (int y = 0; y < max; y++)
                    {
                        temcodigo = temcodigo + " ";
                    }
                    ticket = ticket + temcodigo;
                    max = par1.Length;
                    if (max > 17)
                    {
                        cort = max - 17;
                        parte1 = par1.Remove(17, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }

                    max = 17 - parte1.Length;

                    for (int y = 0; y < max; y++)
                    {
                        parte1 = parte1 + " ";
                    }

                    ticket = ticket + parte1;

                    //parte 3
                    if (cant == "----")
                    {
                        ticket = ticket + cant;
                    }
                    else
                    {
                        // cant is parsed with NumberStyles.Currency in the current culture, so a
                        // currency symbol or thousands separator is accepted; text that does not
                        // parse throws FormatException, which is not caught here.
                        string tempcant = string.Format("{0:0.00}", decimal.Parse(cant, NumberStyles.Currency));
                        max = 8 - tempcant.ToString().Length;
                        for (int y = 0; y < max; y++)
                        {
                            ticket = ticket + " ";
                        }
                        ticket = ticket + tempcant.ToString();
                    }
                    //parte 4
                    if (total == "----")
                    {
                        ticket = ticket + total + "\n";
                    }
                    else
                    {
                        // Same parse as cant; "13.5" becomes "13.50" and gets 3 spaces in its
                        // 8-column field.
                        string temptotal = string.Format("{0:0.00}", decimal.Parse(total, NumberStyles.Currency));

                        max = 8 - temptotal.ToString().Length;
                        for (int y = 0; y < max; y++)
                        {
                            ticket = ticket + " ";
                        }
                        ticket = ticket + temptotal.ToString().TrimEnd() + "\n";
                    }
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }

            /// <summary>
            /// Three-field variant of AgregaArticuloTexto: code padded to 7, description cut or
            /// padded to 23, then cant right-aligned in 11 columns, or the literal "----" as is.
            /// </summary>
            public void AgregaArticuloTexto3(string par1, string codigo, string cant)
            {
                if (codigo.Length <= 6 && cant.Length <= 10)
                {
                    string temcodigo = codigo.Trim();
                    // Like AgregaArticuloTexto, a code of up to 6 characters ends up 7 wide: "B7"
                    // gets 4 + 1 = 5 spaces.
                    max = 6 - codigo.Trim().Length;
                    max++;
                    for (int y = 0; y < max; y++)
                    {
                        temcodigo = temcodigo + " ";
                    }
                    ticket = ticket + temcodigo;
                    max = par1.Length;
                    if (max > 23)
                    {
                        cort = max - 23;
                        parte1 = par1.Remove(23, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }

                    max = 23 - parte1.Length;

                    for (int y = 0; y < max; y++)
                    {
                        parte1 = parte1 + " ";
                    }

                    ticket = ticket + parte1;

                    if (cant == "----")
                    {
                        ticket = ticket + cant;
                    }
                    else
                    {
                        // cant must parse as a number under NumberStyles.Currency; "5" is written
                        // as "5.00" with 7 leading spaces.
                        string tempcant = string.Format("{0:0.00}", decimal.Parse(cant, NumberStyles.Currency));
                        max = 11 - tempcant.ToString().Length;
                        for (int y = 0; y < max; y++)
                        {
                            ticket = ticket + " ";
                        }
                        ticket = ticket + tempcant.ToString() + "\n";
                    }

                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }

            /// <summary>
            /// Numeric article row: quantity as double.ToString gives it, padded to 6, description
            /// in 17, price right-aligned in 8 and total in 9, ending at column 40. For cant 3,
            /// precio 4.5 and total 13.5, the row is "3" plus 5 spaces, the description, 4 spaces
            /// and "4.50", then 4 spaces and "13.50".
            /// </summary>
            public void AgregaArticulo(string par1, double cant, double precio, double total)
            {
                // The limits apply to the current-culture ToString text, so 1234.567 counts as 8
                // characters, within the 10 allowed for precio.
                if (cant.ToString().Length <= 5 && precio.ToString().Length <= 10 && total.ToString().Length <= 11)
                {
                    //parte 1 
                    string tempcant = cant.ToString().Trim();

                    // Unlike AgregaArticuloCuenta, the quantity is not given two decimals, so 3 is
                    // written as "3" and 2.5 as "2.5".
                    max = 5 - cant.ToString().Trim().Length;
                    max++;
                    for (int y = 0; y < max; y++)
                    {
                        tempcant = tempcant + " ";
                    }
                    ticket = ticket + tempcant;
                    //parte 2 
                    max = par1.Length;
                    if (max > 17)
                    {
                        cort = max - 17;
                        parte1 = par1.Remove(17, cort);
                    }
                    else
                    {
                        parte1 = par1;
                    }

                    max = 17 - parte1.Length;

                    for (int y = 0; y < max; y++)
                    {
                        parte1 = parte1 + " ";
                    }

                    ticket = ticket + parte1;

                    //parte 3
                    string tempprecio = string.Format("{0:0.00}", decimal.Parse(precio.ToString(), NumberStyles.Currency));

                    max = 8 - tempprecio.ToString().Length;
                    for (int y = 0; y < max; y++)
                    {
                        ticket = ticket + " ";
                    }
                    ticket = ticket + tempprecio.ToString();
                    //parte 4

                    string temptotal = string.Format("{0:0.00}", decimal.Parse(total.ToString(), NumberStyles.Currency));

                    max = 9 - temptotal.ToString().Length;
                    for (int y = 0; y < max; y++)
                    {
                        ticket = ticket + " ";
                    }
                    ticket = ticket + temptotal.ToString().TrimEnd() + "\n";
                }
                else
                {
                    MessageBox.Show("Valores fuera de rango");
                }
            }

            /// <summary>
            /// Writes two lines per article. The first holds the quantity in 8 columns, then the
            /// code, a space and the detail cut or padded to 23. The second holds 8 spaces and four
            /// amounts, each right-aligned in 8 columns, for 40 in all. The code has no width
            /// limit, so a longer code makes the first line longer.
            /// </summary>
            public void AgregaArticuloSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal)
            {
                // PadRight then Substring(0, 8) makes the field exactly 8 wide: shorter text is
                // filled on the right and longer text is cut.
                string tempCantidad = pCantidad.ToString().Trim().PadRight(8).Substring(0, 8);
                ticket = ticket + tempCantidad;
                ticket = ticket + pCodigo.Trim() + " " + pDetalle.Trim().PadRight(23).Substring(0, 23) + "\n";
                ticket = ticket + "        ";
                // Substring(0, 8) after PadLeft keeps the leftmost 8 characters, so an amount of
                // 123456.78 (9 characters) is shown as 123456.7.
                string tempPrecioUnitario = string.Format("{0:0.00}", decimal.Parse(pPrecioUnitario, NumberStyles.Currency));
                ticket = ticket + tempPrecioUnitario.Trim().PadLeft(8).Substring(0, 8);

                string tempDescuento = string.Format("{0:0.00}", decimal.Parse(pDescuento, NumberStyles.Currency));
                ticket = ticket + tempDescuento.Trim().PadLeft(8).Substring(0, 8);

                //SE AGREGA ICE
                string tempIce = string.Format("{0:0.00}", decimal.Parse(pIce, NumberStyles.Currency));
                ticket = ticket + tempIce.Trim().PadLeft(8).Substring(0, 8);

                string tempSubTotal = string.Format("{0:0.00}", decimal.Parse(pSubTotal, NumberStyles.Currency));
                ticket = ticket + tempSubTotal.Trim().PadLeft(8).Substring(0, 8) + "\n";
            }

            /// <summary>
            /// Same two-line layout as AgregaArticuloSfe, but the second line starts with 3 spaces
            /// and a 7-column unit, then price, discount and ICE in 7 columns each and the subtotal
            /// in 8. When valorglosamultiple is true, no "\n" is added here, so the break before
            /// the amount line comes only from what FormatearDetalle returns.
            /// </summary>
            public void AgregaArticuloConIceSfe(string pCantidad, string pCodigo, string pDetalle, string pPrecioUnitario, string pDescuento, string pIce, string pSubTotal, string pUnidad, bool valorglosamultiple)
            {
                string tempCantidad = pCantidad.ToString().Trim().PadRight(8).Substring(0, 8);
                ticket = ticket + tempCantidad;
                if (valorglosamultiple == true) //MOSTRAR GLOSA EN MULTIPLES LINEAS
                {
                    ticket = ticket + pCodigo.Trim() + " " + FormatearDetalle(pDetalle.Trim());
                }
                else
                {
                    ticket = ticket + pCodigo.Trim() + " " + pDetalle.Trim().PadRight(23).Substring(0, 23) + "\n";
                }
                ticket = ticket + "   ";
                // The unit is right-aligned in 7 columns and cut to its first 7 characters if
                // longer.
                ticket = ticket + pUnidad.Trim().PadLeft(7).Substring(0, 7);
                string tempPrecioUnitario = string.Format("{0:0.00}", decimal.Parse(pPrecioUnitario, NumberStyles.Currency));
                // Amounts here get 7 columns instead of 8, so 1234.567 becomes "1234.57", exactly
                // 7 characters, and anything longer loses its rightmost characters.
                ticket = ticket + tempPrecioUnitario.Trim().PadLeft(7).Substring(0, 7);

                string tempDescuento = string.Format("{0:0.00}", decimal.Parse(pDescuento, NumberStyles.Currency));
                ticket = ticket + tempDescuento.Trim().PadLeft(7).Substring(0, 7);

                //SE AGREGA ICE

                string tempIce = string.Format("{0:0.00}", decimal.Parse(pIce, NumberStyles.Currency));
                ticket = ticket + tempIce.Trim().PadLeft(7).Substring(0, 7);

                string tempSubTotal = string.Format("{0:0.00}", decimal.Parse(pSubTotal, NumberStyles.Currency));
                // The subtotal keeps 8 columns like AgregaArticuloSfe and ends the amount line.
                ticket = ticket + tempSubTotal.Trim().PadLeft(8).Substring(0, 8) + "\n";
            }
        }
    }
}
#endregion
