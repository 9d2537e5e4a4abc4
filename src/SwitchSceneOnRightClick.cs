/*
 * Keeps one instance alive across scene loads. On each right click it toggles between the scene it
 * first started in and NextScene.
 */
using Lanvania.Interface.Enum;
using UnityEngine;

public class SwitchSceneOnRightClick : MonoBehaviour
{
	/// <summary>
	/// This static flag is shared by every instance; later copies destroy themselves so that only
	/// the first one survives.
	/// </summary>
	private static bool _created;
	public UnityScene NextScene;
	private string _homeLevel;

	public void Start()
	{
		if (_created)
		{
			Destroy(gameObject);
		}
		else
		{
			_created = true;
			DontDestroyOnLoad(gameObject);
			_homeLevel = Application.loadedLevelName;
		}
	}

	public void Update()
	{
		if (Input.GetMouseButtonDown(1))
		{
			if (Application.loadedLevelName == _homeLevel)
			{
				Application.LoadLevel(NextScene.ToString());
			}
			else
			{
				Application.LoadLevel(_homeLevel);
			}
		}
	}
}
