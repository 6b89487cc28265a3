using System.Collections.Generic;
using System.Text.RegularExpressions;
using Garvetra.Core;

namespace Garvetra.Helper
{
	public static class Strings
	{
		static readonly Regex Token = new Regex(@"\[[^\[\]]*\]");

		/// <summary>
		/// Resolves a resource reference: "l:Key" is looked up in resources["l"] (and so on for every
		/// prefix that is a key of <paramref name="resources"/>); any other text is returned unchanged.
		/// </summary>
		public static string FormatEx(this string text, IDictionary<string, IGettable> resources)
		{
			int colon = text == null ? -1 : text.IndexOf(':');
			IGettable resource;
			if (colon > 0 && resources.TryGetValue(text.Substring(0, colon), out resource))
				return resource.GetString(text.Substring(colon + 1));
			return text;
		}

		/// <summary>
		/// Replaces every [Token] of <paramref name="text"/> that is a key of <paramref name="tokens"/> by its value,
		/// resolved as a resource reference (see above). Other brackets, e.g. colour codes, stay as they are.
		/// </summary>
		public static string FormatEx(this string text, IDictionary<string, string> tokens, IDictionary<string, IGettable> resources)
		{
			return Token.Replace(text, m =>
			{
				string value;
				return tokens.TryGetValue(m.Value, out value) ? FormatEx(value, resources) : m.Value;
			});
		}
	}
}
