/// <summary>
/// Settings of a KJEmitter: particles per second, spawn radius, speed range, life range (seconds),
/// start and end size, and direction (radians) with its spread (negative: none).
/// </summary>
public class KJEmitterData
{
    public int emissionRate;
    public float radius;
    public float minPower, maxPower;
    public float minLife, maxLife;
    public float startSize = 1f, endSize = 1f;
    public float direction, spread = -1f;

    public void SetEmissionRate(int emissionRate)
    {
        this.emissionRate = emissionRate;
    }

    public void SetRadius(float radius)
    {
        this.radius = radius;
    }

    public void SetPower(float minPower, float maxPower)
    {
        this.minPower = minPower;
        this.maxPower = maxPower;
    }

    public void SetDecay(float minLife, float maxLife)
    {
        this.minLife = minLife;
        this.maxLife = maxLife;
    }

    public void SetSize(float startSize, float endSize)
    {
        this.startSize = startSize;
        this.endSize = endSize;
    }

    public void SetDirection(float direction, float spread)
    {
        this.direction = direction;
        this.spread = spread;
    }
}
