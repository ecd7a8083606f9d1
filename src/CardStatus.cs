/// <summary>
/// Card states: buyable, claimable or already claimed; CanBuy is the zero default.
/// </summary>
public enum CardStatus
{
    CanBuy,
    CanReceive,
    AlreadyReceived
}
