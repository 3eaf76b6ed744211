/*
 * Holds an inspector-set int array and a player name string, with no behaviour.
 */
using UnityEngine;

public class CoinGroupEndTriggerer : MonoBehaviour
{
    public int[] showGroup;
    string PlayerName = "Player";
}
