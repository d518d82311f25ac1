using UnityEngine;

namespace Misc
{
	/// <summary>
	/// 무적 표시: 정해진 시간 동안 오브젝트를 깜빡인다. 재질 알파로 보이는 방식은 파생 클래스가 맡는다
	/// </summary>
	public class Invincible
	{
		public enum Type
		{
			Object,		// 오브젝트를 껐다 켰다
			Material,	// 재질 알파
		}

		protected GameObject m_object;
		protected Type m_type = Type.Object;
		protected float m_timer;		// 남은 시간
		protected float m_delay;		// 깜빡임 빠르기 배율
		protected float m_alpha;		// 깜빡임 위상 (0..2π)

		public bool IsPlay { get; protected set; }

		public void SetObject(GameObject go)
		{
			m_object = go;
		}

		public virtual void Play(float lifeTime, float delay, Type type)
		{
			IsPlay = true;
			m_type = type;
			m_timer = lifeTime;
			m_delay = delay;
			m_alpha = 0f;
		}

		public virtual void Stop()
		{
			IsPlay = false;

			if (m_object != null)
				m_object.SetActive(true);
		}

		public virtual void Update(float deltaTime)
		{
			if (!IsPlay)
				return;

			m_timer -= deltaTime;
			m_alpha += deltaTime * Mathf.PI * 2;
			if (m_alpha >= Mathf.PI * 2)
				m_alpha -= Mathf.PI * 2;

			if (m_timer <= 0f)
			{
				m_timer = 0f;
				Stop();
			}
			else if (m_type == Type.Object && m_object != null)
			{
				m_object.SetActive(Mathf.Sin(m_alpha * m_delay) > 0f);
			}
		}
	}
}
