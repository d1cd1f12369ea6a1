/*
 * Same record as FacturaModificaOnlineOffline, but with FechaVerificada and FechaModificacion as
 * DateTimes and without CufdNuevo; Fecha is still a string, so copying between the two keeps it
 * unparsed.
 */
namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    using System;
    
    public class SfeFacturaModificaOnlineOfflineDto
    {
        public int FactModifId { get; set; }
        public string CufAnterior { get; set; }
        public string Fecha { get; set; }
        public int NumeroFactura { get; set; }
        public int SucursalId { get; set; }
        public int FacturaCabeceraId { get; set; }
        public System.DateTime FechaVerificada { get; set; }
        public System.DateTime FechaModificacion { get; set; }
        public string CodUsuario { get; set; }
        public string xmlNuevo { get; set; }
        public string CufNuevo { get; set; }
    }
}
