/*
 * Loads colour palettes from an XML asset once in Awake and answers lookups by palette and shade.
 * For each Palete value it looks for a matching Palette element under the root Colors element, and
 * inside it a color element for each ColorType. The element's text is parsed as an HTML colour
 * string. Missing palettes and missing or unparsable colours are left out, and GetColor returns
 * white for them. OnInit fires once parsing finishes, and IsInit reports that it has.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;

using UnityEngine;
using Object = System.Object;

namespace AdvancedUI
{
    public class MaterialPalette : MonoBehaviour
    {
        [Serializable]
        public enum Palete
        {
            [Description("red")]Red,
            [Description("deep_purple")]DeepPurple,
            [Description("light_blue")]LightBlue,
            [Description("green")]Green,
            [Description("yellow")]Yellow,
            [Description("deep_orange")]DeepOrange,
            [Description("blue_grey")]BlueGrey,
            [Description("pink")]Pink,
            [Description("indigo")]Indigo,
            [Description("cyan")]Cyan,
            [Description("light_green")]LightGreen,
            [Description("amber")]Amber,
            [Description("brown")]Brown,
            [Description("purple")]Purple,
            [Description("blue")]Blue,
            [Description("teal")]Teal,
            [Description("lime")]Lime,
            [Description("orange")]Orange,
            [Description("grey")]Grey,
        };

        public enum ColorType
        {
            [Description("100")]LightPrimary,
            [Description("500")]Primary,
            [Description("700")]DarkPrimary,
            [Description("A200")]Accent
        }

        public TextAsset ColorsXML;

        /// <summary>
        /// Starts as an empty delegate so it can be invoked with no subscribers. Code that
        /// subscribes after Awake has missed the call and should check IsInit instead.
        /// </summary>
        public Action OnInit = () => { };

        Dictionary<string, PaletteEntity> palettes;

        bool isInited = false;
        public bool IsInit { get { return isInited; } }

        /// <summary>
        /// Relies on the dictionary built by ParsePalettes, so it is meant for use once IsInit is
        /// true.
        /// </summary>
        public Color GetColor(MaterialPalette.Palete palete, MaterialPalette.ColorType colorType)
        {
            PaletteEntity p;
            // Both dictionaries are keyed by the Description() string of the enum value, the same
            // string matched against name attributes in the XML.
            palettes.TryGetValue(palete.Description(), out p);
            Color color;
            if (p != null && p.Colors.TryGetValue(colorType.Description(), out color))
            {
                return color;
            }
            else
            {
                return Color.white;
            }
        }

        void Start()
        {
        }

        void Awake()
        {
            ParsePalettes();
        }

        void Update()
        {

        }

        void ParsePalettes()
        {
            // Without an asset the method returns before building anything: IsInit stays false and
            // OnInit never fires.
            if (ColorsXML == null)
            {
                return;
            }

            palettes = new Dictionary<string, PaletteEntity>();
            

            var paletes = Enum.GetValues(typeof(Palete)).Cast<Palete>().ToList();
            var colorTypes = Enum.GetValues(typeof(ColorType)).Cast<ColorType>().ToList();

            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(ColorsXML.text);

            foreach (var p in paletes)
            {
                // The path is relative to the document, so it matches Palette children of a root
                // element named Colors.
                var xpath = string.Format("Colors/Palette[@name='{0}']", p.Description());
                var paletteNode = doc.SelectSingleNode(xpath);
                if (paletteNode != null)
                {
                    var palette = new PaletteEntity();
                    // A palette is registered before its colours are read, so a palette with no
                    // parsable colours still exists but yields white for every shade.
                    palettes.Add(p.Description(), palette);
                    palette.Colors = new Dictionary<string, Color>();
                    foreach (var c in colorTypes)
                    {
                        var colorNode = paletteNode.SelectSingleNode(string.Format("color[@name='{0}']", c.Description()));
                        Color color;
                        // TryParseHtmlString accepts forms such as "#RRGGBB" and "#RRGGBBAA" as
                        // well as Unity's named colours. Any other text leaves that shade out.
                        if (colorNode != null && ColorUtility.TryParseHtmlString(colorNode.InnerText, out color))
                        {
                            palette.Colors.Add(c.Description(), color);
                        }
                    }
                }
            }

            isInited = true;
            OnInit();
        }

        public class PaletteEntity
        {
            public Dictionary<string, Color> Colors;
        }
    }
}
