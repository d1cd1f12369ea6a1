namespace Repository.Interfaces
{
    // Option values the repositories send in @pOpciones (database/20_repository.sql answers them).
    public enum OpcionesInsertUpdate
    {
        Insert = 1,
        Update = 2,
        Delete = 3
    }

    public enum InsertUpdateOpciones
    {
        Insert = 1,
        Update = 2
    }

    public enum HomologaUnidadOpcion
    {
        DescripcionSinConsulta = 3
    }

    public enum OpcionesBusqueda
    {
        RecuperaPedidoTemporal = 6,
        RecuperaPedidoTemporalHeladeria = 7
    }
}
