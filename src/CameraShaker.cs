/*
 * Shakes the object it sits on. AddShake sets a position strength and a rotation strength. Every
 * FixedUpdate, UpdateShake turns the position strength into an offset that is added to the world
 * position, then decays both strengths until they fall below a cutoff. When the offset is under
 * 0.1 on every axis, including while idle, the local position eases back toward the rest pose and
 * the rotation is set straight to it. The rest pose comes from T_TopCamera if one is present, else
 * from the pose Initialize recorded; without Initialize it is the default zero position and
 * rotation.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraShaker : MonoBehaviour
{
	private Vector3 originalPosition;
	private Quaternion originalRotation;

	#region CameraShake

	[NonSerialized]
	private const float m_MaxShake = 15;                     // Shake Power
	[NonSerialized]
	private const float m_MaxShakePos = 0.3f;                // Pos Power
	[NonSerialized]
	private const float m_MaxShakeDir = 0.2f;               // Rotation Power
	[NonSerialized]
	private const float m_Reduction = 0.2f;
	[NonSerialized]
	private const float m_Damping = 0.95f;                   // Attenuation rate. The smaller this value, the faster it will attenuate.
	[NonSerialized]
	private const float m_OffConstant = 0.01f;
	[NonSerialized]
	private const float m_DirReduction = 0.35f;              // Rotation Adjustment

	bool m_Shake;									// Whether processing is needed or not
	Vector3 m_ShakePos;								// Shake value (position)
	Vector3 m_ShakeDir;								// Shake value (rotation)
	float m_CurrentShakePosPower;							// Current Shake strength (position)
	float m_CurrentShakeDirPower;							// Current Shake strength (rotation)
	
	#endregion

	private T_TopCamera topCamera;
	
	public virtual void  Awake ()
	{
		m_Shake = false;
		m_CurrentShakeDirPower = 0;
		m_CurrentShakePosPower = 0;
	}
	
	public virtual void  Initialize ()
	{
		originalPosition = this.transform.localPosition;
		originalRotation = this.transform.localRotation;
		this.topCamera = GetComponent<T_TopCamera>();
	}

	//The argument is the shake power
	public virtual void  AddShake (float shakePower)
	{
		// Strengths only rise here: a weaker call while a stronger shake runs leaves them
		// unchanged. Example: shakePower 30 gives power 2, position strength 2, rotation strength
		// 0.7, and per-axis amplitudes of 0.6 and 0.14. A power of zero returns before the shake
		// is switched on.
		shakePower = Mathf.Clamp(shakePower, 0, 100);
		float power = shakePower / m_MaxShake;
		if (!(power > 0)) {
			return;
		}
		
		if (m_CurrentShakePosPower < power) {
			m_CurrentShakePosPower = power;
		}
		
		if (m_CurrentShakeDirPower < power * m_DirReduction) {
			m_CurrentShakeDirPower = power * m_DirReduction;
		}
		
		m_ShakePos = new Vector3(m_CurrentShakePosPower * m_MaxShakePos, m_CurrentShakePosPower * m_MaxShakePos, 
								m_CurrentShakePosPower * m_MaxShakePos);
		m_ShakeDir = new Vector3(m_CurrentShakeDirPower * m_MaxShakeDir, 0, m_CurrentShakeDirPower * m_MaxShakeDir);
		
		m_Shake = true;
	}
	
	public virtual void FixedUpdate ()
	{
		Vector3 shakePos = UpdateShake();
		transform.position = new Vector3(transform.position.x + shakePos.x, 
		                                         this.transform.position.y, this.transform.position.z);
		
		transform.position = new Vector3(transform.position.x, 
		                                         transform.position.y + shakePos.y, this.transform.position.z);
		
		transform.position = new Vector3(transform.position.x, 
		                                         transform.position.y, 
		                                this.transform.position.z + shakePos.z);
		
		// Any small offset, not just the idle case, lets the return easing run in the same step as
		// the shake.
		float constant = 0.1f;
		if (Mathf.Abs(shakePos.x) < constant && Mathf.Abs(shakePos.y) < constant && Math.Abs(shakePos.z) < constant) {
			ReturnToBasicPosition(10f);
		}
	}
	
	private Vector3 UpdateShake ()
	{
		if (!m_Shake) {
			return Vector3.zero;
		}
		
		m_ShakePos.x = m_ShakePos.x * MWUtils.GetRandomSign();
		m_ShakePos.y = m_ShakePos.y * MWUtils.GetRandomSign();
		m_ShakePos.z = m_ShakePos.z * MWUtils.GetRandomSign();
		
		Vector3 posShake = new Vector3(0, 0, 0);
		// Each amplitude has first been multiplied by the factor MWUtils.GetRandomSign returns.
		// The offset keeps that sign but squares the size and scales it by m_MaxShakeDir, so an
		// amplitude of 0.6 yields 0.072 units on that axis.
		posShake.x += m_ShakePos.x * Mathf.Abs(m_ShakePos.x) * m_MaxShakeDir;
		posShake.y += m_ShakePos.y * Mathf.Abs(m_ShakePos.y) * m_MaxShakeDir;
		posShake.z += m_ShakePos.z * Mathf.Abs(m_ShakePos.z) * m_MaxShakeDir;
		
		m_ShakeDir.x = m_ShakeDir.x * MWUtils.GetRandomSign();
		m_ShakeDir.y = m_ShakeDir.y * MWUtils.GetRandomSign();
		m_ShakeDir.z = m_ShakeDir.z * MWUtils.GetRandomSign();
		
		Vector3 dirShake = new Vector3(0, 0, 0);
		dirShake.x += m_ShakeDir.x * Mathf.Abs(m_ShakeDir.x) * 100;
		dirShake.y += m_ShakeDir.y * Mathf.Abs(m_ShakeDir.y) * 100;
		dirShake.z += m_ShakeDir.z * Mathf.Abs(m_ShakeDir.z) * 100;
		dirShake = dirShake * m_MaxShakeDir;
		
		//Time.fixedDeltaTime is the reference time.
		m_CurrentShakePosPower *= Mathf.Pow(m_Damping, Time.fixedDeltaTime * 60f);
		// Raising the damping to fixedDeltaTime * 60 keeps the decay per second the same at any
		// physics rate. With a 0.02 s step, each step multiplies strength by about 0.94.
		m_CurrentShakeDirPower *= Mathf.Pow(m_Damping, Time.fixedDeltaTime * 60f);
		
		if (m_CurrentShakeDirPower < 0) {
			m_CurrentShakeDirPower = 0;
		}
		
		if (m_CurrentShakePosPower < 0) {
			m_CurrentShakePosPower = 0;
		}
		
		m_ShakePos = new Vector3(m_CurrentShakePosPower * m_MaxShakePos, m_CurrentShakePosPower * m_MaxShakePos,
		                         m_CurrentShakePosPower * m_MaxShakePos);
		
		m_ShakeDir = new Vector3(m_CurrentShakeDirPower * m_MaxShakeDir, 0, m_CurrentShakeDirPower * m_MaxShakeDir);
		
		// The offset returned below was built from the strengths before this step's decay, so the
		// step that switches the shake off still moves the object once.
		if (m_CurrentShakeDirPower < m_OffConstant && m_CurrentShakePosPower < m_OffConstant) {
			m_CurrentShakeDirPower = 0;
			m_CurrentShakePosPower = 0;
			m_Shake = false;
		}
		
		return posShake;
	}
	
	private void ReturnToBasicPosition(float returnSpeed)
	{
		var currentReturnSpeed = Time.deltaTime * returnSpeed;
		// Lerp closes a fraction deltaTime * returnSpeed of the remaining gap per call, about 0.2
		// with a 0.02 s step and speed 10.
		this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, this.topCamera ? this.topCamera.GetCameraPosition() : this.originalPosition, currentReturnSpeed);
		this.transform.localRotation = this.topCamera ? this.topCamera.GetCameraRotation() : this.originalRotation;
	}
}
