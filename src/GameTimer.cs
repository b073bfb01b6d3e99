/*
 * Tracks, in DateTime ticks, the UTC first-launch time and the time elapsed since, persisting it
 * through ExtendedPrefs. A value of -1 means not yet loaded. FirstLaunchDate and Awake both load
 * it on first use and record the current time if nothing is stored.
 */
using System;

using UnityEngine;

public class GameTimer : MonoBehaviour
{
  static string PrefsTag
  {
    get { return "first_launch_date".GetHashCode().ToString(); }
  }

  public static long TimeSinceFirstLaunch
  {
    // In 100 ns ticks; divide by TimeSpan.TicksPerSecond for seconds.
    get { return Now - FirstLaunchDate; }
  }

  public static long Now
  {
    get { return System.DateTime.UtcNow.Ticks; }
  }

  static long mFirstlaunchDate = -1;

  public static long FirstLaunchDate
  {
    get
    {
      if (mFirstlaunchDate == -1)
      {
        mFirstlaunchDate = ExtendedPrefs.GetLong(PrefsTag, -1);

        if (mFirstlaunchDate == -1)
        {
          mFirstlaunchDate = Now;
          ExtendedPrefs.SetLong(PrefsTag, Now);
        }
      }

      return mFirstlaunchDate;
    }
  }

  void Awake()
  {
    if (mFirstlaunchDate == -1)
    {
      mFirstlaunchDate = ExtendedPrefs.GetLong(PrefsTag, -1);

      if (mFirstlaunchDate == -1)
      {
        mFirstlaunchDate = Now;
        ExtendedPrefs.SetLong(PrefsTag, Now);
      }
    }
  }
}
