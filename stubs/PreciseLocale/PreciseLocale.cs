// Stand-in for PreciseLocale (Precise Locale plug-in): the machine's region code.
using System.Globalization;

public static class PreciseLocale
{
	public static string GetRegion()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}
}
