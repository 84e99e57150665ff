// Stand-in for MiniJSON (namespace MiniJSON): a small JSON parser. Objects come back as
// Dictionary<string, object>, arrays as List<object>, then string, long, double, bool and null.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			int i = 0;
			return ParseValue(json, ref i);
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
		}

		private static object ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length)
			{
				return null;
			}
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> obj = new Dictionary<string, object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == '}')
				{
					i++;
					return obj;
				}
				while (true)
				{
					SkipSpace(s, ref i);
					string key = ParseString(s, ref i);
					SkipSpace(s, ref i);
					// Whatever character follows a key is skipped without a check, unlike
					// MiniJSON, which gives null for the object when that character is not a
					// colon.
					i++; // ':'
					obj[key] = ParseValue(s, ref i);
					SkipSpace(s, ref i);
					if (s[i++] == '}')
					{
						return obj;
					}
				}
			}
			if (c == '[')
			{
				List<object> list = new List<object>();
				i++;
				SkipSpace(s, ref i);
				if (s[i] == ']')
				{
					i++;
					return list;
				}
				while (true)
				{
					list.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (s[i++] == ']')
					{
						return list;
					}
				}
			}
			if (c == '"')
			{
				return ParseString(s, ref i);
			}
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0)
			{
				i += 4;
				return true;
			}
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0)
			{
				i += 5;
				return false;
			}
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0)
			{
				i += 4;
				return null;
			}
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0)
			{
				i++;
			}
			string number = s.Substring(start, i - start);
			if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
			{
				// A malformed number such as "1-2" makes Parse throw here, unlike MiniJSON, which
				// uses TryParse and gives 0.
				return long.Parse(number, CultureInfo.InvariantCulture);
			}
			return double.Parse(number, CultureInfo.InvariantCulture);
		}

		private static string ParseString(string s, ref int i)
		{
			StringBuilder sb = new StringBuilder();
			i++; // opening quote
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\')
				{
					sb.Append(c);
					continue;
				}
				c = s[i++];
				switch (c)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u':
						sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					default: sb.Append(c); break;
				}
			}
			i++; // closing quote
			return sb.ToString();
		}
	}
}
