/*
 * Reads a localization XML document into a LocalizationInfo. Every Word element under a
 * Localization element goes to ParseWordNode, and the key entries it returns are gathered into one
 * table. The first entry for a key wins; later duplicates only produce a warning. Parse returns
 * true only when at least one entry was collected, and on failure it still gives back an empty
 * LocalizationInfo rather than null.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

namespace AdvancedUI.Localization
{
    public partial class LocalizationParser
    {
        public const string RootNodeName = "Localization";
        public const string WordNodeName = "Word";

        private const string KeyAttribute = "key";

        private const string LanguageAttribute = "language";

        /// <summary>
        /// The leading "//" matches Localization elements at any depth, so they need not be the
        /// document root.
        /// </summary>
        private const string WordNodesXPath = "//Localization/Word";
        private const string WordValueXPath = "Value";

        public static bool Parse(string xml, out LocalizationInfo result)
        {
            return ParseXml(xml, out result);
        }
        private static bool ParseXml(string xml, out LocalizationInfo localizationInfoResult)
        {
            var doc = new XmlDocument();
            // Without a resolver, external DTDs or entities referenced by the document are not
            // fetched.
            doc.XmlResolver = null;
            // LoadXml throws XmlException on malformed text; nothing here catches it, so the
            // exception reaches the caller of Parse.
            doc.LoadXml(xml);
            var wordNodes = doc.SelectNodes(WordNodesXPath);
            if (wordNodes != null && wordNodes.Count > 0)
            {
                var valueResult = new Dictionary<string, Dictionary<string, string>>();
                foreach (XmlNode wordNode in wordNodes)
                {
                    KeyValuePair<string, Dictionary<string, string>> wordNodeResult;
                    // Word nodes that ParseWordNode rejects are skipped, and the rest are still
                    // processed.
                    if (ParseWordNode(wordNode, out wordNodeResult))
                    {
                        if (!valueResult.ContainsKey(wordNodeResult.Key))
                            valueResult.Add(wordNodeResult.Key, wordNodeResult.Value);
                        else
                            Debug.LogWarningFormat("XML file already contained this key : {0}", wordNodeResult.Key);
                    }
                }

                if (valueResult.Count > 0)
                {
                    // Assigning Values also rebuilds Keys and Languages from the table.
                    localizationInfoResult = new LocalizationInfo()
                    {
                        Values = valueResult
                    };
                    return true;
                }
                else
                    Debug.LogError("XML file have no correct Word Nodes");
            }
            else
                Debug.LogError("Have no found word nodes!");
            localizationInfoResult = new LocalizationInfo();
            return false;
        }

        static bool ParseKeyAttribute(XmlNode wordNode, out string keyResult)
        {
            // XmlNode.Attributes is null for nodes that are not elements.
            if (wordNode.Attributes != null)
            {
                // The attribute name lookup is case-sensitive, so an attribute written as "Key"
                // would not match.
                var keyAttribute = wordNode.Attributes[KeyAttribute];
                if (keyAttribute != null)
                {
                    keyResult = keyAttribute.Value;
                    return true;
                }
                Debug.LogWarning("Word node have no attribute \"key\"!");
            }
            else Debug.LogWarning("Word node have no attributes!");
            keyResult = string.Empty;

            return false;
        }

        static bool ParseLanguageAttribute(XmlNode wordValueXmlNode, out string languageResult)
        {
            if (wordValueXmlNode.Attributes != null)
            {
                var languageAttribute = wordValueXmlNode.Attributes[LanguageAttribute];
                if (languageAttribute != null)
                {
                    languageResult = languageAttribute.Value;
                    return true;
                }
                Debug.LogWarning("WordValue node have no attribute \"language\"!");
            }
            else Debug.LogWarning("WordValue node have no attributes!");
            languageResult = string.Empty;

            return false;
        }
    }
}
