namespace MStateMachine
{
	/// <summary>
	/// What the demo's Man and Women tell each other.
	/// </summary>
	public enum MessageType
	{
		MSG_GOHOME,
		MSG_GOHOMEOK,
		MSG_GOOUT,
		MSG_GOOUTOK
	}
}
