/*
 * Maps two-letter country codes to the name of a per-continent leaderboard. The private
 * constructor copies six fixed code arrays into one dictionary through Add. Instance creates that
 * single object on first read and shares it afterwards. GetContinentGID upper-cases its argument
 * before the lookup, so any letter case matches.
 */
using System.Collections.Generic;

namespace tactical.misc
{
	/// <summary>
	/// Maps a two-letter country code (ISO 3166) to the leaderboard of its continent.
	/// </summary>
	public class RegionHandler
	{
		/// <summary>
		/// Null until Instance is first read; from then on every caller shares this one object and
		/// its table.
		/// </summary>
		private static RegionHandler instance = null;

		/// <summary>
		/// Codes are written in uppercase, which is the form GetContinentGID converts its argument
		/// to before looking it up.
		/// </summary>
		private static readonly string[] europe = {
			"AD", "AL", "AT", "AX", "BA", "BE", "BG", "BY", "CH", "CY", "CZ", "DE", "DK", "EE", "ES", "FI",
			"FO", "FR", "GB", "GG", "GI", "GR", "HR", "HU", "IE", "IM", "IS", "IT", "JE", "LI", "LT", "LU",
			"LV", "MC", "MD", "ME", "MK", "MT", "NL", "NO", "PL", "PT", "RO", "RS", "RU", "SE", "SI", "SJ",
			"SK", "SM", "UA", "VA", "XK"
		};
		private static readonly string[] northAmerica = {
			"AG", "AI", "AW", "BB", "BL", "BM", "BQ", "BS", "BZ", "CA", "CR", "CU", "CW", "DM", "DO", "GD",
			"GL", "GP", "GT", "HN", "HT", "JM", "KN", "KY", "LC", "MF", "MQ", "MS", "MX", "NI", "PA", "PM",
			"PR", "SV", "SX", "TC", "TT", "US", "VC", "VG", "VI"
		};
		private static readonly string[] southAmerica = {
			"AR", "BO", "BR", "CL", "CO", "EC", "FK", "GF", "GY", "PE", "PY", "SR", "UY", "VE"
		};
		private static readonly string[] asia = {
			"AE", "AF", "AM", "AZ", "BD", "BH", "BN", "BT", "CN", "GE", "HK", "ID", "IL", "IN", "IO", "IQ",
			"IR", "JO", "JP", "KG", "KH", "KP", "KR", "KW", "KZ", "LA", "LB", "LK", "MM", "MN", "MO", "MV",
			"MY", "NP", "OM", "PH", "PK", "PS", "QA", "SA", "SG", "SY", "TH", "TJ", "TL", "TM", "TR", "TW",
			"UZ", "VN", "YE"
		};
		private static readonly string[] africa = {
			"AO", "BF", "BI", "BJ", "BW", "CD", "CF", "CG", "CI", "CM", "CV", "DJ", "DZ", "EG", "EH", "ER",
			"ET", "GA", "GH", "GM", "GN", "GQ", "GW", "KE", "KM", "LR", "LS", "LY", "MA", "MG", "ML", "MR",
			"MU", "MW", "MZ", "NA", "NE", "NG", "RE", "RW", "SC", "SD", "SH", "SL", "SN", "SO", "SS", "ST",
			"SZ", "TD", "TG", "TN", "TZ", "UG", "YT", "ZA", "ZM", "ZW"
		};
		private static readonly string[] australia = {
			"AS", "AU", "CC", "CK", "CX", "FJ", "FM", "GU", "KI", "MH", "MP", "NC", "NF", "NR", "NU", "NZ",
			"PF", "PG", "PN", "PW", "SB", "TK", "TO", "TV", "VU", "WF", "WS"
		};

		/// <summary>
		/// Keys are uppercase codes compared with the default case-sensitive comparer; values are
		/// the leaderboard ids passed to Add.
		/// </summary>
		private readonly Dictionary<string, string> continentGIDs = new Dictionary<string, string>();

		public static RegionHandler Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new RegionHandler();
				}
				return instance;
			}
		}

		private RegionHandler()
		{
			// The table is filled once here and is only read afterwards.
			Add(europe, "European Leaderboard");
			Add(northAmerica, "North American Leaderboard");
			Add(southAmerica, "South American Leaderboard");
			Add(asia, "Asian Leaderboard");
			Add(africa, "African Leaderboard");
			Add(australia, "Australian Leaderboard");
		}

		private void Add(string[] regions, string leaderboardGID)
		{
			foreach (string region in regions)
			{
				// Dictionary.Add throws on a key already present. A code listed under two
				// continents would therefore make the constructor, and so the first read of
				// Instance, fail.
				continentGIDs.Add(region, leaderboardGID);
			}
		}

		/// <summary>
		/// Leaderboard id of the continent region lies in, or an empty string for a code on no
		/// continent with a board (Antarctica, unknown codes).
		/// </summary>
		public string GetContinentGID(string region)
		{
			string leaderboardGID;
			// Upper-casing lets "fr" find "FR" and return "European Leaderboard". A code such as
			// "ZZ" is in no array and falls through to the empty string. A null region throws from
			// ToUpperInvariant.
			if (continentGIDs.TryGetValue(region.ToUpperInvariant(), out leaderboardGID))
			{
				return leaderboardGID;
			}
			return string.Empty;
		}
	}
}
