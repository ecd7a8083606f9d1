// Stands in for TalkingData Game Analytics' TDGAAccount: account details are not sent.
public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId)
    {
        return new TDGAAccount();
    }

    public void SetAccountName(string accountName)
    {
    }

    public void SetLevel(int level)
    {
    }
}
