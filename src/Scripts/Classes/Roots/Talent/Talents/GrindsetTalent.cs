/*
 * On each quest completion, drops a 20-experience sack at a random distance between 2.5 and 5
 * along a random lane direction vector, using the loot manager fetched at equip.
 */
using UnityEngine;

public class GrindsetTalent : QuestCompletionTalent
{
    private LootManager lootManager;

    public override string ReferenceName
    {
        get
        {
            return "Grindset";
        }
    }

    public override string Description
    {
        get
        {
            return "Whenever you complete a Quest a Sack of Experience appears in a random lane";
        }
    }

    public override TalentRarity Rarity
    {
        get
        {
            return TalentRarity.Epic;
        }
    }

    public override bool RequiresClassLevelUnlock
    {
        get
        {
            return true;
        }
    }

    public override void Equip()
    {
        base.Equip();
        this.lootManager = Manager.Get<LootManager>();
    }

    public override void ProcTalent()
    {
        base.ProcTalent();
        // The float Random.Range includes both ends; a distance of 3 places the sack three
        // direction-vector lengths away.
        var distance = Random.Range(2.5f, 5f);
        Vector3 sackLocation = (Vector3) (InputManager.DirectionVectors[InputManager.GetRandomDirection()] * distance);
        this.lootManager.AddExperienceSackToLocation(20f, sackLocation);
    }
}
