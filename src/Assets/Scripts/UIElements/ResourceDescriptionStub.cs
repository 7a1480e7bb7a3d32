/*
 * Fills a panel with a resource's name, its description, and the first base image from its token
 * image set.
 */
using TMPro;
using UnityEngine.UI;

public class ResourceDescriptionStub : Panel
{
    public Image ResourceImage;

    public TMP_Text ResourceName;

    public TMP_Text ResourceDescription;

    private ResourcesManager resourcesManager;

    protected override void Awake()
    {
        base.Awake();
        resourcesManager = Manager.Get<ResourcesManager>();
    }

    public void SetResource(Resource resource)
    {
        ResourceName.text = resource.Name;
        ResourceDescription.text = resource.Description;
        ResourceImage.sprite = resourcesManager.GetResourceTokenImageSet(resource).TokenStateBaseImages[0];
    }
}
