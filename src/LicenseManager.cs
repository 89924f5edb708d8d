/*
 * Shows an optional license text in a panel toggled by a button. The button is visible only while
 * the panel is closed, the panel starts closed, and opening the shop through MenuManager closes
 * it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LicenseManager : MonoBehaviour {
    [Header("UI")]
    public  Text		licenseText;
    public  Button		OpenLicenseButton;
    public  GameObject	LicensePanel;
    private bool		isOpen;
	[Multiline]
	public string	license = string.Empty;
    void Awake(){
        ViewLicense(false);
		// Trimming comes first, so a text made only of whitespace leaves licenseText unchanged.
		license = license.Trim();
		if(license.Length > 0 && licenseText) {
			licenseText.text = license;
		}
    }
	void Start()	{
		if(MenuManager.Instance)	{
			MenuManager.Instance.openShopAction += CloseLicense;
		}
	}
	void CloseLicense()	{
		ViewLicense(false);
	}
    public void ViewLicense(bool opened){
        isOpen = opened;
        if(OpenLicenseButton) {
            OpenLicenseButton.gameObject.SetActive(!isOpen);
        }
        if(LicensePanel) {
            LicensePanel.SetActive(isOpen);
        }
    }
}
