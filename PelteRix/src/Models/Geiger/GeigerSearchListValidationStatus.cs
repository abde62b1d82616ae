using System;
namespace PelteRix.Models.Geiger
{
	/// <summary>
	/// Serializable, so adding members anywhere but the end would change stored values.
	/// </summary>
	[Serializable]
	public enum GeigerSearchListValidationStatus
	{
		//initialization when loading the list
		Incomplete,

		//completely found without exceptions
		Validated,

		//unexpected or cleared by user
		ValidatedWithExceptions
	}
}
