/*
 * Loads the Game scene and resets the time scale to normal speed.
 */
using UnityEngine;

public class startPanel : MonoBehaviour
{
    public void hidePanel() {
        Application.LoadLevel("Game");
        Time.timeScale = 1;
    }
}
