using UnityEngine;

/// <summary>
/// Moves a value from one vector to another over a time, then removes itself. A Position motion
/// writes the value to the object's (local) position; an Abstract one only exposes it.
/// </summary>
public class Motion : MonoBehaviour
{
    public enum MotionType { Position, Abstract }

    /// <summary>
    /// FromTo goes from the first vector to the second; To goes from the value at the start to
    /// the first vector.
    /// </summary>
    public enum BehaviourType { FromTo, To }

    public enum FunctionType { Linear, Smooth, SquareRoot }

    public delegate void MotionEventHandler();

    public event MotionEventHandler OnEnd;

    public Vector3 AbstractVector { get; private set; }

    private MotionType motionType;
    private BehaviourType behaviourType;
    private FunctionType functionType;
    private float time;
    private float startTime;
    private Vector3 from;
    private Vector3 to;
    private bool local;
    private bool ignoreTimeScale;
    private bool started;

    public static Motion AddMotion(GameObject go, MotionType motionType, BehaviourType behaviourType, FunctionType functionType,
        float time, float delay, Vector3 first, Vector3 second, bool local)
    {
        return AddMotion(go, motionType, behaviourType, functionType, time, delay, first, second, local, false);
    }

    /// <summary>
    /// ignoreTimeScale: the motion runs on unscaled time, so it also moves while timeScale is 0.
    /// </summary>
    public static Motion AddMotion(GameObject go, MotionType motionType, BehaviourType behaviourType, FunctionType functionType,
        float time, float delay, Vector3 first, Vector3 second, bool local, bool ignoreTimeScale)
    {
        Motion motion = go.AddComponent<Motion>();
        motion.motionType = motionType;
        motion.behaviourType = behaviourType;
        motion.functionType = functionType;
        motion.time = time;
        motion.local = local;
        motion.ignoreTimeScale = ignoreTimeScale;
        motion.startTime = motion.Now + delay;
        if (behaviourType == BehaviourType.FromTo)
        {
            motion.from = first;
            motion.to = second;
            motion.AbstractVector = first;
        }
        else
        {
            motion.to = first;
        }
        return motion;
    }

    /// <summary>
    /// Stops every motion on the object without raising OnEnd.
    /// </summary>
    public static void RemoveMotions(GameObject go)
    {
        foreach (Motion motion in go.GetComponents<Motion>())
        {
            motion.enabled = false;
            Destroy(motion);
        }
    }

    private float Now
    {
        get { return ignoreTimeScale ? Time.unscaledTime : Time.time; }
    }

    private Vector3 Position
    {
        get { return local ? transform.localPosition : transform.position; }
        set
        {
            if (local)
                transform.localPosition = value;
            else
                transform.position = value;
        }
    }

    private float Function(float t)
    {
        switch (functionType)
        {
            case FunctionType.Smooth:
                return t * t * (3f - 2f * t);
            case FunctionType.SquareRoot:
                return Mathf.Sqrt(t);
            default:
                return t;
        }
    }

    private void Update()
    {
        float now = Now;
        if (now < startTime)
            return;

        if (!started)
        {
            started = true;
            if (behaviourType == BehaviourType.To)
                from = motionType == MotionType.Position ? Position : AbstractVector;
        }

        float t = time > 0 ? Mathf.Clamp01((now - startTime) / time) : 1f;
        AbstractVector = Vector3.Lerp(from, to, Function(t));
        if (motionType == MotionType.Position)
            Position = AbstractVector;

        if (t >= 1f)
        {
            enabled = false;
            if (OnEnd != null)
                OnEnd();
            Destroy(this);
        }
    }
}
