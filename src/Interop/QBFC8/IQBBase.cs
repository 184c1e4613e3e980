namespace Interop.QBFC8
{
	// SKELETON: to be written by the QuickBooks issue.
	public interface IQBBase { }
	public interface IQBStringType { }
	public interface IORAccountListQuery { }
}
