/// <summary>
/// Shows a minutes:seconds countdown to an end time measured on TimeHelper.realtimeSinceStartup.
/// Play stores the end time and draws it at once, and Update redraws it every frame. For example,
/// 125.7 s left shows "02" and "05", and the object hides itself once the end time has passed.
/// </summary>
public class CharacterReadySupporterTimeLeft : MonoBehaviourObject
{
	public UILabel	labelMin;
	public UILabel	labelSec;

	private float	m_endTime;
	
	
	public void Play( float endTime )
	{
		m_endTime = endTime;

		UpdateTime();
	}
	
	
	void Update()
	{
		UpdateTime();
	}		
	
	
	void UpdateTime()
	{
		float timeSinceStartUp = TimeHelper.realtimeSinceStartup;
		if( timeSinceStartUp > m_endTime )
		{
			SetActive(false);
		}
		else
		{
			SetActive(true);
			int sec = (int)(m_endTime - timeSinceStartUp);
			int min = sec/60;
			int _sec = sec%60;
			labelMin.text = string.Format("{0:00}", min);
			labelSec.text  = string.Format("{0:00}", _sec);
		}
	}
}
