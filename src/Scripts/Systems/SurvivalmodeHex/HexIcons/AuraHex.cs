using UnityEngine;

/// <summary>
/// Derives from MonoBehaviour rather than Hex, so it has no Activate or Rarity.
/// </summary>
public class AuraHex : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
