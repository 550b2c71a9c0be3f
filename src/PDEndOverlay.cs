/*
 * Fills an end-of-match panel with goal, save, miss and money counts from Global.matchInfo, and
 * brings the panel into view by mirroring its local z.
 */
using UnityEngine;

public class PDEndOverlay : MonoBehaviour
{  
  public TextMesh goals;
  public TextMesh defenses;
  public TextMesh misses;
  public TextMesh moneys;
  
  public void Show()
	{
		// Negating z toggles the offset, so a second Show puts the panel back.
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, -transform.localPosition.z);
		MatchInfo info = Global.matchInfo;
		
		goals.text = "Goals           "+info.ballsGoal;
		defenses.text = "Defenses           "+info.ballsDefended;
		misses.text = "Misses           "+info.ballsMissed;
		moneys.text = "Earned money           "+info.rewardedMoneys;
	}

	void Start()
	{

	}

	void Update()
	{

	}

}
