/*
 * Reads the remote "DailyGiftFrequencies" string as ';'-separated floats, so "0.5;0.3;0.2" becomes
 * three entries.
 */
using System;
using System.Globalization;

public class RemoteDailyGiftFrequencies
{
  /// <summary>
  /// Stays null when the remote string is empty, and GetFrequencies then returns null.
  /// </summary>
  private float[] frequencies = null;
  
  
  public RemoteDailyGiftFrequencies()
  {
    string remoteString = GoogleTagManagerPlugin.Instance.GetString("DailyGiftFrequencies", false);
    if (remoteString.Length > 0)
	{
	  string[] freqs = remoteString.Split(';');
	  frequencies = new float[freqs.Length];
	  
	  int i = 0;
	  foreach (string freq in freqs)
	  {
	    // Invariant culture fixes '.' as the decimal point. An entry that cannot be parsed throws
	    // out of the constructor.
	    frequencies[i] = float.Parse(freq, CultureInfo.InvariantCulture);
	    i++;
	  }
	}
	else
	{
	  CrimsonError.LogError("City Stats DB parse error, remote string empty");
	}
  }
  public float[] GetFrequencies()
  {
    return frequencies;
  }
}
