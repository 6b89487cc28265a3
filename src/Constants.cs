/// <summary>
/// Groups string constants whose values mostly repeat their own identifier, so other code can use
/// these names instead of typing the literal text. Alongside them sit three language codes and one
/// literal tag.
/// </summary>
public class Constants {
    public const string CurrencySymbol = "CurrencySymbol";
    public const string CurrencySymbolLeft = "CurrencySymbolLeft";
    public const string CurrencyColorPlus = "CurrencyColorPlus";
    public const string CurrencyColorMinus = "CurrencyColorMinus";
    public const string Language = "Language";
    public const string PhoneCallAnswerColor = "PhoneCallAnswerColor";
    public const string HunterZOffset = "HunterZOffset";
    public const string HighlighterZOffset = "HighlighterZOffset";
    public const string MarkerLowZOffset = "MarkerLowZOffset";
    public const string StartingCity = "StartingCity";
	public const string SellFactor = "SellFactor";

    public const string ErrorLocNotFound = "ErrorLocNotFound";

    public const string BudgetFrameLabelCurrent = "BudgetFrameLabelCurrent";
    public const string BudgetFrameCaption = "BudgetFrameCaption";
    public const string BudgetFrameLabelEndOfWeek = "BudgetFrameLabelEndOfWeek";

    public const string TimeFrameCaption = "TimeFrameCaption";
    public const string DamageFrameCaption = "DamageFramCaption";
    public const string PamCaption = "PamCaption";
    public const string TimeFormat = "TimeFormat";

    /// <summary>
    /// Declared static rather than const, so unlike the members above it can be reassigned at run
    /// time and cannot be used as a switch case label or attribute argument.
    /// </summary>
    public static string MinutesPerRound = "MinutesPerRound";

    /// <summary>
    /// Three-letter ISO 639-2 language codes. Like MinutesPerRound, these are mutable static fields
    /// rather than constants.
    /// </summary>
    public static string IsoENG = "eng";
    public static string IsoDEU = "deu";
    public static string IsoFRA = "fra";
    public const string Month = "Month";

    public const string HeaderPhoneCalls = "HeaderPhoneCalls";
    public const string DeclineAction = "DeclineAction";

    public const string QuoteStart = "QuoteStart";
    public const string QuoteEnd = "QuoteEnd";

    /// <summary>
    /// Unlike the other members, this holds literal tag text rather than a value that repeats its
    /// identifier.
    /// </summary>
    public const string ColorCloseTag = "[-]";

}
