namespace Zenlelix.Brabenix.FennoRix.ComputerAccess
{
	/// <remarks>
	/// Base of the classes that reach the computer for the portal; DebugMessage keeps the detail
	/// of the last failure, and is empty until one has happened.
	/// </remarks>
	public class BaseAccess
	{
		public virtual string DebugMessage { get; set; } = "";
	}
}
