/// <summary>
/// How a message box asks: NoAsk closes itself after its wait, AskForOk has only OK,
/// AskForYesOrCancel has OK and Cancel.
/// </summary>
public enum NMessageType
{
	NoAsk,
	AskForOk,
	AskForYesOrCancel
}
