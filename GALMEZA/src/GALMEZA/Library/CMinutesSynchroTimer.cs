using System;

using System.ComponentModel;
using System.Timers;

namespace GALMEZA.Library
{
	/// <summary>
	/// Časovač synchronizovaný s reálým časem.
	/// </summary>
	public class CMinutesSynchroTimer
	{
		#region callbacks

		/// <summary>
		/// Callback, který je volán při splnění intervalu pro kontrolu otevřených dávek.
		/// </summary>
		public delegate void CheckingTimeCallBack(object sender, ElapsedEventArgs e);
		/// <summary>
		/// Callback, který je volán při "probuzení" časovače.
		/// </summary>
		public delegate void WakeUpCallBack(object senderSystem, ElapsedEventArgs e, DateTime dateTime);
		/// <summary>
		/// Callback, který je volán při startu časovače.
		/// </summary>
		public delegate void StartCallBack(object senderSystem, DateTime dateTime, int interval);
		/// <summary>
		/// Callback, který je volán při zastavení časovače.
		/// </summary>
		public delegate void StopCallBack(object senderSystem, DateTime dateTime);
		/// <summary>
		/// Callback, který je volán při resetu stavu časovače.
		/// </summary>
		public delegate void ResetCallBack(object senderSystem, DateTime dateTime);
		/// <summary>
		/// Callback, který je volán při změně nastavení.
		/// </summary>
		public delegate void ChangeSettingCallBack(object senderSystem);

		#endregion callbacks


		#region events

		/// <summary>
		/// Událost volaná při splnění intervalu pro kontrolu otevřených dávek.
		/// </summary>
		public event CheckingTimeCallBack OnCheckingTime;
		/// <summary>
		/// Událost volaná při "probuzení" časovače.
		/// </summary>
		public event WakeUpCallBack OnWakeUp;
		/// <summary>
		/// Událost volaná při startu časovače.
		/// </summary>
		public event StartCallBack OnStart;
		/// <summary>
		/// Událost volaná při zastavení časovače.
		/// </summary>
		public event StopCallBack OnStop;
		/// <summary>
		/// Událost volaná při resetu stavu časovače.
		/// </summary>
		public event ResetCallBack OnReset;
		/// <summary>
		/// Událost volaná při změně nastavení.
		/// </summary>
		public event ChangeSettingCallBack OnChangeSetting;

		#endregion events


		#region Constructors

		/// <summary>
		/// Default constructor. Set parameters: CheckInterval = 1000ms;
		/// </summary>
		public CMinutesSynchroTimer() :
		this(null, CheckIntervalDefault, string.Empty) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="synchronizingObject">objekt s rozhraním <see cref="System.ComponentModel.ISynchronizeInvoke"/> pro synchronizací</param>
		public CMinutesSynchroTimer(ISynchronizeInvoke synchronizingObject) :
		this(synchronizingObject, CheckIntervalDefault, string.Empty) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="synchronizingObject">objekt s rozhraním <see cref="System.ComponentModel.ISynchronizeInvoke"/> pro synchronizací</param>
		/// <param name="checkInterval">interval kontroly zmín</param>
		public CMinutesSynchroTimer(ISynchronizeInvoke synchronizingObject, int checkInterval) :
		this(synchronizingObject, checkInterval, string.Empty) {}
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="synchronizingObject">objekt s rozhraním <see cref="System.ComponentModel.ISynchronizeInvoke"/> pro synchronizací</param>
		/// <param name="checkInterval">interval kontroly zmín</param>
		/// <param name="timePlan">plán spuštění akcí v minutách oddělený středníky</param>
		public CMinutesSynchroTimer(ISynchronizeInvoke synchronizingObject, int checkInterval, string timePlan)
		{
			m_Timer = new Timer(checkInterval);
			m_Timer.SynchronizingObject = synchronizingObject;
			m_Timer.AutoReset = false;

			TimePlan = timePlan;

			m_Timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);
		}

		#endregion Constructors


		#region definice konstant

		private const int CheckIntervalDefault = 1000;

		#endregion definice konstant


		#region definice proměnných

		private Timer m_Timer;
		// Běží mezi Start a Stop; m_Timer.Enabled je během obsluhy Elapsed false (AutoReset = false).
		private bool m_IsRunning;

		private int[] m_TimePlan = new int[0];
		private DateTime m_LastTime = DateTime.MinValue;

		#endregion definice proměnných


		#region methods

		/// <summary>
		/// Sets the enabled property to true, starting the timer raising events at the specified interval.
		/// </summary>
		public void Start()
		{
			if (!m_Timer.Enabled)
			{
				m_IsRunning = true;
				Timer_Elapsed(m_Timer, null);
				m_Timer.Start();
				
				if (OnStart != null)
					OnStart(this, DateTime.Now, Convert.ToInt32(m_Timer.Interval));
			}
		}
		/// <summary>
		/// Sets the enabled property to false, the timer stops raising Elapsed events. If you need to toggle the state use <see cref="System.Timers.Timer.Enabled"/>
		/// </summary>
		public void Stop()
		{
			if (m_IsRunning)
			{
				m_IsRunning = false;
				m_Timer.Stop();

				if (OnStop != null)
					OnStop(this, DateTime.Now);
			}
		}

		/// <summary>
		/// Nastaví časovač do výchozího stavu (stopne časovač a vymaže plán kontrol).
		/// </summary>
		public void Reset()
		{
			if (m_IsRunning)
				Stop();

			m_Timer.Interval = CheckIntervalDefault;

			m_TimePlan = new int[0];// vymaže plán kontrol
			m_LastTime = DateTime.MinValue;

			if (OnReset != null)
				OnReset(this, DateTime.Now);
		}

		/// <summary>
		/// Nastaví hodnotu posledního času simulace na nejnižší možnou.
		/// </summary>
		public void ClearLastTime()
		{
			m_LastTime = DateTime.MinValue;
		}
	
		#endregion methods


		#region properties

		/// <summary>
		/// Čas posledního probuzení (reálný čas).
		/// </summary>
		public DateTime LastTime { get { return m_LastTime; } }
		/// <summary>
		/// Čas příštího probuzení (reálný čas).
		/// </summary>
		public DateTime NextTime
		{
			get
			{
				if (m_TimePlan.Length == 0)
					return System.DateTime.MaxValue;

				System.DateTime t = DateTime.Now;
				DateTime d;
				foreach (int m in m_TimePlan)
				{
					d = t.Date.AddHours(t.Hour).AddMinutes(m);
					if (d >= t)
						return d;// aktuální čas je menší než nejbližší vyšší plán
				}

				return t.Date.AddHours(t.Hour + 1).AddMinutes(m_TimePlan[0]);// nemá žádný plán (vrací plán na další hodinu)
			}
		}
		
		/// <summary>
		/// Interval pro kontrolu podmínek aktuálního času (v milisekundách).
		/// <para>Interval je kladné celé číslo!</para>
		/// </summary>
		public int CheckInterval
		{
			get { return Convert.ToInt32(m_Timer.Interval); }
			set
			{
				if (m_Timer.Interval != value)
				{
					m_Timer.Interval = value;
					
					if (OnChangeSetting != null)
						OnChangeSetting(this);
				}
			}
		}

		/// <summary>
		/// Objekt <see cref="System.ComponentModel.ISynchronizeInvoke"/>, který před zavoláním <see cref="WakeUpCallBack"/> nebo <see cref="CheckingTimeCallBack"/> synchronizuje události.
		/// </summary>
		public ISynchronizeInvoke SynchronizingObject
		{
			get { return m_Timer.SynchronizingObject; }
			set { m_Timer.SynchronizingObject = value; }
		}

		/// <summary>
		/// Plán derivací v minutách oddělené středníky (např.: "5;15;25;35;45;55").
		/// </summary>
		public string TimePlan
		{
			get
			{
				string retval = string.Empty;
				for (int i = 0; i < m_TimePlan.Length; i++)
					retval += m_TimePlan[i].ToString() + (i < m_TimePlan.Length - 1 ? ";" : string.Empty);

				return retval;
			}
			set
			{
				// parse
				string[] strMinutes = value.Split(new char[] { ';', ' ', '/' });
				System.Collections.ArrayList minutes = new System.Collections.ArrayList(strMinutes.Length);

				foreach (string str in strMinutes)
				{
					if (str.Trim().Length > 0)
						try
						{
							int m = System.Convert.ToInt32(str);
							if (!minutes.Contains(m) && m < 60 && m >= 0)
								minutes.Add(m);
						}
						catch (Exception) { /* ignore wrong value */ }
				}

				// fill
				m_TimePlan = new int[minutes.Count];
				int i = 0;

				foreach (int m in minutes)
					m_TimePlan[i++] = m;

				// sort
				System.Array.Sort(m_TimePlan);

				// callback
				if (OnChangeSetting != null)
					OnChangeSetting(this);
			}
		}

		/// <summary>
		/// Zda je Timer aktivní
		/// </summary>
		public bool Enabled { get { return m_Timer.Enabled; } }
		#endregion properties
		
		
		#region callbacks
		private void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			bool retCheckingTime = true;
			DateTime now = e == null ? DateTime.Now : e.SignalTime;

			DateTime wakeUpTime;
			foreach (int minute in m_TimePlan)
			{
				wakeUpTime = now.Date.AddHours(now.Hour).AddMinutes(minute);

				if (m_LastTime <= wakeUpTime && now >= wakeUpTime)
				{
					if (OnWakeUp != null)
						OnWakeUp(this, e, wakeUpTime);
					
					m_LastTime = now;
					retCheckingTime = false;	// OnCheckingTime callback nebude volán
				}
			}

			// kontrola času
			if (OnCheckingTime != null & retCheckingTime)
				OnCheckingTime(this, e);

			if (m_IsRunning)
				m_Timer.Start();
		}
		#endregion callbacks
	}
}
