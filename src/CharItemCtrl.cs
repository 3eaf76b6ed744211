/*
 * Toggles a character item between the alternative list and the selected list on click. An item
 * moves into the selected list only while CanAddAiItem allows it, and it loses its drag-scroll
 * component there. Moving back re-adds that component, bound to the nearest parent scroll view.
 */
using UnityEngine;

public class CharItemCtrl : MonoBehaviour {

	public SelectedCharContainer selectedContainer;
	public AlternativeCharContainer alternativeContainer;
	private UIDragDropContainer currContainer;

	public UISprite bgSprite;
	public UISprite fgSprite;
	public UILabel nameLabel;
	public int aiLevel;

	void Start() {
		currContainer = alternativeContainer;
	}

	void OnClick() {
		Debug.LogWarning("Click");
		if(currContainer == alternativeContainer) {
			//根据是否达到上限来判断是否能往选中页添加
			if(selectedContainer.CanAddAiItem()) {
				Debug.LogWarning("Can");
				alternativeContainer.OnRemoveAiItem(gameObject);
				Destroy(transform.GetComponent<UIDragScrollView>());
				selectedContainer.OnAddAiItem(gameObject);
				currContainer = selectedContainer;
			}
		}else {
			selectedContainer.OnRemoveAiItem(gameObject);
			alternativeContainer.OnAddAiItem(gameObject);
			gameObject.AddComponent<UIDragScrollView>().scrollView = NGUITools.FindInParents<UIScrollView>(transform);
			currContainer = alternativeContainer;
		}
	}
}
