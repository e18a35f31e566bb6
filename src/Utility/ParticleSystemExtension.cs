using UnityEngine;

namespace Utility
{
	/// <summary>
	/// The emission settings the effects change, through the particle system's emission module.
	/// </summary>
	public static class ParticleSystemExtension
	{
		public static void SetEmissionRate(this ParticleSystem particleSystem, float emissionRate)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.rateOverTime = emissionRate;
		}

		public static void EnableEmission(this ParticleSystem particleSystem, bool enabled)
		{
			ParticleSystem.EmissionModule emission = particleSystem.emission;
			emission.enabled = enabled;
		}
	}
}
