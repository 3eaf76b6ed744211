/// <summary>
/// An object that a pool can hand out again: IReset puts it back to its unused state (CoinTriggerer
/// hides itself and clears its picked-up flag), IDestroy removes it for good when the pool is torn down.
/// </summary>
public interface IPoolable
{
	void IDestroy();
	void IReset();
}
