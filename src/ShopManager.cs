/*
 * Builds the skin shop at startup: every SkinData asset under Resources/Skins gets a holder
 * instantiated under skinPanel. The currently selected skin is applied to the player material, and
 * the selector is moved onto its holder. SkinHolder calls back into SetSkin and UpdateMoney, and
 * the balance shown is the saved score.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ShopManager : Singleton<ShopManager>
{
    [SerializeField] private GameObject skinHolderPrefab;
    [SerializeField] private Transform selector;
    [SerializeField] private Transform skinPanel;
    [SerializeField] private Material playerMat;
    [SerializeField] private TextMeshProUGUI shopMoneyText;
    [SerializeField] private SkinData[] skins;

    [SerializeField] private GameObject goTxtPopUpTips; 

    protected override void Awake()
    {
        base.Awake();
        // we need to load all skins from the resource folder
        skins = Resources.LoadAll<SkinData>("Skins");

        for (int i = 0; i < skins.Length; i++)
        {
            GameObject go = Instantiate(skinHolderPrefab, skinPanel);
            go.GetComponent<SkinHolder>().Skin = skins[i];

            if (skins[i].isSelected)
            {
                SetSkin(skins[i], go.transform);
            }
        }
    }
    void Start()
    {
        UpdateMoney();
    }
    // we need to get 2 parameters, to set the skin and to put the selector on its holder
    public void SetSkin(SkinData newSkin, Transform newParent)
    {
        playerMat.mainTexture = newSkin.skinTexture;
        selector.SetParent(newParent);
        selector.localPosition = Vector3.zero;
        newSkin.isSelected = true;
    }

    public void UpdateMoney()
    {
        shopMoneyText.text = PlayerPrefs.GetInt("score", 0).ToString();
    }

    public void ShowTips()
    {
        // Turning it off first makes it enable again even when it is already shown.
        goTxtPopUpTips.SetActive(false);
        goTxtPopUpTips.SetActive(true);

    }
}
