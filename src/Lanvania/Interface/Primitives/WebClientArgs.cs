/*
 * Carries no data beyond the base EventArgs.
 */
using System;

namespace Lanvania.Interface.Primitives
{
	public class WebClientArgs : EventArgs
	{
	}
}
