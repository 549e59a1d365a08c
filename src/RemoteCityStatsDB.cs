/*
 * Parses the remote "CityStatsDB" string the same way as the car records, with ';' between cities
 * and ',' between the Length and Speed fields. Records are read by index through GetStats or
 * walked with foreach.
 */
using UnityEngine;
using System;
using System.Collections;

public class RemoteCityStatsDB : IEnumerable
{
  private enum CityProps
  {
    LENGTH = 0,
    SPEED,
    
    NUM_OF_CITY_PROPS
  }
  
  public class CityStats
  {
    public int Length;
    public int Speed;
  }

  /// <summary>
  /// Starts empty, so Length is 0 and GetStats returns null when nothing was parsed.
  /// </summary>
  private CityStats[] cityStats = new CityStats[0];
  
  
  public RemoteCityStatsDB()
  {
    string remoteString = GoogleTagManagerPlugin.Instance.GetString("CityStatsDB", false);
    if (remoteString.Length > 0)
	{
	  string[] cities = remoteString.Split(';');
	  cityStats = new CityStats[cities.Length];
	  
	  int i = 0;
	  foreach (string city in cities)
	  {
		string[] props = city.Split(',');
		
		// A record needs both fields: "300,40;500" keeps city 0 and leaves city 1 null with an
		// error logged.
		if (props.Length >= (int)CityProps.NUM_OF_CITY_PROPS)
	    {
	      cityStats[i] = new CityStats();
		  cityStats[i].Length = int.Parse(props[(int)CityProps.LENGTH]);
		  cityStats[i].Speed = int.Parse(props[(int)CityProps.SPEED]);
		}
	    else
	    {
	      CrimsonError.LogError("City Stats DB parse error in city " + i);
	    }
	    i++;
	  }
	}
	else
	{
	  CrimsonError.LogError("City Stats DB parse error, remote string empty");
	}
  }
  /// <summary>
  /// Counts every record, including slots left null by a parse error; 0 when the remote string
  /// was empty.
  /// </summary>
  public int Length
  {
    get
	{
	  return cityStats.Length;
	}
  }
  
  public CityStats GetStats(int cityId)
  {
    if (cityId < cityStats.Length)
    {
      return cityStats[cityId];
    }
    CrimsonError.LogWarning("Cannot find city in remote cities db");
    return null;
  }
  
  /// <summary>
  /// Enumerates the raw array, so foreach sees null entries for failed records, and items come back
  /// typed as object.
  /// </summary>
  public IEnumerator GetEnumerator()
  {
    return cityStats.GetEnumerator();
  }
};
