using UnityEngine;

/// <summary>
/// Scales particle start size by the world scale of the object.
/// </summary>
[ExecuteInEditMode]
public class ParticleSizeUpdate : MonoBehaviour {
	private ParticleSystem ps;
	private ParticleSystem.MainModule main;
	[SerializeField]
	private Vector3 originMultiplier;

	void Start () {
		ps = GetComponent<ParticleSystem>();
		main = ps.main;
		// The base multipliers are captured once, before any scaling is applied, and kept with the
		// object, so a reload or a copy does not take the scaled ones as its base.
		if (originMultiplier == Vector3.zero) {
			originMultiplier = new Vector3(main.startSizeXMultiplier, main.startSizeYMultiplier, main.startSizeZMultiplier);
		}
	}
	
	void Update () {
		if(main.startSize3D){ 
			main.startSizeXMultiplier = originMultiplier.x * transform.lossyScale.x;
			main.startSizeYMultiplier = originMultiplier.y * transform.lossyScale.y;
			main.startSizeZMultiplier = originMultiplier.z * transform.lossyScale.z;
		}else{
			// With uniform sizing only the X axis drives the size.
			main.startSizeMultiplier = originMultiplier.x * transform.lossyScale.x;
		}
	}
}
