namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Un codigo de la lista que devuelve el servicio de impuestos; ningun miembro se lee.
    /// </summary>
    public class ListaCodigosDto
    {
    }
}
