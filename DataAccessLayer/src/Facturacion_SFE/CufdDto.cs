/*
 * Carries one CodigoCufd record, linked by CuisId to its CUIS and placed by branch and point of
 * sale, with a control code, an address, validity and registration timestamps, and an Activo flag.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class CufdDto
    {
        public int SucursalId { get; set; }
        public int CufdId { get; set; }
        public int CodigoSucursal { get; set; }
        public int PuntoVentaId { get; set; }
        public int CuisId { get; set; }
        public string CodigoCufd { get; set; }
        public string CodigoControl { get; set; }
        public string Direccion { get; set; }
        /// <summary>
        /// Not nullable, so a value never set reads as DateTime.MinValue.
        /// </summary>
        public DateTime FechaVigencia { get; set; }
        public bool Activo { get; set; }
        public DateTime Fecha { get; set; }
        public DateTime FechaRegistro { get; set; }
    }
}
