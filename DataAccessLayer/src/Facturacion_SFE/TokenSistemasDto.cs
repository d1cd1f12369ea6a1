/*
 * Stores one system's Token with its start and expiry timestamps and an Activo flag.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class TokenSistemasDto
    {
        public int TokenId { get; set; }
        /// <summary>
        /// A byte, the same type as CuisDto.SistemaId.
        /// </summary>
        public byte SistemaId { get; set; }
        public string Token { get; set; }
        public DateTime FechaInicio { get; set; }
        public DateTime FechaExpiracion { get; set; }
        public bool Activo { get; set; }
    }
}
