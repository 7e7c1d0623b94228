/*
 * Shakes the object by jittering its position around a saved origin each frame with a random
 * offset. The offset's radius shrinks by a fixed amount per frame until it reaches zero, and then
 * the origin is restored. Shake sets the starting radius and the per-frame decay from the level.
 */
using UnityEngine;

public class Shaker : MonoBehaviour {

    public enum IntensityLevel
    {
        Low = 1,
        Middle = 2,
        High= 3
    }

    private float shakeDecay = 0;
    private float shakeIntensity;
    private Vector3 originPosition = Vector3.zero;
    private float baseShakeDecay = 0.06f;
    private float baseShakeIntensity = 0.1f;

    private void Update()
    {
        if (shakeIntensity > 0)
        {
            Vector2 shake = Random.insideUnitCircle;
            transform.position = originPosition + new Vector3(shake.x, shake.y) * shakeIntensity;
            shakeIntensity -= shakeDecay;

            if (shakeIntensity <= 0)
                EndShake();
        }
    }

    public void Shake(IntensityLevel level, float rate = 0.1f)
    {
        // The origin is captured only while it is still zero, so later shakes return to the first
        // captured position.
        if (originPosition == Vector3.zero)
        {
            originPosition = transform.position;
        }

        // Middle with the default rate gives intensity 0.2 and decay 0.03, so about 7 frames. High
        // gives 0.3 and 0.02, so 15 frames. Decay is per frame, not scaled by time.
        shakeIntensity = rate * (int)level;
        shakeDecay = baseShakeDecay / (int)level;
    }

    private void EndShake()
    {
        transform.position = originPosition;
    }
}
