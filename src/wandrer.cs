using UnityEngine;

/// <summary>
/// The point that calm bots walk after: it wanders, drifting on x and z by Noise.
/// </summary>
public class wandrer : MonoBehaviour
{
    public float speed = 3f;
    public float noiseSpeed = 0.2f;
    Noise noiseX;
    Noise noiseZ;

    void Awake()
    {
        noiseX = new Noise(noiseSpeed);
        noiseZ = new Noise(noiseSpeed);
    }

    void Update()
    {
        transform.position += new Vector3(noiseX.Update(), 0, noiseZ.Update()) * speed * Time.deltaTime;
    }
}
