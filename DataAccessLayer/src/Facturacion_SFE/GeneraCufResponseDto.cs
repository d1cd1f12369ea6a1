/*
 * Reply carrying one cuf string, which is null until assigned.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraCufResponseDto
    {
       public String cuf {set;get;}
    }
}
