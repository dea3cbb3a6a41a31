/*
 * Gives a smooth value of roughly -1 to 1 on each Update by sliding a random start point
 * diagonally through Perlin noise at speed units per second.
 */
using UnityEngine;

internal class Noise
{
    Vector2 seed = Vector2.zero;
    float speed = 0f;

    public Noise(float speed)
    {
        seed = new Vector2(Random.value, Random.value);
        this.speed = speed;
    }

    public float Update()
    {
        this.seed = this.seed + Vector2.one * this.speed * Time.deltaTime;
        return Mathf.PerlinNoise(seed.x, seed.y) * 2f - 1f;
    }
}
