/*
 * Counts down a set number of buffed basic attacks for one player unit by listening to its attack
 * events. AddBuff fills the counter, attaches six listeners and lights the buff sprite.
 * OnPlayerAttack filters each fired attack and raises OnBuffedAttackMade.
 * OnManualBasicAttackComplete counts down and hides the sprite at zero, but the listeners stay
 * attached until the next basic attack start or manual attack begin, which then calls RemoveBuff
 * to detach them and raise OnBuffRemoved.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Scripting;

public class AttackBuff
{
    private PlayerUnit playerUnit;
    private Color BuffLightColor;
    
    /// <summary>
    /// Gate for talent and ability attacks: they can proc only after a normal attack has set this,
    /// unless the constructor starts it as true.
    /// </summary>
    private bool firstNonTalentOrAbilityAttackMade;
    private int NumberOfAttacksBuffed;
    private string ID;
    private bool ProcOnTalentAndAbilityAttacks;
    private bool ProcOnShotsBeyondFirstInBasicAttack;
    private bool listenersAttached;
    public UnityEvent<Bullet> OnBuffedAttackMade = new UnityEvent<Bullet>();
    public UnityEvent OnBuffRemoved = new UnityEvent();

    /// <summary>
    /// Lowered only when a manual basic attack completes, so it can go below zero.
    /// </summary>
    public int AttackRemainingBeforeBuffRemoval;

    public AttackBuff(int attacks_to_buff, Color buff_light_color, PlayerUnit player_unit, string id, bool proc_on_talent_and_ability_attacks, bool requires_basic_attack_for_talent_and_ability_attacks = true, bool proc_from_shots_beyond_first_in_basic_attack = true)
    {
        NumberOfAttacksBuffed = attacks_to_buff;
        BuffLightColor = buff_light_color;
        playerUnit = player_unit;
        ID = id;

        ProcOnTalentAndAbilityAttacks = proc_on_talent_and_ability_attacks;

        ProcOnShotsBeyondFirstInBasicAttack = proc_from_shots_beyond_first_in_basic_attack;

        if (!requires_basic_attack_for_talent_and_ability_attacks)
        {
            firstNonTalentOrAbilityAttackMade = true;
        }
    }
    
    public virtual void AddBuff()
    {
        // Re-adding while active first detaches the old listeners, so they are never attached
        // twice; this also raises OnBuffRemoved before the buff restarts.
        if (AttackRemainingBeforeBuffRemoval > 0 || listenersAttached) 
        {
            RemoveBuff();
        }

        // RemoveBuff leaves the counter as it is, so it is refilled here on every add.
        AttackRemainingBeforeBuffRemoval = NumberOfAttacksBuffed;
        listenersAttached = true;

        playerUnit.OnBasicAttack.AddListener(OnPlayerAttack);
        playerUnit.OnBasicAttackReplacement.AddListener(OnPlayerAttack);


        playerUnit.OnBasicAttackReplacementStarted.AddListener(OnBasicAttackStarted);
        playerUnit.OnManualBasicAttackComplete.AddListener(OnManualBasicAttackComplete);
        playerUnit.OnBasicAttackStarted.AddListener(OnBasicAttackStarted);
        playerUnit.OnManualBasicAttackBegun.AddListener(OnManualBasicAttackBegun);

        playerUnit.ActivateBuffSprite(BuffLightColor, ID);
    }

    private void OnPlayerAttack(Attack attack)
    {
        // When ProcOnShotsBeyondFirstInBasicAttack is false, only the attack with GroupIndex 0 in
        // a group can proc.
        if (attack.GroupIndex != 0 && !ProcOnShotsBeyondFirstInBasicAttack)
        {
            return;
        }

        Bullet bullet = (Bullet)attack;

        if (bullet != null)
        {
            // A normal attack always procs and opens the gate for later talent and ability
            // attacks.
            if (!bullet.FromTalentOrAbility)
            {
                OnBuffedAttackMade.Invoke(bullet);
                firstNonTalentOrAbilityAttackMade = true;
            }
            else if (ProcOnTalentAndAbilityAttacks && firstNonTalentOrAbilityAttackMade)
            {
                OnBuffedAttackMade.Invoke(bullet);
            }
        }
        else
        {
            Debug.LogError("Player attacked with a non-bullet attack");
        }


    }

    private void OnManualBasicAttackComplete()
    {
        // With 3 buffed attacks, the third completion brings this to 0 and hides the sprite, and
        // the next attack start removes the listeners.
        AttackRemainingBeforeBuffRemoval--;

        if (AttackRemainingBeforeBuffRemoval <= 0)
        {
            playerUnit.DeactivateBuffSprite(ID);
        }
    }

    private void OnManualBasicAttackBegun()
    {
        if (AttackRemainingBeforeBuffRemoval <= 0)
        {
            RemoveBuff();
        }
    }

    private void OnBasicAttackStarted(Attack attack)
    {
        // Starts of talent or ability attacks never end the buff; only a normal attack start does.
        if (attack.FromTalentOrAbility)
        {
            return;
        }

        if (AttackRemainingBeforeBuffRemoval <= 0)
        {
            RemoveBuff();
        }
    }

    public void ForceRemoveBuff()
    {
        RemoveBuff();
    }
    
    /// <summary>
    /// Removes all six listeners that AddBuff attached, and raises OnBuffRemoved on every call.
    /// </summary>
    protected virtual void RemoveBuff()
    {
        playerUnit.OnBasicAttack.RemoveListener(OnPlayerAttack);
        playerUnit.OnBasicAttackStarted.RemoveListener(OnBasicAttackStarted);
        playerUnit.OnManualBasicAttackComplete.RemoveListener(OnManualBasicAttackComplete);
        
        playerUnit.OnBasicAttackReplacement.RemoveListener(OnPlayerAttack);
        playerUnit.OnBasicAttackReplacementStarted.RemoveListener(OnBasicAttackStarted);
        playerUnit.OnManualBasicAttackBegun.RemoveListener(OnManualBasicAttackBegun);
        listenersAttached = false;

        OnBuffRemoved.Invoke();
    }
}
