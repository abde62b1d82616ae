/*
 * Declares generic XML serialize and deserialize calls and a helper that builds one location name
 * from five level names.
 */
using PelteRix.Models.Locations;

namespace PelteRix.Utils.Contracts
{
	public interface IXmlUtils
	{
		T DeserializeXml<T>(string xml);
		string SerializeXml<T>(T data);
		string GetConcatenatedLocationName(string levelOne, string levelTwo, string levelThree, string levelFour, string levelFive);
    }
}
