/*
 * Exposes the product feature of the implementing type.
 */
using Lanvania.Interface.Enum;

namespace Lanvania.Interface.Framework
{
    public interface IProductFeatureInfo
    {
        ProductFeature ProductFeature { get; }
    }
}
