/*
 * Identifies one invoice to annul by SucursalId, FacturaCabeceraId and its cuf, with a date, a
 * reason text and a user code.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public  class AnulaFacturaDto
    {
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public System.DateTime FechaAnulacion { get; set; }
        public string cuf { get; set; }
        public string Motivo { get; set; }
        public string CodUsuario { get; set; }
    }
}
