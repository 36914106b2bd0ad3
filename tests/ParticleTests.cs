/*
 * Builds a "Particles" scene with a parent that emits 10 particles and a child that emits 5
 * particles living two seconds, then attaches CFX_AutoDestructShuriken. The test checks that the
 * parent stays active until about two seconds, and that afterwards it is either deactivated but
 * kept or removed, as OnlyDeactivate says.
 */
using UnityEngine;
using Xunit;

// The stand-in engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ParticleTests
{
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ParticleObjectLeavesOnceNoParticleLives(bool onlyDeactivate)
	{
		GameObject sparks = null;
		Engine.Scenes["Particles"] = () => {
			sparks = new GameObject("Sparks");
			sparks.AddComponent<ParticleSystem>().Emit(10);
			var child = new GameObject("Child");
			child.transform.SetParent(sparks.transform);
			var childParticles = child.AddComponent<ParticleSystem>();
			childParticles.startLifetime = 2;
			childParticles.Emit(5);
			sparks.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
		};
		Engine.Launch("Particles");
		Host.Play("1.9");
		Assert.True(sparks.activeSelf);

		// Together with the earlier 1.9 s this reaches 2.5 s, which brackets the child's
		// two-second lifetime, so the object must have acted after its last particle died.
		Host.Play("0.6");
		if (onlyDeactivate) {
			Assert.False(sparks.activeSelf);
			Assert.Contains(sparks, Engine.Objects());
		} else {
			Assert.DoesNotContain(sparks, Engine.Objects());
		}
	}
}
