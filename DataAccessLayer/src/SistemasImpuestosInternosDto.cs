namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Sistema registrado ante impuestos internos: la misma fila que CentralSfe_SistemasImpuestosInternosDto.
    /// </summary>
    public class SistemasImpuestosInternosDto : CentralSfe_SistemasImpuestosInternosDto
    {
    }
}
