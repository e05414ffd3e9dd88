/*
 * Persistent receiver for native messages: ADAward maps reward strings to GameManager actions,
 * Escape asks native code to quit, and pause and continue set Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICommunicator : MonoBehaviour {

	public static UICommunicator instance;
	
	void Awake(){
		// The first instance survives scene loads, and later copies destroy themselves, so only
		// one receiver remains.
		if(instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

    //autoPlayAdsHasAward
    public void ADAward(string str)
    {
        Debug.Log("ADAward-str=" + str);
        // Strings other than these two are ignored.
        switch (str)
        {
            case "2":
                {
                    GameManager.Instance.ADFreeRevive();
                    break;
                }
            case "22":
                {
                    GameManager.Instance.Restart();
                    break;
                }
        }
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SystemCaller.Instance.QuitGame();
        }
    }


    public void GamePause(string str)
    {
        Time.timeScale = 0;
    }

    public void GameContinue(string str)
    {
        Time.timeScale = 1;
    }
}
