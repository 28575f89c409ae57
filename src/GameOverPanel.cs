/*
 * Game-over panel: on start it shows the player's final rank, score and kills, and its buttons go
 * home, share, or restart.
 */
using UnityEngine;

public class GameOverPanel : Panel
{
    public UnityEngine.UI.Text rankText;
    public UnityEngine.UI.Text scoreText;
    public UnityEngine.UI.Text killsText;

    protected override void OnStart()
    {
        base.OnStart();

        Actor player = GameController.GetInstance().player;
        // rank is zero-based, so rank 0 shows as 1.
        this.rankText.text = (player.rank + 1).ToString();
        this.scoreText.text = player.score.ToString();
        this.killsText.text = player.kills.ToString();
    }

    public void Back()
    {
        this.OnClick("Back");

        this.Close();
        GameManager.instance.LoadScene("Home");
    }

    public void Share()
    {
        this.OnClick("Share");

        GameManager.instance.ShareApp();
    }

    public void Restart()
    {
        this.OnClick("Restart");

        this.Close();

        // The game restarts only when CheckRate returns false.
        if(!GameManager.instance.CheckRate())
        {
            GameController.GetInstance().Restart();
        }
    }
}
