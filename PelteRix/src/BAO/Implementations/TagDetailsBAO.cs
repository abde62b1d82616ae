using System;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ScannedTags;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// The tag details bao.
    /// </summary>
    public class TagDetailsBAO : ITagDetailsBAO
    {
        private readonly ITagDetailsDAO _iTagDetailDAO;

        /// <summary>
        /// Initializes a new instance of the <see cref="TagDetailsBAO"/> class.
        /// </summary>
        /// <param name="iTagDetailDAO">
        /// The i tag detail dao.
        /// </param>
        public TagDetailsBAO(ITagDetailsDAO iTagDetailDAO)
        {
            this._iTagDetailDAO = iTagDetailDAO;
        }

        /// <summary>
        /// The get tag details.
        /// </summary>
        /// <param name="itemIdentifier">
        /// The item identifier.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task<Tag> GetTagDetails(string itemIdentifier)
        {
            // The DAO result is passed through as it is, including null.
            return await _iTagDetailDAO.GetTagDetails(itemIdentifier);
        }
    }
}
