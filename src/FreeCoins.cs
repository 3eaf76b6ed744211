/*
 * Start destroys this object; OnClick asks Platform to play a video ad, and GetFreeCoin always
 * returns true.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class FreeCoins : MonoBehaviour {
	public UISprite bg;
	public UILabel timeRemainingLabel;
	public UILabel coinNumLabel;
	public int[] getCoinTimeIntervals;
	public int[] getCoinNums;

	private int counting;
	private bool canGetFreeCoin;


	void Start () {
		Destroy(gameObject);
	}
	void OnClick(){
		Platform.PlayVideoAd();
	}

	bool GetFreeCoin(){
		return true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
