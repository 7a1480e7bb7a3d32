/*
 * Writes the localized version template, formatted with the build's version string, into its TMP
 * text. It rewrites the text whenever the language changes.
 */
using TMPro;

public class VersionStub : Stub
{
    public TMP_Text versionText;

    protected override void Awake()
    {
        base.Awake();

        // Replaces any serialized versionText with this object's own TMP_Text.
        versionText = GetComponent<TMP_Text>();

        UpdateVersionNumber();

        SaveManager.OnLanguageChanged.AddListener(UpdateVersionNumber);
    }

    private void OnDestroy()
    {
        SaveManager.OnLanguageChanged.RemoveListener(UpdateVersionNumber);
    }

    private void UpdateVersionNumber()
    {
        // The localized "General-Version" string supplies a {0} slot for the version.
        string version = localizationManager.GetLocalizedValue("General-Version");

        versionText.text = string.Format(version, "1.2.25");
    }
}
