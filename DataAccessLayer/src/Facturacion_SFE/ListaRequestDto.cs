/*
 * Groups the request values codigoAmbiente, codigoPuntoVenta, codigoSucursal, codigoSistema, cuis
 * and nit as public settable properties.
 */
using System.ComponentModel.DataAnnotations;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class ListaRequestDto
    {
        public int codigoAmbiente { get; set; }

        public int codigoPuntoVenta { get; set; }
        public string codigoSistema { get; set; }
        public int codigoSucursal { get; set; }
        public string cuis { get; set; }
        /// <summary>
        /// nit is a long, while the other numeric codes are int.
        /// </summary>
        public long nit { get; set; }
    }
}
