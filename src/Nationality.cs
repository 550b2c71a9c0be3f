using UnityEngine;

/// <summary>
/// A national team: its name, flag and uniform textures, the flag's display rotation and the sock
/// colour. num is the nation's position in Global.nations, given in creation order.
/// </summary>
public class Nationality {

	private static int created = 0;

	public int num;
	public string name;
	public string flagTextureName;
	public string uniformTextureName;
	public float displayRotation;
	public Color sockColor;

	public Nationality(string n, string flag, string uniform, float rotation, Color socks)
	{
		num = created++;
		name = n;
		flagTextureName = flag;
		uniformTextureName = uniform;
		displayRotation = rotation;
		sockColor = socks;
	}

	public bool isEmpty()
	{
		return string.IsNullOrEmpty(name);
	}
}
