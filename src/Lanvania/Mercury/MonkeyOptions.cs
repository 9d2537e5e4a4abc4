using System.Collections.Generic;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The monkey customizer's options (JsonData/MonkeyOptions): skin patterns by texture name and fur colours.
    /// </summary>
    public class MonkeyOptions
    {
        public List<SkinColorOption> SkinColorOptions;
        public List<Lanvania.Common.Color> FurColorOptions;

        public class SkinColorOption
        {
            public string TextureName;
        }
    }
}
