/*
 * Declares reputation state that round-trips through strings via LoadProfile and RestoreProfile,
 * with battle eligibility, adding and refreshing the value.
 */
using LitJson;
using UnityEngine;

public interface IReputationProfile
{
    int ReputationValue { get; set; }

    int DeliverTime { get; set; }

    void LoadProfile(string json); 

    string RestoreProfile();

    bool CanBattle();

    void AddReputationValue(int value);

    int RefreshReputationValue();
}
