/*
 * Builds the asset registry lazily: the first read of ResourcesData runs BuildResourcesData, which
 * creates every prefab and icon list once and caches the result, while loot prefabs are built
 * separately on the first GetLootPrefab call. Names come from the constant word lists and from the
 * game's own types, found by reflection and queried on bare instances, with Try turning any
 * failure into a skipped entry. Every prefab goes through Prefab and so through
 * SceneBuilder.Prefab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AllIn1SpriteShader;
using InControl;
using UnityEngine;

// The game's asset data as the ResourcesData asset and its prefabs would hold it, built once in code from what the code
// asks of it (references by name, the components used on each instance); all art is one blank placeholder sprite.
public static class GameAssets
{
    /// <summary>
    /// One shared sprite instance serves as every image in every list below.
    /// </summary>
    private static readonly Sprite blank = new Sprite { name = "Blank" };
    /// <summary>
    /// Null until the first ResourcesData read; after that it is set once and reused.
    /// </summary>
    private static ResourcesData resourcesData;
    private static Dictionary<Type, GameObject> lootPrefabs;

    // Prefabs used as they are, or given a Bullet/Nova by the code
    private const string PLAIN_PREFABS = "FrostStrike BlazingStrike GaleStrike LightningStrike IntimidatingStrike ExplosionSmall Explosion " +
        "HealingNova LightningBolt MagicMissile Dice Treasure IceMissile RefractiveMissile GoldMine Meteor PowderKeg LandMine FlippingCoin " +
        "Diamond SmallFlame Fireball Boomarang Jitte Crown Bottle MagicalBarrier LightningBoltRound Skull Blade Dagger Firework Bomb " +
        "MagicBolt Snowflake Gooball ThrowingAxe SmokeTrap SpikeTrap SummonOrb Tornado RayBeamSmall RouletteBall SnappyPlant DrawBehindEnemies " +
        "CubeOrb Caltrops VortechTrap Dynamite FrostTrap RayBeam Hook DashingNinjaNorth DashingNinjaSouth DashingNinjaEast DashingNinjaWest " +
        "ScarletLance GlacialLance FlamingLance SagesLance Lance VampiricBolt FrostBolt FlameBolt MinorEnergyBolt EnergyBolt " +
        "CrimsonWave TidalWave VolcanicWave AstralWave Wave Cork Cauldron Hammer Katana Flail Book Scythe Ingredient Spear Scepter Chainsaw " +
        "Chakram Medal HomingMissile ElementalSprite GhostPistol Soulflame Prism Gravestone " +
        "FieryRune MysteryRune LightningRune ForbiddenRune MindRune HauntedRune FrostRune ToxicRune";
    /// <summary>
    /// Each gets a Bullet whose VisibleSpriteRenderer is the prefab's own sprite renderer; Slash
    /// and MagicOrb are the warrior's and the wizard's ammo.
    /// </summary>
    private const string AMMO_PREFABS = "Arrow MagicOrb Slash PistolBullet Flask Shuriken";
    /// <summary>
    /// Each expands into four directional prefabs, for example Googly gives GooglyRiderNorth,
    /// GooglyRiderEast, GooglyRiderSouth and GooglyRiderWest, so 3 × 4 = 12.
    /// </summary>
    private const string RIDERS = "Googly Tronk Skelebob";
    /// <summary>
    /// SnailHelper is appended in BuildResourcesData and built under another prefab name.
    /// </summary>
    private const string HELPERS = "FlyHelper GoodBoyHelper OmegooHelper SkelebobHelper MegaBlobHelper LorgeHelper LilBlobHelper TinyBlobHelper " +
        "QueenHelper GooglyHelper MonchHelper ShadeHelper MiniSkullHelper BusterHelper SoulSerpentHelper";
    /// <summary>
    /// Merged with the particle references that status effect types declare, then deduplicated.
    /// </summary>
    private const string PARTICLE_SYSTEMS = "HealingParticles LoveParticles HateParticles ResourceParticles TalentRerollEffect " +
        "MushroomNovaParticles DecaySpread BurrowParticles BurrowParticlesMovement LeafDrop SpeedNovaParticles OccultNovaParticles " +
        "LightningNovaParticles BlastNovaParticles EarthquakeParticles FrostNovaParticles WarCryParticles VanishingPowderParticles " +
        "FlameTrapNovaParticles FrostTrapNovaParticles SmokeTrapNovaParticles SpikeTrapNovaParticles VortechTrapNovaParticles " +
        "ConfusionTrapNovaParticles ShockTrapNovaParticles ToxicTrapNovaParticles SanguineNovaParticles IceNovaParticles " +
        "BlazeNovaParticles ArcaneNovaParticles NovaParticles";
    /// <summary>
    /// Joined with every class name and skin override reference to make the animator list.
    /// </summary>
    private const string ANIMATORS = "Hornet SmidgeBomb SmidgeFlame SmidgePotion SmidgeDecay SmidgeShelly SmidgeBlobby SmidgeSpike GhostPuppy " +
        "RoyalOrb Blob_Clear WheelOfFortune CompanionOoze SingingLute";
    /// <summary>
    /// Icon references that no type declares, added to those read by reflection.
    /// </summary>
    private const string TALENT_ICONS = "MysteryTalent Flower BigSpender ChainReactionArchivist ReputationUp";

    /// <summary>
    /// The first read builds every asset in one go; the ?? assignment makes later reads return the
    /// same object.
    /// </summary>
    public static ResourcesData ResourcesData => resourcesData ?? (resourcesData = BuildResourcesData());
    public static List<EnemyUnit> EnemyPrefabs => ResourcesData.AllEnemyPrefabs;

    /// <summary>
    /// Matches the exact type: a prefab of a derived enemy is not returned for its base type, and
    /// an unknown type gives null.
    /// </summary>
    public static EnemyUnit GetEnemyPrefab(Type enemy_type) => EnemyPrefabs.FirstOrDefault(e => e.GetType() == enemy_type);

    public static GameObject GetLootPrefab(Type loot_type)
    {
        if (lootPrefabs == null)
        {
            // One prefab per concrete LootObject type, named after it and given that type as a
            // component.
            lootPrefabs = TypeUtility.GetNonAbstractInheritedTypesOfType<LootObject>().ToDictionary(t => t, t => Prefab(t.Name, root => root.AddComponent(t)));
        }
        return lootPrefabs.TryGetValue(loot_type, out GameObject prefab) ? prefab : null;
    }

    /// <summary>
    /// Fills every field of a new ResourcesData in one pass and returns it; it is reached only
    /// through the cached ResourcesData property.
    /// </summary>
    private static ResourcesData BuildResourcesData()
    {
        ResourcesData data = ScriptableObject.CreateInstance<ResourcesData>();
        data.name = "ResourcesData";
        data.AllEnemyPrefabs = TypeUtility.GetNonAbstractInheritedTypesOfType<EnemyUnit>().Select(BuildEnemy).ToList();
        // Built without a sprite (false), with AssignFromParticlesOnStart set on its
        // DestroyAfterTIme component.
        data.DeathParticles = Prefab("DeathParticles", root =>
        {
            Particles(root);
            root.AddComponent<DestroyAfterTIme>().AssignFromParticlesOnStart = true;
        }, false);

        // The order is plain prefabs, twelve rider prefabs, ammo prefabs, then eight with their
        // own components; a null build adds only the blank sprite.
        data.AbilityPrefabs = Words(PLAIN_PREFABS).Select(r => Ability(r, null))
            .Concat(Words(RIDERS).SelectMany(r => new[] { "North", "East", "South", "West" }.Select(d => Ability(r + "Rider" + d, null))))
            .Concat(Words(AMMO_PREFABS).Select(r => Ability(r, root => root.AddComponent<Bullet>().VisibleSpriteRenderer = root.GetComponent<SpriteRenderer>())))
            .Concat(new[]
            {
                Ability("Orb", root => { root.AddComponent<Bullet>(); root.AddComponent<OrbitalMovementStyle>(); }),
                Ability("GlyphOfProtectionShield", root => root.AddComponent<BuffObject>().BuffType = BuffType.Shield),
                Ability("BuffParticles", root => Particles(root)),
                Ability("SupplyCrate", root => root.AddComponent<Animator>()),
                Ability("Web", LineRendered),
                Ability("Chain", LineRendered),
                Ability("VortechTurret", root => Responder(root.AddComponent<HomingMissileEventResponder>())),
                Ability("ConjuredWeapon", root => Responder(root.AddComponent<BasicAttackEventResponder>())),
            }).ToList();

        // SnailHelper keeps its reference but is built from a prefab named SummonerAmmo.
        data.HelperObjects = Words(HELPERS + " SnailHelper").Select(r => new HelperObject
        {
            Reference = r,
            Helper = Prefab(r == "SnailHelper" ? "SummonerAmmo" : r, root =>
            {
                // Added after Prefab's SpriteRenderer, so the GetComponent two lines down finds
                // it.
                root.AddComponent<Animator>();
                root.AddComponent<AllIn1Shader>();
                root.AddComponent<Helper>().VisibleSpriteRenderer = root.GetComponent<SpriteRenderer>();
            }).GetComponent<Helper>()
        }).ToList();

        // Distinct drops a status effect reference that repeats a listed name; particle prefabs
        // get no sprite.
        data.ParticleSystems = Words(PARTICLE_SYSTEMS).Concat(Read<StatusEffect>(s => s.StatusEffectParticlesReference)).Distinct()
            .Select(r => new ParticleObject { Reference = r, System = Prefab(r, root => Particles(root), false).GetComponent<ParticleSystem>() }).ToList();

        List<string> classes = TypeUtility.GetNonAbstractInheritedTypesOfType<PlayerClass>().Select(t => t.Name).ToList();
        List<string> characters = classes.Concat(Read<CharacterSkin>(s => s.CharacterVisualOverrideReference)).ToList();
        // Each controller is an empty override controller named after its reference, with no base
        // controller assigned.
        data.AnimatorObjects = Words(ANIMATORS).Concat(characters).Select(r => new AnimatorObject { Reference = r, AnimationController = new AnimatorOverrideController { name = r } }).ToList();
        data.CharacterImage = characters.Select(r => new CharacterImage { Reference = r, Image = blank }).ToList();
        // World types are read twice, here and for the asset group sets, so both lists follow the
        // same order.
        data.EnvironmentImage = Read<World>(w => w.Reference).Select(r => new EnvironmentImage { Reference = r, Image = blank }).ToList();
        // Each world gets one group per WorldElementType value, each holding only the blank
        // sprite.
        data.WorldAssetGroupSets = Read<World>(w => w.Reference).Select(r => new WorldAssetGroupSet
        {
            WorldReference = r,
            WorldAssetGroups = Enum.GetValues(typeof(WorldElementType)).Cast<WorldElementType>().Select(e => new WorldAssetGroup { WorldElementType = e, Sprites = new List<Sprite> { blank } }).ToList()
        }).ToList();

        // For every concrete Ability type and every HerbType value, reads IconReference with that
        // herb as FourthIngredient; an icon that does not vary by herb collapses to one entry
        // after Distinct.
        List<string> ability_icons = TypeUtility.GetNonAbstractInheritedTypesOfType<Ability>()
            .SelectMany(t => Enum.GetValues(typeof(HerbType)).Cast<HerbType>().Select(h => Try(() =>
            {
                // Only FourthIngredient is set on this bare instance, so a getter that needs
                // anything else may throw, which Try turns into a dropped null.
                Ability ability = (Ability)RuntimeHelpers.GetUninitializedObject(t);
                ability.FourthIngredient = h;
                return ability.IconReference;
            }))).Where(r => !string.IsNullOrEmpty(r)).Distinct().ToList();
        // Gathers icon references from many types; upgrade names lose their spaces (Iron Will
        // would give IronWill) and package showcase types lose Talent, so FearTalent would give
        // Fear.
        List<string> talent_icons = Words(TALENT_ICONS)
            .Concat(Read<Talent>(t => t.TalentID))
            .Concat(Read<Ability>(a => a.UpgradeAReferenceName.Replace(" ", ""))).Concat(Read<Ability>(a => a.UpgradeBReferenceName.Replace(" ", "")))
            .Concat(Read<Hex>(h => h.RepresentativeTalentIcon)).Concat(Read<EnemyPack>(p => p.RepresentativeTalentIcon))
            .Concat(Read<EnemyDifficultyBonus>(b => b.IconReference)).Concat(Read<Clan>(c => c.GetType().Name))
            .Concat(Read<TalentPackage>(p => p.ShowcaseTalentAType.ToString().Replace("Talent", "")))
            .Concat(Read<TalentPackage>(p => p.ShowcaseTalentBType.ToString().Replace("Talent", ""))).Distinct().ToList();
        data.TalentIcons = Icons(talent_icons);
        data.AbilityIcons = Icons(ability_icons);
        // Animated icons cover talent and ability icons together, deduplicated, each with a single
        // blank frame.
        data.AnimatedTalentIcons = talent_icons.Concat(ability_icons).Distinct().Select(r => new AnimatedTalentIcon { Reference = r, AnimationSprites = new[] { blank } }).ToList();
        // Each class appears with and without its suffix, for example WarriorClass and Warrior,
        // plus Locked and ComingSoon.
        data.ClassIcons = Icons(classes.Concat(classes.Select(c => c.Replace("Class", ""))).Concat(new[] { "Locked", "ComingSoon" }));
        // Relic type names lose Relic, so CommonWarriorRelic gives CommonWarrior; Locked is added
        // last.
        data.RelicIcons = Icons(TypeUtility.GetNonAbstractInheritedTypesOfType<Relic>().Select(t => t.Name.Replace("Relic", "")).Append("Locked"));
        // Length is dropped here, so it gets no ingredient icon.
        List<string> herbs = Enum.GetNames(typeof(HerbType)).Where(h => h != nameof(HerbType.Length)).ToList();
        // Each herb name H gives H, HSmall and HCork, plus one DefaultCork, so n herbs give 3n + 1
        // icons.
        data.IngredientIcons = Icons(herbs.Concat(herbs.Select(h => h + "Small")).Concat(herbs.Select(h => h + "Cork")).Append("DefaultCork"));
        // Every CombatStat value, None included, gets an icon entry.
        data.CombatStatIcons = Enum.GetValues(typeof(CombatStat)).Cast<CombatStat>().Select(s => new CombatStatIcon { Reference = s, Icon = blank }).ToList();
        // One blank per TokenState value, nine in all, so ResourceTokenStub's bounds check passes
        // for every state it can show.
        data.ResourceTokenImageSets = Read<Resource>(r => r.ReferenceName).Select(r => new ResourceTokenImageSet
        {
            ResourceName = r,
            TokenStateBaseImages = Enum.GetValues(typeof(TokenState)).Cast<TokenState>().Select(s => blank).ToList()
        }).ToList();
        // Both gamepad families get an entry for every InControl control type, as separate lists.
        data.PS5GamepadInputIcons = GamepadIcons();
        data.XSeriesGamepadInputIcons = GamepadIcons();
        return data;
    }

    /// <summary>
    /// Adds the components every enemy shares, then the enemy type, then children and controllers
    /// for the types whose fields need them; the is checks are independent, so a type that matches
    /// several gets each.
    /// </summary>
    private static EnemyUnit BuildEnemy(Type enemy_type)
    {
        return Prefab(enemy_type.Name, root =>
        {
            root.AddComponent<Animator>();
            root.AddComponent<AllIn1Shader>();
            root.AddComponent<CircleCollider2D>();
            Rigidbody2D body = root.AddComponent<Rigidbody2D>();
            // A kinematic body that, with full kinematic contacts, also reports contacts with
            // other kinematic and static bodies.
            body.isKinematic = true;
            body.useFullKinematicContacts = true;
            Component enemy = root.AddComponent(enemy_type);
            if (enemy is Apple apple) apple.Shadow = Child(root, "Shadow");
            if (enemy is Squisher squisher)
            {
                squisher.Shadow = Child(root, "Shadow");
                squisher.EnragedAnimatorController = new AnimatorOverrideController { name = "Enraged" };
            }
            if (enemy is Buster buster) buster.EnragedAnimatorController = new AnimatorOverrideController { name = "Enraged" };
            if (enemy is Queen queen) queen.EnragedAnimatorController = new AnimatorOverrideController { name = "Enraged" };
            if (enemy is TreedleTwin twin) twin.EnragedAnimationController = new AnimatorOverrideController { name = "Enraged" };
            if (enemy is TreeEnemyUnit tree) tree.LeafObjects = Enumerable.Range(0, 3).Select(i => Child(root, "Leaves" + i)).ToList();
            if (enemy is Gulf gulf)
            {
                // Four burrow children with particle systems, listed in the order North, East,
                // South, West.
                gulf.ShownMovementParticles = new[] { "North", "East", "South", "West" }.Select(d => Particles(Child(root, "Burrow" + d))).ToList();
            }
        }).GetComponent<EnemyUnit>();
    }

    private static void LineRendered(GameObject root)
    {
        root.AddComponent<LineRenderer>();
        root.AddComponent<LineRendererUtility>();
    }

    private static void Responder(AttackEventResponder responder)
    {
        // Set to the Delay event type with Repeat on; both the turret and the conjured weapon
        // prefabs use it.
        responder.TargetEventType = AttackEventType.Delay;
        responder.Repeat = true;
    }

    private static PrefabObject Ability(string reference, Action<GameObject> build) => new PrefabObject { Reference = reference, Prefab = Prefab(reference, build) };

    // A prefab asset: a blank sprite (unless it is only a particle system) and what build adds; references left unset
    private static GameObject Prefab(string name, Action<GameObject> build, bool sprite = true)
    {
        return SceneBuilder.Prefab(name, root =>
        {
            // The sprite renderer is added before build runs, so build callbacks can read it with
            // GetComponent.
            if (sprite) root.AddComponent<SpriteRenderer>().sprite = blank;
            build?.Invoke(root);
        }, -1);
    }

    private static ParticleSystem Particles(GameObject root)
    {
        root.AddComponent<ParticleSystemRenderer>();
        return root.AddComponent<ParticleSystem>();
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        // worldPositionStays false keeps the child at its local origin under the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    private static List<TalentIcon> Icons(IEnumerable<string> references) => references.Distinct().Select(r => new TalentIcon { Reference = r, Icon = blank }).ToList();

    private static List<GamepadInputIcon> GamepadIcons() =>
        Enum.GetValues(typeof(InputControlType)).Cast<InputControlType>().Select(t => new GamepadInputIcon { InControlType = t, Icon = blank }).ToList();

    /// <summary>
    /// RemoveEmptyEntries means extra spaces in the lists create no empty references.
    /// </summary>
    private static IEnumerable<string> Words(string list) => list.Split(' ', StringSplitOptions.RemoveEmptyEntries);

    // The references the game's types declare, read from each concrete type as declared (no constructor runs)
    private static IEnumerable<string> Read<T>(Func<T, string> read)
    {
        // A type whose getter throws gives null through Try, and null or empty results are
        // dropped.
        return TypeUtility.GetNonAbstractInheritedTypesOfType<T>().Select(t => Try(() => read((T)RuntimeHelpers.GetUninitializedObject(t))))
            .Where(r => !string.IsNullOrEmpty(r));
    }

    private static string Try(Func<string> read)
    {
        try { return read(); }
        catch (Exception) { return null; }
    }
}
