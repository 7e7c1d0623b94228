using UnityEngine;

/// <summary>
/// Shakes the camera position and rotation around the pose that Shake captured. The intensity drops
/// by a fixed step each frame until it reaches zero.
/// </summary>
public class CameraShaker : SceneInstance<CameraShaker>
{
	public enum IntensityLevel
	{
		Low = 1 ,
		Middle = 2 ,
		High = 3
	}

    Vector3 originPosition;
    Quaternion originRotation;
	const float baseShakeDecay = 0.0003f;
	float shakeDecay;
	const float baseIntensity = 0.001f;
	float shakeIntensity;

    void Awake()
    {
        instance = this;
    }

	void Update()
	{
		if (shakeIntensity > 0)
		{
			transform.position = originPosition + Random.insideUnitSphere * shakeIntensity;
			transform.rotation = new Quaternion(
		        originRotation.x + Random.Range(-shakeIntensity,shakeIntensity) * .2f,
		        originRotation.y + Random.Range(-shakeIntensity,shakeIntensity) * .2f,
		        originRotation.z + Random.Range(-shakeIntensity,shakeIntensity) * .2f,
		        originRotation.w + Random.Range(-shakeIntensity,shakeIntensity) * .2f);
			
			shakeIntensity -= shakeDecay;
			if (shakeIntensity <= 0)
            {
				EndShake();
			}
		}
	}
	
	public void Shake(IntensityLevel level)
	{
        originPosition = transform.position;
        originRotation = transform.rotation;
        // The level value (1 to 3) raises intensity and divides decay: Low lasts about 4 frames
        // (0.001 less 0.0003 each), High about 30 (0.003 less 0.0001 each).
        int multiplier = (int)level;
		shakeIntensity = baseIntensity * multiplier;
        shakeDecay = baseShakeDecay / multiplier;
        if (level != IntensityLevel.Low && GameSave.VibrationOn)
        {
            Handheld.Vibrate();
        }
	}
	
	private void EndShake()
    {
        // The camera ends at the fixed position (0, 0, -100) with identity rotation, not at the
        // pose captured by Shake.
        transform.position = new Vector3(0, 0, -100);
        transform.rotation = Quaternion.identity;
	}
}
