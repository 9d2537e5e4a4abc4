/*
 * Wraps a loading-screen camera. The constructor sets its depth to 50 so it draws above
 * lower-depth cameras, removes its AudioListener and leaves it disabled until Enable is called.
 */
using UnityEngine;

public class LoadingScreenCamera : Lanvania.Mercury.ILoadingScreenCamera {
	
	private Camera _loadingScreenCamera;

	public LoadingScreenCamera(Camera loadingScreenCamera)
	{
		_loadingScreenCamera = loadingScreenCamera;
		_loadingScreenCamera.depth = 50;

		Object.DestroyImmediate(_loadingScreenCamera.GetComponent<AudioListener>(), true);

		Disable();
	}

	public void Enable ()
	{
		_loadingScreenCamera.enabled = true;
	}

	public void Disable ()
	{
		_loadingScreenCamera.enabled = false;
	}
}
