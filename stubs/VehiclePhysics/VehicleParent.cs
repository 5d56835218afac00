// Stands in for the vehicle-physics plug-in: the vehicle keeps its inputs and measures its
// rigidbody's speed; the other parts are components that only get switched on and off.
using UnityEngine;

public class VehicleParent : MonoBehaviour
{
	public Rigidbody rb;
	public Wheel[] wheels;
	public float velMag;
	public bool STOP_ACCELERATION;
	public bool steerInputManual;
	public bool chaseTurnDirectionClockWise;
	public Vector3 targetPointChase;
	public ParticleSystem explosionHeroCar;
	public ParticleSystem sparks;
	public ParticleSystem sparks1;
	public float accelInput, brakeInput, steerInput, ebrakeInput;

	void FixedUpdate()
	{
		if (rb) velMag = rb.velocity.magnitude;
	}

	public void SetAccel(float f) { accelInput = f; }
	public void SetBrake(float f) { brakeInput = f; }
	public void SetSteer(float f) { steerInput = f; }
	public void SetEbrake(float f) { ebrakeInput = f; }
}

public class Wheel : MonoBehaviour { }

public class Suspension : MonoBehaviour
{
	public float springForce;
}

public class BasicInput : MonoBehaviour { }

public class FollowAI : MonoBehaviour { }

public class CameraControl : MonoBehaviour { }

public static class GlobalControl
{
	public static Vector3 worldUpDir = Vector3.up;
}

public static class F
{
	/// <summary>Raises to a power keeping the sign of the base.</summary>
	public static float PowNatural(float b, float e)
	{
		return Mathf.Sign(b) * (float)System.Math.Pow(Mathf.Abs(b), e);
	}
}
