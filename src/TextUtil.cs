namespace common {
	public class TextUtil {
		/// <summary>
		/// Puts arg, highlighted, in place of "{0}" in the template.
		/// </summary>
		public static string toRichText (string template, string arg) {
			return template.Replace ("{0}", "<color=#ffd200>" + arg + "</color>");
		}
	}
}
