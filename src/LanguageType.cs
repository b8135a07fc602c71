/// <summary>
/// The eight languages, with ENGLISH as 0 and PORTUGUESE as 7.
/// </summary>
public enum LanguageType {
    ENGLISH,
    TRADITIONCN,
    JAPAN,
    KOREA,
    THAI,
    VIETNAMESE,
    FRENCH,
    PORTUGUESE
}
