namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Un producto o servicio del catalogo del servicio de impuestos; ningun miembro se lee.
    /// </summary>
    public class ListaProductosServiciosDto
    {
    }
}
