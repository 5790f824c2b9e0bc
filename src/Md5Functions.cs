using System.Security.Cryptography;
using System.Text;

public class Md5Functions {
	
	// Lowercase hex MD5 of the UTF-8 bytes, as the high-score server expects
	public static string Md5Sum(string strToEncrypt) {
		byte[] hashBytes = MD5.HashData(Encoding.UTF8.GetBytes(strToEncrypt));
		
		StringBuilder hash = new StringBuilder();
		foreach(byte b in hashBytes) {
			hash.Append(b.ToString("x2"));
		}
		return hash.ToString();
	}
}
