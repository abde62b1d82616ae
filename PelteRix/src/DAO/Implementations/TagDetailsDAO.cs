/*
 * Looks up a previously scanned tag in the local SQLite store by item identifier and rebuilds its
 * details from the XML stored with it. When nothing matches, the caller gets an empty Tag whose
 * Element list is already created rather than null. When a match exists, the deserialized Tag
 * replaces that empty one.
 */
using System.Linq;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ScannedTags;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Contracts;
using Element = PelteRix.Models.Employees.Employee.Element.Element;

namespace PelteRix.DAO.Implementations
{
    public class TagDetailsDAO : ITagDetailsDAO
    {
        private readonly IXmlUtils _xmlUtils;
        private readonly ISQLliteRepository _localDatabase;

        public TagDetailsDAO(ISQLliteRepository localDatabase, IXmlUtils xmlUtils)
        {
            _localDatabase = localDatabase;
            _xmlUtils = xmlUtils;
        }

        public async Task<Tag> GetTagDetails(string itemIdentifier)
        {
            var tag = new Tag() { Element = new System.Collections.Generic.List<Element>() };

            // Loads every scanned tag and filters in memory. If several share the identifier, the
            // first one returned wins.
            var scannedTag = (await _localDatabase.GetScannedTags()).Where(x => x.ItemIdentifier == itemIdentifier).FirstOrDefault();

            if (scannedTag != null)
            {
                tag = _xmlUtils.DeserializeXml<Tag>(scannedTag.TagDetailXml);
            }

            return tag;
        }

    }
}
