/*
 * Flat invoice record with emitter data, client identity, totals, the leyenda and the cashier
 * session number. It also holds the Fecha, SucursalId and FacturaCabeceraId fields that
 * FacturaEmitidaDto carries.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GrabacionFacturaDto
    {
        public long NitEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string Municipio { get; set; }
        public string Telefono { get; set; }
        public int NumeroFactura { get; set; }
        public int Comanda { get; set; }
        public string Cuf { get; set; }
        public int CodigoSucursal { get; set; }
        public string Direccion { get; set; }
        public DateTime FechaEmision { get; set; }
        public string NombreRazonSocial { get; set; }
        public int CodigoTipoDocumentoIdentidad { get; set; }
        public string NumeroDocumento { get; set; }
        public string Complemento { get; set; }
        /// <summary>
        /// MontoTotal, MontoTotalSujetoIva and DescuentoAdicional are separate decimals that
        /// nothing here derives from each other, so any relation between them is set by the caller.
        /// </summary>
        public decimal MontoTotal { get; set; }
        public decimal MontoTotalSujetoIva { get; set; }
        public decimal DescuentoAdicional { get; set; }
        public string Leyenda { get; set; }
        public int NroHabilitacionCajero { get; set; }
        public DateTime Fecha { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        /// <summary>
        /// NroAutorizacion is a string, while NumeroFactura is an int.
        /// </summary>
        public string NroAutorizacion { get; set; }

    }
}
