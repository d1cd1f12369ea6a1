namespace FacturacionPoco.Enums
{
    /// <summary>
    /// Códigos de documento sector. Los gestores nombran el mismo sector de varias formas, por eso
    /// hotel y servicio turístico y hospedaje tienen alias con el mismo valor.
    /// </summary>
    public enum TipoDocumentoSectorEnum
    {
        FacturaComercialCompraventa = 1,
        FacturaServicioTuristicoHospedaje = 6,
        ServicioTuristicoHospedaje = 6,
        FacturacionServicioTuristicoHospedaje = 6,
        FacturaServicioBasico = 13,
        FacturaEntidadFinanciera = 15,
        FacturaHotel = 16,
        Hotel = 16,
        FacturaHospitalAutoFinanciado = 17,
        FacturaSeguroAdherido = 31,
        FacturaTasaAeroportuaria = 32,
        FacturaPrestamoCooperativa = 33
    }
}
