/*
 * Hashes a string's UTF-8 bytes with MD5 and returns the 16-byte digest as 32 lowercase hex
 * characters.
 */
using System.Security.Cryptography;
using System.Text;

public class SecretTool {

    /// <summary>
    /// MD5加密
    /// </summary>
    /// <param name="data">明文</param>
    /// <returns></returns>
    public static string Md5Encrypt(string data) {
        byte[] md5 = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(data));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < md5.Length; i++) {
            // The x2 format pads each byte to two digits, so 10 becomes 0a.
            sb.Append(md5[i].ToString("x2"));
        }
        return sb.ToString();
    }
}
