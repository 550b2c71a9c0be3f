using UnityEngine;

/// <summary>
/// The defensive wall of a free kick. No member shows until ChangeMemberNum asks for them, so a
/// penalty has none.
/// </summary>
public class WallController : MonoBehaviour {

    public GameObject[] members;

    void Awake () {
        ChangeMemberNum(0);
    }

    public void ChangeMemberNum (int n) {
        for (int i = 0; i < members.Length; i++)
            members[i].SetActive(i < n);
    }
}
