/// <summary>
/// Two popup window variants, TypeA at 0 and TypeB at 1 by implicit numbering.
/// </summary>
public enum PopWindowType
{
    TypeA,
    TypeB
}
