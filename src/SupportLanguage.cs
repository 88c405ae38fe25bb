/// <summary>
/// In the order of LanguageManager's tables (TapToRetry_All).
/// </summary>
public enum SupportLanguage
{
    English,
    한국어,
    日本語,
    繁體字,
    簡體字,
    Português,
    Español,
    Indonesian,
    русский
}
