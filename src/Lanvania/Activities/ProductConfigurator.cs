using Lanvania.Common;
using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;

namespace Lanvania.Activities
{
    /// <summary>
    /// The product edition, from the ProductFeature preference ("Spanish" in any case gives the
    /// Spanish edition, anything else the English one) and the language it teaches.
    /// </summary>
    public class ProductConfigurator : IProductFeatureInfo
    {
        private readonly IPreferences _preferences;

        public ProductConfigurator(IPreferences preferences)
        {
            _preferences = preferences;
        }

        public ProductFeature ProductFeature
        {
            get { return _preferences.GetString("ProductFeature").ToLower() == "spanish" ? ProductFeature.Espanol : ProductFeature.EngineV30; }
        }

        /// <summary>The language the product teaches.</summary>
        public Language L2
        {
            get { return ProductFeature == ProductFeature.EngineV30 ? Language.English : Language.Español; }
        }

        /// <summary>The art of the troubleshooting screen's send button, in the edition's language.</summary>
        public string PauseScreenSendButtonName
        {
            get { return ProductFeature == ProductFeature.Espanol ? "PauseScreen_send_es" : "PauseScreen_send"; }
        }
    }
}
