using System.Collections.Generic;

/// <summary>
/// A group of motions that reports once when every one of them has ended.
/// </summary>
public class MotionsCollection
{
    public delegate void MotionsCollectionEventHandler();

    public event MotionsCollectionEventHandler OnMotionsEnd;

    private readonly List<Motion> motions = new List<Motion>();
    private int endedCount;

    public Motion this[int index]
    {
        get { return motions[index]; }
    }

    public void AddMotion(Motion motion)
    {
        motions.Add(motion);
        motion.OnEnd += MotionEnded;
    }

    private void MotionEnded()
    {
        endedCount++;
        if (endedCount == motions.Count && OnMotionsEnd != null)
            OnMotionsEnd();
    }
}
