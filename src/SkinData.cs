using UnityEngine;

[CreateAssetMenu(fileName = "New Skin", menuName = "New Skin")]
public class SkinData : ScriptableObject
{
    public Texture2D skinTexture;
    public Sprite skinIcon;
    public int price;
    [SerializeField] private bool isPreunlocked;

    // Is the skin already unlocked
    public bool IsUnlocked
    {
        get
        {
            // The key is the asset name plus "_unlocked", so renaming the asset forgets a
            // purchase. Preunlocked skins ignore the saved value.
            if (PlayerPrefs.GetInt(name + "_unlocked", 0) == 1 || isPreunlocked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    // IS the skin the current selected skin
    public bool isSelected
    {
        get
        {
            // With nothing saved, only an asset named "skin_default" counts as selected.
            if (PlayerPrefs.GetString("selected_skin", "skin_default") == name)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            // Assigning false changes nothing. A skin is deselected only by selecting another.
            if (value == true)
            {
                // Set it as the selected skin using PlayerPrefs
                PlayerPrefs.SetString("selected_skin", name);
            }
        }
    }
    // to unlock the skin
    public void Unlock()
    {
        PlayerPrefs.SetInt(name + "_unlocked", 1);
    }


}
