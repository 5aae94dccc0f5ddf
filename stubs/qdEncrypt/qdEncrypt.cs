// Stand-in for the maker's bill file encryptor (qdEncrypt), which can't be had: AES with a key
// drawn from the key text. It encrypts the working copy that the caller leaves in the folder
// under the name EflexLabelBar.ocx, and removes that copy.
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class qdEncrypt
{
    public static void Encrypt(string folder, string outFile, string key)
    {
        string source = Path.Combine(folder, "EflexLabelBar.ocx");
        using (Aes aes = Aes.Create())
        using (var sha = SHA256.Create())
        {
            aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
            using (FileStream output = File.Create(outFile))
            {
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                using (FileStream input = File.OpenRead(source))
                {
                    input.CopyTo(crypto);
                }
            }
        }
        File.Delete(source);
    }
}
