/*
 * Data shapes for one validation run of a Geiger search list: a summary with counts and timing,
 * plus one entry per tag with its status and scan time. They hold no logic, and every value is set
 * by whoever builds or deserialises them.
 */
using System;
using System.Collections.Generic;

namespace PelteRix.Models.Geiger
{
    /// <summary>
    /// The outcome of a validation run, sent to the server and echoed back.
    /// </summary>
    public class GeigerSearchListValidationResult
    {
        public string SearchListID { get; set; }
        public string BadgeID { get; set; }
        public string EmployeeName { get; set; }
        public string DeviceName { get; set; }
        /// <summary>
        /// Duration is a string kept beside the start and end times; nothing here derives it from
        /// them.
        /// </summary>
        public DateTime DateStarted { get; set; }
        public DateTime DateEnded { get; set; }
        public string Duration { get; set; }
        public string SearchElement { get; set; }
        public string SearchEntity { get; set; }
        public string SearchFieldName { get; set; }
        public string SearchType { get; set; }
        public string SearchValue { get; set; }
        /// <summary>
        /// These counts are stored apart from Tags; nothing here keeps them in step with that list.
        /// </summary>
        public int ExpectedCount { get; set; }
        public int ValidatedCount { get; set; }
        public int NotValidatedCount { get; set; }
        public int UnexpectedCount { get; set; }
        public int ClearedCount { get; set; }
        public string Accuracy { get; set; }
        public GeigerSearchListValidationStatus ValidationStatus { get; set; }
        public List<GeigerSearchListValidationTag> Tags { get; set; } = new List<GeigerSearchListValidationTag>();
    }

    public class GeigerSearchListValidationTag
    {
        public string TagID { get; set; }
        public string ObjectID { get; set; }
        public string ObjectType { get; set; }
        public string DisplayAttribute { get; set; }
        public string DisplayValue { get; set; }
        public string SearchValue { get; set; }
        public GeigerSearchListValidationTagStatus ValidationStatus { get; set; }
        /// <summary>
        /// Nullable, so a tag that was never scanned can carry no scan time.
        /// </summary>
        public DateTime? DateScanned { get; set; }
    }
}
