/// <summary>
/// Epic talent that waits for the next OnTrophiesAddedFromQuest event after it is equipped. It then
/// unsubscribes, runs ProcTalent and adds the same trophy count to the player's resource once more.
/// </summary>
public class PrestigePayoutTalent : Talent
{
    public override string ReferenceName
    {
        get
        {
            return "Prestige Payout";
        }
    }

    public override string Description
    {
        get
        {
            return "Your next Quest Completion grants twice as many Trophies";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override void Equip()
    {
        runManager.OnTrophiesAddedFromQuest.AddListener( OnTrophiesAddedFromQuest );
    }

    private void OnTrophiesAddedFromQuest( int trophies )
    {
        // Removing the listener first makes this a one-shot effect, even if more quests complete
        // later.
        runManager.OnTrophiesAddedFromQuest.RemoveListener( OnTrophiesAddedFromQuest );

        ProcTalent();

        runManager.PlayerInstance.Resource.ChangeCurrentResource( trophies );
    }
}
