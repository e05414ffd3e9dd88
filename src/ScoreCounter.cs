using UnityEngine;
using TMPro;

public class ScoreCounter : MonoBehaviour
{
    public int requiredCount = 12;
    [SerializeField] private TextMeshProUGUI countText;
    [SerializeField] private GameObject gates;

    private int count;
    private Player player;

    void Awake()
    {
        countText.text = count + "/" + requiredCount;
    }

    // Each prop that the player brings is destroyed and adds 1 to the score; enough open the gates.
    public void CountProps(Player carrier)
    {
        player = carrier;
        foreach (Transform prop in player.props)
        {
            Destroy(prop.gameObject);
            count++;
            GameManager.Instance.Score++;
        }
        player.props.Clear();
        countText.text = count + "/" + requiredCount;

        if (count >= requiredCount)
        {
            OpenGates();
        }
        else
        {
            GameManager.Instance.lastCounter = this;
            GameManager.Instance.GameOver();
        }
    }

    public void OpenGates()
    {
        gates.SetActive(false);
        GameManager.Instance.StageCompleted();
        // The third stage ends the level; before it the player rides on.
        if (GameManager.Instance.stagesCompleted == 3)
        {
            SoundManager.Instance.Confetti();
            UIMessages.instance.ShowMessage("Level " + GameManager.Instance.level + " completed!");
            GameManager.Instance.NextLevel();
            GameManager.Instance.ShowStartButton();
        }
        else
        {
            player.Move();
        }
    }
}
