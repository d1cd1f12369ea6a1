namespace FacturacionComun.Enums
{
    /// <summary>
    /// Códigos de respuesta para la sincronización horaria
    /// </summary>
    public enum EnumCodigoSincronizacion
    {
        /// <summary>
        /// The values are fixed by the synchronization service, not by this system.
        /// </summary>
        catalogoSincronizado = 92, //Catálogo certificado actualizado
        fechaHoraSincronizada = 93, //Fecha y hora sincronizadas
    }
}
