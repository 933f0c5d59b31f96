// Stand-in for the game's time server (not the server): it answers this machine's UTC time.
using System;

public static class TimeServer {
	public static DateTime RequestUtcTime() {
		return DateTime.UtcNow;
	}
}
