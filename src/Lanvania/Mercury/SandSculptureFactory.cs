/*
 * Holds the sand castle and sand monster prefabs, loaded once in the constructor, and each Create
 * call may instantiate one of them using the random source.
 */
using System.Collections.Generic;
using Lanvania.Interface.Factory;
using UnityEngine;

namespace Lanvania.Mercury
{
	public class SandSculptureFactory : ISandSculptureFactory
	{
		private IAssetLoader _assetLoader;
		private IRandomFactory _randomFactory;
		private List<GameObject> _sandSculptures = new List<GameObject>();

		public SandSculptureFactory(IAssetLoader assetLoader, IRandomFactory randomFactory)
		{
			_assetLoader = assetLoader;
			_randomFactory = randomFactory;

			_sandSculptures.Add(_assetLoader.SandCastlePrefab);
			_sandSculptures.Add(_assetLoader.SandMonsterPrefab);
		}

		public void Create()
		{
			var roll = _randomFactory.NextDouble();

			// Only rolls at or below 0.3 spawn anything: 0.25 instantiates a prefab chosen by
			// Next(0, Count), while 0.31 returns with nothing created.
			if (roll <= 0.3d)
			{
				var sculptureIndex = _randomFactory.Next(0, _sandSculptures.Count);
				GameObject.Instantiate(_sandSculptures[sculptureIndex]);
			}
		}
	}
}
