namespace Guppy_Collects
{
	//used to track the state of an input key
	public enum InputKeyState
	{
		/// <summary>
		/// Values run 0 to 2, and default(InputKeyState) is Waiting.
		/// </summary>
		Waiting,
		Approaching,
		Collected
	}

}
