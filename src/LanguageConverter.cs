using System.Collections.Generic;

/// <summary>
/// Turns a lower-cased SystemLanguage name into the two-letter code used as an XML element name.
/// </summary>
public static class LanguageConverter {

	static Dictionary<string, string> codes = new Dictionary<string, string>{
		{"english", "en"}, {"german", "de"}
	};

	/// <summary>
	/// Unknown languages give "en".
	/// </summary>
	public static string convertLan(string language){
		string code;
		if(!codes.TryGetValue(language, out code)){
			code = "en";
		}
		return code;
	}
}
