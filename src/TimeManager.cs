/*
 * Keeps one persistent component that estimates server time by storing a server timestamp together
 * with the real time since startup at which it was taken, then adding the seconds elapsed since.
 * Awake and the first successful GetServerTime call record it; until then GetServerTime returns
 * -1.
 */
using UnityEngine;

public class TimeManager:MonoBehaviour
{
	private long appStart2ServerTimeDiff = 0L;
	private long serverInitTime = -1;
	private bool serverTimeInited = false;

	private static TimeManager _instance;
	public static TimeManager Instance
	{
		get
		{
			if(!_instance) 
			{
				_instance = (TimeManager)FindObjectOfType(typeof (TimeManager));
				if(!_instance)
				{
					GameObject obj = new GameObject("TimeManager");
					_instance = obj.AddComponent<TimeManager>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		if(_instance != null && _instance != this)
		{
			// Only the first instance survives; a later copy removes its whole GameObject before
			// Init runs.
			DestroyImmediate(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(gameObject);
		Init();
	}

	private void Init()
	{
		var serverTime = Platform.GetServerTime();
		if (serverTime < 0)
		{
			serverTimeInited = false;
			return;
		}
		SetServerInitTime(serverTime);
	}

	public long GetServerTime()
	{
		System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace();
		System.Reflection.MethodBase mb = st.GetFrame(1).GetMethod();
		Debug.LogWarning(mb.Name + "TimeManager.GetServerTime");

		if (serverTimeInited)
		{
			// Both terms truncate to whole seconds: a stored 1000 taken at 5.7s gives a diff of 5,
			// so at 12.3s this returns 1000+12-5=1007.
			return serverInitTime + (long)Time.realtimeSinceStartup - appStart2ServerTimeDiff;
		}
		else
		{
			var serverTime = Platform.GetServerTime();
			Debug.LogWarning("TimeManager.GetServerTime:"+serverTime);
			if ( serverTime > 0)
			{
				SetServerInitTime(serverTime);
				return serverInitTime + (long)Time.realtimeSinceStartup - appStart2ServerTimeDiff;
			}

			return -1;
		}
	}

	private void SetServerInitTime(long time)
	{
		if (time > 0)
		{
			serverInitTime = time;
			serverTimeInited = true;
			appStart2ServerTimeDiff = (long)Time.realtimeSinceStartup;
		}
	}

	public long DiffDayOfTime(long t1, long t2)
	{
		// Compares whole 86400-unit days: t1=172800, t2=86399 gives 2-0=2.
		return (t1 / (3600L * 24) - t2 / (3600L * 24));
	}
}
