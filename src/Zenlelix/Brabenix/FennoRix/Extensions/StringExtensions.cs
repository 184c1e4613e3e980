namespace Zenlelix.Brabenix.FennoRix.Extensions
{
	public static class StringExtensions
	{
		/// <summary>
		/// Escapes a list answer so page script can take it as a quoted string and show it as
		/// HTML: backslashes and quotes are escaped, markup characters encoded, line breaks
		/// dropped.
		/// </summary>
		public static string prepareForHtmlAndJavascript(this string value)
		{
			if (value == null)
			{
				return "";
			}
			return value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\"", "\\\"")
				.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;")
				.Replace("\r", "").Replace("\n", "");
		}

		/// <summary>
		/// Removes ';', the separator of list answers, from a single entry.
		/// </summary>
		public static string removeSemiColon(this string value)
		{
			return value == null ? null : value.Replace(";", "");
		}
	}
}
