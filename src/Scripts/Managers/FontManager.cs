/*
 * Keeps TextMeshPro text under the UI canvas in the font for the current language. Awake collects
 * the texts once, applies the font and registers to reapply it whenever the save manager reports a
 * language change. Text created after Awake is not in the list. The floating text getter picks
 * between a separate pair of assets using the same language rule.
 */
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using DG.Tweening;
using UnityEngine.Events;
using TMPro;

public class FontManager : Manager
{
    public TMP_FontAsset ENFontAsset;
    public TMP_FontAsset ENFontAssetFloatingText;
    public TMP_FontAsset ZHFontAsset;
    public TMP_FontAsset ZHFontAssetFloatingText;
    /// <summary>
    /// Filled once in Awake by a recursive walk of the canvas hierarchy.
    /// </summary>
    private List<TMP_Text> allText = new List<TMP_Text>();

    protected override void Awake()
    {
        base.Awake();

       Extension.GetComponentsInChildrenRecursively<TMP_Text>(Manager.Get<UIManager>().Canvas.transform, allText);
        RefreshTextFont();

        SaveManager.OnLanguageChanged.AddListener(RefreshTextFont);
    }
    private void RefreshTextFont()
    {
        TMP_FontAsset retrieved_font = GetFontAsset();

        for (int i = 0; i < allText.Count; i += 1)
        {
            TMP_Text it = allText[i];

            it.font = retrieved_font;
        }
    }
    public TMP_FontAsset GetFontAsset()
    {
        Language target_language = Manager.Get<LocalizationManager>().GetLanguage();

        // Only EN and ZH have assets; any other language logs an error and falls back to English.
        if (target_language == Language.EN) { return ENFontAsset; }
        if (target_language == Language.ZH) { return ZHFontAsset; }

        Debug.LogError("Unsupported language: " + target_language.ToString());
        return ENFontAsset;
    }

    public TMP_FontAsset GetFontAsset_FloatingText()
    {
        Language target_language = Manager.Get<LocalizationManager>().GetLanguage();

        if (target_language == Language.EN) { return ENFontAssetFloatingText; }
        if (target_language == Language.ZH) { return ZHFontAssetFloatingText; }

        Debug.LogError("Unsupported language: " + target_language.ToString());
        return ENFontAssetFloatingText;
    }
}
