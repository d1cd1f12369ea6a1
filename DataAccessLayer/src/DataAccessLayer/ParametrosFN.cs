using System;

namespace DataAccessLayer
{
    /// <summary>
    /// Clase que almacena los valores de los parámetros a ser enviadas a funciones escalares
    /// </summary>
    public class ParametrosFN
    {
        private String Nombre = String.Empty;
        private Object Valor = null;

        public ParametrosFN(String NombreParametro, Object ValorParametro) { Nombre = NombreParametro; Valor = ValorParametro; }

        public String NombreParametro { get { return Nombre; } set { Nombre = value; } }

        public Object ValorParametro { get { return Valor; } set { Valor = value; } }
    }
}
