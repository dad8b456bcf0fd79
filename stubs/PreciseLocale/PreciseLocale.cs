// Stand-in for PreciseLocale (Precise Locale plug-in): the machine's region code, read from the current culture (so a host may set CultureInfo.CurrentCulture).
using System.Globalization;

public static class PreciseLocale
{
	public static string GetRegion()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		if (culture.IsNeutralCulture || culture.Name.Length == 0)
		{
			return RegionInfo.CurrentRegion.TwoLetterISORegionName;
		}
		return new RegionInfo(culture.Name).TwoLetterISORegionName;
	}
}
