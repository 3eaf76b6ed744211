using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot machine of the SlotPopup. A spin (its spin button) picks a target symbol (an index of
/// PayData.itemName, weighted by symbolWeights) and rolls every Line toward it, each line a few rolls
/// longer than the one before. The target comes in at row 0 and rolls down to awardRow, where it
/// stops on every line. When the last line starts its final roll the award is granted
/// (BeforeShowAward), and the award panel shows once that roll is over.
/// </summary>
public class SlotMachine : MonoBehaviour
{
	public Line[] lines;
	public UIButton spinButton;
	public GameObject awardPanel;
	public UILabel awardLabel;

	public float cellHeight = 100f;
	public float rollTime = 0.08f;
	public float lastRollTime = 0.4f;
	public int baseRolls = 12;
	public int extraRollsPerLine = 4;
	public int awardRow = 2;

	/// <summary>
	/// Weights of coin, board, character, board pack, character pack and the icon (the jackpot).
	/// </summary>
	public int[] symbolWeights = { 60, 12, 8, 4, 2, 14 };
	public int coinAward = 500;
	public int jackpotCoins = 5000;
	public int packSize = 3;

	private bool spinning;
	private bool spinButtonAdded;
	private int spinSerial;
	private int targetType;

	public int totalLine
	{
		get { return lines == null ? 0 : lines.Length; }
	}

	/// <summary>
	/// Lines not set are this object's Line children, tiles not set a line's Tile children; every
	/// tile gets its row in order and a random symbol.
	/// </summary>
	void Start()
	{
		AddSpinButton();
		if (lines == null || lines.Length == 0)
		{
			lines = GetComponentsInChildren<Line>();
		}
		for (int i = 0; i < lines.Length; i++)
		{
			Line line = lines[i];
			line.idx = i;
			line.slotMachine = this;
			if (line.items == null || line.items.Length == 0)
			{
				line.items = line.GetComponentsInChildren<Tile>();
			}
			for (int j = 0; j < line.items.Length; j++)
			{
				Tile tile = line.items[j];
				tile.machine = this;
				tile.idx = j;
				tile.SetTileType(Random.Range(0, PayData.totalSymbols));
				tile.Snap();
			}
		}
	}

	void OnEnable()
	{
		AddSpinButton();
	}

	void OnDisable()
	{
		if (spinButtonAdded)
		{
			EventDelegate.Remove(spinButton.onClick, Spin);
			spinButtonAdded = false;
		}
	}

	/// <summary>
	/// Also from Start, so a button set after the component was added is seen.
	/// </summary>
	private void AddSpinButton()
	{
		if (!spinButtonAdded && spinButton)
		{
			EventDelegate.Add(spinButton.onClick, Spin);
			spinButtonAdded = true;
		}
	}

	/// <summary>
	/// Ignored while a spin is running.
	/// </summary>
	public void Spin()
	{
		if (spinning)
		{
			return;
		}
		spinning = true;
		spinSerial++;
		if (awardPanel)
		{
			awardPanel.SetActiveRecursively(false);
		}
		targetType = PickSymbol();
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i].targetType = targetType;
			StartCoroutine(RollLine(lines[i], baseRolls + i * extraRollsPerLine, spinSerial));
		}
	}

	private IEnumerator RollLine(Line line, int rolls, int serial)
	{
		for (int k = 0; k < rolls; k++)
		{
			if (serial != spinSerial)
			{
				yield break;
			}
			bool isLast = k == rolls - 1;
			line.RollCells(isLast, k == rolls - 1 - awardRow);
			yield return new WaitForSeconds(isLast ? lastRollTime : rollTime);
		}
	}

	/// <summary>
	/// The last line has started its final roll: the award is granted now, so closing the popup
	/// cannot lose it, and shown when the roll is over.
	/// </summary>
	public void BeforeShowAward()
	{
		string text = GrantAward(targetType);
		Debug.Log("Slot award: " + text);
		if (awardLabel)
		{
			awardLabel.text = text;
		}
		StartCoroutine(ShowAward(spinSerial));
	}

	private IEnumerator ShowAward(int serial)
	{
		yield return new WaitForSeconds(lastRollTime);
		if (serial != spinSerial)
		{
			yield break;
		}
		spinning = false;
		if (awardPanel)
		{
			awardPanel.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// The popup closed: a running spin stops (its award, if already granted, stays) and the tiles
	/// settle on their rows.
	/// </summary>
	public void OnClose()
	{
		spinSerial++;
		spinning = false;
		if (lines == null)
		{
			return;
		}
		foreach (Line line in lines)
		{
			if (line.items == null)
			{
				continue;
			}
			foreach (Tile tile in line.items)
			{
				tile.Snap();
			}
		}
	}

	private int PickSymbol()
	{
		int total = 0;
		for (int i = 0; i < PayData.totalSymbols && i < symbolWeights.Length; i++)
		{
			total += symbolWeights[i];
		}
		int roll = Random.Range(0, total);
		for (int i = 0; i < PayData.totalSymbols && i < symbolWeights.Length; i++)
		{
			if (roll < symbolWeights[i])
			{
				return i;
			}
			roll -= symbolWeights[i];
		}
		return PayData.GetId(PayData.COIN);
	}

	/// <summary>
	/// Coins for the coin and the icon (the jackpot); a board or character the player lacks for the
	/// others (up to packSize for a pack), or coins when the player has them all.
	/// </summary>
	private string GrantAward(int type)
	{
		string item = PayData.itemName[type];
		if (item == PayData.COIN)
		{
			return GrantCoins(coinAward);
		}
		if (item == PayData.ICON)
		{
			return GrantCoins(jackpotCoins);
		}
		bool pack = item == PayData.BOARD_PACK || item == PayData.CHAR_PACK;
		bool boards = item == PayData.BOARD || item == PayData.BOARD_PACK;
		PlayerData playerData = GameData.Instance.playerData;
		List<string> granted = new List<string>();
		for (int n = pack ? packSize : 1; n > 0; n--)
		{
			string name = boards ? GrantBoard(playerData.boards) : GrantCharacter(playerData.characters);
			if (name == null)
			{
				break;
			}
			granted.Add(name);
		}
		if (granted.Count == 0)
		{
			return GrantCoins(coinAward);
		}
		GameData.Instance.Save();
		return (boards ? "New board: " : "New character: ") + string.Join(", ", granted.ToArray());
	}

	private string GrantCoins(int coins)
	{
		CoinManager.Instance.AddCoin(coins, true);
		return "+" + coins + " coins";
	}

	private static string GrantBoard(List<Board> boards)
	{
		List<Board> missing = boards.FindAll(b => !b.OwnedByPlayer);
		if (missing.Count == 0)
		{
			return null;
		}
		Board board = missing[Random.Range(0, missing.Count)];
		board.OwnedByPlayer = true;
		return board.Name;
	}

	private static string GrantCharacter(List<Character> characters)
	{
		List<Character> missing = characters.FindAll(c => !c.OwnedByPlayer);
		if (missing.Count == 0)
		{
			return null;
		}
		Character character = missing[Random.Range(0, missing.Count)];
		character.OwnedByPlayer = true;
		return character.Name;
	}
}
