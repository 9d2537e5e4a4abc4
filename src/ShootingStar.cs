/*
 * Spins a star up, launches it upward with its trail playing, and then explodes it. After
 * SpinUpTime seconds it launches, and FlightTime seconds later it spawns an explosion and destroys
 * itself.
 */
using UnityEngine;

public class ShootingStar : MonoBehaviour 
{
	 
	public ParticleSystem Trail;
	public Transform Explosion;
	public float MaxSpinSpeed = 720;
	public float SpinAccel = 45;
	public float FlightTime = 2f; // seconds
	public float AccelerationRate = 9.8f; // m/s^2
	public float SpinUpTime = 1.5f;

	private float _launchSpeed;
	private bool _launched;
	private float _spinSpeed;

	public void Start()
	{
		Trail.Stop();
	}

	public void Update()
	{
		// Rotation is _spinSpeed degrees per frame, not per second. The spin grows by SpinAccel
		// per second until it passes MaxSpinSpeed.
		transform.Rotate(new Vector3(0, _spinSpeed, 0));

		if(_spinSpeed <= MaxSpinSpeed)
		{
			_spinSpeed += Time.deltaTime * SpinAccel;
		}

		SpinUpTime -= Time.deltaTime;
		if(SpinUpTime <= 0 && !_launched) Launch();
		
		if(!_launched) return;
		
		_launchSpeed += Time.deltaTime * AccelerationRate;

		transform.position += Vector3.up * _launchSpeed * Time.deltaTime;

		FlightTime -= Time.deltaTime;
		if(FlightTime <= 0) Explode();
	}

	private void Launch()
	{
		_launched = true;
		// Starting at minus a third of the acceleration makes the star dip before rising. With 9.8
		// it starts near -3.27 and turns upward after a third of a second.
		_launchSpeed = -AccelerationRate / 3;

		Trail.Play();
	}

	private void Explode()
	{
		Transform explosion = Instantiate(Explosion, transform.position, transform.rotation);
		// The spawned explosion is destroyed after one second.
		Destroy(explosion.gameObject, 1);

		Destroy(gameObject);
	}
}
