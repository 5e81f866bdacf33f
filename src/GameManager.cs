using UnityEngine;

public class GameManager : SingletonMB<GameManager>
{
    public GameObject Oswald;
    public GameObject SpringBonnie;

    [SerializeField]
    private GameObject HUD;

    /// <summary>
    /// Writes the current save, so a difficulty chosen right after StartNewGame is kept.
    /// </summary>
    private void Start()
    {
        GameSave.Current?.Write();
    }

    public void DisableHUD()
    {
        HUD.SetActive(false);
    }

    public void EnableHUD()
    {
        HUD.SetActive(true);
    }

    public static void StartNewGame()
    {
        GameSave.Current = new GameSave();
        SceneFader.LoadScene("Game");
    }

    public static void LoadGame(bool fromTitle)
    {
        SceneFader.LoadScene(GameSave.Current.Scene);
    }
}
