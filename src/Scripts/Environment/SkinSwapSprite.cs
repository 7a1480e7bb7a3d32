/*
 * Gives this object's SpriteRenderer the sprite from the SkinSwaps entry whose Reference matches
 * the run's character skin. If RunManager already has a class set, this happens on wake; otherwise
 * it waits for OnClassSet.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class SkinSwapSprite : MonoBehaviour
{
    public List<SkinSwap> SkinSwaps = new List<SkinSwap>();

    RunManager runManager;

    void Awake()
    {
        runManager = Manager.Get<RunManager>();

        if (runManager.ClassIsSet)
        {
            OnClassSet();
        }
        else
        {
            runManager.OnClassSet.AddListener(OnClassSet);
        }
    }

    void OnClassSet()
    {
        SkinSwap skin_swap = SkinSwaps.FirstOrDefault(s => s.Reference == runManager.CharacterSkin.Reference);

        // An entry with no sprite leaves the current sprite in place.
        if (skin_swap.Sprite == null)
            return;

        GetComponent<SpriteRenderer>().sprite = skin_swap.Sprite;
    }
}
