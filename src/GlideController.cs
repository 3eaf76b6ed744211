using UnityEngine;

/// <summary>
/// Swaps the rider's board for the glider while gliding (GlideState). Sits on the character
/// container beside CharacterContainer. glider is the glider model, by default the child named
/// "Glider" (hidden at start); board is the board model, by default CharacterContainer.boardObj.
/// </summary>
public class GlideController : MonoBehaviour
{
	public GameObject glider;
	public GameObject board;

	private bool isGliding;
	/// <summary>
	/// Set by GlideState while gliding; CharEffectsCtrl shows the speed effects then.
	/// </summary>
	public bool IsGliding
	{
		get { return isGliding; }
		set { isGliding = value; }
	}

	void Start()
	{
		HideGlider();
	}

	public void ShowGlider()
	{
		SetActive(Glider(), true);
	}

	public void HideGlider()
	{
		SetActive(Glider(), false);
	}

	public void ShowBoard()
	{
		SetActive(Board(), true);
	}

	public void HideBoard()
	{
		SetActive(Board(), false);
	}

	private GameObject Glider()
	{
		if (!glider)
		{
			Transform child = transform.Find("Glider");
			if (child)
			{
				glider = child.gameObject;
			}
		}
		return glider;
	}

	// The board model is built in CharacterContainer.Awake, so it is looked up when first needed.
	private GameObject Board()
	{
		if (!board)
		{
			CharacterContainer charContainer = GetComponent<CharacterContainer>();
			if (charContainer)
			{
				board = charContainer.boardObj;
			}
		}
		return board;
	}

	private static void SetActive(GameObject obj, bool active)
	{
		if (obj)
		{
			obj.SetActive(active);
		}
	}
}
