namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Fila de un catalogo del servicio de impuestos (codigo, descripcion, activo).
    /// </summary>
    public class DatosDto
    {
        public int DatoId { get; set; }
        public string Descripcion { get; set; }
        public bool Activo { get; set; }
    }
}
