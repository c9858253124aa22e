using UnityEngine;

/// <summary>
/// Ripples on the water, up to waveCount at once, each spreading from its point and fading out.
/// The water material reads ripple i from the vector "_Wave" + i: x and z of the centre, the
/// radius and the strength.
/// </summary>
public class WaveControl : MonoBehaviour
{
    public Material waterMat;
    public int waveCount = 4;
    public float speed = 3f;
    public float duration = 1f;

    private Vector3[] centers;
    private float[] powers;
    private float[] lifes;

    public static WaveControl Instance { get; private set; }

    void Awake()
    {
        Instance = this;
        centers = new Vector3[waveCount];
        powers = new float[waveCount];
        lifes = new float[waveCount];
    }

    /// <summary>
    /// isBig gives a ripple twice as strong. When every ripple is busy, isForce takes over the one
    /// nearest its end; otherwise the new ripple is dropped.
    /// </summary>
    public void CallWave(Vector3 position, bool isBig, bool isForce)
    {
        int slot = 0;
        for (int i = 1; i < waveCount; i++)
        {
            if (lifes[i] < lifes[slot])
            {
                slot = i;
            }
        }
        if (lifes[slot] > 0 && !isForce)
        {
            return;
        }
        centers[slot] = position;
        powers[slot] = isBig ? 1f : 0.5f;
        lifes[slot] = duration;
    }

    void Update()
    {
        for (int i = 0; i < waveCount; i++)
        {
            lifes[i] = Mathf.Max(lifes[i] - Time.deltaTime, 0);
            float radius = (duration - lifes[i]) * speed;
            waterMat.SetVector("_Wave" + i, new Vector4(centers[i].x, centers[i].z, radius, powers[i] * lifes[i] / duration));
        }
    }
}
