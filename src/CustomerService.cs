/*
 * Drives a customer-service popup: one button shows the tips panel and its hide button while
 * freezing game time, and the hide button hides both and resumes time. Awake wires both buttons to
 * one click handler that tells them apart by GameObject. It also disables the whole object when
 * the native ShowKFButton call returns 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomerService : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and overwritten by whichever instance wakes last.
    /// </summary>
    public static CustomerService Instance;

    private Button btnCustomerService;
    private Button btnHideCS;
    private GameObject goTips_CS;

    void Awake()
    {
        Instance = this;

        // btnCustomerService   
        btnCustomerService = transform.Find("btnCustomerService").GetComponent<Button>();
        btnCustomerService.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnCustomerService.gameObject);
        });

        //  btnHideCS
        btnHideCS = transform.Find("btnHideCS").GetComponent<Button>();
        btnHideCS.onClick.AddListener(delegate ()
        {
            OnBtnClick(btnHideCS.gameObject);
        });

        // goTips_CS
        goTips_CS = transform.Find("imgTips_CS").gameObject;

        // ShowKFButton returns 0 whenever the Java call fails, so the panel stays hidden in that
        // case.
        if (SystemCaller.Instance.ShowKFButton() == 0)
        {
            gameObject.SetActive(false);
        }
    }

    void OnBtnClick(GameObject go)
    {
        if (btnCustomerService.gameObject == go)
        {
            ShowTips(true);
        }
        else if (btnHideCS.gameObject == go)
        {
            ShowTips(false);
        }
        
    }

    void ShowTips(bool isShow)
    {
        goTips_CS.SetActive(isShow);
        btnHideCS.gameObject.SetActive(isShow);

        // pause the game
        if (isShow)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    public void ShowBtnCustomerService(bool isShow)
    {
        btnCustomerService.gameObject.SetActive(isShow);
    }

}
