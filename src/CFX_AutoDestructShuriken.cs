using UnityEngine;
using System.Collections;

/**
*    Particle system auto destruction script (Shuriken version).
*
*    @desc
*    Simple script that detects when a Particle System component finish the emission, then delete or disable its parent GameObject.
*/
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		// Restarted on every enable, so a reused object that was only deactivated is watched
		// again.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();
		
		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			// IsAlive(true) also counts child particle systems; with the half-second poll, removal
			// can lag by up to 0.5 s.
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);
				break;
			}
		}
	}
}
