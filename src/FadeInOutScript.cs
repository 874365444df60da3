/*
 * Fades this object's material alpha in or out over a given duration, stepping it in FixedUpdate
 * by fixedDeltaTime.
 */
using UnityEngine;

public class FadeInOutScript : MonoBehaviour {
	private bool fade;
	private float timer;
	
	private float duration;
	private int fadeType;
	
	void Start () {
	}
	
	void FixedUpdate()
	{
		if(fade)
		{
			if(timer < duration && fadeType == 0)
			{
				// On a fade-in, alpha rises as timer/duration; for example, 0.5 s into a 2 s fade
				// gives 0.25.
				renderer.material.SetColor("_Color", new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,1.0f/duration*timer));
				timer += Time.fixedDeltaTime;
			}
			
			if(timer < duration && fadeType == 1)
			{
				renderer.material.SetColor("_Color", new Color(renderer.material.color.r,renderer.material.color.g,renderer.material.color.b,1-timer/duration));
				timer += Time.fixedDeltaTime;
			}
			
			if(timer >= duration)
			{
				timer = 0;
				fade = false;
			}
		}
	}
	
	public void FadeInOut(float newDuration, int inOut)
	{
		// Calls made while a fade is running are ignored.
		if(!fade)
		{
			if(inOut == 0)
			{
				// Mode 0 starts from transparent black and mode 1 from opaque black; after that,
				// r, g and b stay fixed while only alpha changes.
				renderer.material.SetColor("_Color", new Color(0,0,0,0));
			}
			else if(inOut == 1)
			{
				renderer.material.SetColor("_Color", new Color(0,0,0,1));
			}
			fadeType = inOut;
			fade = true;
			
			duration = newDuration;
		}
	}
}
