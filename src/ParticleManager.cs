/*
 * Creates a particle effect by name, parents and positions it, and wraps it with its transform,
 * its particle system and an added render-queue component bound to a UI panel; the wrapper can
 * later destroy the object.
 */
using UnityEngine;




public class ParticlePro{
	public Transform Partrans;
	public GameObject ParObj;
	public RenderQueueManage RenderManage;
	public ParticleSystem particleSystem;

	public ParticlePro()
	{

	}
	//销毁当前的物体
	public void DestroyThis()
	{
		if (ParObj != null) {
			GameObject.Destroy (ParObj);
		}
		
	}
	
}

/// <summary>
/// 粒子管理类。
/// </summary>
public class ParticleManager{

	/// <summary>
	/// 获取粒子结构。
	/// </summary>
	/// <returns>The particle info.</returns>
	public static ParticlePro GetParticleInfo(ParticleName name ,UIPanel panel, Transform parent, Vector3 Position)
	{
		// When loading fails the half-built wrapper is dropped and null is returned, so callers
		// must check for null.
		ParticlePro particlePro = new ParticlePro ();

		GameObject pro = ResHelper.Self.LoadParticle (name.ToString());
		
		if (pro != null) {
			particlePro.ParObj = pro;
			particlePro.Partrans = particlePro.ParObj.transform;

			RenderQueueManage queueManage = particlePro.ParObj.AddComponent<RenderQueueManage>();

			particlePro.RenderManage = queueManage;

			particlePro.particleSystem = pro.GetComponent<ParticleSystem>();
			particlePro.Partrans.parent = parent;
			particlePro.Partrans.localPosition = Position;
			particlePro.RenderManage.panel = panel;
			return particlePro;
		}
		
		return null;
	}
	
}

/// <summary>
/// The effects that ship under Resources "particle/".
/// </summary>
public enum ParticleName {
	/// <summary>
	/// Its ToString text, such as "fx_win", is the name passed to the loader.
	/// </summary>
	fx_win
}
