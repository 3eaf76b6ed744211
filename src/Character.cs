/*
 * Holds a character's id, name, ownership and three attribute sets. Price, model name and skin
 * name are read from config arrays indexed by Id. ConstructGameObject instantiates the prefab
 * found under the model folder and renames it to the character's name.
 */
using UnityEngine;
/// <summary>
/// 角色属性抽象
/// </summary>
public class Character {

	public int Id;

	public Attributes DefaultAttr;
	public Attributes AjustedAttr;
	public Attributes UpperLimitAttr;

	public bool OwnedByPlayer;

	public string Name;

	public Character() {}

	public Character(int id, 
	                 string name, 
	                 Attributes defaultAttr, 
	                 Attributes upperLimitAttr, 
	                 bool ownedByPlayer)
	{
		Id = id;
		Name = name;
		DefaultAttr = defaultAttr;
		// Both fields refer to the same Attributes object, so changing a field through one also
		// changes it through the other until either is reassigned.
		AjustedAttr = defaultAttr;
		UpperLimitAttr = upperLimitAttr;
		OwnedByPlayer = ownedByPlayer;
	}

	public int Price {
		get { return ConfigManager.charactersConfig.prices[Id]; }
	}

	public string ModelName {
		get { return ConfigManager.charactersConfig.modelNames[Id]; }
	}

	public string SkinName {
		get { return ConfigManager.charactersConfig.skinNames[Id]; }
	}

	public GameObject ConstructGameObject() {
		string path = "Models/Player/Prefab/";
		// Builds the resource path from the folder plus ModelName, for example the folder followed
		// by the configured model name for this Id.
		GameObject model = Resources.Load(path + ModelName) as GameObject;
		GameObject obj = GameObject.Instantiate(model);
		obj.name = Name;
		return obj;
	}

	public class Attributes {
		public double maxForwardSpeed;
		public double inAirGravAcc;
		public double skillingSpeed;

		public Attributes() {}

		public Attributes(double maxForwardSpeed,
		                  double inAirGravAcc,
		                  double skillingSpeed) {
			this.maxForwardSpeed = maxForwardSpeed;
			this.inAirGravAcc = inAirGravAcc;
			this.skillingSpeed = skillingSpeed;
		}

		/// <summary>
		/// Adds field by field into a new object, leaving both operands unchanged.
		/// </summary>
		public static Attributes operator + (Attributes lhs, Attributes rhs){
			return new Attributes() {
				maxForwardSpeed = lhs.maxForwardSpeed + rhs.maxForwardSpeed,
				inAirGravAcc = lhs.inAirGravAcc + rhs.inAirGravAcc,
				skillingSpeed = lhs.skillingSpeed + rhs.skillingSpeed
			};
		}
	}
}
