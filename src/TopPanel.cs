/*
 * Pause and resume buttons show or hide the pause panel and set the time scale through
 * UICommunicator; MainScene loads the Flash scene.
 */
using UnityEngine;

public class TopPanel : MonoBehaviour
{
    public GameObject pausePanel;

    public void Pause()
    {
        pausePanel.SetActive(true);
        UICommunicator.instance.GamePause("");
    }
    public void GameContinue()
    {
        pausePanel.SetActive(false);
        UICommunicator.instance.GameContinue("");
    }

    public void MainScene()
    {
        Application.LoadLevel("Flash");
    }

}
