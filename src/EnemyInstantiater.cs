/*
 * Attaches a stun marker and a rage particle effect as children of this object, half a unit above
 * it, and hands them to its Agent.
 */
using UnityEngine;

public class EnemyInstantiater : MonoBehaviour {
	
	public GameObject stunPrefab;
	public GameObject rageParticlesPrefab;
	
	public void instantiate() {
		Agent agent=gameObject.GetComponent<Agent>();

		/* STUN */ {
			GameObject go;
			// Existing children named Stun or RageParticles are reused, so calling instantiate
			// again creates no duplicates.
			if(transform.Find("Stun")) {
				go=transform.Find("Stun").gameObject;
			} else {
				go=GameObject.Instantiate(stunPrefab);
				go.transform.parent=transform;
				go.name="Stun";
			}
			go.transform.localPosition=new Vector3(0,0.5f,0);
			
			agent.stunStatusGo=go;
		}
		
		/*RAGE PARTICLES */ {
			GameObject go;
			if(transform.Find("RageParticles")) {
				go=transform.Find("RageParticles").gameObject;
			} else {
				go=GameObject.Instantiate(rageParticlesPrefab);
				go.transform.parent=transform;
				go.name="RageParticles";
			}
			
			go.transform.localPosition=new Vector3(0,0.5f,0);
			
			agent.rageParticles=go.GetComponent<ParticleSystem>();
		}
	}
}
