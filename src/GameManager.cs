/*
 * Runs the game's flow. Start resets and generates the level, restores score and level from
 * PlayerPrefs and shows the menu, and StartGame then hands control to the player. Stage
 * completions raise a counter that colors three progress images, and NextLevel regenerates the
 * level with a new theme, raises the level and saves score and level. The Score and Level
 * properties push every change to the UI texts and fire "Change" animations. GameOver shows a
 * panel, and ADFreeRevive hides it and reopens the gates on the last recorded counter.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class GameManager : Singleton<GameManager>
{
    #region Variables
    public int level = 1;
    public int stagesCompleted;
    public int score;
    /// <summary>
    /// Assigning through this property updates scoreText. Writing the field directly skips that
    /// update.
    /// </summary>
    public int Score
    {
        get
        {
            return score ;
        }
        set
        {
            score = value;
            scoreText.text = score.ToString();
            if (scoreAnim.isActiveAndEnabled)
                scoreAnim.SetTrigger("Change");
        }
    }
    public int Level
    {
        get
        {
            return level;
        }
        set
        {
            level = value;
            currentLevelText.text = level.ToString();
            // The next-level label is always one above the current one, so level 4 shows 4 and 5.
            nextLevelText.text = (level + 1).ToString();
            if (curLvlAnim.isActiveAndEnabled)
                curLvlAnim.SetTrigger("Change");
            if (nextLvlAnim.isActiveAndEnabled)
                nextLvlAnim.SetTrigger("Change");
        }
    }
    public PropStyleData styleData;

    [Header("UI")]
    public GameObject gameOverPanel;
    public GameObject menuPanel;
    public GameObject gamePanel;
    [Space]
    public GameObject startButton;
    public TextMeshProUGUI currentLevelText;
    public TextMeshProUGUI nextLevelText;
    public Image[] stageProgress;
    public Color completedColor;
    public TextMeshProUGUI scoreText;
    [Header("Animators")]
    [SerializeField] private Animator menuAnim;
    [SerializeField] private Animator scoreAnim;
    [SerializeField] private Animator curLvlAnim;
    [SerializeField] private Animator nextLvlAnim;
    [SerializeField] private Animator[] stageAnims;
    
    private LevelGenerator levelGenerator;
    private Player player;
    [HideInInspector] public ScoreCounter lastCounter;
    private LevelTheme levelTheme;
    private bool stageFlag;
    #endregion

    #region Unity Func
    /// <summary>
    /// Caches scene objects that Start and the public methods use without null checks.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        levelGenerator = FindObjectOfType<LevelGenerator>();
        player = FindObjectOfType<Player>();
        levelTheme = FindObjectOfType<LevelTheme>();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape reloads the scene at build index 0.
            SceneManager.LoadScene(0);
        }
    }

    private void Start()
    {
        // Resetting before generating clears the previous level's contents first.
        levelGenerator.ResetLevel();
        levelGenerator.GenerateLevel();      

        
        Score = PlayerPrefs.GetInt("score", 0);
        Debug.Log("level = " + PlayerPrefs.GetInt("level", 1));
        // Both values go through their properties, so the texts are filled on launch.
        Level = PlayerPrefs.GetInt("level", 1);

        menuPanel.SetActive(true);
        gamePanel.SetActive(false);
        SingletonNoMono<SystemCaller>.Instance.DisplayAD("1");
    }
    #endregion

    #region Private Func
    private void UpdateLevelProgress()
    {
        // The count of three is fixed, so stageProgress needs at least three entries. With
        // stagesCompleted at 2, indices 0 and 1 get completedColor and index 2 turns white.
        for (int i = 0; i < 3; i++)
        {
            stageProgress[i].color = i + 1 <= stagesCompleted ? completedColor : Color.white;
        }

        // Only the most recently completed stage animates. At zero, nothing is triggered.
        if (stagesCompleted > 0 && stageAnims[stagesCompleted - 1].isActiveAndEnabled)
            stageAnims[stagesCompleted - 1].SetTrigger("Change");
    }

    #endregion

    #region Public Func
    public void StageCompleted()
    {     
        stageFlag = false;
        Debug.Log("N");
        stagesCompleted++;
        SoundManager.Instance.StageComplete();
        UpdateLevelProgress();

    }
    public void NextLevel()
    {
        Debug.Log("NextLevel");
        levelTheme.NewTheme();
        levelGenerator.ResetLevel();
        levelGenerator.GenerateLevel();
        SoundManager.Instance.LevelComplete();
        Level++;
        // The counter resets after the level rises, and the refresh turns all three indicators
        // white.
        stagesCompleted = 0;
        UpdateLevelProgress();
        // These are saved after Level++, so the stored level is the new one.
        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.SetInt("level", level);
        Debug.Log("level = " + PlayerPrefs.GetInt("level", 1));
    }
    public void StartGame()
    {
        player.Move();
        player.EnterTunnel();
        menuAnim.SetTrigger("Out");
        gamePanel.SetActive(true);
        CustomerService.Instance.ShowBtnCustomerService(false);
    }
    public void GameOver()
    {
        SingletonNoMono<SystemCaller>.Instance.DisplayAD("4");
        gameOverPanel.SetActive(true);
        SoundManager.Instance.Lost();
    }

    public void Revive()
    {
        SingletonNoMono<SystemCaller>.Instance.DisplayAD("2");
    }
    public void ADFreeRevive()
    {
        gameOverPanel.SetActive(false);
        // When no counter was recorded, only the panel is hidden.
        if (lastCounter != null)
        {
            lastCounter.OpenGates();
        }
    }

    public void ShowStartButton()
        {
        startButton.SetActive(true);
    }

    public void Restart()
    {
        // Setting the level one below the saved value lets NextLevel's increment restore it. For
        // example, a saved 5 becomes 4, then 5 again, and is re-saved before the scene reloads.
        Level = PlayerPrefs.GetInt("level", 1) - 1;
        NextLevel();
        SceneManager.LoadScene(0);
    }
    #endregion
}
