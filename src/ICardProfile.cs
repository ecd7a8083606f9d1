/// <summary>
/// Card state loaded from text: a CardStatus and a remaining times count.
/// </summary>
public interface ICardProfile
{
    void LoadProfile(string txt);

    CardStatus Statu { get; }

    int RemainingTimes { get; }
}
