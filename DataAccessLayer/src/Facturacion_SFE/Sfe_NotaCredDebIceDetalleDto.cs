/*
 * Adds nroItem, marcaIce and seven nullable decimals to Sfe_NotaCredDebDetalleDto. A null decimal
 * stays distinct from 0, and arithmetic on it gives null rather than 0.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class Sfe_NotaCredDebIceDetalleDto : Sfe_NotaCredDebDetalleDto
    {

		public int nroItem { get; set; }
		public string marcaIce { get; set; }
		public decimal? alicuotaIva { get; set; }
		public decimal? precioNetoVentaIce { get; set; }
		public decimal? alicuotaEspecifica { get; set; }
		public decimal? alicuotaPorcentual { get; set; }
		public decimal? montoIceEspecifico { get; set; }
		public decimal? montoIcePorcentual { get; set; }
		public decimal? cantidadIce { get; set; }

	}
}
