/*
 * Messenger message carrying a list of tag strings, an encoded flag and an optional list of
 * EncodedTagMap entries.
 */
using MvvmCross.Plugin.Messenger;
using System.Collections.Generic;
using PelteRix.Models.Encoding;

namespace PelteRix.MvxMessages
{
    public class RefreshTagRecords : MvxMessage
    {
        /// <summary>
        /// tagMap defaults to null and does not depend on isEncoded, so subscribers must handle a
        /// null map.
        /// </summary>
        public RefreshTagRecords(object sender, List<string> listOfTags, bool isEncoded = false, List<EncodedTagMap> tagMap = null) : base(sender)
        {
            _listOfTags = listOfTags;
            _isEncoded = isEncoded;
            _tagMap = tagMap;
        }

        public List<string> _listOfTags { get; private set; }
        public bool _isEncoded { get; private set; }

        public List<EncodedTagMap> _tagMap { get; private set; }
    }
}
