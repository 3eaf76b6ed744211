/*
 * Slides a character item between two positions with its sprites and label drawn one depth level
 * higher. Tween raises the depth and TweenFinish lowers it, so each tween needs a matching finish.
 */
using UnityEngine;

public class CharItemDragDrop : MonoBehaviour {

	public UISprite bgSprite;
	public UISprite fgSprite;
	public UILabel nameLabel;

	private TweenPosition tweener;

	void Start() {
		tweener = GetComponent<TweenPosition>();
	}

	public void Tween(Vector3 startPos, Vector3 targetPos) {
		ChangeDepth(1);
		tweener.ResetToBeginning();
		tweener.from = startPos;
		tweener.to = targetPos;
		float dist = Vector3.Distance(startPos, targetPos);
		// Duration scales with the distance: moving half the screen width takes 0.5 seconds.
		float ratio = dist/Screen.width;
		tweener.duration = ratio * 1f;
		tweener.PlayForward();
	}

	public void TweenFinish() {
		ChangeDepth(-1);
	}

	private void ChangeDepth(int val) {
		bgSprite.depth+=val;
		fgSprite.depth+=val;
		nameLabel.depth+=val;
	}
}
