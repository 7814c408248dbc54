// Stand-in for the Facebook service: a login always succeeds, a share is recorded and logged.
using System;
using System.Collections.Generic;

namespace Facebook
{
	public static class FacebookService
	{
		public static bool loggedIn;
		public static readonly List<string> shared = new List<string>();

		public static void LogIn() => loggedIn = true;

		public static void LogOut() => loggedIn = false;

		public static void Share(string text)
		{
			shared.Add(text);
			Console.Error.WriteLine("shared: " + text);
		}
	}
}
