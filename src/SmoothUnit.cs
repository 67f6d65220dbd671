using System.Collections.Generic;

/// <summary>
/// Moving average over the last rate values added.
/// </summary>
public class SmoothUnit
{
    public enum SmoothUnitType { Float }

    private readonly int rate;
    private readonly Queue<float> values = new Queue<float>();
    private float sum;

    public SmoothUnit(SmoothUnitType type, int rate)
    {
        this.rate = rate;
    }

    public void Add(float value)
    {
        values.Enqueue(value);
        sum += value;
        while (values.Count > rate)
            sum -= values.Dequeue();
    }

    public float GetSmoothFloat()
    {
        return values.Count == 0 ? 0 : sum / values.Count;
    }
}
