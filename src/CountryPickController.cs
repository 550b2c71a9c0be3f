using UnityEngine;

/// <summary>
/// Country pick before a free match or a new championship: previous and next nation, confirm to
/// start as that nation, back to the main menu.
/// </summary>
public class CountryPickController : MonoBehaviour {

    public Renderer flag;
    public TextMesh nameText;

    private SceneFade fader;

    void Start () {
        fader = GetComponent<SceneFade>();
        ShowNation();
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
            BackAction();
    }

    private void ShowNation () {
        Nationality n = Global.nations[Global.currentNationNum];
        flag.material.mainTexture = Resources.Load("Textures/Flags/" + n.flagTextureName, typeof(Texture2D)) as Texture2D;
        nameText.text = n.name;
    }

    void NextAction () {
        Global.currentNationNum = (Global.currentNationNum + 1) % Global.nations.Length;
        ShowNation();
    }

    void PreviousAction () {
        Global.currentNationNum = (Global.currentNationNum + Global.nations.Length - 1) % Global.nations.Length;
        ShowNation();
    }

    void ConfirmAction () {
        Nationality n = Global.nations[Global.currentNationNum];
        Global.player.currentNation = n;
        PlayerPrefs.SetInt("PlayerNation", n.num);
        PlayerPrefs.Save();

        switch (Global.gameState) {
            case Global.GameState.FreeFree:
            case Global.GameState.FreePenalty:
                // Any nation but the player's, e.g. a roll of 3 for player 2 gives nation 4.
                int other = Random.Range(0, Global.nations.Length - 1);
                if (other >= n.num)
                    other++;
                Global.StartNewMatch(n, Global.nations[other],
                    Global.gameState == Global.GameState.FreeFree ? MatchInfo.MatchType.FreeKick : MatchInfo.MatchType.Penalty, 1);
                fader.FadeOutAndLoad("GameScene");
                break;
            case Global.GameState.ChampNew:
                fader.FadeOutAndLoad("ChampionshipScene");
                break;
        }
    }

    void BackAction () {
        fader.FadeOutAndLoad("MainMenu");
    }
}
