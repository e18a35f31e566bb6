/*
 * Turns a row of UISprite lights on and off. The parameterless calls work from the start of the
 * array: LightOn lights the first unlit sprite and moves the particle onto it and plays it, and
 * LightOff turns off the first lit sprite.
 */
using UnityEngine;

public class EnergyLight : MonoBehaviour {
	public UISprite[] Lights;
	public ParticleSystem Particle;

	public void LightOffAll () {
		for (int i = 0; i < Lights.Length; i++) {
			Lights [i].gameObject.SetActive (false);
		}
	}

	public void LightOn () {
		for (int i = 0; i < Lights.Length; i++) {
			if (!Lights [i].gameObject.activeSelf) {
				Lights [i].gameObject.SetActive (true);
				Particle.gameObject.SetActive (true);
				Particle.transform.SetParent (Lights[i].transform);
				Particle.transform.localPosition = Vector3.zero;
				Particle.Play ();
				return;
			}
		}
	}

	/// <summary>
	/// The index overloads leave the particle alone and throw for an index outside Lights.
	/// </summary>
	public void LightOn (int index) {
		Lights [index].gameObject.SetActive (true);
	}

	public void LightOff () {
		for (int i = 0; i < Lights.Length; i++) {
			if (Lights [i].gameObject.activeSelf) {
				Lights [i].gameObject.SetActive (false);
				return;
			}
		}
	}

	public void LightOff (int index) {
		Lights [index].gameObject.SetActive (false);
	}
}
