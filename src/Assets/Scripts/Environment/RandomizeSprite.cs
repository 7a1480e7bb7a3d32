/*
 * On wake, gives this object's SpriteRenderer a sprite picked at random from PossibleSprites, or
 * leaves it unchanged if the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomizeSprite : MonoBehaviour
{
    public List<Sprite> PossibleSprites = new List<Sprite>();
    SpriteRenderer spriteRenderer;

    void Awake()
    {
        if (PossibleSprites.Count == 0)
            return;

        spriteRenderer = GetComponent<SpriteRenderer>();

        spriteRenderer.sprite = PossibleSprites[Random.Range(0, PossibleSprites.Count)];
    }
}
