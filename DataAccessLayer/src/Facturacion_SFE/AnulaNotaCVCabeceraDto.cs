/*
 * Header record for a note being annulled: SucursalId and NotaCabeceraId, emitter data, branch and
 * point-of-sale codes, client identity, the original invoice reference, four decimal amounts and
 * the Anulado flag.
 */
using System;

namespace DataAccessLayer.Pocos.Facturacion_SFE
{
    public class AnulaNotaCVCabeceraDto
    {
       public int SucursalId { get; set; }
       public int NotaCabeceraId { get; set; }
       public DateTime Fecha { get; set; }
       /// <summary>
       /// NitEmisor is a long, so it can hold values above the int limit of 2,147,483,647.
       /// </summary>
       public long NitEmisor { get; set; }
       public String RazonSocialEmisor { get; set; }
       public String Municipio { get; set; }
       public String Telefono { get; set; }
       public int NumeroNotaCreditoDebito { get; set; }
       public String Cuf { get; set; }
       public String Cufd { get; set; }
       public int CodigoSucursal { get; set; }
       public String Direccion { get; set; }
       public int CodigoPuntoVenta { get; set; }
       public DateTime FechaEmision { get; set; }
       public String NombreRazonSocial { get; set; }
       public int CodigoTipoDocumentoIdentidad { get; set; }
       public String NumeroDocumento { get; set; }
       public String Complemento { get; set; }
       public string CodigoCliente { get; set; }
       /// <summary>
       /// NumeroFactura, NumeroAutorizacionCuf and FechaEmisionFactura point to the original
       /// invoice; FechaEmisionFactura is a string rather than a DateTime, so its format is
       /// whatever the caller writes.
       /// </summary>
       public int NumeroFactura { get; set; }
       public string NumeroAutorizacionCuf { get; set; }
       public string FechaEmisionFactura { get; set; }
       public decimal MontoTotalOriginal { get; set; }
       public decimal MontoTotalDevuelto { get; set; }
       public decimal MontoDescuentoCreditoDebito { get; set; }
       public decimal MontoEfectivoCreditoDebito { get; set; }
       public int CodigoExcepcion { get; set; }
       public String Leyenda { get; set; }
       public String Usuario { get; set; }
       public int CodigoDocumentoSector { get; set; }
       public bool Anulado { get; set; }
    }
}
