namespace FacturacionPoco
{
    /// <summary>
    /// Solicitud de CUFD para varios puntos de venta.
    /// </summary>
    public class CufdListaRequestDto
    {
        public System.Collections.Generic.List<CufdRequestDto> listaCufd { get; set; }
    }
}
