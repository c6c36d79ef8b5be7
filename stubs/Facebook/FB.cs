// A plain stand-in of the Facebook SDK: a sign-in service, not rebuilt. Every call succeeds at once.
using System;

namespace Facebook {
	public class FBResult {
		public string Error;
		public string Text;
		public FBResult(string text) { Text = text; }
	}

	public static class FB {
		public static bool IsLoggedIn { get; private set; }

		public static void Init(Action onInitComplete) {
			if (onInitComplete != null) onInitComplete();
		}

		public static void Login(string scope, Action<FBResult> callback) {
			IsLoggedIn = true;
			if (callback != null) callback(new FBResult("logged in with " + scope));
		}

		public static void Feed(string link = "", string linkName = "", string linkCaption = "",
			string linkDescription = "", string picture = "", Action<FBResult> callback = null) {
			if (callback != null) callback(new FBResult("posted " + link));
		}

		// Logs out, so each test starts signed out.
		public static void Reset() { IsLoggedIn = false; }
	}
}
