/*
 * Writes a string into a label and shows or hides a linked marker object according to a flag.
 */
using UnityEngine;

public class ObjectiveItem : MonoBehaviour {
	[SerializeField]
	private UILabel content;
	[SerializeField]
	private GameObject finished;

	public void SetContent(string val, bool finished){
		content.text = val;
		this.finished.active = finished;
	}
}
