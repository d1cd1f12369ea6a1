/*
 * Holds one record keyed by an int SucursalId, with name, server, address, phone, NroSillas, type
 * and region ids, and two flags.
 */
namespace DataAccessLayer.Pocos
{
    public partial class SucursalDto
    {
        public int SucursalId { get; set; }
        public string Nombre { get; set; }
        public bool Activo { get; set; }
        public string Servidor { get; set; }
        public string Direccion { get; set; }
        public string Telefono { get; set; }
        public int SucursalII { get; set; }
        /// <summary>
        /// TipoRestauranteId and RegionId are bytes, so they only hold values from 0 to 255.
        /// </summary>
        public byte TipoRestauranteId { get; set; }
        public byte RegionId { get; set; }
        public int NroSillas { get; set; }
        public bool DropBox { get; set; }
    }
}
