/*
 * Defines a thrown-book talent that throws less often than its base rate and deals damage equal to
 * the run's level. Equip builds a tag unique to this instance and subscribes to the combat
 * manager's kill event. FireProjectile stamps that tag on each book, and OnAttackKilled uses it to
 * pick out kills made by this talent's books and drop extra experience gems where the enemy died.
 */
using System;
using UnityEngine;

public class BooksTalent : ThrowingWeaponTalent
{
    public override string ReferenceName
    {
        get { return "Books!"; }
    }
    public override string Description
    {
        get { return "Every " + timeBetweenThrows.ToString("#.#") + " seconds you throw a Book in a random direction that deals " + damage.ToString() + " " + StringUtility.FormatTextToCalculation("Equal to your Level", true, false) + " damage, any enemies killed give double Experience"; }
    }
    public override TalentRarity Rarity
    {
        get { return TalentRarity.Epic; }
    }

    protected override string projectilePrefabReference
    {
        get { return BASE_BOOK_TAG; }
    }
    protected override int damage
    {
        get
        {
            if (runManager == null) return 1;
            // Damage matches the level one-to-one, e.g. level 7 gives 7; when there is no run
            // manager it falls back to 1.
            return runManager.Level;
        }
    }
    protected override float baseProjectileSpeed
    {
        get { return 5f; }
    }
    protected override float timeBetweenThrows
    {
        // E.g. a base interval of 2 seconds becomes 3, and the minimum constant acts as a floor.
        get { return Mathf.Max(ABSOLUTE_MINIMUM_TIME_BETWEEN_THROWS, base.timeBetweenThrows * TIME_BETWEEN_THROWS_RATIO); }
    }

    private const float EXPERIENCE_BONUS = 1f;
    private const float TIME_BETWEEN_THROWS_RATIO = 1.5f;

    private const string BASE_BOOK_TAG = "Book";
    private string talentBookTag;

    private LootManager lootManager;

    protected override string GetLocalizedDescription()
    {
        return string.Format(base.GetLocalizedDescription(), timeBetweenThrows.ToString("#.#"), damage);
    }

    protected override Bullet FireProjectile(Direction direction)
    {
        Bullet bullet = base.FireProjectile(direction);

        if (bullet == null) return null;
        bullet.Tags.Add(talentBookTag);

        return bullet;
    }

    public override void Equip()
    {
        base.Equip();

        // Appending the talent ID makes the tag unique to this instance, so OnAttackKilled ignores
        // kills whose attacks carry any other tag.
        talentBookTag = BASE_BOOK_TAG + TalentID.ToString();
        combatManager.OnAttackKilled.AddListener(OnAttackKilled);

        lootManager = Manager.Get<LootManager>();
    }

    private void OnAttackKilled(Attack attack, Unit unit)
    {
        if (!attack.Tags.Contains(talentBookTag)) return;

        EnemyUnit enemy = unit as EnemyUnit;
        if (enemy == null) return;

        // With EXPERIENCE_BONUS at 1, the extra gems are worth the enemy's full experience value,
        // e.g. 4 for an enemy worth 4.
        float experience = enemy.ExperienceValue * EXPERIENCE_BONUS;
        lootManager.AddExperienceGemsToLocation(experience, enemy.transform.position);
    }
}
