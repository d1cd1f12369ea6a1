/*
 * Pairs a list of invoice strings with the BasePaquete request that describes their reception.
 */
using FacturacionPoco.Base;
using System.Collections.Generic;

namespace FacturacionPoco.Computarizada.Dtos
{
    public class RecepcionPaqueteDto
    {
        public List<string> listaFacturas { get; set; }
        public BasePaquete solicitudRecepcion { get; set; }
    }
}
