namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Valor de @pOpciones de los procedimientos InsertUpdate.
    /// </summary>
    public static class OpcionesUpdate
    {
        public const int Insert = 1;
        public const int Update = 2;
        public const int InsertHeladeria = 3;
    }
}
