using UnityEngine;
/// <summary>
/// 滑板属性抽象: the board counterpart of Character. Boards add their attributes to the rider's.
/// </summary>
public class Board {

	public int Id;

	public string Name;

	public bool OwnedByPlayer;

	/// <summary>
	/// Added to the rider's adjusted attributes in the race; the configuration gives boards none,
	/// so they start at zero.
	/// </summary>
	public Character.Attributes attrs;

	/// <summary>
	/// Used when a saved profile is read back.
	/// </summary>
	public Board() {
		attrs = new Character.Attributes();
	}

	public Board(int id, string name, bool ownedByPlayer) : this() {
		Id = id;
		Name = name;
		OwnedByPlayer = ownedByPlayer;
	}

	/// <summary>
	/// Instantiates the board's prefab, found in Resources by the board name, and names the
	/// instance after the board. Returns null when there is no such prefab.
	/// </summary>
	public GameObject ConstructGameObject() {
		string path = "Models/Board/Prefab/";
		GameObject model = Resources.Load(path + Name) as GameObject;
		if (model == null) {
			Debug.LogError("Board model not found: " + path + Name);
			return null;
		}
		GameObject obj = GameObject.Instantiate(model);
		obj.name = Name;
		return obj;
	}
}
