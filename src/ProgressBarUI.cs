/*
 * Moves a level indicator and an image fill to show the fraction of fruit collected toward
 * winning, easing toward the target each frame.
 */
using UnityEngine;
using Lanvania.Activities.MouseTutorial;
using Zenject;

public class ProgressBarUI : MonoBehaviour 
{
	public Transform CurrentLevelIndicator;
	public Transform MinPosition;
	public Transform MaxPosition;
	public UnityEngine.UI.Image Fill;

	private float _minPosX;
	private float _maxPosX;

	[Inject]
	private MouseTutorialGame _game;

	private float _currentPercentage;
	private float _maxPercentageAcheived;

	private float _frownSwapPercentage = 0.2f;

	private float _maxFrown = 100;
	private float _maxSmile = 100;

	// Use this for initialization
	void Start () 
	{
		_minPosX = MinPosition.position.x;
		_maxPosX = MaxPosition.position.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Example: 3 of 10 fruit gives 0.3. The float cast keeps the division fractional, and each
		// frame the shown value closes 4% of the remaining gap until it is within 0.0001.
		float desiredPercentage = (float)_game.TotalFruitCollected / _game.FruitsRequiredToWin;

		if(Mathf.Abs(_currentPercentage - desiredPercentage) > 0.0001f)
		{
			_currentPercentage = Mathf.Lerp(_currentPercentage, desiredPercentage, 0.04f);
		}

		if(_currentPercentage > _maxPercentageAcheived)
		{
			_maxPercentageAcheived = _currentPercentage;
		}

		MoveToPosition(_currentPercentage, CurrentLevelIndicator);

		Fill.fillAmount = _currentPercentage;
	}

	private void MoveToPosition(float percentage, Transform trans)
	{
		// The indicator's x is interpolated between the marker positions captured at Start. At
		// 0.3, with min 0 and max 10, it sits at x 3 and keeps its y and z.
		float percentX = (_maxPosX - _minPosX) * percentage + _minPosX;

		trans.position = new Vector3(percentX, trans.position.y, trans.position.z);
	}
}
