/*
 * Parses the remote "CarStatsDB" string into per-car records indexed by position, with ';' between
 * cars and ',' between fields in CarProps order. The constructor parses everything once, and
 * GetStats then reads the array by index. For example, "1.5,1000,50,10,100,0;2,2500,75,20,200,500"
 * gives two cars, and car 1 is priced 2500.
 */
using UnityEngine;
using System;
using System.Globalization;

public class RemoteCarStatsDB
{
  /// <summary>
  /// Positions of the fields within one record. NUM_OF_CAR_PROPS (6) is the minimum field count, so
  /// any extra fields are ignored.
  /// </summary>
  protected enum CarProps
  {
    CASH_MULTIPLIER = 0,
    PRICE,
    FREE_GIFT_VALUE,
    GIFT_MIN_VALUE,
    GIFT_MAX_VALUE,
    SCORE_REQUIRED,
    
    NUM_OF_CAR_PROPS
  }
  
  public class CarStats
  {
    public float CashMultiplier;
    public int Price;
	
	public int FreeGiftValue;
	public int GiftMinValue;
	public int GiftMaxValue;
	
	public int ScoreRequired;
  }
  
  protected CarStats[] carStats = new CarStats[0];

  public RemoteCarStatsDB()
  {
    string remoteString = GoogleTagManagerPlugin.Instance.GetString("CarStatsDB", false);
    if (remoteString.Length > 0)
	{
	  string[] cars = remoteString.Split(';');
	  // The array is sized by segment count, so a trailing ';' adds an empty segment that fails
	  // the field check and leaves a null slot.
	  carStats = new CarStats[cars.Length];
	  
	  int i = 0;
	  foreach (string car in cars)
	  {
		string[] props = car.Split(',');
		
		if (props.Length >= (int)CarProps.NUM_OF_CAR_PROPS)
	    {
	      carStats[i] = new CarStats();
		  // Invariant culture makes "1.5" parse the same on any device locale.
		  carStats[i].CashMultiplier = float.Parse(props[(int)CarProps.CASH_MULTIPLIER], CultureInfo.InvariantCulture);
		  carStats[i].Price = int.Parse(props[(int)CarProps.PRICE]);
		  carStats[i].FreeGiftValue = int.Parse(props[(int)CarProps.FREE_GIFT_VALUE]);
		  carStats[i].GiftMinValue = int.Parse(props[(int)CarProps.GIFT_MIN_VALUE]);
		  carStats[i].GiftMaxValue = int.Parse(props[(int)CarProps.GIFT_MAX_VALUE]);
		  carStats[i].ScoreRequired = int.Parse(props[(int)CarProps.SCORE_REQUIRED]);
	    }
	    else
	    {
	      CrimsonError.LogError("Car Stats DB parse error in car " + i);
	    }
	    // This advances for failed records too, which keeps each id aligned with its position in
	    // the string.
	    i++;
	  }
	}
	else
	{
	  CrimsonError.LogError("Car Stats DB parse error, remote string empty");
	}
  }
  
  /// <summary>
  /// Returns null for an id at or past the record count (none when the remote string was empty),
  /// or for a record that failed to parse.
  /// </summary>
  public CarStats GetStats(int carId)
  {
    if (carId < carStats.Length)
    {
      return carStats[carId];
    }
    CrimsonError.LogWarning("Cannot find car in remote cars db");
    return null;
  }
};
