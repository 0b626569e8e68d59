/// <summary>
/// The value band of a shellfish: which spawn zone it appears in and which pop it makes.
/// </summary>
public enum EScoreGroup
{
    None,
    Low,
    Medium,
    High
}
