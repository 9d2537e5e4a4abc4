/*
 * A UI graphic that adds no vertices, so nothing is drawn.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lanvania.Mercury.Utility
{
	public class EmptyGraphic : Graphic
	{
		protected override void OnFillVBO(List<UIVertex> vbo)
		{
			//Do nothing, empty stroke
		}
	}
}
