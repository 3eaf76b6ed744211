using UnityEngine;

/// <summary>
/// One cell of a slot machine Line. Its type indexes PayData.itemName, whose names are the sprites.
/// Its idx is its row: row i sits i cell heights below the line's origin; a tile wrapping round to
/// row 0 comes in from one row above.
/// </summary>
public class Tile : MonoBehaviour
{
	public int idx;
	public UISprite sprite;

	internal SlotMachine machine;

	private int tileType;
	private Vector3 from;
	private Vector3 to;
	private float elapsed;
	private float duration;
	private bool moving;

	public int GetTileType()
	{
		return tileType;
	}

	public void SetTileType(int type)
	{
		tileType = type;
		if (sprite)
		{
			sprite.spriteName = PayData.itemName[type];
		}
	}

	public void TweenMoveTo(bool isLast)
	{
		from = idx == 0 ? RowPosition(-1) : transform.localPosition;
		to = RowPosition(idx);
		duration = machine ? (isLast ? machine.lastRollTime : machine.rollTime) : 0.1f;
		elapsed = 0f;
		moving = true;
		transform.localPosition = from;
	}

	/// <summary>
	/// Puts the tile on its row at once.
	/// </summary>
	internal void Snap()
	{
		moving = false;
		transform.localPosition = RowPosition(idx);
	}

	private Vector3 RowPosition(int row)
	{
		Vector3 pos = transform.localPosition;
		pos.y = -row * (machine ? machine.cellHeight : 100f);
		return pos;
	}

	void Update()
	{
		if (!moving)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		transform.localPosition = Vector3.Lerp(from, to, t);
		if (t >= 1f)
		{
			moving = false;
		}
	}
}
