/*
 * Wraps Newtonsoft.Json's JsonConvert with its default settings, turning objects or lists into
 * JSON text and back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace CommonClass.Json
{
    public static class SerializarJson
    {
        public static string Serializar<T>(T pEntidad)
        {
            return JsonConvert.SerializeObject(pEntidad);
        }

        public static string Serializar<T>(List<T> pEntidad)
        {
            return JsonConvert.SerializeObject(pEntidad);
        }

        public static string Serializar(object pEntidad)
        {
            return JsonConvert.SerializeObject(pEntidad);
        }

        public static T DesSerializar<T>(string pJson)
        {
            return JsonConvert.DeserializeObject<T>(pJson);
        }

        /// <summary>
        /// Reads a JSON array into a List&lt;T&gt;, the same as DesSerializar&lt;List&lt;T&gt;&gt;.
        /// </summary>
        public static List<T> DesSerializarList2<T>(string pJson)
        {
            return JsonConvert.DeserializeObject<List<T>>(pJson);
        }
    }
}
