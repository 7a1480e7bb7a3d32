/*
 * Shows a resource name and its amount as current over maximum; for example, 7 and 10 display as
 * 7/10.
 */
using TMPro;
using UnityEngine;

public class ResourceTooltipPanel : Panel
{
    public TMP_Text ResourceName;
    public TMP_Text ResourceQuantity;

    public void SetResource(string name, int current_value, int max_value)
    {
        ResourceName.text = name;
        ResourceQuantity.text = current_value + "/" + max_value;
    }
}
