/*
 * One sale header in upper-case column naming, identified by NUM_AUTORIZACION, FACTURA, COMANDA,
 * FECHA and COD_SUCURSAL, the fields its detail, combo and price-detail rows repeat. It carries
 * customer, user and point-of-sale codes, a payment breakdown (COBRADO, EFECTIVO, TARJETA, VALES,
 * CUENTAS_X_COBRAR, CAMBIO, COBRADO_USD), status text and JORNALIZACION fields.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class WFacturDto
    {
        public string NUM_AUTORIZACION { get; set; }

        public int FACTURA { get; set; }

        public int COMANDA { get; set; }

        public DateTime FECHA { get; set; }

        public string COD_SUCURSAL { get; set; }

        public string COD_CLIENTE { get; set; }

        public string COD_CONTROL { get; set; }

        /// <summary>
        /// ANOTADO and DESCUENTO are nullable here but plain decimals in WFacturDetalleDto, so
        /// copying header values into a detail needs a default for null, such as ?? 0.
        /// </summary>
        public decimal? ANOTADO { get; set; }

        public decimal? DESCUENTO { get; set; }

        public decimal COBRADO { get; set; }

        public string NOMBRE { get; set; }

        public string TIPO_CONSUMO { get; set; }

        /// <summary>
        /// A bool? has three states: null, true and false, so a check for false misses the null
        /// case.
        /// </summary>
        public bool? VALE { get; set; }

        public int? NUM_CANJE { get; set; }

        public string COD_DESCUENTO { get; set; }

        public string COD_USUARIO { get; set; }

        public string NIT { get; set; }

        public int? JORNALIZACION { get; set; }

        public DateTime? FECHA_HORA_JORNALIZACION { get; set; }

        public DateTime FECHA_HORA_REGISTRO { get; set; }

        public string ESTADO { get; set; }

        public bool? JORNALIZADO { get; set; }

        public string COD_REFERENCIA { get; set; }

        public int COD_VALE { get; set; }

        public string COD_PUNTO_DE_VENTA { get; set; }

        public int NRO_HABILITACION_CAJERO { get; set; }

        /// <summary>
        /// A bool, so MONEDA can hold only two states rather than a currency code.
        /// </summary>
        public bool MONEDA { get; set; }

        public decimal CUENTAS_X_COBRAR { get; set; }

        public decimal VALES { get; set; }

        public decimal TARJETA { get; set; }

        public decimal? COBRADO_USD { get; set; }

        public string COD_USUARIO_VENTA { get; set; }

        public decimal CAMBIO { get; set; }

        public decimal EFECTIVO { get; set; }

        public string COD_DELIVERY { get; set; }

        public int? N_DIRECCION { get; set; }

        public decimal ICE { get; set; }

        public int MESA { get; set; }

    }
}
