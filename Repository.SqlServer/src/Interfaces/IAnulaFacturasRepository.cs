/*
 * Supports cancelling invoices. Lookups check whether an invoice can be cancelled or deleted and
 * check it against the SIN, a note lookup returns invoice-header rows, and others fetch the
 * invoice lines, its stored XML and its mail data. Insert and update write one cancellation
 * record.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    public interface IAnulaFacturasRepository
    {
        /// <summary>
        /// Each lookup filters by option, active flag, date and invoice number. The document number
        /// and invoice id are optional and default to empty text and zero.
        /// </summary>
        List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaAnularConsultas(int pOpciones, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        /// <summary>
        /// The SIN variants add a branch string before the active flag.
        /// </summary>
        List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaSINConsultas(int pOpciones, string pSuc, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        /// <summary>
        /// This note lookup returns invoice-header rows.
        /// </summary>
        List<AnulaFacturaCVCabeceraDto> Sfe_VerificaNotaSINConsultas(int pOpciones, string pSuc, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        List<AnulaFacturaCVCabeceraDto> Sfe_VerificaFacturaEliminaConsultas(int pOpciones, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        List<FacturaCompraVentaDetalleDto> Sfe_FacturaDetalleAnularConsultas(int pOpciones, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        List<FacturaEmitidaDto> Sfe_ArchivoXMLConsultas(int pOpciones, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        List<EnviaMailFacturaCVCabeceraDto> Sfe_EnviaMailFactura(int pOpciones, Boolean pActivo, DateTime pFecha, int pFactura, string pNumDoc = "", int pFacturaId = 0);
        ResultadoDto Insert(AnulaFacturaDto pEntidad);
        ResultadoDto Update(AnulaFacturaDto pEntidad);
    }
}
