/*
 * Shows a privacy-policy consent panel until the player agrees, and remembers consent in
 * PlayerPrefs under the hasAgree key. Awake hides the panel if consent is stored, then still finds
 * four buttons by child path and wires them to one click handler that compares the clicked
 * GameObject. Agreeing stores 1 and hides the panel, and disagreeing asks the native side to quit.
 * The other two buttons show or hide the policy text together with its hide button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyPanel : MonoBehaviour
{
    string hasAgree = "hasAgree";
    private Button btnPrivacyPolicy;
    private Button btnAgree;
    private Button btnDisagree;
    private Button btnHide_PP;
    private GameObject goContent_PP;

    void Awake()
    {
        // Deactivating here does not stop Awake, so the lookups below still run and the listeners
        // exist if the panel is enabled again later.
        if (PlayerPrefs.GetInt(hasAgree, 0) == 1)
        {
            gameObject.SetActive(false);
        }

        // btnPrivacyPolicy
        btnPrivacyPolicy = transform.Find("Content/btnPrivacyPolicy").GetComponent<Button>();
        btnPrivacyPolicy.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnPrivacyPolicy.gameObject);
        });

        // btnAgree
        btnAgree = transform.Find("Content/btnAgree").GetComponent<Button>();
        btnAgree.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnAgree.gameObject);
        });

        // btnDisagree
        btnDisagree = transform.Find("Content/btnDisagree").GetComponent<Button>();
        btnDisagree.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnDisagree.gameObject);
        });

        // btnHide_PP
        btnHide_PP = transform.Find("btnHide_PP").GetComponent<Button>();
        btnHide_PP.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnHide_PP.gameObject);
        });

        // goContent_PP
        goContent_PP = transform.Find("PrivacyPolicy").gameObject;
    }

    private void OnEnable()
    {
    }

    void OnBtnClick(GameObject go)
    {
        if (btnPrivacyPolicy.gameObject == go)
        {
            // Show Privacy Policy contenet
            ShowContent(true);
        }
        else if (btnAgree.gameObject == go)
        {
            // close this panel
            PlayerPrefs.SetInt(hasAgree, 1);
            gameObject.SetActive(false);
        }
        else if (btnDisagree.gameObject == go)
        {
            // Exit the Game;
            SystemCaller.Instance.QuitGame();
        }
        else if (btnHide_PP.gameObject == go)
        {
            // hide the Privacy Policy contenet 
            ShowContent(false);
        }
    }

    void ShowContent(bool isShow)
    {
        btnHide_PP.gameObject.SetActive(isShow);
        goContent_PP.SetActive(isShow);

    }

}
