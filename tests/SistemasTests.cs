/*
 * Tests scene systems in the city scene: the mirror camera, exhaust particles, pedestrian
 * animation, the anti-roll bar and the Vision component. The vision tests share Visao, which sets
 * up a known shape and adds a Relatos listener that records the last list of names from each
 * vision message.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SistemasTests : Jogo
{
	[Fact]
	public void TheMirrorFlipsOnceEachFrameAndReversesCullingWhileRendering()
	{
		Program.Cena("Cidade");
		var camera = Com<Camera>("CameraRetrovisor");
		// For a perspective matrix, [0,0] equals [1,1] divided by aspect, so a mirrored camera
		// shows -normal in [0,0] and keeps [1,1].
		var normal = Matrix4x4.Perspective(camera.fieldOfView, camera.aspect, camera.nearClipPlane, camera.farClipPlane)[0, 0];
		Frames(3);
		Assert.Equal(-normal, camera.projectionMatrix[0, 0], 4);
		Assert.Equal(normal, camera.projectionMatrix[1, 1] / camera.aspect, 4);
		Assert.False(GL.revertBackfacing);
		// Culling is reversed only between pre-render and post-render, so the flipped image still
		// draws front faces.
		Envia("CameraRetrovisor", "OnPreRender");
		Assert.True(GL.revertBackfacing);
		Envia("CameraRetrovisor", "OnPostRender");
		Assert.False(GL.revertBackfacing);
	}

	[Fact]
	public void ExhaustFollowsTheEngineRpm()
	{
		Program.Cena("Cidade");
		var motor = Object.FindObjectOfType<Drivetrain>();
		// At maximum rpm the expected start speed is 5, the red is 0.6 - 1/3 ≈ 0.267, the alpha is
		// its complement ≈ 0.733, and the emission rate is 40.
		motor.rpm = motor.maxRPM;
		Engine.Frame();
		var fumaca = Object.FindObjectOfType<ParticleSystem>();
		Assert.Equal(5, fumaca.startSpeed, 4);
		Assert.Equal(0.6f - 1 / 3f, fumaca.startColor.r, 4);
		Assert.Equal(1 - (0.6f - 1 / 3f), fumaca.startColor.a, 4);
		Assert.Equal(40, fumaca.emissionRate, 4);
	}

	[Fact]
	public void PedestriansWalkByTheTrafficAI()
	{
		Program.Cena("Cidade");
		Frames(2);
		var animador = Com<Animator>("Pedestre");
		Assert.Equal(0.6f, animador.GetFloat("Speed"), 4);
		Assert.Equal(22.5f, animador.GetFloat("Direction"), 4);
		Assert.Equal(RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ, Com<Rigidbody>("Pedestre").constraints);
		// Braking is expected to drop the animator Speed to 0 within two frames.
		Com<TSTrafficAI>("Pedestre").brake = 1;
		Frames(2);
		Assert.Equal(0, animador.GetFloat("Speed"));
	}

	[Fact]
	public void TheAntiRollBarPushesTheWheelsApart()
	{
		Program.Cena("Cidade");
		Engine.Frame();
		// The two wheels of the axle get equal and opposite forces.
		Assert.Equal(1200, Com<TSSimpleCar_Wheel>("Roda1").AntiRollBarForce, 2);
		Assert.Equal(-1200, Com<TSSimpleCar_Wheel>("Roda2").AntiRollBarForce, 2);
	}

	/// <summary>
	/// Records, for each kind of report, the sorted comma-joined names of its last list; buscas
	/// counts the repeated reports, used here as the number of searches.
	/// </summary>
	class Relatos : MonoBehaviour
	{
		public Dictionary<string, string> ultimo = new Dictionary<string, string>();
		public int buscas;
		void TargetInSight(List<Transform> l) { Anota("In", l); }
		void TargetStillInSight(List<Transform> l) { Anota("Still", l); buscas++; }
		void TargetOutOfSight(List<Transform> l) { Anota("Out", l); }
		void Anota(string m, List<Transform> l) { ultimo[m] = string.Join(",", l.Select(t => t.name).OrderBy(n => n)); }
	}

	/// <summary>
	/// The default blocker mask holds only layer 9, and 0 turns blocking off. The seven frames give
	/// the timer room for at least one search.
	/// </summary>
	Relatos Visao(FieldOfVision forma, int bloqueio = 1 << 9)
	{
		Program.Cena("Cidade");
		var visao = Com<Vision>("Visao");
		visao.fovType = forma;
		visao.blockerLayers = bloqueio;
		visao.sphereRadius = 5;
		visao.sphereOffset = new Vector3(0, 0, 10);
		visao.nearRectCenterOffset = new Vector3(0, 0, 1);
		visao.nearRectWidth = visao.nearRectHeight = 2;
		visao.farRectCenterOffset = new Vector3(0, 0, 20);
		visao.farRectWidth = visao.farRectHeight = 30;
		var relatos = Obj("Visao").AddComponent<Relatos>();
		Frames(7);
		return relatos;
	}

	[Fact]
	public void VisionSeesTaggedObjectsInItsShapeUnlessBlocked()
	{
		foreach (var (forma, vistos) in new[] { (FieldOfVision.Diamond, "Alvo1,Alvo2"), (FieldOfVision.Frustum, "Alvo1,Alvo2"), (FieldOfVision.Sphere, "Alvo1") })
			Assert.Equal(vistos, Visao(forma).ultimo["Still"]);
		// Without blockers the hidden target is seen too.
		Assert.Equal("Alvo1,Alvo2,Escondido", Visao(FieldOfVision.Frustum, 0).ultimo["Still"]);
		// An empty tag mask also accepts the untagged object.
		Com<Vision>("Visao").tagMask = "";
		Frames(7);
		Assert.Equal("Alvo1,Alvo2,Escondido,SemTag", Com<Relatos>("Visao").ultimo["Still"]);
		// Enlarging the near rectangle and moving the object into it must report it as newly seen.
		Com<Vision>("Visao").nearRectWidth = Com<Vision>("Visao").nearRectHeight = 20;
		Obj("ForaDaVista").transform.position = new Vector3(13, 13, -182);
		Frames(7);
		Assert.Equal("ForaDaVista", Com<Relatos>("Visao").ultimo["In"]);
	}

	[Fact]
	public void VisionReportsWhatLeavesItsSight()
	{
		var relatos = Visao(FieldOfVision.Diamond, 0);
		// Moving Alvo2 away reports it under Out while the rest stay under Still; moving it back
		// reports it under In.
		Obj("Alvo2").transform.position = new Vector3(0, 0, -230);
		Frames(7);
		Assert.Equal("Alvo2", relatos.ultimo["Out"]);
		Assert.Equal("Alvo1,Escondido", relatos.ultimo["Still"]);
		Obj("Alvo2").transform.position = new Vector3(1, 0, -190);
		Frames(7);
		Assert.Equal("Alvo2", relatos.ultimo["In"]);
	}

	[Fact]
	public void VisionSearchesOnItsTimerOnlyWhileEnabled()
	{
		var relatos = Visao(FieldOfVision.Diamond);
		var visao = Com<Vision>("Visao");
		relatos.buscas = 0;
		Frames(30);
		// About one search every three frames gives 9 to 11 searches in 30 frames.
		Assert.InRange(relatos.buscas, 9, 11);
		visao.enabled = false;
		relatos.ultimo.Clear();
		Frames(10);
		Assert.Empty(relatos.ultimo);
		visao.enabled = true;
		// Re-enabling is expected to search again within one frame.
		Engine.Frame();
		Assert.NotEmpty(relatos.ultimo);
		visao.interval = 1;
		// After the interval changes to 1, no search happens in 20 frames but one does within 35.
		visao.UpdateInterval();
		relatos.ultimo.Clear();
		Frames(20);
		Assert.Empty(relatos.ultimo);
		Frames(15);
		Assert.NotEmpty(relatos.ultimo);
	}
}
