namespace FacturacionComun.Enums
{
    //Usado para identificar el token que utilizaremos para cada empresa
    // Con este cambio se requiere que en el archivo appsettings los token de las empresas se definan en array. Ej: UsuarioToken: ["SOLTENIX:asasasasas", "CBC:aerererer" ]
    public enum EnumKey
    {
        /// <summary>
        /// Each value is used as a position in the appsettings token array, so a member's number
        /// must equal the index of that company's entry.
        /// </summary>
        Soltenix = 0,
        Alrera = 1,
        Quanelia = 2,
        Sytatia = 3,
        Gastronomia = 4,
        Cbc = 5,
        FenteRio = 6,
        GalsaLio = 7,
        QuariVik = 8,
        SytatiaTrinidad = 9,
        VelroDex = 10,
        Zalvevex = 11,
        Garsabex = 12,
        Brivebex = 13,
        Minevo = 14,
        Symetor = 15,
        Melmelor1 = 16,
        Melmelor2 = 17,

        //Se hizo este cambio el 2022-05-23 para esta empresa, esta clave debe estar en ultimo lugar, ya que la lista y sus indices son agregados en appsettings
        Ralbenia = 18
    }
}
