using System;
using System.Collections.Generic;
using System.Linq;
using FacturacionComun.Enums;

namespace FacturacionComun.Utils
{
    /// <summary>
    /// Nombre del archivo de llave de firma de cada empresa bajo Cert\, en el orden de EnumKey:
    /// la empresa 1 es la primera entrada.
    /// </summary>
    public class SignKeyMapper
    {
        public List<KeyValuePair<EnumKey, string>> signKeyMapper { get; } = Enum.GetValues(typeof(EnumKey)).Cast<EnumKey>()
            .Select(empresa => new KeyValuePair<EnumKey, string>(empresa, empresa + ".key")).ToList();
    }
}
