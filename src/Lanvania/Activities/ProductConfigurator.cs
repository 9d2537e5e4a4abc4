using Lanvania.Interface.Enum;
using Lanvania.Interface.Framework;

namespace Lanvania.Activities
{
    /// <summary>
    /// The product edition, from the ProductFeature preference ("Spanish" in any case gives the
    /// Spanish edition, anything else the English one).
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
    }
}
