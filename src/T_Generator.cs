using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Destructible target: takes damage from IFired contacts, draws a world-anchored health bar, and
/// explodes once health reaches zero.
/// </summary>
[Serializable]
public class T_Generator : MonoBehaviour
{
	public float BarScale;

	public Texture barTexture;

	public Texture barFillTexture;

	public GUIStyle LabelStyle;

	public float BarPosition;

	public float MaxHealth;

	public float Health;

	public GameObject Explosion;

	public GameObject Model;

	private T_Terrain terrain;

	public T_Generator()
	{
		BarScale = 0.3f;
		BarPosition = 2;
		MaxHealth = 500;
		Health = 250;
	}

	public virtual void Start()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void OnGUI()
	{
		if (IsDestroyed())
		{
			return;
		}
		Camera camera = Camera.mainCamera;
		Vector3 vector = base.transform.position + new Vector3((float)0, BarPosition, (float)0);
		string text = "Behold .. A GENERATOR!";
		Vector3 vector2 = camera.WorldToScreenPoint(vector);
		// Screen space has y up while GUI space has y down, so y is flipped against Screen.height.
		Vector2 val = GUIUtility.ScreenToGUIPoint(new Vector3(vector2.x, (float)Screen.height - vector2.y, vector2.z));
		float num = barTexture.width * BarScale;
		float num2 = barTexture.height * BarScale;
		// The fill is mapped into 0.19..0.975 of the bar width, so an empty bar still shows a
		// stub. At half health: 0.19 + 0.785 * 0.5 = 0.5825.
		float num3 = 0.19f + 0.785f * Mathf.Clamp(Health / MaxHealth, (float)0, (float)1);
		// The vertical offset uses the unscaled texture height while the drawn height is scaled.
		// Both rects share it, so frame and fill stay aligned.
		GUI.DrawTexture(new Rect(val.x - 0.5f * num, val.y - 0.5f * (float)barTexture.height, num, num2), barTexture);
		GUI.DrawTextureWithTexCoords(new Rect(val.x - 0.5f * num, val.y - 0.5f * (float)barTexture.height, num3 * num, num2), barFillTexture, new Rect((float)0, (float)0, num3, (float)1));
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		OnContactEnter(collision.gameObject, collision);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		OnContactEnter(other.gameObject, null);
	}

	private void OnContactEnter(GameObject collisionObject, Collision collision)
	{
		IFired fired = MWGameObject.GetComponentWithInterface<IFired>(collisionObject) as IFired;
		if (fired != null)
		{
			// Shots whose firing entity is this generator do no damage.
			if ((UnityEngine.Object)base.gameObject != (UnityEngine.Object)fired.GetFiringEntity())
			{
				GameObject gameObject = fired.GetFiringEntity();
				// Damage is capped at the remaining health, so Health never goes below zero.
				float num = Mathf.Min(Health, fired.DamageAmount(collision));
				Health -= num;
			}
			// This runs on every IFired contact, so once health is zero each later hit repeats the
			// hide, the explosion and the end-of-game call.
			if (IsDestroyed())
			{
				HideGenerator();
				Explode();
				if ((UnityEngine.Object)terrain != (UnityEngine.Object)null)
				{
					terrain.EOGCondition();
				}
			}
		}
	}

	private void Explode()
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Explosion, base.transform.position, Quaternion.identity);
		ParticleEmitter[] componentsInChildren = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter particleEmitter in componentsInChildren)
		{
			particleEmitter.minSize = particleEmitter.minSize * 1f;
			particleEmitter.maxSize = particleEmitter.maxSize * 1.2f;
		}
		// Stops this generator's own emitters. The explosion copy handled above stays active.
		componentsInChildren = base.gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter particleEmitter2 in componentsInChildren)
		{
			particleEmitter2.emit = false;
		}
	}

	public virtual void HideGenerator()
	{
		base.collider.enabled = false;
		Model.renderer.enabled = false;
	}

	public virtual bool IsDestroyed()
	{
		// Zero counts as destroyed. With the default Health of 250, it takes 250 damage.
		return !(Health>0);
	}

	public virtual void SetTerrain(T_Terrain terrain)
	{
		this.terrain = terrain;
	}

	public virtual void Main()
	{
	}

}
