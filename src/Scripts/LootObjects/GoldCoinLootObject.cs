/*
 * Loot that adds one to the Bandit player's resource on pickup. When CoinsAreBankNotes is set, it
 * switches its sprite in Awake and shrinks to three quarters of its scale in Start.
 */
using UnityEngine;

public class GoldCoinLootObject : LootObject
{
    public const int GOLD_TO_GAIN = 1;

    protected override void Awake()
    {
        base.Awake();
        
        if (runManager.CharacterSheet.CoinsAreBankNotes)
        {
            spriteRenderer.sprite = Manager.Get<ResourcesManager>().GetTalentIcon("BigSpender");
        }
    }

    protected override void Start()
    {
        base.Start();

        if (runManager.CharacterSheet.CoinsAreBankNotes)
        {
            // Multiplies whatever scale is set at this point by 0.75.
            transform.localScale *= 0.75f;
        }
    }

    public override void ActiveLootEffect()
    {
        base.ActiveLootEffect();
        
        // Any other class logs an error and gains nothing.
        if(!(runManager.CharacterClass is BanditClass))
        {
            Debug.LogError("A class other than Bandit got a gold coin!");
            return;
        }

        runManager.PlayerInstance.Resource.ChangeCurrentResource(GOLD_TO_GAIN);
    }
}
