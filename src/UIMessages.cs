using UnityEngine;
using TMPro;

public class UIMessages : MonoBehaviour
{
    public static UIMessages instance;
    public Animator anim;
    public TextMeshProUGUI messageText;

    void Awake()
    {
        // The most recently woken instance wins.
        instance = this;
    }

    /// <summary>
    /// Show the message panel
    /// </summary>
    /// <param name="message">text of the message</param>
    public void ShowMessage(string message)
    {
        // Every message also asks the host to show an ad, and the text is set whether or not that
        // call works.
        SystemCaller.Instance.DisplayAD("3");

        messageText.text = message;

        anim.SetTrigger("Show");
    }
}
