/*
 * Declares a parameterless void delegate type inside a holder class.
 */
using UnityEngine;

public class DelegateManage {
	public delegate void NotificationDel();
}
