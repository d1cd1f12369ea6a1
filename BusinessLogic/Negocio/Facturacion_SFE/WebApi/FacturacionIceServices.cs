/*
 * Lets the sales screens issue SIAT invoicing calls synchronously inside the same process. Each
 * method copies the caller's request into the manager's request type by a JSON round trip, runs
 * the matching GestorCompraVenta or GestorIce call, and copies the result into the caller's
 * TResponse the same way. Calls that reach the network go through Esperar and block until they
 * finish, while XML generation is called directly. The "Vale" variants forward to their plain
 * counterparts unchanged.
 */
using System;
using System.Threading.Tasks;
using BusinessLogic.Interfaces.Facturacion_SFE;
using FacturacionGestor.Negocio;
using FacturacionGestor.Request;
using FacturacionPoco;
using FacturacionPoco.Request;
using Newtonsoft.Json;

namespace BusinessLogic.Negocio.Facturacion_SFE.WebApi
{
    /// <summary>
    /// Facturación en SIAT para las pantallas de venta, en el mismo proceso: cada llamada pasa el DTO
    /// del programa al tipo del gestor de FacturacionGestor por nombre de campo (JSON), llama al gestor
    /// y devuelve su resultado en el DTO de respuesta que pide el llamador.
    /// </summary>
    public class FacturacionIceServices : IFacturacionServices
    {
        private readonly GestorCompraVenta _GestorCompraVenta;
        private readonly GestorIce _GestorIce;

        public FacturacionIceServices()
        {
            // Both managers share the one configuration and environment held statically in
            // ConfiguracionFacturacion, so every instance reads the same appsettings.json and
            // wwwroot.
            _GestorCompraVenta = new GestorCompraVenta(ConfiguracionFacturacion.Configuracion, ConfiguracionFacturacion.Entorno);
            _GestorIce = new GestorIce(ConfiguracionFacturacion.Configuracion, ConfiguracionFacturacion.Entorno);
        }

        /// <summary>
        /// Copies by property name: members of origen that T lacks are ignored, and members of T
        /// that origen lacks keep their defaults. A null origen becomes "null" and yields
        /// default(T).
        /// </summary>
        private static T Convertir<T>(object origen) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(origen));

        // Los gestores esperan sus llamadas de red sin contexto de sincronización; la pantalla espera aquí.
        private static T Esperar<T>(Func<Task<T>> llamada) => Task.Run(llamada).GetAwaiter().GetResult();

        public TResponse GeneraCufNewComputarizada<TRequest, TResponse>(TRequest request)
        {
            var cuf = Esperar(() => _GestorCompraVenta.GenerarCuf(Convertir<CufRequest>(request)));
            // TResponse must expose properties named codigoCuf and transaction. An empty or null
            // CUF gives transaction = false.
            return Convertir<TResponse>(new { codigoCuf = cuf, transaction = !string.IsNullOrEmpty(cuf) });
        }

        public TResponse GeneraCufNewComputarizadaVale<TRequest, TResponse>(TRequest request) => GeneraCufNewComputarizada<TRequest, TResponse>(request);

        /// <summary>
        /// Unlike GeneraCufNewComputarizada, this passes the manager's CUF result straight into
        /// TResponse, without the codigoCuf/transaction wrapper.
        /// </summary>
        public TResponse GeneraCufComputarizada<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(Esperar(() => _GestorCompraVenta.GenerarCuf(Convertir<CufRequest>(request))));

        public TResponse GeneraCufElectronicaIce<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(Esperar(() => _GestorIce.GenerarCuf(Convertir<CufRequest>(request))));

        public TResponse GeneraXMLComputarizada<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(_GestorCompraVenta.GenerarXmlSfe(Convertir<CompraVentaRequestDto>(request)));

        public TResponse GeneraXMLComputarizadaVale<TRequest, TResponse>(TRequest request) => GeneraXMLComputarizada<TRequest, TResponse>(request);

        public TResponse GeneraXMLElectronicaIce<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(_GestorIce.GenerarXmlSfe(Convertir<ElecAlcanceIceRecepcionRequest>(request)));

        public TResponse RecepcionComputarizada<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(Esperar(() => _GestorCompraVenta.RecepcionFactura(Convertir<ComputarizadaRecepcionRequest>(request))));

        public TResponse RecepcionComputarizadaVale<TRequest, TResponse>(TRequest request) => RecepcionComputarizada<TRequest, TResponse>(request);

        public TResponse RecepcionComputarizadaIce<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(Esperar(() => _GestorIce.RecepcionFactura(Convertir<CompAlcanzadaIceRecepcionRequest>(request))));

        public TResponse RecepcionElectronicaIce<TRequest, TResponse>(TRequest request)
            => Convertir<TResponse>(Esperar(() => _GestorIce.ElectronicaRecepcionFactura(Convertir<ElecAlcanceIceRecepcionRequest>(request))));

        // La respuesta es la de SIAT (RespuestaServicioFacturacion): 905 cuando anuló la factura.
        public TResponse AnulacionComputarizada<TRequest, TResponse>(TRequest request)
        {
            var solicitud = Convertir<CompraVenta.solicitudAnulacion>(request);
            // Set after the conversion so the point-of-sale code is always marked as present, even
            // when the caller's object has no such flag or the code is 0.
            solicitud.codigoPuntoVentaSpecified = true;
            // Only RespuestaServicioFacturacion is copied back, so the caller never sees the rest
            // of the manager's result.
            return Convertir<TResponse>(Esperar(() => _GestorCompraVenta.AnulacionFactura(solicitud)).RespuestaServicioFacturacion);
        }
    }
}
