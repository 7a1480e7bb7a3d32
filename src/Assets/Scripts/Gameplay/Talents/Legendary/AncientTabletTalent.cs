/// <summary>
/// Legendary talent that, after Equip hooks talent purchases, turns every purchase of a Rare talent
/// into free purchases of that talent's connections and then procs, even when there was nothing
/// left to buy.
/// </summary>
public class AncientTabletTalent : Talent {
    public override string ReferenceName {
        get {
            return "Ancient Tablet";
        }
    }

    public override string Description {
        get {
            return "Whenever you learn a Rare Talent you also learn all other Talents connected to it";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    public override void Equip() {
        talentManager.OnTalentPurchased.AddListener(new UnityEngine.Events.UnityAction<Talent>(this.OnTalentPurchased));
    }

    private void OnTalentPurchased(Talent talent) {
        if (talent.Rarity != TalentRarity.Rare) {
            return;
        }
        // The flag is read before the chained purchases and written back after them, so a true
        // HasCrescentLeap stays true whatever those purchases do to it, while false is left alone.
        bool haveCrescentLeap = runManager.CharacterSheet.HasCrescentLeap;
        for (int i = 0; i < talent.Connections.Count; i++) {
            Talent connectedTalent = talent.Connections[i];
            // Already purchased connections are skipped, so none is bought twice or has its Cost
            // taken off TalentPointsSpent twice.
            if (!connectedTalent.Purchased) {
                talentManager.PurchaseTalent(connectedTalent);
                runManager.TalentPointsSpent = this.runManager.TalentPointsSpent - connectedTalent.Cost;
            }
        }
        if (haveCrescentLeap) {
            runManager.CharacterSheet.HasCrescentLeap = true;
        }
        this.ProcTalent();
    }
}
