/*
 * Fills a fixed list of package stubs from a class's active talent packages. It sends their hover
 * events to one shared tooltip, which is filled and shown on enter and hidden on exit.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using InControl;

public class TalentPackagesStub : Stub
{
    [Header("Talent Packages Info")]
    public List<TalentPackageStub> TalentPackageStubs = new List<TalentPackageStub>();

    public TalentPackageTooltip TalentPackageTooltip;

    public void SetClass(PlayerClass player_class)
    {
        List<TalentPackage> talent_packages = player_class.RunData.ActiveTalentPackages;

        for (int i = 0; i < TalentPackageStubs.Count; i++)
        {
            TalentPackageStub talent_package_stub = TalentPackageStubs[i];

            talent_package_stub.OnHovered.AddListener(OnTalentPackageHovered);
            talent_package_stub.OnDehovered.AddListener(OnTalentPackageDehovered);

            // Stubs past the package count get null and show as locked. For example, 2 packages
            // and 4 stubs leave stubs 2 and 3 locked.
            if (talent_packages.Count > i)
            {
                // Both branches pass false, so this panel shows no bonus styling.
                talent_package_stub.SetTalentPackage(talent_packages[i], false);
            }
            else
            {
                talent_package_stub.SetTalentPackage(null, false);
            }
        }

        // The whole panel is hidden when the class has no active packages.
        gameObject.SetActive(talent_packages.Count > 0);
    }

    private void OnTalentPackageHovered(TalentPackage talent_package, bool is_bonus_package)
    {
        TalentPackageTooltip.SetTalentPackage(talent_package, is_bonus_package);
    }

    private void OnTalentPackageDehovered(TalentPackage talent_package)
    {
        TalentPackageTooltip.Hide();
    }

}
