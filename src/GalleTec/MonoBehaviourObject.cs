/*
 * Looks up the transform, the game object and each component on first use and keeps the reference.
 * Position, local position, rotation and active state are read and written through these cached
 * references, so subclasses can use short members such as _position.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviour base that caches its own components and exposes the transform's values as short members.
/// </summary>
public class MonoBehaviourObject : MonoBehaviour
{
	#region Cached components
	Transform m_Transform;
	GameObject m_GameObject;
	Rigidbody m_Rigidbody;
	Animation m_Animation;
	Collider m_Collider;

	public Transform _transform
	{
		get
		{
			if (m_Transform == null)
				m_Transform = transform;
			return m_Transform;
		}
	}

	public GameObject _gameObject
	{
		get
		{
			if (m_GameObject == null)
				m_GameObject = gameObject;
			return m_GameObject;
		}
	}

	public Rigidbody _rigidbody
	{
		get
		{
			// A missing component stays null, so GetComponent runs again on every access until one
			// is added.
			if (m_Rigidbody == null)
				m_Rigidbody = GetComponent<Rigidbody>();
			return m_Rigidbody;
		}
	}

	public Animation _animation
	{
		get
		{
			if (m_Animation == null)
				m_Animation = GetComponent<Animation>();
			return m_Animation;
		}
	}

	public Collider _collider
	{
		get
		{
			if (m_Collider == null)
				m_Collider = GetComponent<Collider>();
			return m_Collider;
		}
	}
	#endregion

	#region Transform values
	public Vector3 _position
	{
		get { return _transform.position; }
		set { _transform.position = value; }
	}

	public Vector3 _localPosition
	{
		get { return _transform.localPosition; }
		set { _transform.localPosition = value; }
	}

	public Quaternion _rotation
	{
		get { return _transform.rotation; }
		set { _transform.rotation = value; }
	}

	public bool _activeSelf
	{
		// This is the object's own active flag. It can be true while a parent is inactive.
		get { return _gameObject.activeSelf; }
		set { _gameObject.SetActive(value); }
	}

	public void SetActive(bool value)
	{
		_gameObject.SetActive(value);
	}
	#endregion
}
