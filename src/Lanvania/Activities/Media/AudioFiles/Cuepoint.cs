/*
 * Turns a JSON text into a list of cue points, each with a name and a time in milliseconds. The
 * JSON must be an object whose "cues" member is an array of objects with "Name" and "Time"
 * entries. Names go through NonAsciiCuepoint, which turns two-character sequences such as "n~"
 * back into accented letters.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanvania.Activities.Media.AudioFiles
{

    public class CuePoint
    {
        public string Name;
        public int Time;

        public CuePoint() {}

        /// <summary>
        /// Returns an empty list for a null or empty string, or when there is no "cues" member.
        /// </summary>
        public static List<CuePoint> ParseCuePointsFromJson(string json)
        {
            List<CuePoint> cues = new List<CuePoint>();
            if (!string.IsNullOrEmpty(json))
            {
                try
                {
                    Dictionary<string, object> rawCues = JsonConvert.DeserializeObject<Dictionary<string, object>>(json);
                    if (rawCues != null && rawCues.ContainsKey("cues"))
                    {
                        // The "cues" value is a JSON token, so its text is parsed again as an
                        // array.
                        object[] cueArray = JsonConvert.DeserializeObject<object[]>(rawCues["cues"].ToString());
                        foreach (var cue in cueArray)
                        {
                            Dictionary<string, object> cueDic = JsonConvert.DeserializeObject<Dictionary<string, object>>(cue.ToString());
                            // Time is read in seconds and truncated to whole milliseconds: "1.25"
                            // gives 1250.
                            cues.Add(new CuePoint()
                                {
                                    Name = NonAsciiCuepoint.ReplaceAccentedEquivalent(cueDic["Name"].ToString()),
                                    Time = (int)(1000d * Double.Parse(cueDic["Time"].ToString()))
                                });
                        }
                    }
                } 
                catch (Exception) 
                {
                }
            }
            return cues;
        }

    }

    public static class NonAsciiCuepoint
    {
        /// <summary>
        /// Dictionary used in ReplaceAccentedEquivalent
        /// </summary>
        /// <remarks>
        /// Keep length &lt; 5652 (and that shouldn't even run each parse)
        /// </remarks>
        private static readonly Dictionary<String, String> AccentedCharacterToNonAccentedEquivalentDictionary = new Dictionary<string, string>
        {
            {"ñ","n~"},
            {"á","a`"},
            {"é","e`"},
            {"í","i`"},
            {"ó","o`"},
            {"ú","u`"},
            {"ü","u~"}
        };
        /// <summary>
        /// Replaces each dictionary value with its key, so "man~ana" becomes "mañana".
        /// </summary>
        public static string ReplaceAccentedEquivalent(string input)
        {
            foreach (var replace in AccentedCharacterToNonAccentedEquivalentDictionary)
            {
                input = input.Replace(replace.Value, replace.Key);
            }
            return input;
        }
    }
}
