/*
 * Destroys its own GameObject during Awake, so these fields are never used.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FreeBonusLevel : MonoBehaviour {
	public UISprite bg;
	public UILabel timeRemainingLabel;
	public UILabel bonusLevelLabel;
	
	private void Awake(){
		DestroyImmediate(gameObject);
	}
	void Start () {

	}

}
