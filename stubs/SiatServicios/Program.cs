// Stand-in for the SIAT SOAP web services (the tax authority's invoicing services), which cannot be reached
// here. A small HTTP SOAP server on the address in SiatServicios.json that serves each operation the program's
// gestores call: it unpacks the invoice archive (gzip / tar.gz), checks its SHA-256 hash against hashArchivo,
// reads the XML, keeps what it received in memory and answers reception, status and annulment from it; it
// issues CUIS/CUFD with their validity, verifies NITs against padron_nit.csv, issues tokens (and takes the delegated one of SiatServicios.json), keeps points of
// sale and significant events, closes operations and answers the date and time.
using System.Collections.Concurrent;
using System.Formats.Tar;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Xml.Linq;

// Reads SiatServicios.json and padron_nit.csv from the program folder and listens on SIAT_URL, or
// else on the configured Url. It hands each request to Siat.Atender on its own task and keeps
// accepting requests forever. Atender takes the first element of the SOAP Body as the operation. A
// path containing Codigos or Operaciones is refused with 401 unless its apikey header carries a
// valid TokenApi token; any other request is dispatched by the operation's local name, and the
// result is wrapped in an element named after it plus Response. Every dispatch runs under one
// lock, so only one request at a time touches the shared collections, and any exception, including
// an operation not listed, becomes a SOAP Fault with status 500.
var baseDir = AppContext.BaseDirectory;
var config = JsonDocument.Parse(File.ReadAllText(Path.Combine(baseDir, "SiatServicios.json"))).RootElement;
var url = Environment.GetEnvironmentVariable("SIAT_URL") ?? config.GetProperty("Url").GetString();
var siat = new Siat(config, File.ReadAllLines(Path.Combine(baseDir, "padron_nit.csv")));

var listener = new HttpListener();
listener.Prefixes.Add(url);
listener.Start();
Console.WriteLine("SIAT stand-in escuchando en " + url);
while (true)
{
    var ctx = await listener.GetContextAsync();
    _ = Task.Run(() => siat.Atender(ctx));
}

class Siat
{
    static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
    static readonly XNamespace Ns = "https://siat.impuestos.gob.bo/";

    readonly JsonElement config;
    readonly Dictionary<long, (string razonSocial, string estado)> padron = new();
    readonly object bloqueo = new();

    // Lo recibido y emitido, en memoria.
    readonly Dictionary<string, Documento> documentos = new();          // por CUF
    /// <summary>
    /// These collections live only as long as the process, so a restart forgets every invoice,
    /// reception, CUIS, CUFD, token, point of sale and event, which the real service keeps.
    /// </summary>
    readonly Dictionary<string, Recepcion> recepciones = new();         // paquetes y masivas, por codigoRecepcion
    readonly Dictionary<string, (DateTime vigencia, bool activo)> cuis = new();   // clave -> CUIS
    readonly Dictionary<string, string> cuisPorClave = new();
    readonly Dictionary<string, (string clave, DateTime vigencia)> cufds = new();
    readonly Dictionary<string, DateTime> tokens = new();
    readonly List<PuntoVenta> puntosVenta = new();
    readonly List<Evento> eventos = new();
    long siguienteEvento = 1000;

    record Documento(string Cuf, string Xml, string CodigoRecepcion, bool Nota) { public int Estado = 908; }
    record Recepcion(string Codigo, List<string> Errores, int Cantidad, long Evento);
    record PuntoVenta(int Sucursal, int Codigo, string Nombre, int Tipo, string Descripcion) { public bool Activo = true; }
    record Evento(long Codigo, int Sucursal, int PuntoVenta, int Motivo, string Descripcion, DateTime Inicio, DateTime Fin, string CufdEvento);

    public Siat(JsonElement config, string[] lineasPadron)
    {
        this.config = config;
        foreach (var linea in lineasPadron.Skip(1).Where(l => l.Trim().Length > 0))
        {
            var c = linea.Split(';');
            padron[long.Parse(c[0])] = (c[1], c[2]);
        }
    }

    public void Atender(HttpListenerContext ctx)
    {
        string respuesta;
        int status = 200;
        try
        {
            string cuerpo;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) cuerpo = r.ReadToEnd();
            var op = XDocument.Parse(cuerpo).Root.Element(Soap + "Body").Elements().First();
            var ruta = ctx.Request.Url.AbsolutePath;
            // Los servicios de códigos y de operaciones exigen el token emitido, en la cabecera apikey.
            if ((ruta.Contains("Codigos") || ruta.Contains("Operaciones")) && !TokenValido(ctx.Request.Headers["apikey"]))
            {
                status = 401;
                respuesta = Falla("Token inválido o ausente");
            }
            else
            {
                XElement resultado;
                lock (bloqueo) resultado = Despachar(op.Name.LocalName, op.Elements().FirstOrDefault());
                respuesta = Sobre(new XElement(Ns + (op.Name.LocalName + "Response"), resultado));
            }
        }
        catch (Exception ex)
        {
            status = 500;
            respuesta = Falla(ex.Message);
        }
        var bytes = Encoding.UTF8.GetBytes(respuesta);
        ctx.Response.StatusCode = status;
        ctx.Response.ContentType = "text/xml; charset=utf-8";
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }

    static string Sobre(XElement contenido) =>
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName), new XElement(Soap + "Body", contenido));

    static string Falla(string mensaje) =>
        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap.NamespaceName),
            new XElement(Soap + "Body", new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", mensaje))));

    XElement Despachar(string op, XElement s)
    {
        switch (op)
        {
            case "recepcionFactura": return RespuestaFacturacion(RecepcionFactura(s, false));
            case "recepcionDocumentoAjuste": return RespuestaFacturacion(RecepcionFactura(s, true));
            case "anulacionFactura":
            case "anulacionDocumentoAjuste": return RespuestaFacturacion(Anulacion(s));
            case "verificacionEstadoFactura":
            case "verificacionEstadoDocumentoAjuste": return RespuestaFacturacion(VerificacionEstado(s));
            case "recepcionPaqueteFactura": return RespuestaFacturacion(RecepcionLote(s, true));
            case "recepcionMasivaFactura": return RespuestaFacturacion(RecepcionLote(s, false));
            case "validacionRecepcionPaqueteFactura":
            case "validacionRecepcionMasivaFactura": return RespuestaFacturacion(ValidacionLote(s));
            case "verificarComunicacion": return new XElement(Ns + "return", Mensaje(926, "COMUNICACION EXITOSA"), new XElement(Ns + "transaccion", true));
            case "cuis": return Cuis(s);
            case "cuisMasivo": return CuisMasivo(s);
            case "cufd": return Cufd(s);
            case "cufdMasivo": return CufdMasivo(s);
            case "verificarNit": return VerificarNit(s);
            case "registroPuntoVenta": return RegistroPuntoVenta(s);
            case "consultaPuntoVenta": return ConsultaPuntoVenta(s);
            case "cierrePuntoVenta": return CierrePuntoVenta(s);
            case "registroEventoSignificativo": return RegistroEvento(s);
            case "consultaEventoSignificativo": return ConsultaEventos(s);
            case "cierreOperacionesSistema": return CierreOperaciones(s);
            case "sincronizarFechaHora":
                return new XElement(Ns + "RespuestaFechaHora", new XElement(Ns + "fechaHora", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff")), new XElement(Ns + "transaccion", true));
            case "token": return Token(s);
            default: throw new InvalidOperationException("Operación no servida: " + op);
        }
    }

    // ---------- lectura de campos
    static string T(XElement s, string campo) => s?.Elements().FirstOrDefault(e => e.Name.LocalName == campo)?.Value;
    static int I(XElement s, string campo) => int.TryParse(T(s, campo), out var v) ? v : 0;
    static long L(XElement s, string campo) => long.TryParse(T(s, campo), out var v) ? v : 0;
    static DateTime D(XElement s, string campo) => DateTime.TryParse(T(s, campo), out var v) ? v : DateTime.MinValue;
    static XElement Mensaje(int codigo, string descripcion) =>
        new XElement(Ns + "mensajesList", new XElement(Ns + "codigo", codigo), new XElement(Ns + "descripcion", descripcion));

    record Resultado(int Estado, string Descripcion, string CodigoRecepcion, bool Transaccion, List<string> Mensajes);
    static Resultado Rechazo(params string[] mensajes) => new(902, "RECHAZADA", null, false, mensajes.ToList());

    static XElement RespuestaFacturacion(Resultado r) =>
        new XElement(Ns + "RespuestaServicioFacturacion",
            new XElement(Ns + "codigoDescripcion", r.Descripcion),
            new XElement(Ns + "codigoEstado", r.Estado),
            r.CodigoRecepcion == null ? null : new XElement(Ns + "codigoRecepcion", r.CodigoRecepcion),
            r.Mensajes.Select(m => Mensaje(r.Estado, m)),
            new XElement(Ns + "transaccion", r.Transaccion));

    // ---------- facturación
    static byte[] Archivo(XElement s, out string error)
    {
        error = null;
        var archivo = Convert.FromBase64String(T(s, "archivo") ?? "");
        var hash = Convert.ToHexString(SHA256.HashData(archivo));
        if (!string.Equals(hash, T(s, "hashArchivo"), StringComparison.OrdinalIgnoreCase))
            error = "El hash del archivo no coincide con hashArchivo";
        return archivo;
    }

    static byte[] Descomprimir(byte[] datos)
    {
        if (datos.Length < 2 || datos[0] != 0x1f || datos[1] != 0x8b) return datos;
        using var gz = new GZipStream(new MemoryStream(datos), CompressionMode.Decompress);
        using var ms = new MemoryStream();
        gz.CopyTo(ms);
        return ms.ToArray();
    }

    // Lee y registra un documento; devuelve el error que lo rechaza, o null.
    string Registrar(string xml, long nit, bool nota, string codigoRecepcion, out string cuf)
    {
        // This accepts any well-formed XML that has a cuf element, a nitEmisor equal to the
        // request's nit (or no nitEmisor at all) and a CUF not seen before. Unlike the real
        // service, it does not check the document against the invoice schemas.
        cuf = null;
        XDocument doc;
        try { doc = XDocument.Parse(xml.TrimStart('\uFEFF')); }
        catch (Exception ex) { return "XML mal formado: " + ex.Message; }
        string Campo(string n) => doc.Descendants().FirstOrDefault(e => e.Name.LocalName == n)?.Value;
        cuf = Campo("cuf");
        if (string.IsNullOrEmpty(cuf)) return "El documento no tiene CUF";
        var nitEmisor = Campo("nitEmisor");
        if (nitEmisor != null && nitEmisor != nit.ToString()) return "El NIT emisor no coincide con el NIT de la solicitud";
        if (documentos.ContainsKey(cuf)) return "Documento duplicado: el CUF ya fue recibido";
        documentos[cuf] = new Documento(cuf, xml, codigoRecepcion, nota);
        return null;
    }

    Resultado RecepcionFactura(XElement s, bool nota)
    {
        var archivo = Archivo(s, out var error);
        if (error != null) return Rechazo(error);
        string xml;
        try { xml = Encoding.UTF8.GetString(Descomprimir(archivo)); }
        catch (Exception ex) { return Rechazo("El archivo no se puede descomprimir: " + ex.Message); }
        var codigoRecepcion = Guid.NewGuid().ToString();
        error = Registrar(xml, L(s, "nit"), nota, codigoRecepcion, out _);
        return error != null ? Rechazo(error) : new Resultado(908, "VALIDADA", codigoRecepcion, true, new());
    }

    Resultado Anulacion(XElement s)
    {
        var cuf = T(s, "cuf");
        if (cuf == null || !documentos.TryGetValue(cuf, out var d)) return new Resultado(906, "ANULACION RECHAZADA", null, false, new() { "CUF inexistente" });
        if (d.Estado == 905) return new Resultado(906, "ANULACION RECHAZADA", null, false, new() { "El documento ya está anulado" });
        d.Estado = 905;
        return new Resultado(905, "ANULACION CONFIRMADA", d.CodigoRecepcion, true, new());
    }

    Resultado VerificacionEstado(XElement s)
    {
        var cuf = T(s, "cuf");
        if (cuf == null || !documentos.TryGetValue(cuf, out var d)) return Rechazo("CUF inexistente");
        return new Resultado(d.Estado, d.Estado == 905 ? "ANULACION CONFIRMADA" : "VALIDADA", d.CodigoRecepcion, true, new());
    }

    Resultado RecepcionLote(XElement s, bool paquete)
    {
        var archivo = Archivo(s, out var error);
        if (error != null) return Rechazo(error);
        long evento = L(s, "codigoEvento");
        if (paquete && !eventos.Any(e => e.Codigo == evento)) return Rechazo("Evento significativo no registrado: " + evento);
        var xmls = new List<string>();
        try
        {
            using var tar = new TarReader(new MemoryStream(Descomprimir(archivo)));
            TarEntry entrada;
            while ((entrada = tar.GetNextEntry()) != null)
            {
                if (entrada.DataStream == null) continue;
                using var ms = new MemoryStream();
                entrada.DataStream.CopyTo(ms);
                xmls.Add(Encoding.UTF8.GetString(Descomprimir(ms.ToArray())));
            }
        }
        catch (Exception ex) { return Rechazo("El archivo no es un tar.gz válido: " + ex.Message); }
        var cantidad = I(s, "cantidadFacturas");
        if (cantidad != xmls.Count) return Rechazo($"cantidadFacturas ({cantidad}) no coincide con las facturas del archivo ({xmls.Count})");
        var codigo = Guid.NewGuid().ToString();
        var errores = new List<string>();
        for (int i = 0; i < xmls.Count; i++)
        {
            var e = Registrar(xmls[i], L(s, "nit"), false, codigo, out _);
            if (e != null) errores.Add($"Factura {i}: {e}");
        }
        recepciones[codigo] = new Recepcion(codigo, errores, xmls.Count, evento);
        return new Resultado(901, "PENDIENTE", codigo, true, new());
    }

    Resultado ValidacionLote(XElement s)
    {
        var codigo = T(s, "codigoRecepcion");
        if (codigo == null || !recepciones.TryGetValue(codigo, out var r)) return Rechazo("Código de recepción inexistente");
        if (r.Errores.Count == r.Cantidad) return new Resultado(902, "RECHAZADA", codigo, false, r.Errores);
        return r.Errores.Count == 0 ? new Resultado(908, "VALIDADA", codigo, true, new()) : new Resultado(904, "OBSERVADA", codigo, true, r.Errores);
    }

    // ---------- códigos
    static string Clave(XElement s, int sucursal, int puntoVenta) => $"{T(s, "nit")}|{T(s, "codigoSistema")}|{sucursal}|{puntoVenta}";
    static string Aleatorio(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes));
    static XElement Transaccion(bool ok) => new XElement(Ns + "transaccion", ok);

    (string codigo, DateTime vigencia, bool existente) EmitirCuis(string clave)
    {
        if (cuisPorClave.TryGetValue(clave, out var actual) && cuis[actual].activo && cuis[actual].vigencia > DateTime.Now)
            return (actual, cuis[actual].vigencia, true);
        var codigo = Aleatorio(4);
        var vigencia = DateTime.Now.AddDays(config.GetProperty("VigenciaCuisDias").GetInt32());
        cuis[codigo] = (vigencia, true);
        cuisPorClave[clave] = codigo;
        return (codigo, vigencia, false);
    }

    bool CuisValido(XElement s, string codigoCuis, int sucursal, int puntoVenta) =>
        codigoCuis != null && cuisPorClave.TryGetValue(Clave(s, sucursal, puntoVenta), out var c) && c == codigoCuis
        && cuis[c].activo && cuis[c].vigencia > DateTime.Now;

    XElement Cuis(XElement s)
    {
        var (codigo, vigencia, existente) = EmitirCuis(Clave(s, I(s, "codigoSucursal"), I(s, "codigoPuntoVenta")));
        return new XElement(Ns + "RespuestaCuis", new XElement(Ns + "codigo", codigo), new XElement(Ns + "fechaVigencia", vigencia.ToString("s")),
            existente ? Mensaje(980, "EXISTE UN CUIS VIGENTE PARA LA SUCURSAL O PUNTO DE VENTA") : null, Transaccion(true));
    }

    XElement CuisMasivo(XElement s)
    {
        var lista = s.Elements().Where(e => e.Name.LocalName == "datosSolicitud").Select(d =>
        {
            var (codigo, vigencia, _) = EmitirCuis(Clave(s, I(d, "codigoSucursal"), I(d, "codigoPuntoVenta")));
            return new XElement(Ns + "listaRespuestasCuis", new XElement(Ns + "codigo", codigo), new XElement(Ns + "codigoPuntoVenta", I(d, "codigoPuntoVenta")),
                new XElement(Ns + "codigoSucursal", I(d, "codigoSucursal")), new XElement(Ns + "fechaVigencia", vigencia.ToString("s")));
        }).ToList();
        return new XElement(Ns + "RespuestaCuisMasivo", lista, Transaccion(true));
    }

    (string codigo, string control, DateTime vigencia)? EmitirCufd(XElement s, string codigoCuis, int sucursal, int puntoVenta)
    {
        if (!CuisValido(s, codigoCuis, sucursal, puntoVenta)) return null;
        var codigo = "BQ" + Aleatorio(20);
        var vigencia = DateTime.Now.AddHours(config.GetProperty("VigenciaCufdHoras").GetInt32());
        cufds[codigo] = (Clave(s, sucursal, puntoVenta), vigencia);
        return (codigo, Aleatorio(8)[..15], vigencia);
    }

    XElement Cufd(XElement s)
    {
        var r = EmitirCufd(s, T(s, "cuis"), I(s, "codigoSucursal"), I(s, "codigoPuntoVenta"));
        if (r == null) return new XElement(Ns + "RespuestaCufd", Mensaje(952, "CUIS INVALIDO O NO VIGENTE"), Transaccion(false));
        return new XElement(Ns + "RespuestaCufd", new XElement(Ns + "codigo", r.Value.codigo), new XElement(Ns + "codigoControl", r.Value.control),
            new XElement(Ns + "direccion", config.GetProperty("Direccion").GetString()), new XElement(Ns + "fechaVigencia", r.Value.vigencia.ToString("s")), Transaccion(true));
    }

    XElement CufdMasivo(XElement s)
    {
        var lista = new List<XElement>();
        var mensajes = new List<XElement>();
        foreach (var d in s.Elements().Where(e => e.Name.LocalName == "datosSolicitud"))
        {
            var r = EmitirCufd(s, T(d, "cuis"), I(d, "codigoSucursal"), I(d, "codigoPuntoVenta"));
            if (r == null) { mensajes.Add(Mensaje(952, $"CUIS INVALIDO: sucursal {I(d, "codigoSucursal")}, punto de venta {I(d, "codigoPuntoVenta")}")); continue; }
            lista.Add(new XElement(Ns + "listaRespuestasCufd", new XElement(Ns + "codigo", r.Value.codigo), new XElement(Ns + "codigoControl", r.Value.control),
                new XElement(Ns + "codigoPuntoVenta", I(d, "codigoPuntoVenta")), new XElement(Ns + "codigoSucursal", I(d, "codigoSucursal")),
                new XElement(Ns + "direccion", config.GetProperty("Direccion").GetString()), new XElement(Ns + "fechaVigencia", r.Value.vigencia.ToString("s"))));
        }
        return new XElement(Ns + "RespuestaCufdMasivo", lista, mensajes, Transaccion(mensajes.Count == 0));
    }

    XElement VerificarNit(XElement s)
    {
        var nit = L(s, "nitParaVerificacion");
        if (!padron.TryGetValue(nit, out var c)) return new XElement(Ns + "RespuestaVerificarNit", Mensaje(994, "NIT INEXISTENTE"), Transaccion(false));
        var activo = c.estado == "ACTIVO";
        return new XElement(Ns + "RespuestaVerificarNit", Mensaje(activo ? 986 : 991, (activo ? "NIT ACTIVO: " : "NIT INACTIVO: ") + c.razonSocial), Transaccion(activo));
    }

    // ---------- operaciones
    XElement RegistroPuntoVenta(XElement s)
    {
        int sucursal = I(s, "codigoSucursal");
        if (!CuisValido(s, T(s, "cuis"), sucursal, 0))
            return new XElement(Ns + "RespuestaRegistroPuntoVenta", Mensaje(952, "CUIS INVALIDO O NO VIGENTE"), Transaccion(false));
        var codigo = puntosVenta.Where(p => p.Sucursal == sucursal).Select(p => p.Codigo).DefaultIfEmpty(0).Max() + 1;
        puntosVenta.Add(new PuntoVenta(sucursal, codigo, T(s, "nombrePuntoVenta"), I(s, "codigoTipoPuntoVenta"), T(s, "descripcion")));
        return new XElement(Ns + "RespuestaRegistroPuntoVenta", new XElement(Ns + "codigoPuntoVenta", codigo), Transaccion(true));
    }

    XElement ConsultaPuntoVenta(XElement s)
    {
        int sucursal = I(s, "codigoSucursal");
        var lista = puntosVenta.Where(p => p.Sucursal == sucursal && p.Activo).Select(p => new XElement(Ns + "listaPuntosVentas",
            new XElement(Ns + "codigoPuntoVenta", p.Codigo), new XElement(Ns + "nombrePuntoVenta", p.Nombre), new XElement(Ns + "tipoPuntoVenta", p.Tipo)));
        return new XElement(Ns + "RespuestaConsultaPuntoVenta", lista, Transaccion(true));
    }

    XElement CierrePuntoVenta(XElement s)
    {
        int sucursal = I(s, "codigoSucursal"), codigo = I(s, "codigoPuntoVenta");
        var p = puntosVenta.FirstOrDefault(x => x.Sucursal == sucursal && x.Codigo == codigo && x.Activo);
        if (p == null) return new XElement(Ns + "RespuestaCierrePuntoVenta", Mensaje(995, "PUNTO DE VENTA INEXISTENTE O YA CERRADO"), Transaccion(false));
        p.Activo = false;
        return new XElement(Ns + "RespuestaCierrePuntoVenta", new XElement(Ns + "codigoPuntoVenta", codigo), Transaccion(true));
    }

    XElement RegistroEvento(XElement s)
    {
        DateTime inicio = D(s, "fechaHoraInicioEvento"), fin = D(s, "fechaHoraFinEvento");
        if (fin < inicio) return new XElement(Ns + "RespuestaListaEventos", Mensaje(981, "LA FECHA DE FIN ES ANTERIOR A LA DE INICIO"), Transaccion(false));
        var cufdEvento = T(s, "cufdEvento");
        if (cufdEvento == null || !cufds.ContainsKey(cufdEvento))
            return new XElement(Ns + "RespuestaListaEventos", Mensaje(982, "CUFD DEL EVENTO INEXISTENTE"), Transaccion(false));
        var e = new Evento(++siguienteEvento, I(s, "codigoSucursal"), I(s, "codigoPuntoVenta"), I(s, "codigoMotivoEvento"), T(s, "descripcion"), inicio, fin, cufdEvento);
        eventos.Add(e);
        return new XElement(Ns + "RespuestaListaEventos", new XElement(Ns + "codigoRecepcionEventoSignificativo", e.Codigo), Transaccion(true));
    }

    XElement ConsultaEventos(XElement s)
    {
        var dia = D(s, "fechaEvento").Date;
        int sucursal = I(s, "codigoSucursal"), puntoVenta = I(s, "codigoPuntoVenta");
        var lista = eventos.Where(e => e.Sucursal == sucursal && e.PuntoVenta == puntoVenta && e.Inicio.Date == dia).Select(e => new XElement(Ns + "listaCodigos",
            new XElement(Ns + "codigoEvento", e.Motivo), new XElement(Ns + "codigoRecepcionEventoSignificativo", e.Codigo), new XElement(Ns + "descripcion", e.Descripcion),
            new XElement(Ns + "fechaFin", e.Fin.ToString("s")), new XElement(Ns + "fechaInicio", e.Inicio.ToString("s")))).ToList();
        return new XElement(Ns + "RespuestaListaEventos", lista, lista.Count == 0 ? Mensaje(983, "NO EXISTEN EVENTOS PARA LA FECHA") : null, Transaccion(lista.Count > 0));
    }

    XElement CierreOperaciones(XElement s)
    {
        int sucursal = I(s, "codigoSucursal"), puntoVenta = I(s, "codigoPuntoVenta");
        var codigoCuis = T(s, "cuis");
        if (!CuisValido(s, codigoCuis, sucursal, puntoVenta))
            return new XElement(Ns + "RespuestaCierreSistemas", Mensaje(952, "CUIS INVALIDO O NO VIGENTE"), Transaccion(false));
        // El cierre da de baja el CUIS del punto: otra operación necesita un CUIS nuevo.
        cuis[codigoCuis] = (cuis[codigoCuis].vigencia, false);
        return new XElement(Ns + "RespuestaCierreSistemas", new XElement(Ns + "codigoSistema", T(s, "codigoSistema")), Transaccion(true));
    }

    // ---------- autenticación
    XElement Token(XElement s)
    {
        var ok = config.GetProperty("Usuarios").EnumerateArray().Any(u => u.GetProperty("usuario").GetString() == T(s, "usuario")
            && u.GetProperty("clave").GetString() == T(s, "clave") && u.GetProperty("nit").GetInt64() == L(s, "nit"));
        if (!ok) return new XElement(Ns + "tokenResult", Mensaje(961, "USUARIO O CLAVE INCORRECTOS"), Transaccion(false));
        var token = Aleatorio(24);
        var vigencia = DateTime.Now.AddHours(config.GetProperty("VigenciaTokenHoras").GetInt32());
        tokens[token] = vigencia;
        return new XElement(Ns + "tokenResult", new XElement(Ns + "token", token), new XElement(Ns + "fechaExpiracion", vigencia.ToString("s")), Transaccion(true));
    }

    bool TokenValido(string cabecera)
    {
        if (cabecera == null || !cabecera.StartsWith("TokenApi ")) return false;
        // El token delegado del sistema (el que la base de la sucursal guarda) vale como uno emitido.
        if (cabecera.Substring(9) == config.GetProperty("TokenDelegado").GetString()) return true;
        lock (bloqueo) return tokens.TryGetValue(cabecera.Substring(9), out var v) && v > DateTime.Now;
    }
}
