using UnityEngine;

/// <summary>
/// Countdown on real time, so it keeps running while Time.timeScale is zero.
/// </summary>
public class FlexibleRealTimeRegulator
{
	private float m_dWaitTime;	    
	private float m_dStartTime;
	/// <summary>
	/// While disabled IsTimeEnd is always false, whatever time has passed.
	/// </summary>
	private bool enable;	//enable or disable the regulator

	/// <summary>
	/// Initializes a new instance of the <see cref="FlexibleRealTimeRegulator"/> class.
	/// </summary>
	public FlexibleRealTimeRegulator ()
	{	
		enable = false;
		m_dWaitTime = 0.0f;
	}

	public bool IsTimeEnd ()
	{
		// Example: start at 10.0 with wait 2.5 ends from 12.5 on. A wait of zero or less ends at
		// once.
		return enable && (Time.realtimeSinceStartup - m_dStartTime >= m_dWaitTime);
	}

	/// <summary>
	/// Restarts with the previous wait time, which is 0 on a fresh instance.
	/// </summary>
	public void ReEnableRegulator ()
	{
		enable = true;
		m_dStartTime = Time.realtimeSinceStartup;
	}

	public void ResetPeriodTime (float waitTime)
	{		
		m_dWaitTime = waitTime;
		m_dStartTime = Time.realtimeSinceStartup;
		enable = true;
	}

	public void DisableRegulator ()
	{
		enable = false;
	}
}
