using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace CommonClass
{
    /// <summary>
    /// Encrypt and Decrypt must use the same key text, mode and padding, or earlier output can no
    /// longer be decrypted.
    /// </summary>
    public class Seguridad
    {
        public string Encrypt(string valorEncrypt)//encriptar
        {
            byte[] keyArray;
            //Arreglo de bits de la cadena a encryptar
            byte[] Arreglo_a_Cifrar;
            //Llevamos la cadena a Encryptar a un arreglo de bits
            Arreglo_a_Cifrar = UTF8Encoding.UTF8.GetBytes(valorEncrypt);

            // This must match the key text in Decrypt exactly. Changing it makes stored values
            // unreadable.
            string clave = "ENCRYPTION_KEY_PLACEHOLDER";

            //Llevamos la clave a un arreglo de bits
            //la pasamos por un kit de encryptaciòn MD5
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

            // MD5 gives 16 bytes, which TripleDES takes as a two-part key.
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(clave));
            hashmd5.Clear();

            //Asignar el servicio del proveedor de Encryptaciòn Triple
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            //Llave
            tdes.Key = keyArray;
            //Modo de Cifrado
            tdes.Mode = CipherMode.ECB;
            //Relleno
            tdes.Padding = PaddingMode.PKCS7;

            //ICryptoTransform es el que encargado de transformar 
            //nuestro arreglo de bits de la cadena en Encryptado
            ICryptoTransform CriptoTransformacion = tdes.CreateEncryptor();

            //Realizamos la trasformeciòn de la cadena
            byte[] Arreglo_Cifrado =
                CriptoTransformacion.TransformFinalBlock(Arreglo_a_Cifrar, 0, Arreglo_a_Cifrar.Length);

            // With PKCS7 the output is the next multiple of 8 bytes. Example: 5 bytes give 8, and
            // 8 bytes give 16. Under ECB with no IV, the same text always gives the same result.
            tdes.Clear();

            //llevar el arreglo con la cadena encryptada a una cadena nuevamente
            string cadena = Convert.ToBase64String(Arreglo_Cifrado, 0, Arreglo_Cifrado.Length);



            //retornamos la caedena encryptada
            return Convert.ToBase64String(Arreglo_Cifrado, 0, Arreglo_Cifrado.Length);
        }



        public string Decrypt(string valorDecrypt)//desencriptar
        {
            // Input that is not Base64 throws FormatException here.
            byte[] keyArray;
            //Arreglo a descifrar
            byte[] Array_a_Descifrar = Convert.FromBase64String(valorDecrypt);

            //Solución: si en la llave necesitan una letra Ñ o ñ, esta no la cifra bien, deben sustituirla por otra letra
            //Ojo que solo funciona para la letra Ñ-ñ, si la necesitan para mas caracteres, crear un replace generico para todas las letras

            string clave = "ENCRYPTION_KEY_PLACEHOLDER";

            //Algortimo MD5
            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(clave));
            hashmd5.Clear();

            //Algomitmo TripleDES
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            //Desciframos
            ICryptoTransform cDescifrado = tdes.CreateDecryptor();

            // A different key or corrupted data usually throws CryptographicException because of
            // the padding check.
            byte[] ArrayResultado = cDescifrado.TransformFinalBlock(Array_a_Descifrar, 0, Array_a_Descifrar.Length);

            tdes.Clear();

            //Convertimos el restulado Array a Cadena
            string cadena = UTF8Encoding.UTF8.GetString(ArrayResultado);
            if (cadena == "")
            {
            }
                
            //Retornamos la cadena
            return UTF8Encoding.UTF8.GetString(ArrayResultado);
        }
    }
}
