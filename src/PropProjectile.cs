using UnityEngine;

/// <summary>
/// Homing projectile carrying an effect type. On hit, it adds that effect to the target with the
/// shooter as host.
/// </summary>
public class PropProjectile : Projectile {

	protected System.Type type;
	protected SpriteRenderer spriteRenderer;

	protected override void OnAwake ()
	{
		base.OnAwake();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	/// <summary>
	/// Call this overload, not the base Track, so the type, object name and icon sprite are all
	/// set.
	/// </summary>
	public void Track(Actor host, Actor target, System.Type type)
	{
		Track(host, target);
		this.type = type;
		gameObject.name = type.Name;
		spriteRenderer.sprite = GameManager.instance.GetPropIcon(type.Name);
	}

	protected override void OnHit ()
	{
		target.AddEffect(type).host = host;
		base.OnHit();
	}
}
