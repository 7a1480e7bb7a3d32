using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One enemy of the current spawn pool in the run info panel, hidden when there is none
/// </summary>
public class EnemyStub : Stub
{
    public Image EnemyImage;
    public TMP_Text EnemyName;

    public void SetEnemy(EnemyUnit enemy)
    {
        gameObject.SetActive(enemy != null);

        if (enemy != null)
        {
            EnemyImage.sprite = enemy.GetComponent<SpriteRenderer>().sprite;
            EnemyName.text = enemy.Name;
        }
    }
}
