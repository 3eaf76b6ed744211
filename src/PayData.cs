/*
 * Maps shop item type strings to numeric ids by their position in itemName. GetId searches the
 * array linearly and returns -1 for an unknown type.
 */
using UnityEngine;

public class PayData
{
	public static string COIN						= "slot-coin";
	public static string BOARD 						= "slot-board";
	public static string CHAR 						= "slot-char";
	public static string BOARD_PACK 				= "slot-boardpack";
	public static string CHAR_PACK 					= "slot-charpack";
	public static string ICON 						= "slot-icon";
	public static int totalSymbols 					= 6;
	
	public static string[] itemName 				= {COIN,BOARD,CHAR,BOARD_PACK,CHAR_PACK,ICON};
	
	public static bool down 						= true;
	public static int totalCell						= 6;//一行商品个数
	
	/// <summary>
	/// For example, GetId("slot-char") returns 2, so reordering itemName changes every id.
	/// </summary>
	public static int GetId(string type)
	{
		for (int i=0;i<itemName.Length;i++)
		{
			if (itemName[i] == type)
				return i;
		}
		return -1;
	}
}
