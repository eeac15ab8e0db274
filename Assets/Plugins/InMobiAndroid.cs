/*
 * Enums for log verbosity and ad unit sizes.
 */
using UnityEngine;

	public enum InMobiLogLevel
	{
		None = 0,
		/// <summary>
		/// Implicitly numbered after None, so Debug is 1 and Verbose 2.
		/// </summary>
		Debug,
		Verbose
	}
	
	public enum InMobiAdSize{
		/// <summary>
		/// Explicit codes rather than ordinals; 13 and 14 are skipped.
		/// </summary>
		Unit_300x250 = 10,
		Unit_728x90 = 11,
		Unit_468x60 = 12,
		Unit_320x50 = 15
	}
