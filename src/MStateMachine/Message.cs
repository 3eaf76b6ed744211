namespace MStateMachine
{
	/// <summary>
	/// A message from one entity to another, by their ids, with optional extra info.
	/// </summary>
	public class Message
	{
		public int sender;
		public int receiver;
		public MessageType msg;
		public object extraInfo;

		public Message(int sender, int receiver, MessageType msg, object extraInfo)
		{
			this.sender = sender;
			this.receiver = receiver;
			this.msg = msg;
			this.extraInfo = extraInfo;
		}
	}
}
