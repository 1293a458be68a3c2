/*
 * A destructible target that draws a health bar above itself. Any contact from an object carrying
 * an IFired component lowers Health, unless this object fired the shot. At zero health it hides,
 * spawns an explosion and stops its own particles. If SetTerrain supplied a terrain, it also calls
 * that terrain's EOGCondition.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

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
		// Starts at half of MaxHealth, so the bar first shows half filled.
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
		Vector3 worldPosition = base.transform.position + new Vector3(0, BarPosition, 0);
		string text = "Behold .. A GENERATOR!";
		Vector3 screenPosition = camera.WorldToScreenPoint(worldPosition);
		// Screen y grows upward while GUI y grows downward, hence the flip against Screen.height.
		Vector2 guiPosition = GUIUtility.ScreenToGUIPoint(new Vector3(screenPosition.x, Screen.height - screenPosition.y, screenPosition.z));
		float barWidth = barTexture.width * BarScale;
		float barHeight = barTexture.height * BarScale;
		// The health ratio is clamped to 0..1 and mapped into 0.19..0.975 of the bar; 250 of 500
		// gives 0.19 + 0.785 * 0.5 = 0.5825.
		float fill = 0.19f + 0.785f * Mathf.Clamp(Health / MaxHealth, 0, 1);
		GUI.DrawTexture(new Rect(guiPosition.x - 0.5f * barWidth, guiPosition.y - 0.5f * barTexture.height, barWidth, barHeight), barTexture);
		// Width and texture coordinates share the fraction, so the fill texture is cropped rather
		// than squeezed.
		GUI.DrawTextureWithTexCoords(new Rect(guiPosition.x - 0.5f * barWidth, guiPosition.y - 0.5f * barTexture.height, fill * barWidth, barHeight), barFillTexture, new Rect(0, 0, fill, 1));
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		OnContactEnter(collision.gameObject, collision);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Triggers carry no Collision, so DamageAmount receives null here.
		OnContactEnter(other.gameObject, null);
	}

	private void OnContactEnter(GameObject collisionObject, Collision collision)
	{
		IFired fired = MWGameObject.GetComponentWithInterface<IFired>(collisionObject);
		if (fired != null)
		{
			if (base.gameObject != fired.GetFiringEntity())
			{
				// Capping at the remaining Health keeps Health from going below zero.
				float num = Mathf.Min(Health, fired.DamageAmount(collision));
				Health -= num;
			}
			if (IsDestroyed())
			{
				HideGenerator();
				Explode();
				if (terrain != null)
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
			// minSize times 1 is unchanged; only maxSize grows by a fifth.
			particleEmitter.minSize = particleEmitter.minSize * 1f;
			particleEmitter.maxSize = particleEmitter.maxSize * 1.2f;
		}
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
		// Negated so zero, negative and NaN health all count as destroyed.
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
