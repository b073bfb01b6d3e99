/// <summary>
/// Defines language categories; GetLanguageOfString returns UNDEFINED for every input text.
/// </summary>
public abstract class AnalyticsUtility {

    public enum Language
    {
        RUS,
        ENG,
        ARABIC,
        MIX,
        UNDEFINED
    }

    public static Language GetLanguageOfString(string text)
    {
        return Language.UNDEFINED;
    }
}
