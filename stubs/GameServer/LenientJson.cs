// Stands in for the game server: reads what the client's JSON writer produces. Single-quoted strings (the ping
// `[{'e':'usr.png'}]`) become double-quoted before System.Text.Json parses them, and the readers below take a
// number, a numeric string or a boolean alike.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class LenientJson
	{
		private static readonly JsonDocumentOptions Options = new JsonDocumentOptions {
			AllowTrailingCommas = true,
			CommentHandling = JsonCommentHandling.Skip
		};

		public static JsonNode Parse (string text)
		{
			return JsonNode.Parse (DoubleQuote (text), null, Options);
		}

		/// <summary>Rewrites single-quoted strings as double-quoted ones; double-quoted strings and comments pass unchanged.</summary>
		private static string DoubleQuote (string text)
		{
			var result = new StringBuilder (text.Length);
			char quote = '\0';
			for (int i = 0; i < text.Length; i++) {
				char ch = text[i];
				if (quote == '\0') {
					if (ch == '/' && i + 1 < text.Length && (text[i + 1] == '/' || text[i + 1] == '*')) {
						// A comment is copied as it stands: a quote in it opens no string.
						int end = text[i + 1] == '/' ? text.IndexOf ('\n', i) : text.IndexOf ("*/", i + 2) + 1;
						end = end <= 0 ? text.Length - 1 : end;
						result.Append (text, i, end - i + 1);
						i = end;
					} else if (ch == '\'' || ch == '"') {
						quote = ch;
						result.Append ('"');
					} else {
						result.Append (ch);
					}
				} else if (ch == '\\' && i + 1 < text.Length) {
					char next = text[++i];
					if (next == '\'') {
						result.Append ('\'');
					} else {
						result.Append (ch).Append (next);
					}
				} else if (ch == quote) {
					quote = '\0';
					result.Append ('"');
				} else if (ch == '"') {
					result.Append ("\\\"");
				} else {
					result.Append (ch);
				}
			}

			return result.ToString ();
		}

		public static double Number (JsonNode node)
		{
			if (node is JsonValue value) {
				if (value.TryGetValue (out double number)) {
					return number;
				}

				if (value.TryGetValue (out long whole)) {
					return whole;
				}

				if (value.TryGetValue (out int small)) {
					return small;
				}

				if (value.TryGetValue (out bool flag)) {
					return flag ? 1 : 0;
				}

				if (value.TryGetValue (out string text)) {
					if (double.TryParse (text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) {
						return number;
					}

					return text == "true" ? 1 : 0;
				}
			}

			return 0;
		}

		public static long Long (JsonNode node)
		{
			return (long)Number (node);
		}

		public static int Int (JsonNode node)
		{
			return (int)Number (node);
		}

		public static bool Bool (JsonNode node)
		{
			return Number (node) != 0;
		}

		public static string Text (JsonNode node)
		{
			if (node is JsonValue value) {
				if (value.TryGetValue (out string text)) {
					return text;
				}

				return value.ToJsonString ();
			}

			return node == null ? string.Empty : node.ToJsonString ();
		}
	}
}
