namespace CBehaviorTree
{
	/// <summary>
	/// A node of a behaviour tree: Evaluate says whether it may run for the input (by default it
	/// always may), Tick runs it.
	/// </summary>
	public abstract class BevNode<T>
	{
		public virtual bool Evaluate(T input)
		{
			return true;
		}

		public abstract void Tick(T input, T output);
	}
}
