namespace FacturacionPoco
{
    /// <summary>
    /// Solicitud de CUIS para varios puntos de venta.
    /// </summary>
    public class CuisListaRequestDto
    {
        public System.Collections.Generic.List<CuisRequestDto> cuisRequestDtos { get; set; }
    }
}
