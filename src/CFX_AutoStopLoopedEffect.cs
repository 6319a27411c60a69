/*
 * Counts effectDuration seconds down from each enable, then stops the particle system and its
 * children and disables any CFX_Demo_Translate on the same object.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;
	private float timeLeft;
	
	void OnEnable()
	{
		timeLeft = effectDuration;
	}
	
	void Update()
	{
		if (timeLeft > 0)
		{
			timeLeft -= Time.deltaTime;
			if (timeLeft <= 0)
			{
				GetComponent<ParticleSystem>().Stop(true);
				if (gameObject.GetComponent<CFX_Demo_Translate>() != null)
				{
					gameObject.GetComponent<CFX_Demo_Translate>().enabled = false;
				}
			}
		}
	}
}
