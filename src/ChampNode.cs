using UnityEngine;

/// <summary>
/// One slot of the knockout ladder: it holds a nation and shows its flag and name, or nothing
/// while the slot is empty.
/// </summary>
public class ChampNode : MonoBehaviour {

    public TextMesh label;
    private Nationality nation;

    public void AddNation (Nationality n) {
        nation = n;
    }

    public void PaintNode () {
        renderer.enabled = nation != null;
        label.text = nation != null ? nation.name : "";
        renderer.material.mainTexture = nation != null
            ? Resources.Load("Textures/Flags/" + nation.flagTextureName, typeof(Texture2D)) as Texture2D
            : null;
    }
}
