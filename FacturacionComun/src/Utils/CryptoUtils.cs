using System.Security.Cryptography;

namespace FacturacionComun.Utils
{
    public static class CryptoUtils
    {
        /// <summary>
        /// Returns the SHA-256 hash as 64 lowercase hex characters.
        /// </summary>
        public static string EncriptarSha256(this byte[] datos)
        {
            using (SHA256 sha256Hash = SHA256.Create())
            {
                byte[] bytes = sha256Hash.ComputeHash(datos);

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    sb.Append(bytes[i].ToString("x2"));
                }

                return sb.ToString();
            }
        }
    }
}
