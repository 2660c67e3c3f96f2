// Stand-in for the Amplitude analytics SDK (not to be had here): records each event and prints it
// when logging is on.
using System;
using System.Collections.Generic;

public class Amplitude
{
	internal static Amplitude instance;

	public static Amplitude Instance { get { return instance ?? (instance = new Amplitude()); } }

	public bool logging;

	string apiKey;

	/// <summary>Every event logged, in order.</summary>
	public List<string> Events { get; } = new List<string>();

	public void init(string apiKey) { this.apiKey = apiKey; }

	public void logEvent(string eventName)
	{
		Events.Add(eventName);
		if (logging) Console.WriteLine("Amplitude event: " + eventName);
	}
}
