/*
 * Ten inputs: the nit, a send timestamp, seven integer codes for branch, invoice type, number,
 * point of sale, modality, emission and sector, and a CodigoControl string; unset integers read as
 * 0.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    /// <summary>
    /// Request para calcular CUF
    /// </summary>
    public  class CufRequestDto
    {
        public long Nit { get; set; }
        public DateTime FechaEnvio { get; set; }
        public int CodigoSucursal { get; set; }
        public int TipoFactura { get; set; }
        public int NumeroFactura { get; set; }
        public int CodigoPuntoVenta { get; set; }
        public int CodigoModalidad { get; set; }
        public int CodigoEmision { get; set; }
        public int CodigoDocumentoSector { get; set; }
        public string CodigoControl { get; set; }
    }
}
