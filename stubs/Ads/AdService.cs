// Stand-in for the ads service: showing an ad records and logs the zone asked for.
using System;
using System.Collections.Generic;

namespace Ads
{
	public static class AdService
	{
		public static readonly List<string> shown = new List<string>();

		public static void Show(string zone)
		{
			shown.Add(zone);
			Console.Error.WriteLine("ad: " + zone);
		}
	}
}
