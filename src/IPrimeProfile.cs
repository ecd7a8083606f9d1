/// <summary>
/// Declares core player data: a settable id and experience, read-only level and experience
/// progress, tag, alias, a Linked value and avatar.
/// </summary>
public interface IPrimeProfile
{
    int id { get; set; }

    int Exp { get; set; }

    float ExpProgress { get; }

    int Level { get; }

    string PlayerTag { get; set; }

    string UserAlias { get; set; }

    int Linked { get; set; }

    string UserAvatar { get; }
}
