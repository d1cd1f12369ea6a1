/*
 * Request carrying nit as a long and fechaEnvio as a string. It also carries the branch code,
 * invoice type and number, point of sale, the modality, emission and sector codes, and
 * codigoControl.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class GeneraCufRequestDto
    {
       public long nit {set;get;}
       public String fechaEnvio {set;get;}
       public int codigoSucursal {set;get;}
       public int tipoFactura {set;get;}
       public int numeroFactura {set;get;}
       public int codigoPuntoVenta {set;get;}
       public int codigoModalidad {set;get;}
       public int codigoEmision {set;get;}
       public int codigoDocumentoSector {set;get;}
       public String codigoControl {set;get;}
    }
}
