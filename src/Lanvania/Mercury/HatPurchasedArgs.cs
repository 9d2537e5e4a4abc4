/*
 * Event arguments that carry no data of their own.
 */
using System;
namespace Lanvania.Mercury
{
    public class HatPurchasedArgs : EventArgs
    {
    }
}
