/*
 * Reply with the xml text, an error message and a transaction bool.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraXMLResponseDto
    {
       public String xml {set;get;}
       public String mensajeError {set;get;}
       public bool transaction {set;get;}
    }
}
