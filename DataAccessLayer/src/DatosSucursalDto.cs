namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Datos de la sucursal que se imprimen en la factura; SucursalII 0 no se imprime.
    /// </summary>
    public class DatosSucursalDto
    {
        public int SucursalII { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public string Ciudad { get; set; }
    }
}
