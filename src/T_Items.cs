/*
 * A collectible pickup whose kind comes from type and whose group comes from style. Start reads
 * style, level and type, so SetStyle, SetLevel and SetType only matter when called before it.
 * Start rolls a random type when type is -1, then loads icon and material through SetInfo and
 * attaches a model through CreateMesh. While untaken the item spins and bobs. OnTriggerEnter
 * applies the matching upgrade, after which the item rises and is destroyed, except style 1 items,
 * which are handed to the ship and parked far below.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class T_Items : MonoBehaviour
{
	public int type;

	public int style;

	private int level;

	public Material mat4struct;

	public Material mat4shield;

	public Material mat4weapon;

	public Material mat4energy;

	public Material mat4motor;

	private bool isTaken;

	private Ship sEntity;

	public GameObject pItemsEffect;

	private GUITexture pgTexture;

	private Texture2D texture;

	private bool isDefined;

	private Mesh mesh;

	private Vector3[] normals;

	private Vector3[] verts;

	private Color[] colors;

	private Vector2[] uv;

	private int num;

	private Vector2 offset;

	public T_TopCamera tTopCamera;

	public GameObject[] models;

	public SoundProxy pickupSoundProxy;

	private bool enabledGUITexture;

	private float timer;

	private bool rotating;

	private Transform entity;

	private GameObject effect;

	public float tmpTime;

	public float speed;

	public float timingOffset;

	public float count;

	public float height;

	public T_Items()
	{
		num = 1;
		speed = 4f;
		height = 1.5f;
	}

	public virtual void Awake()
	{
		// Finds the shared GUITexture by scene object name; CreateMesh may rotate it.
		pgTexture = GameObject.Find("Texture").GetComponent<GUITexture>();
		// A type already set when Awake runs marks the item defined, and Start then returns before
		// rolling a type or calling CreateMesh. A type of -1 here that SetType changes before
		// Start skips only the roll.
		if (type != -1)
		{
			SetInfo();
			isDefined = true;
		}
		else
		{
			isDefined = false;
		}
	}

	public virtual void CreateMesh()
	{
		// Type indexes models, so it must be below models.Length; with 13 models a type of 15
		// leaves the item without a model.
		if (type+1 > models.Length)
		{
			return;
		}
		GameObject model = (GameObject)UnityEngine.Object.Instantiate(models[type]);
		// Parenting under the Model child makes the model follow the spin Update applies to that
		// child.
		model.transform.parent = base.transform.Find("Model");
		model.transform.localPosition = new Vector3(0, 0, 0);
		if (!tTopCamera.GetRotated())
		{
			model.transform.Rotate(90, 0, 0);
			pgTexture.transform.localEulerAngles = new Vector3(0, 0, 90);
		}
	}

	public virtual void CreateMeshBackup()
	{
		// Builds a flat grid of num by num quads: (num+1)^2 vertices and six indices per quad.
		// With num 1 that is 4 vertices and 6 indices spanning -0.5 to 0.5 on x and z.
		int num = (1 + this.num) * (1 + this.num);
		int num2 = this.num * this.num * 3 * 2;
		mesh = GetComponent<MeshFilter>().mesh;
		verts = new Vector3[num];
		normals = new Vector3[num];
		uv = new Vector2[num];
		Vector2[] array = new Vector2[num];
		int[] array2 = new int[num2];
		int num3 = 0;
		for (int i = 0; i <= this.num; i++)
		{
			for (int j = 0; j <= this.num; j++)
			{
				verts[num3] = new Vector3(i - 0.5f, 0, j - 0.5f);
				float x = i;
				float y = j;
				float num4 = this.num;
				float num5 = x / num4;
				float num6 = y / num4;
				// Each grid covers one eighth of the texture per direction starting at offset, so
				// SetInfo's offsets select one cell of an 8 by 8 atlas.
				uv[num3] = new Vector2(offset.x + num6 / 8, offset.y + num5 / 8);
				normals[num3] = Vector3.up;
				num3++;
			}
		}
		num3 = 0;
		for (int k = 0; k < this.num; k++)
		{
			for (int l = 0; l < this.num; l++)
			{
				// Vertex i,j sits at index i*(num+1)+j; a quad with corner a splits into triangles
				// (a, a+1, a+num+2) and (a+num+1, a, a+num+2).
				array2[num3] = l + (this.num + 1) * k;
				num3++;
				array2[num3] = l + (this.num + 1) * k + 1;
				num3++;
				array2[num3] = l + (this.num + 1) * k + (this.num + 2);
				num3++;
				array2[num3] = l + (this.num + 1) * k + (this.num + 1);
				num3++;
				array2[num3] = l + (this.num + 1) * k;
				num3++;
				array2[num3] = l + (this.num + 1) * k + (this.num + 2);
				num3++;
			}
		}
		mesh.Clear();
		mesh.vertices = verts;
		mesh.uv = uv;
		mesh.triangles = array2;
		transform.Rotate(new Vector3(0, -90, 0));
	}

	public virtual void SetType(int tp)
	{
		type = tp;
	}

	public virtual void Start()
	{
		tTopCamera = GameObject.Find("Main Camera").GetComponent<T_TopCamera>();
		isTaken = false;
		if (isDefined)
		{
			return;
		}
		if (type == -1)
		{
			if (style == 0)
			{
				// Random.value is truncated, so each multiplier sets a range: 2.99 gives 0 to 2,
				// 4.99 gives 0 to 4, up to 14.99 for 0 to 14. level stays 0 unless SetLevel was
				// called, which lands in the default branch.
				switch (level)
				{
					case 1:
						type = (int)(UnityEngine.Random.value * 2.99f);
						break;
					case 2:
						type = (int)(UnityEngine.Random.value * 4.99f);
						break;
					case 3:
						type = (int)(UnityEngine.Random.value * 6.99f);
						break;
					case 4:
						type = (int)(UnityEngine.Random.value * 8.99f);
						break;
					case 5:
						type = (int)(UnityEngine.Random.value * 12.99f);
						break;
					case 6:
						type = (int)(UnityEngine.Random.value * 14.99f);
						break;
					default:
						type = (int)(UnityEngine.Random.value * 14.99f);
						break;
				}
			}
			else if (style == 3)
			{
				// Style 3 types start at 15: level 1 is always 15, level 3 gives 15 to 17, higher
				// levels 15 to 19.
				switch (level)
				{
					case 1:
						type = 15;
						break;
					case 2:
						type = (int)(15f + UnityEngine.Random.value * 1.99f);
						break;
					case 3:
						type = (int)(15f + UnityEngine.Random.value * 2.99f);
						break;
					default:
						type = (int)(15f + 4.99f * UnityEngine.Random.value);
						break;
				}
			}
			else if (style == 2)
			{
				// Style 2 types start at 20; level 2 gives 20 or 21, level 3 gives 20 to 24,
				// higher levels 20 to 28.
				switch (level)
				{
					case 1:
						type = (int)(20f + UnityEngine.Random.value);
						break;
					case 2:
						type = (int)(20f + UnityEngine.Random.value * 1.99f);
						break;
					case 3:
						type = (int)(20f + UnityEngine.Random.value * 4.99f);
						break;
					default:
						type = (int)(20f + UnityEngine.Random.value * 8.99f);
						break;
				}
			}
			else if (style == 1)
			{
				// Style 1 types span 29 to 40 at every level.
				type = (int)(29f + UnityEngine.Random.value * 11.99f);
			}
			else
			{
				type = (int)(UnityEngine.Random.value * 13);
			}
		}
		// Only types 0 to 9 have their own case here and in the upgrade switch of OnTriggerEnter;
		// other types take the default branches.
		SetInfo();
		CreateMesh();
	}

	public virtual void SetLevel(int lv)
	{
		level = lv;
	}

	public virtual void SetStyle(int st)
	{
		style = st;
		// The tag mirrors the style; an unknown style only logs and keeps the current tag.
		switch (style)
		{
			case 0:
				gameObject.tag = "ItemImprove";
				break;
			case 1:
				gameObject.tag = "ItemSpec";
				break;
			case 2:
				gameObject.tag = "ItemHelper";
				break;
			case 3:
				gameObject.tag = "ItemAmmo";
				break;
			default:
				Logger.Info("neznamy styl");
				break;
		}
	}

	public virtual int GetStyle()
	{
		return style;
	}

	public virtual int GetItemType()
	{
		return type;
	}

	/// <summary>
	/// Picks the icon path, shared material and atlas offset for the type. The default case keeps
	/// the previous material and offset, sets the shield icon path and logs the type.
	/// </summary>
	public virtual void SetInfo()
	{
		string text = "GUI/Upgrades/";
		switch (type)
		{
			case 9:
				text = RuntimeServices.op_Addition(text, "Ammunition");
				renderer.sharedMaterial = mat4struct;
				offset = new Vector2(0.875f, 0.625f);
				break;
			case 0:
				text = RuntimeServices.op_Addition(text, "Energy");
				renderer.sharedMaterial = mat4energy;
				offset = new Vector2(0.125f, 0.625f);
				break;
			case 3:
				text = RuntimeServices.op_Addition(text, "Engine");
				renderer.sharedMaterial = mat4struct;
				offset = new Vector2(0.75f, 0.625f);
				break;
			case 4:
				text = RuntimeServices.op_Addition(text, "Gatling");
				renderer.sharedMaterial = mat4shield;
				offset = new Vector2(0, 0.5f);
				break;
			case 1:
				text = RuntimeServices.op_Addition(text, "structure");
				renderer.sharedMaterial = mat4shield;
				offset = new Vector2(0.125f, 0.5f);
				break;
			case 7:
				text = RuntimeServices.op_Addition(text, "Laser");
				renderer.sharedMaterial = mat4shield;
				offset = new Vector2(0.125f, 0.5f);
				break;
			case 6:
				text = RuntimeServices.op_Addition(text, "Mine");
				renderer.sharedMaterial = mat4shield;
				offset = new Vector2(0.25f, 0.625f);
				break;
			case 5:
				text = RuntimeServices.op_Addition(text, "Rocket");
				renderer.sharedMaterial = mat4weapon;
				offset = new Vector2(0.125f, 0);
				break;
			case 8:
				text = RuntimeServices.op_Addition(text, "Plasma");
				renderer.sharedMaterial = mat4weapon;
				offset = new Vector2(0, 0);
				break;
			case 2:
				text = RuntimeServices.op_Addition(text, "shield");
				renderer.sharedMaterial = mat4weapon;
				offset = new Vector2(0.5f, 0);
				break;
			default:
				text = RuntimeServices.op_Addition(text, "shield");
				Logger.Info(type);
				break;
		}
		// The loaded icon is what OnGUI draws after pickup.
		texture = (Texture2D)Resources.Load(text);
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Layers 25 to 27 never pick items up. isTaken prevents a second pickup.
		if (other.gameObject.layer == 25 || other.gameObject.layer == 26 || other.gameObject.layer == 27 || isTaken)
		{
			return;
		}
		rotating = tTopCamera.GetRotated();
		if (other.gameObject.name.StartsWith("PlayerShip"))
		{
			if (style != 2)
			{
				AudioSource[] componentsInChildren = GameObject.Find("sBonusPickUp").GetComponentsInChildren<AudioSource>();
				// Truncating value * 9.9 yields an index from 0 to 9, so sBonusPickUp needs at
				// least ten AudioSource children.
				int num = (int)(UnityEngine.Random.value * 9.9f);
				componentsInChildren[num].transform.position = other.gameObject.transform.position;
				componentsInChildren[num].audio.panLevel = 0.8f;
				componentsInChildren[num].Play();
			}
			pickupSoundProxy.PlayProxy(base.audio, base.transform);
			if (style != 1)
			{
				// Only the player's ship turns on the floating icon, and style 1 items never show
				// it.
				enabledGUITexture = true;
			}
		}
		// sEntity also supplies the camera that OnGUI projects through.
		Ship componentInChildren = other.gameObject.GetComponentInChildren<Ship>();
		sEntity = componentInChildren;
		string text = null;
		switch (style)
		{
			case 1:
				// Style 1 items pass to the ship through TakeItem and move to y -1000 rather than
				// being destroyed, since Update leaves style 1 items in place after pickup.
				entity = other.gameObject.transform;
				componentInChildren.TakeItem(base.gameObject);
				Vector3 position = base.gameObject.transform.position;
				position.y = -1000;
				base.gameObject.transform.position = position;
				break;
			default:
				entity = other.gameObject.transform;
				// Every non-style-1 pickup counts as a collected bonus, including types without an
				// upgrade case, which only log and set the Shield icon.
				other.gameObject.GetComponent<Ship>().GetStats().IncreaseBonusesCollected();
				text = "GUI/Upgrades/";
				switch (type)
				{
					case 9:
						other.gameObject.GetComponent<T_Weaponry>().AmmoPowerUp();
						text = RuntimeServices.op_Addition(text, "Ammunition");
						break;
					case 0:
						other.gameObject.GetComponent<Ship>().EnergyLevelUp();
						text = RuntimeServices.op_Addition(text, "Energy");
						break;
					case 3:
						other.gameObject.GetComponent<Ship>().EngineLevelUp();
						text = RuntimeServices.op_Addition(text, "Engine");
						break;
					case 4:
						other.gameObject.GetComponent<T_Weaponry>().GatlingLevelUp();
						text = RuntimeServices.op_Addition(text, "Gatling");
						break;
					case 1:
						other.gameObject.GetComponent<Ship>().StructureLevelUp();
						text = RuntimeServices.op_Addition(text, "structure");
						break;
					case 7:
						other.gameObject.GetComponent<T_Weaponry>().LaserLevelUp();
						text = RuntimeServices.op_Addition(text, "Laser");
						break;
					case 6:
						other.gameObject.GetComponent<T_Weaponry>().MineLevelUp();
						text = RuntimeServices.op_Addition(text, "Mines");
						break;
					case 5:
						other.gameObject.GetComponent<T_Weaponry>().RocketLevelUp();
						text = RuntimeServices.op_Addition(text, "Rockets");
						break;
					case 8:
						other.gameObject.GetComponent<T_Weaponry>().PlasmaLevelUp();
						text = RuntimeServices.op_Addition(text, "Plasma");
						break;
					case 2:
						other.gameObject.GetComponent<Ship>().ShieldLevelUp();
						text = RuntimeServices.op_Addition(text, "Shield");
						break;
					default:
						Logger.Info(type);
						text = RuntimeServices.op_Addition(text, "Shield");
						break;
				}
				break;
		}
		texture = (Texture2D)Resources.Load(text);
		// Set last so later triggers return early and Update switches to the rise-and-destroy
		// path.
		isTaken = true;
	}

	public virtual void EmitEffect()
	{
		// Starts emission on every ParticleEmitter under effect.
		ParticleEmitter[] componentsInChildren = effect.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter particleEmitter in componentsInChildren)
		{
			particleEmitter.emit = true;
		}
	}

	public virtual GameObject GetEffect()
	{
		return effect;
	}

	public virtual void Activate(Vector3 pos)
	{
	}

	public virtual void Update()
	{
		if (!isTaken)
		{
			// Spins the Model child at 40 degrees per second.
			base.transform.Find("Model").Rotate(0.0f, Time.deltaTime * 40f, 0.0f);
			count += Time.deltaTime;
			Vector3 position = base.transform.position;
			// The height is absolute, not relative to spawn: with height 1.5, y swings between
			// -1.625 and -1.375, and timingOffset shifts the phase between items.
			float y = Mathf.Sin(Time.time * speed + timingOffset) / 8.0f - height;
			base.transform.position = new Vector3(position.x, y, position.z);
		}
		if (style == 1 || !isTaken)
		{
			return;
		}
		tmpTime += Time.deltaTime;
		// After pickup the item rises 21 units per second and is destroyed once tmpTime passes 0.8
		// seconds, about 17 units up.
		float num = base.transform.position.y + Time.deltaTime * 21f;
		Vector3 position2 = base.transform.position;
		position2.y = num;
		base.transform.position = position2;
		if (tmpTime > 0.8f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void OnGUI()
	{
		if (enabledGUITexture && renderer.isVisible)
		{
			Vector3 vector = sEntity.myCamera.camera.WorldToScreenPoint(base.transform.position);
			// Drawn at 2.5 times the icon's pixel size, centered horizontally on the item with its
			// top edge at the item's screen height.
			Vector2 vector2 = new Vector2(texture.width * 2.5f, texture.height * 2.5f);
			GUI.DrawTexture(new Rect(vector.x - vector2.x * 0.5f, Screen.height - vector.y, vector2.x, vector2.y), texture);
		}
	}

	public virtual void Main()
	{
	}

}
