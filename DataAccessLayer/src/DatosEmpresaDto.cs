namespace DataAccessLayer.Pocos
{
    /// <summary>
    /// Datos de la empresa que se imprimen en la cabecera de la factura.
    /// </summary>
    public class DatosEmpresaDto
    {
        public int EmpresaId { get; set; }
        public string Nombre { get; set; }
        public string Nit { get; set; }
        public string Direccion { get; set; }
        public string Ciudad { get; set; }
        public string Pais { get; set; }
        public string Telefono { get; set; }
    }
}
