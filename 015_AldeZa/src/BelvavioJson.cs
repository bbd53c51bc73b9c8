/*
 * These are plain classes whose property names match the export's JSON keys, so a deserializer can
 * fill them by name. Each asset carries key/value properties. Each response holds answers, and
 * each answer holds one or more values.
 */
using System.Collections.Generic;

namespace AldeZa
{
    // The Belvavio submission export (JSON): assets, their jobs and the survey responses, read by the same index.
    public class RootObject
    {
        public List<Asset> assets { get; set; }
        public List<Job> jobs { get; set; }
        /// <summary>
        /// Nested lists: each outer entry is itself a list of Response objects.
        /// </summary>
        public List<List<Response>> responses { get; set; }
    }

    public class Asset
    {
        public string name { get; set; }
        public double latitude { get; set; }
        public double longitude { get; set; }
        public List<AssetProperty> assetProperties { get; set; }
    }

    public class AssetProperty
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    public class Job
    {
        public string groupName { get; set; }
        public string siteName { get; set; }
    }

    public class Response
    {
        public List<Answer> answers { get; set; }
    }

    public class Answer
    {
        public string label { get; set; }
        public string qType { get; set; }
        public string options { get; set; }
        public string optionsDelimiter { get; set; }
        /// <summary>
        /// An answer can carry several values, each of which may be marked as skipped.
        /// </summary>
        public List<Value> values { get; set; }
    }

    public class Value
    {
        public string skipped { get; set; }
        public string value { get; set; }
    }
}
