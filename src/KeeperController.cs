/*
 * Moves the goalkeeper toward where the simulated ball ends up. MoveToShotPosition picks a catch
 * animation from the sim ball's clamped position and tweens the keeper along start, shot point and
 * an overshoot point. The animation starts after a delay scaled by the shot's flight time. Reset
 * returns the keeper to its start and drops pending tweens and animation calls. Collided passes
 * ball contacts to GameController as a deflection or a finished save.
 */
using UnityEngine;

public class KeeperController : MonoBehaviour {

  public Transform sim;
  public Transform ball;

  private GameController gc;
  private Vector3 initialPos;
  private Vector3 shotPos;
  private Vector3[] path;

  private string currAnimName;
  private float animDelay;
  private float animCutTime;

  private float startTime;
  private float averageShotTime;

  public bool gotHitByBall = false;

  void Awake() {
  }

	// Use this for initialization
	void Start ()
	{
    gc = GameObject.FindSceneObjectsOfType(typeof(GameController))[0] as GameController;
    initialPos = transform.position;
    Reset(true);
    path = new Vector3[3];
    path[0] = initialPos;

    // Baseline flight time per match type that delays are scaled against.
    averageShotTime = Global.matchInfo.matchType == MatchInfo.MatchType.Penalty ? 1.84f : 2.6f;
	}

	public void MoveToShotPosition (float shotTime) {
    startTime = Time.time;
    float simLocX = sim.position.x;
    float simLocY = sim.position.y;
    // The target is clamped to ±1.5 across and 0 to 0.75 high, at the keeper's own depth.
    shotPos = new Vector3(Mathf.Clamp(simLocX, -1.5f, 1.5f),
                          Mathf.Clamp(simLocY, 0f, 0.75f),
                          transform.position.z);

    Vector3 backToPos = initialPos;
    // The path ends beyond the shot point: starting at x 0, a shot at x 1 ends the path at x 1.6.
    backToPos.x += (shotPos.x - initialPos.x) * 1.6f;

    float delayTimeToPlay = 0.01f; //avoids race condition of start delay < time
    float animTime = 0;

    // Central shots (|x| < 0.2) use upper_catch with movement when high, and catch_in_place with
    // no tween otherwise, started after 0.01 s.
    if(Mathf.Abs(simLocX) < 0.2f) {
      if(shotPos.y > 0.3f) {
        currAnimName = "upper_catch";
        animTime = animation[currAnimName].length;
        animDelay = 0.2f;
        animCutTime = 0.85f + 0.35f;
        // The first term is averageShotTime when shotTime equals it, and halves when the shot
        // takes twice as long, so slower shots start the reaction later.
        delayTimeToPlay = averageShotTime/shotTime * averageShotTime - animDelay - 0.5f*(animTime - animCutTime);
        shotPos.y -= 0.4f;
        path[1] = shotPos;
        path[2] = backToPos;

        // A negative delay would make Invoke and the tween start at once, so it is clamped to
        // zero.
        if(delayTimeToPlay < 0) delayTimeToPlay = 0;
        iTween.MoveTo(gameObject,
                                iTween.Hash("path", path,
                                            "delay", animDelay + delayTimeToPlay,
                                            "time", animTime - animCutTime,
                                            "easetype", iTween.EaseType.easeInOutSine));
      } else {
        currAnimName = "catch_in_place";
      }
    } else {
      if(shotPos.y < 0.2f) {
        currAnimName = shotPos.x < 0 ? "low_catch_left" : "low_catch_right";
        animTime = animation[currAnimName].length;
        animDelay = 0.8f;
        animCutTime = 4f;
        delayTimeToPlay = averageShotTime/shotTime * averageShotTime - animDelay - 0.5f*(animTime - animCutTime);
        delayTimeToPlay += 0.2f;
      } else {
        currAnimName = shotPos.x < 0 ? "high_catch_old_left" : "high_catch_old_right";
        animTime = animation[currAnimName].length;
        animDelay = 0.3f;
        animCutTime = 0.4f;
        shotPos.y -= 0.2f;
        shotPos.x *= 1.2f;
        delayTimeToPlay = averageShotTime/shotTime * averageShotTime - animDelay - 0.5f*(animTime - animCutTime);
        delayTimeToPlay += 0.3f;
      }

      path[1] = shotPos;
      path[2] = backToPos;
      if(delayTimeToPlay < 0) delayTimeToPlay = 0;
      iTween.MoveTo(gameObject,
                              iTween.Hash("path", path,
                                          "delay", animDelay + delayTimeToPlay,
                                          "time", animTime - animCutTime,
                                          "easetype", iTween.EaseType.easeInOutSine));
    }
    Invoke("PlayAnim", delayTimeToPlay);
	}

  private void PlayAnim() {
    animation.CrossFade(currAnimName, 0.1f);
  }

  /// <summary>
  /// withAnim gives the same start animation either way. Pending tweens and PlayAnim calls are
  /// stopped so a reset keeper does not move on its own.
  /// </summary>
  public void Reset(bool withAnim)
  {
    gotHitByBall = false;
    CancelInvoke("PrintTime");
    iTween.Stop(gameObject);
    CancelInvoke("PlayAnim");
    if(withAnim) {
      animation.Play("start");
    } else {
      animation.Play("start");
    }
    transform.position = initialPos;
  }

  /// <summary>
  /// A deflection marks gotHitByBall so a later Miss becomes Defended. A stuck ball ends the shot
  /// as Defended immediately.
  /// </summary>
  public void Collided(bool isStuck)
  {
    gc.ballDefendSound.Play();
    if(!isStuck) {
      gotHitByBall = true;
      gc.BallHitKeeper();
    } else {
      gc.BallFinish(GameController.BallFinishType.Defended);
    }
  }

  private void PrintTime() {
  }
}
