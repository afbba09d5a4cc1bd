/*
 * The Word node part of LocalizationParser: a Word node gives its key attribute and, from each of
 * its Value nodes, a language attribute and the text for that language. For example
 * <Word key="play"><Value language="english">Play</Value></Word> gives "play" -> {english: Play}.
 */
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

namespace AdvancedUI.Localization
{
    public partial class LocalizationParser
    {
        static bool ParseWordNode(XmlNode wordNode, out KeyValuePair<string, Dictionary<string, string>> wordNodeResult)
        {
            string key;
            if (ParseKeyAttribute(wordNode, out key))
            {
                var values = new Dictionary<string, string>();
                foreach (XmlNode valueNode in wordNode.SelectNodes(WordValueXPath))
                {
                    string language;
                    if (ParseLanguageAttribute(valueNode, out language))
                    {
                        if (!values.ContainsKey(language))
                            values.Add(language, valueNode.InnerText);
                        else
                            Debug.LogWarningFormat("Word {0} already contained this language : {1}", key, language);
                    }
                }

                if (values.Count > 0)
                {
                    wordNodeResult = new KeyValuePair<string, Dictionary<string, string>>(key, values);
                    return true;
                }
                Debug.LogWarningFormat("Word {0} have no correct Value nodes!", key);
            }
            wordNodeResult = new KeyValuePair<string, Dictionary<string, string>>();
            return false;
        }
    }
}
