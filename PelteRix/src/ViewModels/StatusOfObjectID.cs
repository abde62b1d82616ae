/*
 * Status of an object ID, matching Enumerators.SyncedRecordStatus member for member.
 */
namespace PelteRix.ViewModels
{
	public enum StatusOfObjectID
	{
		NotFound,
		Found,
		Unexpected,
		Unmapped,
		TotalExpected
	}
}
