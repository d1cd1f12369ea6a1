using System.Collections.Generic;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    /// <summary>
    /// Extra error data: the messages returned for the invoice identified by cuf.
    /// </summary>
    public class DatosAdicionalError2Dto
    {
        public List<MensajesListDto> mensajesList { get; set; }
        public string cuf { get; set; }// Código único de la Factura. campo: cuf facturación
    }
}
