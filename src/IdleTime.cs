/*
 * Fetches the current time from the Date header of an HTTP response and caches it in a static
 * field. SetTime retries the fetch, and GetTime returns the cached value.
 */
using System;
using UnityEngine;
using System.Net;

public class IdleTime
{
	private static DateTime dateTime;

	private static DateTime GetWebTime()
	{
		try
		{
			HttpWebRequest request = (HttpWebRequest) WebRequest.Create(Environment.GetEnvironmentVariable("IDLETIME_URL") ?? "http://www.microsoft.com");
			request.Timeout = 2000;
			WebResponse response = request.GetResponse();
			var date = response.Headers["date"];
			response.Close();

			// AssumeUniversal reads the header as UTC. Because AdjustToUniversal is not passed,
			// the result comes back converted to local time.
			return DateTime.ParseExact(date, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", System.Globalization.CultureInfo.InvariantCulture.DateTimeFormat, System.Globalization.DateTimeStyles.AssumeUniversal);
		}
		catch (Exception e)
		{
			Debug.Log(e.ToString());
			// Year 1000 is the failure marker that SetTime checks for.
			return new DateTime(1000, 1, 1);
		}
	}

	public static bool SetTime()
	{
		// The tries stop after 4 seconds, so an unanswering host holds the caller only briefly.
		DateTime giveUp = DateTime.UtcNow.AddSeconds(4);
		for (int i = 0; i < 20 && DateTime.UtcNow < giveUp; i++)
		{
			dateTime = GetWebTime();

			if (dateTime.Year != 1000)
			{
				Debug.Log("Got DateTime: " + dateTime.ToString());
				return true;
			}
		}
		Debug.Log("Unable to retrieve DateTime!");

		return false;
	}

	public static DateTime GetTime()
	{
		// Holds default(DateTime) until SetTime first runs, and the year-1000 marker after a
		// failed SetTime.
		return dateTime;
	}
}
