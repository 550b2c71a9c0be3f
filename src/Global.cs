/*
 * Holds process-wide static state: the player, the running championship, the current match, the
 * game mode, the nation table, and purchase, ad and analytics flags and counters. Each Start
 * method builds a MatchInfo or ChampionshipInfo and stores it in the matching static field, where
 * other code reads it later; PDEndOverlay, for example, reads matchInfo.
 */
using System;
using UnityEngine;

public class Global  
{
	public enum GameState
	{
		FreeFree,
		FreePenalty,
		ChampNew,
		ChampBeingLoaded,
		Normal,
		Finished
	}
	
  public static int sessions;
	
  public static Player			player 			= new Player();
  
  public static ChampionshipInfo championship;
  
  public static MatchInfo matchInfo;

  public static GameState gameState = GameState.ChampNew;

	
  public static ChampionshipInfo StartNewChampionship()
  {
    ChampionshipInfo info = new ChampionshipInfo();
    
    championship = info;
    
    return info;
  }

	/// <summary>
	/// This is the same flag that ChampionshipInfo.Save sets and Clear resets.
	/// </summary>
	public static bool CanLoadChampionship()
	{
		return PlayerPrefs.GetInt("IsChampSaved") == 1;
	}
  
  public static MatchInfo DebugMatch()
  {
    MatchInfo info = new MatchInfo();
    
    matchInfo = info;
    
    return info;
  }
  
  public static MatchInfo StartNewMatch( 
										Nationality n1, 
                                        Nationality n2, 
                                        MatchInfo.MatchType type,
                                        int tier )
  {
    MatchInfo info = new MatchInfo(n1,n2, type, tier);
    
    matchInfo = info;
    
    return info;
  }

  public static MatchInfo StartDuelMatch()
  {
    //selects two random nationalities

    int r1 = UnityEngine.Random.Range(0,nations.Length);
    // Redraws until the second index differs, so a duel never pits a nation against itself; this
    // needs at least two nations.
    int r2; do{ r2 = UnityEngine.Random.Range(0,nations.Length); } while(r1 == r2);

    MatchInfo info = new MatchInfo(nations[r1], nations[r2], MatchInfo.MatchType.Penalty, 1);

    matchInfo = info;

    return info;
  }

  public static void InitPDGame(string level)
  {
    StartDuelMatch();

    // Fades out through the first SceneFade found, or loads GameScene directly when there is none.
    SceneFade[] fades = UnityEngine.Object.FindSceneObjectsOfType(typeof(SceneFade)) as SceneFade[];

    if (fades != null && fades.Length > 0)
      fades[0].FadeOutAndLoad("GameScene");
    else
      Application.LoadLevel("GameScene");
  }
	

  /// <summary>
  /// Saved championships store nation numbers, and Load turns them back into nations by indexing
  /// this array. The order must stay fixed for saves to map to the same nations.
  /// </summary>
  public static Nationality[] nations =
  {
    new Nationality("Poland",			"pl",		"polandtxtr",		36, 		Color.red),//polska
	new Nationality("Ukraine",			"uk",		"ukaraina",			36, 		Color.yellow),//ukraina
	new Nationality("Spain",			"es",		"hiszpania",		352, 		Color.red),//hiszpania
	new Nationality("Netherlands",		"nl",		"niderlandy",		36, 		Color.black),//holandia
	new Nationality("Germany",			"de",		"niemcy",			36, 		Color.white),//niemcy
	new Nationality("Italy",			"it",		"wlochy",			36, 		Color.white),//wlochy
	new Nationality("England",			"gb_eng",	"anglia",			351,		Color.white),//anglia
	new Nationality("Russia",			"ru",		"rosja",			36,			Color.red),//rosja
    new Nationality("Croatia",			"hr",		"chorwacja",		345,		Color.blue),//chorwacja
    new Nationality("Greece",			"gr",		"grecja",			248,		Color.white),//grecja
    new Nationality("Portugal",			"pt",		"portugalia",		296,		Color.red),//portugalia
    new Nationality("Sweden",			"se",		"szwecja",			293,		Color.yellow),//szwecja
    new Nationality("Denmark",			"dk",		"dania",			351,		Color.red),//dania
    new Nationality("France",			"fr",		"francja",			36,			Color.white),//francja
    new Nationality("Czech\nRepublic",	"cz",		"czechy",			358,		Color.red),//czechy
	new Nationality("Republic\nof Ireland","ie",	"irlandia",			36,			Color.white),//irlandia 
  };
	
	public static bool firstEntry = true;
	
  public static int currentNationNum = 0;
  
  public static bool FlurryInitialized = false;

  public static int jumpedToShopFromScene = -1;
  
  #region CASH

  /// <summary>
  /// Read once when the class is first initialized; UpdateCashStatus keeps it in step with the
  /// stored key.
  /// </summary>
  public static int cashStatus = PlayerPrefs.GetInt("CashShopStatus");

  public static void UpdateCashStatus(int newStatus)
  {
    // The cached value is clamped to 0 through 3, and PlayerPrefs.Save writes the key out
    // immediately.
    cashStatus = Mathf.Clamp(newStatus, 0, 3);
    PlayerPrefs.SetInt("CashShopStatus", newStatus);
    PlayerPrefs.Save();
  }

  #endregion
  
  #region APPSTORE

  public static bool appstoreInit = false;

  #endregion

  #region VIDEO

  public static bool callbackCreated = false;

  #endregion

  #region ADMOB

  public static bool adMobAdCreated = false;

  #endregion
  
  #region RESTART CHAMP
  
  public static bool startOver = false;

  #endregion
  
  #region ANALYTICS

  public static int startedMatches = 0;
  public static int finishedMatches = 0;
  public static int quitedMatches = 0;

  public static int freeMode_Penalty = 0;
  public static int championship_Penalty = 0;

  public static int freeMode_FreeKick = 0;
  public static int championship_FreeKick = 0;

  #endregion

}
