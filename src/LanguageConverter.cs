using System.Collections.Generic;

/// <summary>
/// Turns a lower-cased SystemLanguage name into the two-letter code used as an XML element name.
/// </summary>
public static class LanguageConverter {

	static Dictionary<string, string> codes = new Dictionary<string, string>{
		{"english", "en"}, {"german", "de"}, {"french", "fr"}, {"spanish", "es"}, {"italian", "it"},
		{"dutch", "nl"}, {"portuguese", "pt"}, {"danish", "da"}, {"swedish", "sv"}, {"norwegian", "no"},
		{"finnish", "fi"}, {"polish", "pl"}, {"czech", "cs"}, {"russian", "ru"}, {"turkish", "tr"},
		{"greek", "el"}, {"japanese", "ja"}, {"korean", "ko"}, {"chinese", "zh"}, {"chinesesimplified", "zh"},
		{"chinesetraditional", "zh"}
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
