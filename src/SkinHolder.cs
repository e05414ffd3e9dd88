/*
 * One shop tile for a SkinData: assigning Skin fills in the icon, the price and the lock overlay.
 * The tile's button handler either selects an unlocked skin or tries to buy it. Buying reads the
 * saved score, and when the score covers the price it unlocks, selects, deducts and refreshes the
 * shop balance; otherwise it asks ShopManager to show its tip.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SkinHolder : MonoBehaviour
{
    [SerializeField] private Image iconImage;
    [SerializeField] private TextMeshProUGUI priceText;
    [SerializeField] private GameObject locker;

    // SkinData data container
    private SkinData skin;
    public SkinData Skin
    {
        get
        {
            if (skin != null)
            {
                return skin;
            }
            else
            {
                Debug.LogError("[SkinHolder] Trying to get a null skin.");
                return null;
            }
        }
        set
        {
            skin = value;
            // if the sprite is null, we don't need to update it
            if (skin.skinIcon != null)
            {
                iconImage.sprite = skin.skinIcon;
            }
            priceText.text = skin.price.ToString();
            if (skin.IsUnlocked)
            {
                // Unlock the skin
                locker.SetActive(false);
            }
        }
    }
    private void Select()
    {
        if (skin == null)
        {
            Debug.LogError("[SkinHolder] Trying to set a null skin.");
            return;
        }
        ShopManager.Instance.SetSkin(skin, transform);
    }

    private void Buy()
    {
        if (skin == null)
        {
            Debug.LogError("[SkinHolder] Trying to buy a null skin.");
            return;
        }
        // Check if we have enough money
        // if we have enough, we can unlock the skin
        int totalScore = PlayerPrefs.GetInt("score", 0);
        // Equal money is enough: with a score of 100 and a price of 100 the purchase goes through
        // and leaves 0.
        if (skin.price <= totalScore)
        {
            skin.Unlock();
            locker.SetActive(false);
            Select();
            totalScore -= skin.price;
            PlayerPrefs.SetInt("score", totalScore);
            // Runs after SetInt because UpdateMoney reads the score back from PlayerPrefs for the
            // label.
            ShopManager.Instance.UpdateMoney();
        }
        else
        {
            // Tips: 没有足够的钱
            Debug.Log("[SkinHolder] Not enough money to buy this skin");
            ShopManager.Instance.ShowTips();
        }
    }

    public void HandleSkinButton()
    {

        if (skin.IsUnlocked)
        {
            Select();
        }
        else
        {
            Buy();
        }
    }
}
