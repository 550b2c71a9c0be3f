using UnityEngine;

/// <summary>
/// A nation's flag with its name, as shown in the group table and the next match.
/// </summary>
public class ChampNationSplash : MonoBehaviour {

    public Renderer flag;
    public TextMesh nameText;

    public void SetNation (Nationality n) {
        flag.material.mainTexture = Resources.Load("Textures/Flags/" + n.flagTextureName, typeof(Texture2D)) as Texture2D;
        nameText.text = n.name;
    }
}
