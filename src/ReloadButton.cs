using UnityEngine;
using Lanvania.Activities.MouseTutorial;
using Zenject;
using Lanvania.Common.Extensions;

/// <summary>
/// Raises ReloadRepromptNeeded when the player leaves every loader empty and nothing loaded for too
/// long; a click refills every loader.
/// </summary>
public class ReloadButton : MercuryUIButtonSprite, IReloadButton
{
	[Inject]
	private LaunchNode _launchNode;

	public ClickToLoad[] Loaders;

	private float _timer;

	public event System.Action ReloadRepromptNeeded;

	private float TIME_UNTIL_REPROMPT = 10.0f;

	public override void Update ()
	{
		// An empty Loaders array counts as all empty.
		bool allLoadersEmpty = true;

		foreach(ClickToLoad loader in Loaders)
		{
			if(!loader.IsDepleted)
			{
				allLoadersEmpty = false;
			}
		}

		// count up when all loaders are empty, still visible, and launchnode isnt loaded
		if(allLoadersEmpty && !_launchNode.IsLoaded && Visible)
		{
			// Any change of state resets the timer, so the wait must be unbroken.
			_timer += Time.deltaTime;
		}
		else
		{
			_timer = 0.0f;
		}

		// hit 10 seconds, reprompt reload
		if(_timer > TIME_UNTIL_REPROMPT)
		{
			// The timer resets after raising, so the prompt repeats every ten seconds while the
			// state lasts.
			ReloadRepromptNeeded.RaiseAction();
			_timer = 0.0f;	
		}

		base.Update();
	}

	public void OnMouseDown()
	{
		foreach(ClickToLoad loader in Loaders)
		{
			loader.Refill();
		}
	}
}
