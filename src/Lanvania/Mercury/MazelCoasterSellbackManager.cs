using UnityEngine;

namespace Lanvania.Mercury
{
    /// <summary>
    /// The share of a track piece's price paid back when it is sold.
    /// </summary>
    public class MazelCoasterSellbackManager : MonoBehaviour, ISellbackManager
    {
        public float Rate = 0.5f;

        public float SellbackRate
        {
            get { return Rate; }
        }
    }
}
