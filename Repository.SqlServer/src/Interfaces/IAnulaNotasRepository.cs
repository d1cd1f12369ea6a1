using System;
using System.Collections.Generic;
using DataAccessLayer.Pocos;
using DataAccessLayer.Pocos.Facturacion_SFE;

namespace Repository.Interfaces
{
    /// <summary>
    /// Supports cancelling credit and debit notes. Lookups check whether a note can be cancelled or
    /// deleted, check it against the SIN, and fetch its lines, stored XML and mail data. Insert and
    /// update write one cancellation record.
    /// </summary>
    public interface IAnulaNotasRepository
    {
        /// <summary>
        /// Lookups share option, active flag, date and note number. The document number and note id
        /// are optional and default to empty text and zero.
        /// </summary>
        List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaAnularConsultas(int pOpciones, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        /// <summary>
        /// The SIN check adds a branch string.
        /// </summary>
        List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaSINConsultas(int pOpciones, string pSuc, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        List<AnulaNotaCVCabeceraDto> Sfe_VerificaNotaNotaEliminaConsultas(int pOpciones, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        List<NotaCreditoDebitoDetalleDto> Sfe_NotaDetalleAnularConsultas(int pOpciones, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        List<Sfe_NotaCredDebEmitidaAnulacionDto> Sfe_ArchivoXMLConsultas(int pOpciones, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        List<EnviaMailNotaCVCabeceraDto> Sfe_EnviaMailNota(int pOpciones, bool pActivo, DateTime pFecha, int pNota, string pNumDoc = "", int pNotaId = 0);
        ResultadoDto Insert(AnulaNotaDto pEntidad);
        ResultadoDto Update(AnulaNotaDto pEntidad);
    }
}
