// Stand-in for the SimpleJSON library (namespace SimpleJson): the lenient JSON reader.
using System;
using System.Globalization;
using System.Text;

namespace SimpleJson
{
	/// <summary>
	/// Reads JSON text into a node tree. Lenient: strings may be single- or double-quoted, keys and scalars may
	/// stand bare; a bare scalar keeps its text (numbers, true, false, null).
	/// </summary>
	public static class JSON
	{
		/// <summary>Returns null for empty text; throws FormatException for text that is not JSON.</summary>
		public static JSONNode Parse(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Trim().Length == 0)
			{
				return null;
			}
			int position = 0;
			JSONNode node = ReadValue(text, ref position);
			SkipSpace(text, ref position);
			if (position < text.Length)
			{
				// This reader throws FormatException for malformed text, but SimpleJSON's parser
				// throws a plain Exception with a "JSON Parse:" message. Code that catches only
				// FormatException handles these failures here but would miss the library's.
				throw new FormatException("JSON: unexpected '" + text[position] + "' at " + position);
			}
			return node;
		}

		/// <summary>Parses UTF-8 bytes (a leading byte order mark is skipped).</summary>
		public static JSONNode Parse(byte[] bytes)
		{
			if (bytes == null)
			{
				return null;
			}
			return Parse(new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF'));
		}

		static void SkipSpace(string text, ref int position)
		{
			while (position < text.Length && char.IsWhiteSpace(text[position]))
			{
				position++;
			}
		}

		static JSONNode ReadValue(string text, ref int position)
		{
			SkipSpace(text, ref position);
			if (position >= text.Length)
			{
				throw new FormatException("JSON: unexpected end");
			}
			char c = text[position];
			if (c == '{')
			{
				return ReadObject(text, ref position);
			}
			if (c == '[')
			{
				return ReadArray(text, ref position);
			}
			if (c == '"' || c == '\'')
			{
				return new JSONData(ReadString(text, ref position));
			}
			string bare = ReadBare(text, ref position);
			if (bare.Length == 0)
			{
				throw new FormatException("JSON: unexpected '" + c + "' at " + position);
			}
			return JSONData.Literal(bare);
		}

		static JSONClass ReadObject(string text, ref int position)
		{
			var node = new JSONClass();
			position++;
			while (true)
			{
				SkipSpace(text, ref position);
				if (position >= text.Length)
				{
					throw new FormatException("JSON: unclosed object");
				}
				if (text[position] == '}')
				{
					position++;
					return node;
				}
				string key = text[position] == '"' || text[position] == '\'' ? ReadString(text, ref position) : ReadBare(text, ref position);
				SkipSpace(text, ref position);
				if (position >= text.Length || text[position] != ':')
				{
					throw new FormatException("JSON: ':' expected at " + position);
				}
				position++;
				node.Add(key, ReadValue(text, ref position));
				SkipSpace(text, ref position);
				if (position < text.Length && text[position] == ',')
				{
					position++;
				}
				else if (position >= text.Length || text[position] != '}')
				{
					throw new FormatException("JSON: ',' or '}' expected at " + position);
				}
			}
		}

		static JSONArray ReadArray(string text, ref int position)
		{
			var node = new JSONArray();
			position++;
			while (true)
			{
				SkipSpace(text, ref position);
				if (position >= text.Length)
				{
					throw new FormatException("JSON: unclosed array");
				}
				if (text[position] == ']')
				{
					position++;
					return node;
				}
				node.Add(ReadValue(text, ref position));
				SkipSpace(text, ref position);
				if (position < text.Length && text[position] == ',')
				{
					position++;
				}
				else if (position >= text.Length || text[position] != ']')
				{
					throw new FormatException("JSON: ',' or ']' expected at " + position);
				}
			}
		}

		static string ReadBare(string text, ref int position)
		{
			int start = position;
			while (position < text.Length && ",:{}[]\"'".IndexOf(text[position]) < 0 && !char.IsWhiteSpace(text[position]))
			{
				position++;
			}
			return text.Substring(start, position - start);
		}

		static string ReadString(string text, ref int position)
		{
			char quote = text[position++];
			var builder = new StringBuilder();
			while (position < text.Length)
			{
				char c = text[position++];
				if (c == quote)
				{
					return builder.ToString();
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (position >= text.Length)
				{
					break;
				}
				char escaped = text[position++];
				switch (escaped)
				{
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'u':
						if (position + 4 > text.Length)
						{
							throw new FormatException("JSON: short \\u escape");
						}
						builder.Append((char)int.Parse(text.Substring(position, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
						position += 4;
						break;
					default: builder.Append(escaped); break;
				}
			}
			throw new FormatException("JSON: unclosed string");
		}
	}
}
