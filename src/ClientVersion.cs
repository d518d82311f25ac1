/*
 * Exposes a fixed client version number as a static read-only property.
 */
using System;

/// <summary>
/// ClientVersion.
/// </summary>
public class ClientVersion
{
	public static int Version
	{
        get
        {
            return 1002;
        }
	}
}
