using System;
using System.Globalization;
using System.Text;

namespace AlsaVel.Utils
{
	public static class StringUtils
	{
		/// <summary>
		/// Converts all control characters, quotes and slashes to their equivalent escape sequences to help format strings properly.
		/// </summary>
		/// <returns>The formatted literal text that can be used in a define or static const declaration.</returns>
		/// <param name="regular">The regular text that can include control characters and quotes that need escaping, if so required.</param>
		public static string ToLiteral(string regular)
		{
			var builder = new StringBuilder(regular.Length + 2).Append("\"");
			foreach(var currentChar in regular) {
				switch(currentChar) {
					case '\'':
						builder.Append(@"\'");
						break;
					case '"':
						builder.Append("\\\"");
						break;
					case '\\':
						builder.Append(@"\\");
						break;
					case '\0':
						builder.Append(@"\0");
						break;
					case '\a':
						builder.Append(@"\a");
						break;
					case '\b':
						builder.Append(@"\b");
						break;
					case '\f':
						builder.Append(@"\f");
						break;
					case '\n':
						builder.Append(@"\n");
						break;
					case '\r':
						builder.Append(@"\r");
						break;
					case '\t':
						builder.Append(@"\t");
						break;
					case '\v':
						builder.Append(@"\v");
						break;
					default:
						// ASCII printable character
						if(currentChar >= ' ' && currentChar <= '~') {
							builder.Append(currentChar);
						// As UTF16 escaped character
						} else {
							builder.Append(@"\u");
							builder.Append(((int)currentChar).ToString("x4"));
						}
						break;
				}
			}
			return builder.Append("\"").ToString();
		}

		private enum DecodeState
		{
			None,
			InQuotes,
			AfterBackslash,
			InEscaped
		}

		/// <summary>
		/// Converts all escape sequences, quotes and slashes to their non-escaped equivalent characters to help parse escaped strings properly.
		/// </summary>
		/// <returns>The non-escaped text</returns>
		/// <param name="literal">The literal text that will be unescaped</param>
		public static string FromLiteral(string literal)
		{
			// Text outside double quotes is skipped, and several quoted segments are concatenated,
			// so "a" "b" yields ab.
			var builder = new StringBuilder(literal.Length);
			var escapedHex = new StringBuilder();
			var decodeState = DecodeState.None;
			foreach(var currentChar in literal) {
				switch(decodeState) {
					case DecodeState.None:
						if(currentChar == '"') {
							decodeState = DecodeState.InQuotes;
						}
						break;
					case DecodeState.InQuotes:
						switch(currentChar) {
							case '\\':
								decodeState = DecodeState.AfterBackslash;
								break;
							case '"':
								decodeState = DecodeState.None;
								break;
							default:
								builder.Append(currentChar);
								break;
						}
						break;
					case DecodeState.AfterBackslash:
						switch(currentChar) {
							case '\'':
								decodeState = DecodeState.InQuotes;
								builder.Append("'");
								break;
							case '"':
								decodeState = DecodeState.InQuotes;
								builder.Append("\"");
								break;
							case '\\':
								decodeState = DecodeState.InQuotes;
								builder.Append("\\");
								break;
							case '0':
								decodeState = DecodeState.InQuotes;
								builder.Append("\0");
								break;
							case 'a':
								decodeState = DecodeState.InQuotes;
								builder.Append("\a");
								break;
							case 'b':
								decodeState = DecodeState.InQuotes;
								builder.Append("\b");
								break;
							case 'f':
								decodeState = DecodeState.InQuotes;
								builder.Append("\f");
								break;
							case 'n':
								decodeState = DecodeState.InQuotes;
								builder.Append("\n");
								break;
							case 'r':
								decodeState = DecodeState.InQuotes;
								builder.Append("\r");
								break;
							case 't':
								decodeState = DecodeState.InQuotes;
								builder.Append("\t");
								break;
							case 'v':
								decodeState = DecodeState.InQuotes;
								builder.Append("\v");
								break;
							case 'u':
								decodeState = DecodeState.InEscaped;
								escapedHex = new StringBuilder(4);
								break;
							// A backslash before any unlisted character keeps that character.
							default:
								decodeState = DecodeState.InQuotes;
								builder.Append(currentChar);
								break;
						}
						break;
					case DecodeState.InEscaped:
						escapedHex.Append(currentChar);
						// Exactly four hex digits are consumed; a non-hex digit makes ushort.Parse
						// throw a FormatException.
						if(escapedHex.Length == 4) {
							decodeState = DecodeState.InQuotes;
							builder.Append(Convert.ToChar(ushort.Parse(escapedHex.ToString(), NumberStyles.AllowHexSpecifier)));
							escapedHex = new StringBuilder();
						}
						break;
				}
			}
			return builder.ToString();
		}
	}
}
