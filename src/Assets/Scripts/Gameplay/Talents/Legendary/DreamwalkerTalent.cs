/*
 * Legendary talent that, whenever the day end or waves end panel hides during a run, buys a random
 * talent for free and then brings it into focus. Equip caches the TalentPanel and subscribes to
 * both panels' OnHidden events. ProcTalent takes a candidate from GetRandomTalent, purchases it,
 * takes its Cost off TalentPointsSpent and calls TryFocus on it after a short delay. Candidates
 * are filtered by IsValidRareTalent, which measures distance from the panel's most recently
 * purchased talent, so the panel's state decides where the free talent lands.
 */
using System.Linq;

public class DreamwalkerTalent : Talent {
    public const float MINIMUM_DISTANCE_FROM_TALENT = 885;

    private TalentPanel talentPanel;
    public override string ReferenceName {
        get {
            return "Dreamwalker";
        }
    }

    public override string Description {
        get {
            return "At the end of each Night you learn a random Talent somewhere on the tree";
        }
    }

    public override TalentRarity Rarity {
        get {
            return TalentRarity.Legendary;
        }
    }

    public virtual float MaximumDistanceFromTalent {
        get {
            return MINIMUM_DISTANCE_FROM_TALENT * 3f;
        }
    }

    public override bool RequiresClassLevelUnlock {
        get {
            return true;
        }
    }

    public override void Equip() {
        this.talentPanel = Manager.Get<UIManager>().GetPanel<TalentPanel>();
        this.talentPanel.DayEndPanel.OnHidden.AddListener(new UnityEngine.Events.UnityAction(this.OnDayEndPanelHidden));
        this.talentPanel.WavesEndPanel.OnHidden.AddListener(new UnityEngine.Events.UnityAction(this.OnDayEndPanelHidden));
    }

    private void OnDayEndPanelHidden() {
        // Panels can hide outside a run, and this check keeps those hides from granting talents.
        if (!levelManager.RunInProgress) {
            return;
        }
        this.ProcTalent();
    }

    private void OnTimedEventEnded(TimedEvent timed_event) {
    }

    public override void ProcTalent() {
        base.ProcTalent();
        Talent random_talent = this.GetRandomTalent();
        if (random_talent != null) {
            talentManager.PurchaseTalent(random_talent);
            runManager.TalentPointsSpent = this.runManager.TalentPointsSpent - random_talent.Cost;
            // Focus waits 0.35 seconds through a timed event, and the closure keeps hold of the
            // chosen talent.
            this.qn.AddTimedEvent(0.35f).OnTimedEventEnded.AddListener(delegate (TimedEvent TimedEvent) {
                random_talent.TryFocus(-1f, true, true, false);
            });
        }
    }

    public Talent GetRandomTalent() {
        System.Collections.Generic.List<Talent> validTalents = this.talentManager.TalentsByIndex.Values.ToList().Where((Talent t) => this.IsValidRareTalent(t)).ToList();
        if (validTalents.Count > 0) {
            // Random.Range with int arguments excludes the upper bound, so indices 0 to Count-1
            // are equally likely. An empty list yields null, and ProcTalent then does nothing
            // beyond the base proc.
            return validTalents[UnityEngine.Random.Range(0, validTalents.Count)];
        }
        return null;
    }

    private bool IsValidRareTalent(Talent talent) {
        if (talent is MagicalHatTalent) {
            return false;
        }
        if (talent.Purchased) {
            return false;
        }
        if (talent.CanBePurchased) {
            return false;
        }
        if (talent.IsAbilityTalent) {
            return false;
        }
        Talent mostRecentlyPurchasedTalent = this.talentPanel.MostRecentlyPurchasedTalent;
        if (mostRecentlyPurchasedTalent != null) {
            // The distance rules apply only when the panel has a most recently purchased talent. A
            // candidate must then lie more than 885 and at most MaximumDistanceFromTalent (885
            // times 3, which is 2655) units away: at 885 it is rejected, at 1000 accepted and at
            // 3000 rejected.
            if (UnityEngine.Vector3.Distance(talent.Position, mostRecentlyPurchasedTalent.Position) <= MINIMUM_DISTANCE_FROM_TALENT) {
                return false;
            }
            if (UnityEngine.Vector3.Distance(talent.Position, mostRecentlyPurchasedTalent.Position) > MaximumDistanceFromTalent) {
                return false;
            }
        }
        return true;
    }
}
