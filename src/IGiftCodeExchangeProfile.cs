/*
 * Redeems a gift code string and loads reward info from a string-keyed dictionary.
 */
using System.Collections.Generic;

public interface IGiftCodeExchangeProfile
{
    void LoadProfile(string content);

    void ExchangeGiftCode(string giftCode);

    void LoadGiftChangeReward(Dictionary<string, object> rewardInfo);
}
