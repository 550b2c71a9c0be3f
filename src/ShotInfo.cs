/*
 * Holds one shot's inputs and outcome. The constructor scales power by 1.5 and scores difficulty,
 * and AdjustByError randomly turns the direction.
 */
using UnityEngine;

[System.Serializable]
public class ShotInfo {
    public Vector3 initialPos;
    public Vector3 direction;
    public float power;
    public Vector3 spinDir;
    public Vector2 windDir;
    public float distanceToGoal;
    public float error;
    public float errorx, errory;
    public float difficulty;
    public float flightTime;
    public float errorCap = 50.0f;

    public ShotInfo(Vector3 iniPos, Vector3 dir, float pow, Vector3 spin, float dis, Vector2 wind)
    {
        initialPos = iniPos;

        direction = dir;

        power = pow * 1.5f;

        spinDir = spin;

        distanceToGoal = dis;

        windDir = wind;

        // Uses the unscaled pow. For example, pow 1, wind.y 0.5 and spin magnitude 30 give 2.5.
        difficulty = pow + Mathf.Abs(wind.y) + spin.magnitude / 30f;
    }

    public void AdjustByError(float err)
    {
        error = err;

        // errorx gets a random sign, while errory is never negative. Each is at most error·50
        // degrees, so an error of 0 leaves direction unchanged.
        errorx = Random.value * error * errorCap * (Random.Range(0, 2) == 0 ? -1 : 1);

        errory = Random.value * error * errorCap;

        direction = Quaternion.Euler(errorx, errory, 0) * direction;
    }
}
