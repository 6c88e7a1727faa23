/// <summary>
/// Decode XORs each character's low byte with its distance to the string end and its high byte with
/// its index, then interns the result.
/// </summary>
public class StringDecryptor
{
	public static string Decode(string s)
	{
		int l = s.Length;

		char[] chars = new char[l];
		for (int i = 0; i < chars.Length; i++)
		{
			char c = (char)s[i];
			byte b = (byte)(c ^ (l - i));
			byte u = (byte)((c >> 8) ^ (i));
			chars[i] = (char)((u << 8) | b);
		}

		return string.Intern(new string(chars));
	}
}
