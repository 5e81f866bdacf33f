/*
 * Instance is set on Awake. TrySetHighScore floors the seconds and stores them only when no record
 * exists or they beat it, then redraws the text either way. With no record the text is empty.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Keeps the best (lowest) whole-second time in GlobalSave and shows it as "Best: hh:mm:ss".
/// </summary>
public class ArcadeHighscore : MonoBehaviour
{
    public static ArcadeHighscore Instance { get; private set; }

    [SerializeField]
    private TMP_Text highscoreText;

    [SerializeField]
    private string saveKey = "SlideyPiecesHighscore";

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        Show();
    }

    public void TrySetHighScore(float seconds)
    {
        // Flooring means 59.9 seconds counts as 59.
        int time = Mathf.FloorToInt(seconds);
        if (!GlobalSave.Current.HasKey(saveKey) || time < GlobalSave.Current.GetInt(saveKey, 0))
        {
            GlobalSave.Current.SetInt(saveKey, time);
        }

        Show();
    }

    private void Show()
    {
        if (!GlobalSave.Current.HasKey(saveKey))
        {
            highscoreText.text = "";
            return;
        }

        int best = GlobalSave.Current.GetInt(saveKey, 0);
        // 3725 seconds gives 3725/3600 = 1, 125/60 = 2 and 5, so the text reads "Best: 01:02:05".
        highscoreText.text = string.Format("Best: {0:00}:{1:00}:{2:00}", best / 3600, best % 3600 / 60, best % 60);
    }
}
