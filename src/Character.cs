using UnityEngine;

/// <summary>
/// Makes the character model blink. Everything is skipped while characterModel, set in the
/// inspector, is null.
/// </summary>
public class Character : MonoBehaviour {

	public Transform characterModel;

	bool blinking;
	float nextBlinkSwitchTime;
	float blinkingPeriod;
	int blinkingPhase;

	public Renderer CharacterRenderer
	{
		get { return characterModel.GetComponent<Renderer>(); }
	}
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (characterModel == null)
			return;
		if(blinking && Time.time >= nextBlinkSwitchTime)
		{
			blinkingPhase++;
			nextBlinkSwitchTime += blinkingPeriod;
			CharacterRenderer.enabled = !CharacterRenderer.enabled;
			// The extra "Object22" mesh under InnerHolder is toggled along with the main renderer
			// when that path exists.
			if(transform.FindChild ("InnerHolder") != null && transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation") != null && transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation").FindChild("Object22") != null)
				transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation").FindChild("Object22").GetComponent<Renderer>().enabled = !transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation").FindChild("Object22").GetComponent<Renderer>().enabled;
		}
	}
	/// <summary>
	/// color1 and color2 are not used. The first switch comes one period after blinking starts.
	/// </summary>
	public void SetBlinking(Color color1, Color color2, float period)
	{
		if (characterModel == null)
			return;
		if(blinking == false)
		{
			blinking = true;
			nextBlinkSwitchTime = Time.time + period;
			blinkingPhase = 0;
		}
		blinkingPeriod = period;
	}
	/// <summary>
	/// Stops blinking and makes the model visible again, the mesh under InnerHolder that Update
	/// toggles included.
	/// </summary>
	public void SetColor(Color color)
	{
		if (characterModel == null)
			return;
		blinking = false;
		CharacterRenderer.enabled = true;
		if(transform.FindChild ("InnerHolder") != null && transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation") != null && transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation").FindChild("Object22") != null)
			transform.FindChild ("InnerHolder").FindChild("dragon_characters_animation").FindChild("Object22").GetComponent<Renderer>().enabled = true;
	}
}
