/*
 * Pairs a data-string format enum with a round-trip serialization interface.
 */
namespace Ferr
{
	public enum DataStringType
	{
		Ordered,
		Named,
	}

	public interface IToFromDataString
	{
		string ToDataString();
		void FromDataString(string aData);
	}
}
