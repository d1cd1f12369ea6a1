namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Valor de ResultadoDto.Success cuando el procedimiento termino bien (0).
    /// </summary>
    public static class CtrlBaseDto
    {
        public const int Satisfactorio = 0;
    }
}
