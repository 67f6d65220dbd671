using UnityEngine;

/// <summary>
/// Switches all renderers under this object on and off, once every half period.
/// </summary>
public class BlinkingRenderer : MonoBehaviour
{
	public float period;
	private float nextChangeVisibility;
	private bool visible;
	private bool blinking = false;

	public bool Blinking
	{
		get { return blinking; }
		set
		{
			if (blinking == value)
				return;
			blinking = value;
			if (blinking)
			{
				// The first toggle comes half a period after blinking starts; the model starts
				// visible.
				nextChangeVisibility = Time.time + period / 2.0f;
				visible = true;
			}
			else
			{
				// Turning blinking off always leaves the model visible.
				visible = true;
				SetVisibilityRecursive(transform, visible);
			}
		}
	}

	// Use this for initialization; Awake runs as the component is added, before Blinking is set
	void Awake ()
	{
		blinking = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (!blinking)
			return;

		if (Time.time >= nextChangeVisibility)
		{
			visible = !visible;
			SetVisibilityRecursive(transform, visible);
			// Adds to the last switch time rather than to Time.time, so frame lateness doesn't
			// build up.
			nextChangeVisibility += period / 2.0f;
		}
	}

	private static void SetVisibilityRecursive(Transform target, bool vis)
	{
		Renderer rend = target.GetComponent<Renderer>();
		if (rend != null)
			rend.enabled = vis;
		foreach (Transform child in target)
			SetVisibilityRecursive(child, vis);
	}
}
