using System;
namespace PelteRix.Models.Geiger
{
	/// <summary>
	/// Serializable, so add new members only at the end.
	/// </summary>
	[Serializable]
	public enum GeigerSearchListValidationTagStatus
	{
		//default status, applied when no GID is found for a value
		NotValidated,

		//found in the service response and part of the list
		Validated,

		//found in the service response, but not part of the list
		Unexpected,

		//sets from the user choice when tag is clicked - remove the tag.
		ClearedByUser,
	}
}
